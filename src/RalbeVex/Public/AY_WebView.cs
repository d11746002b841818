using UnityEngine;

namespace RalbeVex.Public
{
	public static class AY_WebView
	{
		/// <summary>Opens the support page (appcfg "support_url") for this app and device.</summary>
		public static void ShowSupport()
		{
			string url = AY_Data.GetString("appcfg", "support_url") + "?aid=" + WWW.EscapeURL(AY_Data.GetString("appcfg", "aid")) + "&ver=" + WWW.EscapeURL(AY_Data.GetString("appcfg", "ver")) + "&d=" + AY_Utils.GetDeviceId();
			AY_Debug.Log("AY_WebView.ShowSupport " + url);
			Application.OpenURL(url);
		}
	}
}
