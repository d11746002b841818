/*
 * Forwards game requests to Java methods on Unity's current Android activity, looking that
 * activity up afresh on every call through GetCurrentActivity. Facebook and Twitter shares also
 * pass a receiver and a callback id that CallbackId registers, so their outcome reaches the
 * caller's Action<bool> later rather than as a return value.
 */
using System;
using UnityEngine;
using RalbeVex_Android;

namespace RalbeVex.Private
{
	/// <summary>
	/// Calls into the game's Android activity. Share results come back as messages to the
	/// AY_ShareHelper object (OnPositive/OnNegative with the id given here).
	/// </summary>
	public static class AY_Android
	{
		public static AndroidJavaObject GetCurrentActivity()
		{
			return new AndroidJavaClass(AY_JavaNames.UnityPlayer).GetStatic<AndroidJavaObject>(AY_JavaNames.CurrentActivity);
		}

		public static void GotoAddGoogleAccount()
		{
			GetCurrentActivity().Call("GotoAddGoogleAccount");
		}

		public static void ShareWithFacebook(string link, string imagePath, Action<bool> callback)
		{
			// A null image path is sent as an empty string, so the Java side never receives null
			// for it.
			GetCurrentActivity().Call("ShareWithFacebook", link, imagePath ?? string.Empty, AY_ShareHelper.unityReceiver, CallbackId(callback));
		}

		public static void ShareWithTwitter(string message, string imagePath, Action<bool> callback)
		{
			GetCurrentActivity().Call("ShareWithTwitter", message, imagePath ?? string.Empty, AY_ShareHelper.unityReceiver, CallbackId(callback));
		}

		public static void ShareWithEMail(string subject, string message, string imagePath)
		{
			ShareWithEMail(subject, message, string.Empty, imagePath);
		}

		public static void ShareWithEMail(string subject, string message, string link, string imagePath)
		{
			GetCurrentActivity().Call("ShareWithEMail", subject, message, link, imagePath ?? string.Empty);
		}

		public static void ShareWithSMS(string message, string imagePath)
		{
			GetCurrentActivity().Call("ShareWithSMS", message, imagePath ?? string.Empty);
		}

		public static int GetSmartBannerHeightPixel()
		{
			return GetCurrentActivity().Call<int>("GetSmartBannerHeightPixel");
		}

		public static string GetAdmobDeviceId()
		{
			return GetCurrentActivity().Call<string>("GetAdmobDeviceId");
		}

		public static void MoveTaskToBack()
		{
			// Passing true moves the task back even when this activity is the task's root; the
			// returned bool is dropped.
			GetCurrentActivity().Call<bool>("moveTaskToBack", true);
		}

		/// <summary>Sends an e-mail through the device's mail app.</summary>
		public static void SendMail(string to, string subject, string body)
		{
			GetCurrentActivity().Call("SendMail", to, subject, body);
		}

		static string CallbackId(Action<bool> callback)
		{
			// Wraps the callback so an int result of 0 becomes true and any other value false; a
			// null callback is registered as null, and the id AddAction returns is sent as text.
			return AY_ShareHelper.AddAction(callback == null ? null : (Action<int>)(result => callback(result == 0))).ToString();
		}
	}
}
