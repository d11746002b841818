using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using RalbeVex.Private;

namespace RalbeVex.Public
{
	public static class AY_Utils
	{
		/// <summary>Store target from appcfg "target" (AY_TargetType), Google by default.</summary>
		public static int GetTargetType()
		{
			return AY_Data.GetInt("appcfg", "target", AY_TargetType.Google);
		}

		/// <summary>Store name used in resource names, e.g. AdsData/ads_google_phone.</summary>
		public static string GetStoreTarget()
		{
			switch (GetTargetType())
			{
				case AY_TargetType.Google: return "google";
				case AY_TargetType.Amazon: return "amazon";
				default: return "apple";
			}
		}

		public static string GetDevice()
		{
			return "phone";
		}

		/// <summary>1 = phone.</summary>
		public static int GetDeviceType()
		{
			return 1;
		}

		/// <summary>A GUID made on first use and kept in sys "device_id".</summary>
		public static string GetDeviceId()
		{
			string id = AY_Data.GetString(AY_Data.STR_SYS, "device_id", string.Empty);
			if (id == string.Empty)
			{
				id = Guid.NewGuid().ToString();
				AY_Data.SetString(AY_Data.STR_SYS, "device_id", id, true);
			}
			return id;
		}

		public static int GetUtcDtSec()
		{
			return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		/// <summary>Seconds since the app started.</summary>
		public static int GetPlaySeconds()
		{
			return (int)Time.unscaledTime;
		}

		public static bool isEditor()
		{
			return Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor;
		}

		/// <summary>The root object of the UI canvas ("Canvas"), or null.</summary>
		public static GameObject GetCanvasRoot()
		{
			return GameObject.Find("Canvas");
		}

		/// <summary>The root of the canvas drawn above the views ("UpperCanvas"), else the UI canvas.</summary>
		public static GameObject GetUpperCanvasRoot()
		{
			GameObject upper = GameObject.Find("UpperCanvas");
			return upper != null ? upper : GetCanvasRoot();
		}

		/// <summary>"k1=v1&amp;k2=v2" with the values URL-escaped.</summary>
		public static string ArrayToUrlValuePair(Dictionary<string, string> values)
		{
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, string> pair in values)
				pairs.Add(pair.Key + "=" + WWW.EscapeURL(pair.Value ?? string.Empty));
			return string.Join("&", pairs.ToArray());
		}

		/// <summary>Opens the ad tracking link for an ad given by "adid", "aid" and "ad_method".</summary>
		public static void OpenAdUrl(Dictionary<string, string> adParams)
		{
			JSONNode adData = new JSONClass();
			foreach (KeyValuePair<string, string> pair in adParams)
				adData[pair.Key] = pair.Value;
			AY_AdsUtils.OpenAdUrl(adData);
		}

		public static void OpenAlertDialog(string title, string message, string label, Action onClick)
		{
			AY_OnGUI.OpenAlertDialog(title, message, label, onClick);
		}

		public static void OpenAlertDialog(string title, string message, string okLabel, string cancelLabel, Action onOK, Action onCancel)
		{
			AY_OnGUI.OpenAlertDialog(title, message, okLabel, cancelLabel, onOK, onCancel);
		}

		public static void OpenAlertDialog(string title, string message, string okLabel, string cancelLabel, string neutralLabel, Action onOK, Action onCancel, Action onNeutral)
		{
			AY_OnGUI.OpenAlertDialog(title, message, okLabel, cancelLabel, neutralLabel, onOK, onCancel, onNeutral);
		}

		/// <summary>The two-button dialog in plain (not bold) style; the look is AY_OnGUI's.</summary>
		public static void OpenAlertDialogNoBlod(string title, string message, string label1, string label2, Action action1, Action action2)
		{
			AY_OnGUI.OpenAlertDialog(title, message, label1, label2, action1, action2);
		}
	}
}
