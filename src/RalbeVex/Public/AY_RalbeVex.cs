using UnityEngine;
using RalbeVex.Private;

namespace RalbeVex.Public
{
	public static class AY_RalbeVex
	{
		static int versionBeforeUpdate = -1;

		public static void Init()
		{
			AY_Debug.Log("AY_RalbeVex.Init ver " + AY_Data.GetString("appcfg", "ver") + ", store " + AY_Utils.GetStoreTarget());
		}

		/// <summary>The appcfg "ver" of the app's previous run; the current one on a fresh install.</summary>
		public static int GetVersionBeforeUpdate()
		{
			if (versionBeforeUpdate < 0)
			{
				int ver = AY_Data.GetInt("appcfg", "ver", 0);
				versionBeforeUpdate = AY_Data.GetInt(AY_Data.STR_SYS, "last_ver", ver);
				AY_Data.SetInt(AY_Data.STR_SYS, "last_ver", ver, true);
			}
			return versionBeforeUpdate;
		}

		/// <summary>Opens the app's page in the store.</summary>
		public static void RateApp()
		{
			string url = "market://details?id=" + AY_Data.GetString("appcfg", "package");
			AY_Debug.Log("AY_RalbeVex.RateApp " + url);
			Application.OpenURL(url);
		}

		/// <summary>Opens a mail to appcfg "support_mail" with the app and device details.</summary>
		public static void SendSupportMail()
		{
			string subject = AY_Data.GetString("appcfg", "target_display_name") + " support";
			string body = string.Format("\n\nver: {0}\nstore: {1}\ndevice: {2}\nmodel: {3}", AY_Data.GetString("appcfg", "ver"), AY_Utils.GetStoreTarget(), AY_Utils.GetDeviceId(), SystemInfo.deviceModel);
			AY_Android.SendMail(AY_Data.GetString("appcfg", "support_mail"), subject, body);
		}

		/// <summary>Android back on the home screen: the app goes to the background.</summary>
		public static void MoveTaskToBack()
		{
			AY_Android.MoveTaskToBack();
		}
	}
}
