/*
 * Runs a timed animation as a coroutine and only raises events; listeners on onUpdate must apply
 * the progress themselves.
 */
using System.Collections;
using UnityEngine;

namespace SYVORIX.UIFrame
{
	/// <summary>
	/// A view's named animation (e.g. "nextPack") of m_Time seconds: onBegin(name), onUpdate(progress
	/// 0..1) every frame, then onComplete(name).
	/// </summary>
	public class AY_ViewAnim : MonoBehaviour, IAY_ViewAnim
	{
		[SerializeField] private float m_Time = 1f;

		private OnEffectEvent m_OnBegin = new OnEffectEvent();
		private OnEffectEvent m_OnComplete = new OnEffectEvent();
		private OnEffectEvent m_OnUpdate = new OnEffectEvent();

		public OnEffectEvent onBegin { get { return m_OnBegin; } }

		public OnEffectEvent onComplete { get { return m_OnComplete; } }

		public OnEffectEvent onUpdate { get { return m_OnUpdate; } }

		public void Play(string animName)
		{
			// Each call starts its own coroutine, so overlapping calls interleave their events.
			StartCoroutine(PlayAnim(animName));
		}

		private IEnumerator PlayAnim(string animName)
		{
			m_OnBegin.Invoke(animName);
			// Progress is boxed as object for OnEffectEvent; with m_Time zero or less, no update
			// fires and onComplete follows onBegin.
			yield return AY_ViewUtil.Progress(m_Time, p => m_OnUpdate.Invoke(p));
			m_OnComplete.Invoke(animName);
		}
	}
}
