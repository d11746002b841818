// Part of the Unity engine stand-in: UnityEvent, UnityEvent<T0>, UnityEvent<T0, T1>, UnityAction, persistent (prefab) listeners.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	// A listener set in a prefab: a method on a target object, with an optional fixed argument.
	[Serializable]
	internal class PersistentCall
	{
		public Object target;
		public string methodName;
		public object argument;
		public bool hasArgument;
		internal void Invoke(object[] dynamicArgs)
		{
			if (target == null) return;
			List<object> candidates = new List<object>();
			if (target is GameObject) { candidates.Add(target); candidates.AddRange(((GameObject)target).GetComponents<Component>()); }
			else candidates.Add(target);
			foreach (object c in candidates)
			{
				foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
				{
					if (m.Name != methodName) continue;
					ParameterInfo[] ps = m.GetParameters();
					object[] args;
					if (ps.Length == 0) args = null;
					else if (ps.Length == 1 && hasArgument) args = new object[] { Convert(argument, ps[0].ParameterType) };
					else if (dynamicArgs != null && ps.Length == dynamicArgs.Length) args = dynamicArgs;
					else continue;
					try { m.Invoke(c, args); }
					catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
					return;
				}
			}
			Debug.LogError("UnityEvent: no public method " + methodName + " on " + target.name);
		}
		static object Convert(object v, Type t)
		{
			if (v == null || t.IsInstanceOfType(v)) return v;
			if (t.IsEnum) return v is string ? Enum.Parse(t, (string)v) : Enum.ToObject(t, System.Convert.ToInt64(v));
			return System.Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
		}
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
		internal readonly List<Delegate> m_Calls = new List<Delegate>();

		protected void AddCall(Delegate d) { if (d != null) m_Calls.Add(d); }
		/// <summary>
		/// Only the last matching delegate is removed in this stub, unlike Unity, where
		/// RemoveListener drops every registration of the same target and method.
		/// </summary>
		protected void RemoveCall(Delegate d) { int i = m_Calls.LastIndexOf(d); if (i >= 0) m_Calls.RemoveAt(i); }
		internal void AddPersistent(PersistentCall c) { m_PersistentCalls.Add(c); }
		internal UnityEventBase CloneFor(Dictionary<object, object> map)
		{
			UnityEventBase e = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (PersistentCall c in m_PersistentCalls)
			{
				object t;
				e.m_PersistentCalls.Add(new PersistentCall { target = c.target != null && map.TryGetValue(c.target, out t) ? (Object)t : c.target, methodName = c.methodName, argument = c.argument, hasArgument = c.hasArgument });
			}
			return e;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddCall(call); }
		public void RemoveListener(UnityAction call) { RemoveCall(call); }
		public void Invoke()
		{
			foreach (PersistentCall c in m_PersistentCalls.ToArray()) c.Invoke(null);
			foreach (Delegate d in m_Calls.ToArray()) ((UnityAction)d)();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { AddCall(call); }
		public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }
		public void Invoke(T0 arg0)
		{
			foreach (PersistentCall c in m_PersistentCalls.ToArray()) c.Invoke(new object[] { arg0 });
			foreach (Delegate d in m_Calls.ToArray()) ((UnityAction<T0>)d)(arg0);
		}
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { AddCall(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { RemoveCall(call); }
		public void Invoke(T0 arg0, T1 arg1)
		{
			foreach (PersistentCall c in m_PersistentCalls.ToArray()) c.Invoke(new object[] { arg0, arg1 });
			foreach (Delegate d in m_Calls.ToArray()) ((UnityAction<T0, T1>)d)(arg0, arg1);
		}
	}
}
