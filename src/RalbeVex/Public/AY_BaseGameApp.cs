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

		// The game keeps the library's banner looks (none shown) and leaves notifications on.
		public static AY_AdBannerBGStyle GetAdBannerBGStyle()
		{
			return new AY_AdBannerBGStyle();
		}

		public static AY_AdBannerButtonStyle GetAdBannerButtonStyle()
		{
			return new AY_AdBannerButtonStyle();
		}

		public static void OnADBannerButtonClickInter()
		{
		}

		public static bool GetNotificationEnabled()
		{
			return true;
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

		protected virtual void DealRedeemAction(JSONNode action)
		{
		}

		protected virtual bool OnSetDebugFlag(string flag, bool value)
		{
			return false;
		}
	}
}
