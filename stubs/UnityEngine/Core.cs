// Part of the Unity engine stand-in: Time, Input, Screen, Application, SystemInfo, PlayerPrefs, Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	// Simulated: every frame is 1/60 of a game second.
	public static class Time
	{
		internal const float Step = 1f / 60f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0f; timeScale = 1f; frameCount = 0; }
		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = Step; unscaledTime += Step;
			deltaTime = Step * timeScale; time += deltaTime;
		}
	}

	// Keys and mouse buttons, set by the driver; a press or release takes effect at the start of the next frame.
	public static class Input
	{
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_PendDown = new HashSet<KeyCode>(), s_PendUp = new HashSet<KeyCode>();
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetMouseButton(int button) { return s_Held.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return s_Up.Contains(KeyCode.Mouse0 + button); }

		internal static void Press(KeyCode key) { s_PendDown.Add(key); }
		internal static void Release(KeyCode key) { s_PendUp.Add(key); }
		internal static void Clear()
		{
			s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_PendDown.Clear(); s_PendUp.Clear();
			multiTouchEnabled = true;
		}
		internal static void BeginFrame()
		{
			foreach (KeyCode k in s_PendDown) { s_Down.Add(k); s_Held.Add(k); }
			foreach (KeyCode k in s_PendUp) { s_Up.Add(k); s_Held.Remove(k); }
			s_PendDown.Clear(); s_PendUp.Clear();
		}
		internal static void EndFrame() { s_Down.Clear(); s_Up.Clear(); }
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 1080 by 1920 here, unlike Unity, which reports the real screen.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, Android = 11 }

	public static class Application
	{
		static string s_DataPath;
		/// <summary>
		/// Always Android here, unlike Unity, which reports the platform it runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		// From UNITY_DATA_PATH (default ./.data) or the folder given to Loop.Reset.
		public static string persistentDataPath { get { if (s_DataPath == null) SetDataPath(null); return s_DataPath; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		/// <summary>
		/// Only logs the link here, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
		public static void Quit() { Debug.Log("Application.Quit"); Engine.BroadcastAll("OnApplicationQuit", null); StandIn.Loop.QuitRequested = true; }
		internal static void SetDataPath(string dir)
		{
			dir = dir ?? Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
			if (string.IsNullOrEmpty(dir)) dir = ".data";
			s_DataPath = Path.GetFullPath(dir);
			Directory.CreateDirectory(s_DataPath);
		}
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A fixed name here, unlike Unity, which reports the device's model.
		/// </summary>
		public static string deviceModel { get { return "StandIn Phone"; } }
	}

	// Saved to PlayerPrefs.json in Application.persistentDataPath on every change.
	public static class PlayerPrefs
	{
		class Store { public Dictionary<string, string> s { get; set; } = new Dictionary<string, string>(); }
		static Store s_Store = new Store();
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		internal static void Load()
		{
			s_Store = new Store();
			try { if (File.Exists(FilePath)) s_Store = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) ?? new Store(); }
			catch (Exception e) { Debug.LogWarning("PlayerPrefs: unreadable file " + e.Message); }
		}
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(s_Store)); }
		public static void SetString(string key, string value) { s_Store.s[key] = value ?? ""; Save(); }
		public static string GetString(string key, string defaultValue = "") { string v; return s_Store.s.TryGetValue(key, out v) ? v : defaultValue; }
	}

	// Prints to stdout and appends to Loop.Logs.
	public static class Debug
	{
		static void Write(string prefix, object message)
		{
			string line = prefix + (message == null ? "Null" : message.ToString());
			Console.WriteLine(line);
			lock (StandIn.Loop.Logs) StandIn.Loop.Logs.Add(line);
		}
		public static void Log(object message) { Write("", message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }
	}
}
