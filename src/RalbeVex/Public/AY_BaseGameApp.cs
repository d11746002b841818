using UnityEngine;
using SimpleJSON;

namespace RalbeVex.Public
{
	// Base of the game's start object: the library calls the static hooks, the running game answers through the virtuals.
	public class AY_BaseGameApp : MonoBehaviour
	{
		protected static AY_BaseGameApp current;

		// A subclass that has its own Awake calls base.Awake().
		protected virtual void Awake()
		{
			current = this;
		}

		public static AY_AdBannerBGStyle GetAdBannerBGStyle()
		{
			return current != null ? current.OnGetAdBannerBGStyle() : new AY_AdBannerBGStyle();
		}

		public static AY_AdBannerButtonStyle GetAdBannerButtonStyle()
		{
			return current != null ? current.OnGetAdBannerButtonStyle() : new AY_AdBannerButtonStyle();
		}

		public static void OnADBannerButtonClickInter()
		{
			if (current != null)
				current.OnADBannerButtonClick();
		}

		public static bool GetNotificationEnabled()
		{
			return current != null ? current.OnGetNotificationEnabled() : true;
		}

		public static void DealRedeemActionInter(JSONNode action)
		{
			if (current != null)
				current.DealRedeemAction(action);
		}

		// Sets a game debug flag (e.g. "_rate_test"); false when there is no game or it has no such flag.
		public static bool SetDebugFlag(string flag, bool value)
		{
			return current != null && current.OnSetDebugFlag(flag, value);
		}

		protected virtual AY_AdBannerBGStyle OnGetAdBannerBGStyle()
		{
			return new AY_AdBannerBGStyle();
		}

		protected virtual AY_AdBannerButtonStyle OnGetAdBannerButtonStyle()
		{
			return new AY_AdBannerButtonStyle();
		}

		protected virtual void OnADBannerButtonClick()
		{
		}

		protected virtual bool OnGetNotificationEnabled()
		{
			return true;
		}

		protected virtual void DealRedeemAction(JSONNode action)
		{
		}

		protected virtual bool OnSetDebugFlag(string flag, bool value)
		{
			return false;
		}
	}
}
