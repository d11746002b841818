// Stand-in for Unity's AndroidJavaObject (the Java side of the game's Android build): records each call and answers as the device would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		/// <summary>Every call made to the Java side, as "Class.method(arg, ...)".</summary>
		public static List<string> Calls = new List<string>();

		protected string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
		}

		public void Call(string methodName, params object[] args)
		{
			Answer(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return As<T>(Answer(methodName, args));
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Answer(methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return As<T>(Answer(methodName, args));
		}

		public T GetStatic<T>(string fieldName)
		{
			return As<T>(Answer(fieldName, new object[0]));
		}

		static T As<T>(object value)
		{
			return value == null ? default(T) : (T)value;
		}

		object Answer(string name, object[] args)
		{
			string call = className + "." + name + "(" + string.Join(", ", args) + ")";
			Calls.Add(call);
			Debug.Log("Android: " + call);
			switch (name)
			{
				case "currentActivity":
					return new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
				case "getSharedPreferences":
					return new AndroidJavaObject("android.content.SharedPreferences");
				case "getString":
					return args[1];
				case "GetNotificationSource":
					return string.Empty;
				case "GetSmartBannerHeightPixel":
					return 150;
				case "GetAdmobDeviceId":
					return "0123456789ABCDEF0123456789ABCDEF";
				case "moveTaskToBack":
					return true;
				case "ShareWithFacebook":
				case "ShareWithTwitter":
					// The share sheet completes: the plugin reports success to the receiver object with the id.
					GameObject receiver = GameObject.Find((string)args[2]);
					if (receiver != null)
						receiver.SendMessage("OnPositive", (string)args[3]);
					return null;
			}
			return null;
		}
	}
}
