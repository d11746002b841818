using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using SimpleJSON;

namespace RalbeVex.Public
{
	/// <summary>
	/// Values by category and key. A value is the one saved (PlayerPrefs) if any, else the one in
	/// Resources/Data/&lt;category&gt; (config such as appcfg, appparams, gameparams), else the caller's
	/// default. Writes with saveNow false are kept and written out with the next saveNow true.
	/// A value that does not parse as the type asked for reads as the default.
	/// </summary>
	public static class AY_Data
	{
		public const string STR_SYS = "sys";
		const string PREFS_PREFIX = "AY_Data_";

		static Dictionary<string, JSONNode> resourceData = new Dictionary<string, JSONNode>();
		static Dictionary<string, JSONNode> savedData = new Dictionary<string, JSONNode>();
		static HashSet<string> unsaved = new HashSet<string>();

		public static string GetString(string category, string key, string def = "")
		{
			JSONNode node = Find(category, key);
			return node == null ? def : node.Value;
		}

		public static int GetInt(string category, string key, int def)
		{
			int value;
			return int.TryParse(GetString(category, key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : def;
		}

		public static float GetFloat(string category, string key, float def)
		{
			float value;
			return float.TryParse(GetString(category, key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : def;
		}

		public static bool GetBool(string category, string key, bool def = false)
		{
			string text = GetString(category, key, null);
			bool value;
			if (bool.TryParse(text, out value))
				return value;
			return GetInt(category, key, def ? 1 : 0) != 0;
		}

		public static void SetString(string category, string key, string value, bool saveNow = true)
		{
			Saved(category)[key] = value;
			Save(category, saveNow);
		}

		public static void SetInt(string category, string key, int value, bool saveNow = true)
		{
			SetString(category, key, value.ToString(CultureInfo.InvariantCulture), saveNow);
		}

		public static void SetFloat(string category, string key, float value, bool saveNow = true)
		{
			SetString(category, key, value.ToString(CultureInfo.InvariantCulture), saveNow);
		}

		public static void SetBool(string category, string key, bool value, bool saveNow = true)
		{
			SetInt(category, key, value ? 1 : 0, saveNow);
		}

		/// <summary>The whole category (config and saved values together); never null.</summary>
		public static JSONNode GetJsonNode(string category)
		{
			JSONNode all = new JSONClass();
			foreach (JSONNode layer in new JSONNode[] { FromResources(category), Saved(category) })
				foreach (string key in layer.Keys)
					all[key] = layer[key];
			return all;
		}

		/// <summary>The object stored under key; an empty object when there is none.</summary>
		public static JSONNode GetJsonNode(string category, string key)
		{
			JSONNode node = Find(category, key);
			return node == null ? new JSONClass() : node;
		}

		public static void SetJsonNode(string category, JSONNode node, bool saveNow)
		{
			savedData[category] = node;
			Save(category, saveNow);
		}

		public static void SetJsonNode(string category, string key, JSONNode node, bool saveNow)
		{
			Saved(category)[key] = node;
			Save(category, saveNow);
		}

		static JSONNode Find(string category, string key)
		{
			JSONNode node = Saved(category)[key];
			if (node == null)
				node = FromResources(category)[key];
			return node;
		}

		static JSONNode FromResources(string category)
		{
			JSONNode node;
			if (!resourceData.TryGetValue(category, out node))
			{
				node = JSONNode.Parse(AY_File.ReadFromResources("Data/" + category)) ?? new JSONClass();
				resourceData[category] = node;
			}
			return node;
		}

		static JSONNode Saved(string category)
		{
			JSONNode node;
			if (!savedData.TryGetValue(category, out node))
			{
				node = JSONNode.Parse(PlayerPrefs.GetString(PREFS_PREFIX + category, string.Empty)) ?? new JSONClass();
				savedData[category] = node;
			}
			return node;
		}

		static void Save(string category, bool saveNow)
		{
			unsaved.Add(category);
			if (!saveNow)
				return;
			foreach (string name in unsaved)
				PlayerPrefs.SetString(PREFS_PREFIX + name, savedData[name].ToString());
			unsaved.Clear();
			PlayerPrefs.Save();
		}
	}
}
