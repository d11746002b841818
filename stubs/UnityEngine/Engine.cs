// Part of the Unity engine stand-in: the scene registry, message dispatch by reflection and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static List<GameObject> s_Roots = new List<GameObject>();
		internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static List<Object> s_DestroyQueue = new List<Object>();
		internal static List<KeyValuePair<float, Object>> s_DestroyTimed = new List<KeyValuePair<float, Object>>();

		internal static void Clear()
		{
			foreach (GameObject go in s_Roots.ToArray()) { try { DestroyNow(go); } catch (Exception) { } }
			s_Roots.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_DestroyQueue.Clear(); s_DestroyTimed.Clear();
		}

		internal static void Register(GameObject root)
		{
			if (root.m_InScene) return;
			if (root.transform.m_Parent == null) s_Roots.Add(root);
			MarkInScene(root);
		}
		static void MarkInScene(GameObject go) { go.m_InScene = true; foreach (Transform c in go.transform.m_Children) MarkInScene(c.gameObject); }

		// Every scene object in hierarchy order (roots in order, depth first).
		internal static List<GameObject> AllObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject r in s_Roots.ToArray()) AddTree(r, list);
			return list;
		}
		static void AddTree(GameObject go, List<GameObject> list) { list.Add(go); foreach (Transform c in go.transform.m_Children) AddTree(c.gameObject, list); }

		// ---- messages ----
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name, int argc)
		{
			var key = (type, name, argc);
			MethodInfo found;
			lock (s_Methods)
			{
				if (s_Methods.TryGetValue(key, out found)) return found;
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && !m.IsGenericMethodDefinition && (argc < 0 || m.GetParameters().Length == argc)) { found = m; break; }
				s_Methods[key] = found;
			}
			return found;
		}

		internal static bool Send(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), name, args.Length);
			if (m == null) return false;
			Invoke(b, m, args.Length == 0 ? null : args);
			return true;
		}
		internal static bool SendArg(MonoBehaviour b, string name, object value)
		{
			MethodInfo m = FindMethod(b.GetType(), name, 1);
			if (m != null) { Invoke(b, m, new object[] { value }); return true; }
			m = FindMethod(b.GetType(), name, 0);
			if (m != null) { Invoke(b, m, null); return true; }
			return false;
		}
		static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try
			{
				object r = m.Invoke(b, args);
				if (r is IEnumerator && b.isActiveAndEnabled) b.StartCoroutine((IEnumerator)r);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogException(e); }
		}

		// ---- lifecycle ----
		internal static void Awaken(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || b.m_Awoken || b.m_Destroyed) return;
			b.m_Awoken = true;
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb != null) { s_Behaviours.Add(mb); Send(mb, "Awake"); }
			if (b.m_Enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy) CallEnable(b);
		}
		internal static void CallEnable(Behaviour b)
		{
			if (b.m_EnabledCalled) return;
			b.m_EnabledCalled = true;
			if (b is MonoBehaviour) Send((MonoBehaviour)b, "OnEnable");
		}
		internal static void CallDisable(Behaviour b)
		{
			if (!b.m_EnabledCalled) return;
			b.m_EnabledCalled = false;
			if (b is MonoBehaviour) Send((MonoBehaviour)b, "OnDisable");
		}
		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null || b.m_Destroyed || !go.activeInHierarchy) continue;
				if (!b.m_Awoken) Awaken(b);
				else if (b.m_Enabled) CallEnable(b);
			}
			foreach (Transform t in go.transform.m_Children.ToArray()) if (t.gameObject.m_ActiveSelf) Activate(t.gameObject);
		}
		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null) continue;
				CallDisable(b);
				if (b is MonoBehaviour) ((MonoBehaviour)b).StopAllCoroutines();
			}
			foreach (Transform t in go.transform.m_Children.ToArray()) if (t.gameObject.m_ActiveSelf) Deactivate(t.gameObject);
		}

		// ---- destruction ----
		internal static void QueueDestroy(Object o) { if (!s_DestroyQueue.Contains(o)) s_DestroyQueue.Add(o); }
		internal static void DestroyLater(Object o, float t) { s_DestroyTimed.Add(new KeyValuePair<float, Object>(Time.time + t, o)); }
		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy) Deactivate(go);
				Transform t = go.transform;
				if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t); else s_Roots.Remove(go);
				KillTree(go);
				return;
			}
			Component c = o as Component;
			if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
			if (c != null)
			{
				if (c is Behaviour) KillComponent((Behaviour)c, true);
				if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
			}
			o.m_Destroyed = true;
		}
		static void KillTree(GameObject go)
		{
			foreach (Transform t in go.transform.m_Children.ToArray()) KillTree(t.gameObject);
			foreach (Component c in go.m_Components.ToArray()) if (c is Behaviour) KillComponent((Behaviour)c, false);
			foreach (Component c in go.m_Components) c.m_Destroyed = true;
			go.m_Destroyed = true;
		}
		static void KillComponent(Behaviour b, bool disable)
		{
			if (b.m_Destroyed) return;
			if (disable) CallDisable(b);
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb != null)
			{
				mb.StopAllCoroutines();
				if (b.m_Awoken) Send(mb, "OnDestroy");
				s_Behaviours.Remove(mb);
			}
			b.m_Destroyed = true;
		}

		// ---- the frame ----
		internal static void Frame()
		{
			Time.Advance();
			Input.BeginFrame();
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
				if (!b.m_Started && b.isActiveAndEnabled) { b.m_Started = true; Send(b, "Start"); }
			// No FixedUpdate is sent in the frame, unlike Unity, which sends it on its fixed time
			// step.
			SendStarted("Update");
			RunCoroutines(false);
			SendStarted("LateUpdate");
			// The cameras "render": scripts on a camera get OnPreRender, then OnPostRender (no pixels are drawn).
			foreach (string msg in new[] { "OnPreRender", "OnPostRender" })
				foreach (MonoBehaviour b in s_Behaviours.ToArray())
					if (b.m_Started && b.isActiveAndEnabled && FindMethod(b.GetType(), msg, 0) != null && b.GetComponent<Camera>() != null) Send(b, msg);
			GUI.BeginPass();
			// OnGUI is sent once per frame here, unlike Unity, which sends it for each GUI event,
			// so at least a layout and a repaint pass per frame.
			SendStarted("OnGUI");
			GUI.EndPass();
			RunCoroutines(true);
			foreach (KeyValuePair<float, Object> kv in s_DestroyTimed.ToArray())
				if (Time.time >= kv.Key) { s_DestroyTimed.Remove(kv); QueueDestroy(kv.Value); }
			while (s_DestroyQueue.Count > 0)
			{
				Object o = s_DestroyQueue[0];
				s_DestroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
			Input.EndFrame();
		}

		// The message to every started, active and enabled behaviour.
		static void SendStarted(string message)
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
				if (b.m_Started && b.isActiveAndEnabled) Send(b, message);
		}

		static void RunCoroutines(bool endOfFrame)
		{
			s_Coroutines.RemoveAll(c => c.m_Done);
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done) continue;
				if (c.m_Owner.m_Destroyed || !c.m_Owner.gameObject.activeInHierarchy) { c.Stop(); continue; }
				if (c.Ready(endOfFrame)) c.Step();
			}
		}

		internal static void BroadcastAll(string message, object arg)
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray()) if (b.isActiveAndEnabled) SendArg(b, message, arg);
		}
	}
}
