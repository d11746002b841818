using UnityEngine;
using RalbeVex.Public;

namespace SYVORIX.UIFrame
{
	/// <summary>
	/// A full screen; AY_ViewManager shows one at a time (GotoScreen). A screen without a class of its
	/// own (plain AY_ScreenView on its prefab) leads back to HomeScreen from any of its buttons.
	/// </summary>
	public class AY_ScreenView : AY_View
	{
		[SerializeField] private ADBannerMode m_AdBannerMode = ADBannerMode.careLess;

		/// <summary>
		/// Leaves room for the ad banner at the bottom when it is (forAlreadyShow) or will be shown.
		/// </summary>
		public virtual void FitAdBanner(bool forAlreadyShow = false)
		{
			bool show = forAlreadyShow
				? GetAdBannerMode() != ADBannerMode.hide && AY_AdsUtils.IsADBannerAlreadyShow()
				: AY_AdsUtils.IsADBannerWillShow(GetAdBannerMode(), GetAdBannerMaxHeight());
			rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, show ? AY_AdsUtils.GetADBannerHeight() : 0);
		}

		protected ADBannerMode GetAdBannerMode()
		{
			return m_AdBannerMode;
		}

		/// <summary>
		/// The tallest banner this screen has room for.
		/// </summary>
		public virtual float GetAdBannerMaxHeight()
		{
			return 1920;
		}

		protected virtual void OnAdBannerShow()
		{
			FitAdBanner(true);
		}

		protected virtual void OnAdBannerHide()
		{
			FitAdBanner(true);
		}

		internal void AdBannerChanged(bool shown)
		{
			if (shown)
			{
				OnAdBannerShow();
			}
			else
			{
				OnAdBannerHide();
			}
		}
	}
}
