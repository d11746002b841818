/*
 * Animates one RectTransform value with a coroutine. Tween reads the start value through Get, Run
 * interpolates to the target over time seconds, and Set writes each step to the property chosen by
 * RectTweenType.
 */
using System.Collections;
using UnityEngine;

namespace RalbeVex.UI
{
	/// <summary>
	/// Tweens one property of a RectTransform from its current value to a target, run by a behaviour
	/// on the same object (set at once when there is none active).
	/// </summary>
	public static class RectTweenHelper
	{
		public static void Tween(RectTransform target, Vector2 to, RectTweenType type, float time = 0.2f)
		{
			// Coroutines stop when their host is disabled, so with no active host, or with a time
			// of zero or less, the target is applied at once.
			MonoBehaviour host = target.GetComponent<MonoBehaviour>();
			if (host == null || !host.isActiveAndEnabled || time <= 0f)
			{
				Set(target, type, to);
				return;
			}
			host.StartCoroutine(Run(target, Get(target, type), to, type, time));
		}

		private static IEnumerator Run(RectTransform target, Vector2 from, Vector2 to, RectTweenType type, float time)
		{
			// t grows by frame time, so t / time runs from 0 toward 1; with a time of 0.2 at 60
			// fps that is about 12 steps.
			for (float t = 0f; t < time; t += Time.deltaTime)
			{
				Set(target, type, Vector2.Lerp(from, to, t / time));
				yield return null;
			}
			// The loop exits before t / time reaches 1, so this last Set lands exactly on the
			// target.
			Set(target, type, to);
		}

		private static Vector2 Get(RectTransform rt, RectTweenType type)
		{
			switch (type)
			{
				case RectTweenType.SizeDelta: return rt.sizeDelta;
				case RectTweenType.AnchorPos: return rt.anchoredPosition;
				case RectTweenType.LocalScale: return new Vector2(rt.localScale.x, rt.localScale.y);
				case RectTweenType.AnchorMax: return rt.anchorMax;
				case RectTweenType.AnchorMin: return rt.anchorMin;
				default: return rt.pivot;
			}
		}

		private static void Set(RectTransform rt, RectTweenType type, Vector2 v)
		{
			switch (type)
			{
				case RectTweenType.SizeDelta: rt.sizeDelta = v; break;
				case RectTweenType.AnchorPos: rt.anchoredPosition = v; break;
				// Only x and y are tweened; z keeps its current value.
				case RectTweenType.LocalScale: rt.localScale = new Vector3(v.x, v.y, rt.localScale.z); break;
				case RectTweenType.AnchorMax: rt.anchorMax = v; break;
				case RectTweenType.AnchorMin: rt.anchorMin = v; break;
				default: rt.pivot = v; break;
			}
		}
	}
}
