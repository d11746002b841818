// Part of the Unity engine stand-in: MonoBehaviour, coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> m_Coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (m_GameObject == null || !m_GameObject.activeInHierarchy || m_Destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			m_Coroutines.Add(c);
			Engine.s_Coroutines.Add(c);
			c.Step();
			return c;
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null && routine.m_Owner == this) routine.Stop(); }
		public void StopAllCoroutines() { foreach (Coroutine c in m_Coroutines.ToArray()) c.Stop(); }


		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal object m_Wait;
		internal int m_WaitFrame;
		internal float m_WaitUntil;
		internal bool m_Done;
		internal Coroutine m_Waiter;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Routine = routine; }

		internal void Stop()
		{
			m_Done = true;
			m_Owner.m_Coroutines.Remove(this);
			if (m_Wait is Coroutine) ((Coroutine)m_Wait).Stop();
		}

		// Resumes the routine and records what it waits for next.
		internal void Step()
		{
			if (m_Done) return;
			bool more;
			try { more = m_Routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (m_Done) return;
			if (!more)
			{
				Stop();
				if (m_Waiter != null && !m_Waiter.m_Done && m_Waiter.m_Wait == this) m_Waiter.Step();
				return;
			}
			object w = m_Routine.Current;
			if (w is IEnumerator) w = m_Owner.StartCoroutine((IEnumerator)w);
			if (w is Coroutine && !((Coroutine)w).m_Done) ((Coroutine)w).m_Waiter = this;
			m_Wait = w;
			m_WaitFrame = Time.frameCount;
			if (w is WaitForSeconds) m_WaitUntil = Time.time + ((WaitForSeconds)w).m_Seconds;
		}

		// True when the routine may continue in this phase of the frame.
		internal bool Ready(bool endOfFrame)
		{
			object w = m_Wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is WaitForSeconds) return Time.time >= m_WaitUntil;
			if (w is Coroutine) return ((Coroutine)w).m_Done;
			if (w is WWW) return ((WWW)w).isDone;
			return Time.frameCount > m_WaitFrame;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
