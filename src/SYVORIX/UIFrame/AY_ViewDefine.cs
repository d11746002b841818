/*
 * Shared UI framework definitions: modal overlay styles, transition effect kinds, view categories,
 * and the interfaces that message views, view animations and animation clips implement.
 */
using UnityEngine;

namespace SYVORIX.UIFrame
{
	public enum ModalOverlayType{
		SolidColor,
		// Use a screenshot with blur and zoom
		BlurZoomOut,
	}

	public enum AY_EffectType
	{
		None,FadeIn,FadeOut,
		ZoomOut,ZoomIn,ZoomOutFadeOut,ZoomInFadeIn,
		FromRight,FromLeft,FromTop,FromBottom,FromRightFadeIn,FromLeftFadeIn,FromTopFadeIn,FromBottomFadeIn,
		ToRight,ToLeft,ToTop,ToBottom,ToRightFadeOut,ToLeftFadeOut,ToTopFadeOut,ToBottomFadeOut,
		SlideToLeft,SlideToRight,SlideToBottom,SlideToTop
	}

	public enum AY_ViewType
	{
		Screen,
		Dialog,
		Hud,
		Loading,
		Message,
		None
	}

	public interface IAY_MessageView
	{
		/// <summary>
		/// The title and args parameters default to null, so Show(msg) is a valid call.
		/// </summary>
		void Show(string msg,string title = null,object args=null);

		AY_MsgAnimEvent onAnimComplete{get;}

		AY_MsgAnimUpdateEvent onAnimUpdate{get;}
	}

	public interface IAY_ViewAnim
	{
		/// <summary>
		/// The begin, complete and update events are getters only; a caller subscribes to them and
		/// then calls Play with an animation name.
		/// </summary>
		OnEffectEvent onBegin { get; }

		OnEffectEvent onComplete { get; }

		OnEffectEvent onUpdate { get; }

		void Play (string animName);
	}
	
	public interface IAY_AnimClip
	{
		void Play (string animName);
	}
}
