// Part of the Unity engine stand-in: the driver (UnityEngine.StandIn.Loop) that does Unity's part for the host and the tests.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.StandIn
{
	public static class Loop
	{
		public static List<string> Logs = new List<string>();
		public static Func<string> ShowHeader;
		public static bool QuitRequested { get; internal set; }
		static readonly List<MonoBehaviour> s_StartComponents = new List<MonoBehaviour>();

		// A fresh world: no objects, time 0, input and GUI cleared, PlayerPrefs reloaded, static fields of the game back to their initial values.
		public static void Reset(string dataDir = null)
		{
			Engine.Clear();
			// The new data folder first: the game's static initializers below may read PlayerPrefs.
			Application.SetDataPath(dataDir);
			PlayerPrefs.Load();
			Assembly game = GameAssembly();
			if (game != null) ResetStatics(game);
			Time.Reset();
			Input.Clear();
			GUI.ResetAll();
			Resources.s_Cache.Clear();
			EventSystem.ResetAll();
			EventSystems.Pointer.Reset();
			Random.InitState(1);
			s_StartComponents.Clear();
			QuitRequested = false;
			lock (Logs) Logs.Clear();
		}

		// The game's scripts (loaded here if nothing has touched them yet).
		internal static Assembly GameAssembly()
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) if (a.GetName().Name == "Assembly-CSharp") return a;
			try { return Assembly.Load("Assembly-CSharp"); } catch (Exception) { return null; }
		}

		// Reflection no longer re-runs a type initializer, so its code is called through its function pointer.
		static unsafe void ResetStatics(Assembly a)
		{
			Type[] types;
			try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
			foreach (Type t in types)
			{
				if (t.ContainsGenericParameters || t.IsEnum) continue;
				try
				{
					RuntimeHelpers.RunClassConstructor(t.TypeHandle);
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
					if (t.TypeInitializer != null) ((delegate*<void>)t.TypeInitializer.MethodHandle.GetFunctionPointer())();
				}
				catch (Exception e) { Console.WriteLine("Loop.Reset: statics of " + t.FullName + ": " + (e.InnerException ?? e).Message); }
			}
		}

		// Resources/Views/<component>.prefab.json if present, else a new GameObject with that MonoBehaviour. Makes an EventSystem once.
		public static GameObject Start(string component)
		{
			if (EventSystem.current == null) new GameObject("EventSystem", typeof(EventSystem), typeof(StandaloneInputModule));
			GameObject prefab = Resources.Load<GameObject>("Views/" + component);
			GameObject go;
			if (prefab != null)
			{
				go = Object.Instantiate(prefab);
				go.name = prefab.name;
			}
			else
			{
				Type t = PrefabLoader.FindType(component);
				if (t == null || !typeof(MonoBehaviour).IsAssignableFrom(t)) throw new ArgumentException("no MonoBehaviour or prefab named " + component);
				go = new GameObject(component);
				go.AddComponent(t);
			}
			Component c = go.GetComponent(component);
			foreach (Component x in c != null ? new Component[] { c } : go.GetComponents<MonoBehaviour>()) s_StartComponents.Add((MonoBehaviour)x);
			return go;
		}

		public static void Frame() { Engine.Frame(); }
		// The app goes to the background (OnApplicationFocus false, OnApplicationPause true), no frames run while the given
		// seconds pass on the clock (the code measures time away by it), and it comes back (OnApplicationPause false,
		// OnApplicationFocus true), then one frame.
		public static void Pause(float seconds)
		{
			Engine.BroadcastAll("OnApplicationFocus", false);
			Engine.BroadcastAll("OnApplicationPause", true);
			System.Threading.Thread.Sleep(TimeSpan.FromSeconds(seconds));
			Engine.BroadcastAll("OnApplicationPause", false);
			Engine.BroadcastAll("OnApplicationFocus", true);
			Engine.Frame();
		}
		public static void Run(float seconds) { int n = (int)Math.Round(seconds * 60f); for (int i = 0; i < n; i++) Engine.Frame(); }

		// Active object whose name or path ends with the text; the last in hierarchy order (topmost) wins.
		public static GameObject Find(string nameOrPathSuffix)
		{
			GameObject best = null, loose = null;
			foreach (GameObject go in Engine.AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				string path = go.transform.GetPath();
				if (go.name == nameOrPathSuffix || path == nameOrPathSuffix || path.EndsWith("/" + nameOrPathSuffix)) best = go;
				else if (path.EndsWith(nameOrPathSuffix)) loose = go;
			}
			return best ?? loose;
		}

		static GameObject Target(string name)
		{
			GameObject go = Find(name);
			return go != null && CanvasGroup.Allows(go.transform, true) ? go : null;
		}

		public static bool Click(string name)
		{
			if (!Down(name)) return false;
			Up();
			return true;
		}
		public static bool Down(string name)
		{
			GameObject go = Target(name);
			if (go == null) return false;
			Input.Press(KeyCode.Mouse0);
			EventSystems.Pointer.Press(go);
			Engine.Frame();
			return true;
		}
		public static bool Enter(string name)
		{
			GameObject go = Target(name);
			if (go == null) return false;
			EventSystems.Pointer.Move(go);
			Engine.Frame();
			return true;
		}
		public static void Up()
		{
			Input.Release(KeyCode.Mouse0);
			EventSystems.Pointer.Release();
			Engine.Frame();
		}

		// A key down for one frame (GetKeyDown), released at the start of the next.
		public static void Key(string keyCode)
		{
			KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), keyCode, true);
			Input.Press(k);
			Engine.Frame();
			Input.Release(k);
		}

		// IMGUI: the next OnGUI pass sees the button with this label pressed (true if one was drawn).
		public static bool Gui(string label) { GUI.s_PendingPress = label; Engine.Frame(); return GUI.s_Pressed; }
		public static void GuiText(string text) { GUI.s_PendingText = text; Engine.Frame(); }
		// Values for the sliders and toggles of the next pass, in drawing order ("0.3 - true": the second is left as it is).
		public static void GuiValue(string v) { foreach (string s in v.Split(' ', StringSplitOptions.RemoveEmptyEntries)) GUI.s_PendingValues.Enqueue(s); Engine.Frame(); }

		public static bool Type(string name, string text)
		{
			GameObject go = Find(name);
			InputField f = go == null ? null : go.GetComponent<InputField>() ?? go.GetComponentInChildren<InputField>() ?? go.GetComponentInParent<InputField>();
			if (f == null || !f.IsInteractable()) return false;
			f.ActivateInputField();
			f.text = text;
			f.DeactivateInputField();
			Engine.Frame();
			return true;
		}

		// A public method of the start component(s), as a scene button wired to it would call it.
		public static object Call(string method)
		{
			foreach (MonoBehaviour c in s_StartComponents)
			{
				if (c == null) continue;
				foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
				{
					if (m.Name != method || !Array.TrueForAll(m.GetParameters(), p => p.IsOptional)) continue;
					object[] args = Array.ConvertAll(m.GetParameters(), p => System.Type.Missing);
					object r;
					try { r = m.Invoke(c, args); }
					catch (TargetInvocationException e) { throw e.InnerException ?? e; }
					Engine.Frame();
					return r;
				}
			}
			throw new MissingMethodException("no public method " + method + " on the start component(s)");
		}

		// What is on screen: header (current screen/dialogs), visible texts, buttons, toggles, input fields, last OnGUI controls.
		public static string Show()
		{
			StringBuilder sb = new StringBuilder();
			if (ShowHeader != null)
			{
				string h = null;
				try { h = ShowHeader(); } catch (Exception e) { h = "(header failed: " + e.Message + ")"; }
				if (!string.IsNullOrEmpty(h)) sb.AppendLine(h.TrimEnd());
			}
			foreach (GameObject go in Engine.AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				string path = go.transform.GetPath();
				foreach (Component c in go.GetComponents<Component>())
				{
					if (c is Behaviour && !((Behaviour)c).enabled) continue;
					if (c is Text && ((Text)c).text.Length > 0) sb.AppendLine("text " + path + ": \"" + ((Text)c).text.Replace("\n", "\\n") + "\"");
					else if (c is Button) sb.AppendLine("button " + path + (((Button)c).IsInteractable() ? "" : " (disabled)"));
					else if (c is Toggle) sb.AppendLine("toggle " + path + " [" + (((Toggle)c).isOn ? "x" : " ") + "]");
					else if (c is InputField) sb.AppendLine("input " + path + ": \"" + ((InputField)c).text + "\"");
				}
			}
			if (GUI.s_Last.Count > 0)
			{
				sb.AppendLine("gui:");
				foreach (string s in GUI.s_Last) sb.AppendLine("  " + s);
			}
			return sb.ToString();
		}
	}
}
