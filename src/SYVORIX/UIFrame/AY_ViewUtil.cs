using System;
using System.Collections;
using UnityEngine;

namespace SYVORIX.UIFrame
{
	public static class AY_ViewUtil
	{
		/// <summary>
		/// Stretches rt over its whole parent.
		/// </summary>
		public static void TransformFullParent(RectTransform rt)
		{
			rt.anchorMin = Vector2.zero;
			rt.anchorMax = Vector2.one;
			rt.offsetMin = Vector2.zero;
			rt.offsetMax = Vector2.zero;
		}

		/// <summary>
		/// Plays a view effect with AY_Tweens on the view's object. Handles the effects the view
		/// manager uses: FromRight/FromLeft, ToLeft/ToRight, ZoomInFadeIn, ZoomOutFadeOut.
		/// </summary>
		internal static void PlayEffect(AY_View view, AY_EffectType type, float time)
		{
			GameObject go = view.gameObject;
			float w = Screen.width;
			switch (type)
			{
			case AY_EffectType.FromRight:
			case AY_EffectType.FromLeft:
				go.transform.localPosition = new Vector3(type == AY_EffectType.FromRight ? w : -w, 0, 0);
				AY_Tween.MoveTo(go, AY_Tween.Hash("position", Vector3.zero, "islocal", true, "time", time));
				break;
			case AY_EffectType.ToLeft:
			case AY_EffectType.ToRight:
				AY_Tween.MoveTo(go, AY_Tween.Hash("position", new Vector3(type == AY_EffectType.ToRight ? w : -w, 0, 0), "islocal", true, "time", time));
				break;
			case AY_EffectType.ZoomInFadeIn:
			case AY_EffectType.ZoomOutFadeOut:
				bool zoomIn = type == AY_EffectType.ZoomInFadeIn;
				if (zoomIn)
				{
					go.transform.localScale = new Vector3(0.5f, 0.5f, 1);
					view.canvasGroup.alpha = 0;
				}
				AY_Tween.ScaleTo(go, AY_Tween.Hash("x", zoomIn ? 1 : 0.5f, "y", zoomIn ? 1 : 0.5f, "time", time));
				AY_Tween.UGUIFadeTo(go, AY_Tween.Hash("alpha", zoomIn ? 1 : 0, "time", time));
				break;
			}
		}

		/// <summary>
		/// Waits time seconds, calling onUpdate with the progress (0..1) every frame.
		/// </summary>
		internal static IEnumerator Progress(float time, Action<float> onUpdate)
		{
			float t = 0;
			while (t < time)
			{
				yield return null;
				t += Time.deltaTime;
				onUpdate(Mathf.Min(1f, t / time));
			}
		}
	}
}
