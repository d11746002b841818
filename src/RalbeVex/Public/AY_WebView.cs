/*
 * Opens the support page in the browser, with the app id, version and device id added as
 * URL-escaped query parameters.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalbeVex.Public
{
	public static class AY_WebView
	{
		/// <summary>Opens the support page (appcfg "support_url") for this app and device.</summary>
		public static void ShowSupport()
		{
			Dictionary<string, string> query = new Dictionary<string, string>() { { "aid", AY_Data.GetString("appcfg", "aid") }, { "ver", AY_Data.GetString("appcfg", "ver") }, { "d", AY_Utils.GetDeviceId() } };
			// ArrayToUrlValuePair escapes the values; the keys are fixed and need no escaping.
			string url = AY_Data.GetString("appcfg", "support_url") + "?" + AY_Utils.ArrayToUrlValuePair(query);
			AY_Debug.Log("AY_WebView.ShowSupport " + url);
			Application.OpenURL(url);
		}
	}
}
