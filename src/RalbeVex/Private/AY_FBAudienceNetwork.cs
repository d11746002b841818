/*
 * Registers this device as an Audience Network test device, using the device hash that the SDK
 * stored in Android shared preferences.
 */
using UnityEngine;

namespace RalbeVex.Private {
public class AY_FBAudienceNetwork {

	public static void AddTestDevice()
	{
		string testDeviceHash = GetTestDeviceHash();
		Debug.Log("AY_FBAudienceNetwork: " + testDeviceHash);
		if (!string.IsNullOrEmpty(testDeviceHash))
		{
			AudienceNetwork.AdSettings.AddTestDevice(testDeviceHash);
		}
	}

	private static string GetTestDeviceHash()
	{
		// In the editor there is no activity to read, so an empty string is returned and
		// AddTestDevice adds nothing.
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			return string.Empty;
		}
		AndroidJavaObject sharedPreferences = AY_Android.GetCurrentActivity().Call<AndroidJavaObject>("getSharedPreferences", new object[2]
		{
			"FBAdPrefs",
			0
		});
		return sharedPreferences.Call<string>("getString", new object[2]
		{
			"deviceIdHash",
			string.Empty
		});
	}
}
}
