// Part of the Unity engine stand-in: Time, Input, Screen, Application, SystemInfo, PlayerPrefs, Debug, Handheld.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal const float Step = 1f / 60f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeSinceLevelLoad { get { return time; } }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime { get { return time; } }
		public static float maximumDeltaTime { get; set; } = 0.333f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		public static int captureFramerate { get; set; }
		internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0f; timeScale = 1f; frameCount = 0; }
		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = Step; unscaledTime += Step;
			deltaTime = Step * timeScale; time += deltaTime;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum TouchType { Direct, Indirect, Stylus }
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 rawPosition { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
		public TouchType type { get; set; }
		public float pressure { get; set; }
	}
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
	public enum IMECompositionMode { Auto, On, Off }

	public static class Input
	{
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_PendDown = new HashSet<KeyCode>(), s_PendUp = new HashSet<KeyCode>();
		static readonly List<Touch> s_Touches = new List<Touch>();
		static TouchPhase? s_PendTouch;
		public static Vector3 mousePosition { get; set; }
		public static Vector2 mouseScrollDelta { get; set; }
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool simulateMouseWithTouches { get; set; } = true;
		public static bool touchSupported { get { return true; } }
		public static bool mousePresent { get { return false; } }
		public static bool anyKey { get { return s_Held.Count > 0; } }
		public static bool anyKeyDown { get { return s_Down.Count > 0; } }
		public static string inputString { get; set; } = "";
		public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.Portrait; } }
		public static Vector3 acceleration { get { return new Vector3(0f, -1f, 0f); } }
		public static IMECompositionMode imeCompositionMode { get; set; }
		public static int touchCount { get { return s_Touches.Count; } }
		public static Touch[] touches { get { return s_Touches.ToArray(); } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
		public static bool GetKey(string name) { return GetKey(Parse(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static bool GetButton(string name) { return false; }
		public static bool GetButtonDown(string name) { return false; }
		public static bool GetButtonUp(string name) { return false; }
		public static float GetAxis(string name) { return 0f; }
		public static float GetAxisRaw(string name) { return 0f; }
		public static void ResetInputAxes() { s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); }
		static KeyCode Parse(string name) { KeyCode k; return Enum.TryParse(name, true, out k) ? k : KeyCode.None; }

		// Driver side: a key or button goes down (or up) at the start of the next frame.
		internal static void Press(KeyCode key) { s_PendDown.Add(key); }
		internal static void Release(KeyCode key) { s_PendUp.Add(key); }
		internal static void Touch(TouchPhase phase) { s_PendTouch = phase; }
		internal static void Clear()
		{
			s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_PendDown.Clear(); s_PendUp.Clear(); s_Touches.Clear(); s_PendTouch = null;
			mousePosition = Vector3.zero; multiTouchEnabled = true; inputString = "";
		}
		internal static void BeginFrame()
		{
			foreach (KeyCode k in s_PendDown) { s_Down.Add(k); s_Held.Add(k); }
			foreach (KeyCode k in s_PendUp) { s_Up.Add(k); s_Held.Remove(k); }
			s_PendDown.Clear(); s_PendUp.Clear();
			s_Touches.Clear();
			if (s_PendTouch.HasValue) s_Touches.Add(new Touch { fingerId = 0, position = mousePosition, rawPosition = mousePosition, phase = s_PendTouch.Value, tapCount = 1, deltaTime = Time.deltaTime });
			else if (s_Held.Contains(KeyCode.Mouse0)) s_Touches.Add(new Touch { fingerId = 0, position = mousePosition, rawPosition = mousePosition, phase = TouchPhase.Stationary, tapCount = 1 });
			s_PendTouch = null;
		}
		internal static void EndFrame() { s_Down.Clear(); s_Up.Clear(); }
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }
	public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }
	public struct Resolution { public int width, height, refreshRate; }

	public static class Screen
	{
		public static int width { get; internal set; } = 1080;
		public static int height { get; internal set; } = 1920;
		public static float dpi { get { return 420f; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static int sleepTimeout { get; set; }
		public static bool fullScreen { get; set; } = true;
		public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}
	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5, WindowsEditor = 7,
		IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20, TizenPlayer = 23, tvOS = 31
	}
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian,
		Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish,
		Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
	}
	public enum ApplicationInstallMode { Unknown, Store, DeveloperBuild, Adhoc, Enterprise, Editor }
	public enum ThreadPriority { Low, BelowNormal, Normal, High = 4 }
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Application
	{
		internal static string s_DataPath;
		internal static readonly List<string> s_OpenedUrls = new List<string>();
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return true; } }
		public static bool isPlaying { get { return true; } }
		public static bool isFocused { get { return true; } }
		public static string persistentDataPath { get { if (s_DataPath == null) SetDataPath(null); return s_DataPath; } }
		public static string temporaryCachePath { get { string p = Path.Combine(persistentDataPath, "cache"); Directory.CreateDirectory(p); return p; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string version { get; internal set; } = "1.0";
		public static string unityVersion { get { return "5.6.0f3"; } }
		public static string identifier { get { return "com.ralbevex.wordgame"; } }
		public static string bundleIdentifier { get { return identifier; } }
		public static string productName { get { return "WordGame"; } }
		public static string companyName { get { return "RalbeVex"; } }
		public static string cloudProjectId { get { return ""; } }
		public static bool genuine { get { return true; } }
		public static bool genuineCheckAvailable { get { return true; } }
		public static ApplicationInstallMode installMode { get { return ApplicationInstallMode.Store; } }
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate { get; set; } = 60;
		public static bool runInBackground { get; set; }
		public static ThreadPriority backgroundLoadingPriority { get; set; }
		public static string[] OpenedUrls { get { return s_OpenedUrls.ToArray(); } }
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void RaiseLog(string msg, LogType type) { LogCallback cb = logMessageReceived; if (cb != null) cb(msg, "", type); }
		public static void OpenURL(string url) { s_OpenedUrls.Add(url); Debug.Log("Application.OpenURL " + url); }
		public static void Quit() { Debug.Log("Application.Quit"); Engine.BroadcastAll("OnApplicationQuit", null); StandIn.Loop.QuitRequested = true; }
		public static void CaptureScreenshot(string filename) { }
		public static void LoadLevel(string name) { }
		internal static void SetDataPath(string dir)
		{
			dir = dir ?? Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
			if (string.IsNullOrEmpty(dir)) dir = ".data";
			s_DataPath = Path.GetFullPath(dir);
			Directory.CreateDirectory(s_DataPath);
		}
		internal static void Reset() { s_OpenedUrls.Clear(); internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; systemLanguage = SystemLanguage.English; logMessageReceived = null; }
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }
	public static class SystemInfo
	{
		public static string deviceModel { get { return "StandIn Phone"; } }
		public static string deviceName { get { return "standin"; } }
		public static string deviceUniqueIdentifier { get { return "standin-device-0001"; } }
		public static DeviceType deviceType { get { return DeviceType.Handheld; } }
		public static string operatingSystem { get { return "Android OS 7.0 / API-24"; } }
		public static int systemMemorySize { get { return 4096; } }
		public static int graphicsMemorySize { get { return 1024; } }
		public static int processorCount { get { return 8; } }
		public static string processorType { get { return "ARM64"; } }
		public static string graphicsDeviceName { get { return "StandIn GPU"; } }
		public static int maxTextureSize { get { return 4096; } }
		public static bool supportsVibration { get { return true; } }
	}

	public static class Handheld
	{
		public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
		public static void PlayFullScreenMovie(string path) { }
		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
	}

	public static class PlayerPrefs
	{
		class Store { public Dictionary<string, int> i { get; set; } = new Dictionary<string, int>(); public Dictionary<string, float> f { get; set; } = new Dictionary<string, float>(); public Dictionary<string, string> s { get; set; } = new Dictionary<string, string>(); }
		static Store s_Store = new Store();
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		internal static void Load()
		{
			s_Store = new Store();
			try { if (File.Exists(FilePath)) s_Store = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) ?? new Store(); }
			catch (Exception e) { Debug.LogWarning("PlayerPrefs: unreadable file " + e.Message); }
		}
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(s_Store)); }
		static void Remove(string key) { s_Store.i.Remove(key); s_Store.f.Remove(key); s_Store.s.Remove(key); }
		public static void SetInt(string key, int value) { Remove(key); s_Store.i[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Remove(key); s_Store.f[key] = value; Save(); }
		public static void SetString(string key, string value) { Remove(key); s_Store.s[key] = value ?? ""; Save(); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return s_Store.i.TryGetValue(key, out v) ? v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { float v; return s_Store.f.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return s_Store.s.TryGetValue(key, out v) ? v : defaultValue; }
		public static bool HasKey(string key) { return s_Store.i.ContainsKey(key) || s_Store.f.ContainsKey(key) || s_Store.s.ContainsKey(key); }
		public static void DeleteKey(string key) { Remove(key); Save(); }
		public static void DeleteAll() { s_Store = new Store(); Save(); }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return false; } }
		public static ILogger unityLogger { get { return Logger.s_Default; } }
		public static ILogger logger { get { return Logger.s_Default; } }
		internal static void Write(string prefix, object message, LogType type)
		{
			string line = prefix + (message == null ? "Null" : message.ToString());
			Console.WriteLine(line);
			lock (StandIn.Loop.Logs) StandIn.Loop.Logs.Add(line);
			Application.RaiseLog(line, type);
		}
		public static void Log(object message) { Write("", message, LogType.Log); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Write("Warning: ", message, LogType.Warning); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { Write("Error: ", message, LogType.Error); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception exception) { Write("Exception: ", exception, LogType.Exception); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		public static void LogAssertion(object message) { Write("Assert: ", message, LogType.Assert); }
		public static void Assert(bool condition) { if (!condition) LogAssertion("Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) LogAssertion(message); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void Break() { }
	}
	public interface ILogger { void Log(object message); bool logEnabled { get; set; } }
	public class Logger : ILogger
	{
		internal static Logger s_Default = new Logger();
		public bool logEnabled { get; set; } = true;
		public void Log(object message) { if (logEnabled) Debug.Log(message); }
	}
}
