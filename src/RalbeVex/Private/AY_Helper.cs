using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace RalbeVex.Private
{
	/// <summary>
	/// The library's persistent object: runs its coroutines and delays, and tells registered callbacks
	/// when the app pauses (true) or resumes (false).
	/// </summary>
	public class AY_Helper : MonoBehaviour
	{
		static AY_Helper instance;
		static List<Action<bool>> onSystem = new List<Action<bool>>();

		public static AY_Helper GetInstance()
		{
			if (instance == null)
				new GameObject("AY_Helper", typeof(AY_Helper));
			return instance;
		}

		void Awake()
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}

		void OnApplicationPause(bool pause)
		{
			foreach (Action<bool> callback in onSystem.ToArray())
				callback(pause);
		}

		public static void AddOnSystem(Action<bool> onPause)
		{
			GetInstance();
			onSystem.Add(onPause);
		}

		/// <summary>Runs action times times, each after seconds of real (unscaled) time.</summary>
		public static void PerformWithDelay(float seconds, Action action, int times)
		{
			GetInstance().StartCoroutine(Delay(seconds, action, times));
		}

		static IEnumerator Delay(float seconds, Action action, int times)
		{
			for (int i = 0; i < times; i++)
			{
				yield return Wait(null, seconds);
				action();
			}
		}

		/// <summary>Waits seconds of real time, or until www is done when one is given.</summary>
		static IEnumerator Wait(WWW www, float seconds)
		{
			for (float t = 0f; t < seconds && (www == null || !www.isDone); t += Time.unscaledDeltaTime)
				yield return null;
		}

		public static void NetworkHelper(string url, WWWForm form, Action<WWW> callback)
		{
			GetInstance().StartCoroutine(Request(new WWW(url, form), callback));
		}

		/// <summary>Calls back when done or after timeoutSec; after a timeout the WWW is not done.</summary>
		public static void NetworkHelper(string url, int timeoutSec, WWWForm form, Action<WWW> callback)
		{
			GetInstance().StartCoroutine(Request(new WWW(url, form), callback, timeoutSec));
		}

		/// <summary>POSTs body (UTF-8) with the given headers (may be null).</summary>
		public static void NetworkHelper(string url, string body, Action<WWW> callback, Dictionary<string, string> headers)
		{
			WWW www = new WWW(url, Encoding.UTF8.GetBytes(body), headers ?? new Dictionary<string, string>());
			GetInstance().StartCoroutine(Request(www, callback));
		}

		static IEnumerator Request(WWW www, Action<WWW> callback, float timeoutSec = float.MaxValue)
		{
			yield return Wait(www, timeoutSec);
			if (callback != null)
				callback(www);
		}
	}
}
