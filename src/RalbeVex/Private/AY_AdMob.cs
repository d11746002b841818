/*
 * Wraps the Google Mobile Ads banner, interstitial and rewarded video through static state only.
 * Unit ids are read lazily from app parameters. Each request builds a new ad object, wires its
 * event handlers and loads it, with test-device mode taken from system data. A banner is shown
 * only when every entry in the control-source map is true, so game code and the interstitial flow
 * each hold a vote over its visibility. Init preloads an interstitial and hooks rewarded-video
 * events, and each interstitial's close handler re-shows the banner and preloads the next one.
 */
using System.Collections.Generic;
using System.Linq;
using RalbeVex.Public;
using GoogleMobileAds.Api;
using SimpleJSON;
using UnityEngine;
namespace RalbeVex.Private
{
	public class AY_AdMob
	{
		public const string KEY_ADMOB_TEST_MODE = "key_admob_test_mode";

		public const string KEY_FBAD_TEST_MODE = "key_fbad_test_mode";

		private const string BANNER_CONTROL_SOURCE_GAME = "game";

		private const string BANNER_CONTROL_SOURCE_INTERSTITIAL = "interstitial";

		/// <summary>
		/// Provider label; the tracking calls below pass the same value as a literal.
		/// </summary>
		private const string AD_PROVIDER = "sam";

		private static string mAdBannerUnitId;

		private static string mAdInterstitialUnitId;

		private static string mAdRewardBasedVideoUnitId;

		private static BannerView bannerView;

		/// <summary>
		/// Set true when ShowBanner or the load handler sees the banner shown, and false on hide;
		/// IsBannerShow asks the view directly instead.
		/// </summary>
		private static bool isBannerShow;

		/// <summary>
		/// True from RequestBanner until HandleBannerLoaded. A failed load only logs and leaves it
		/// set, so ShowBanner treats the request as pending until bannerRequestTimeout passes.
		/// </summary>
		private static bool adBannerLoading;

		/// <summary>
		/// Time.time of the last banner request, in seconds since startup, compared against
		/// bannerRequestTimeout.
		/// </summary>
		private static float lastBannerRequestTime;

		private static int bannerRequestTimeout;

		private static InterstitialAd interstitial;

		private static bool interstitialLoading;

		private static bool isInterstitialShow;

		private static float lastInterstitialRequestTime;

		private static int intersitialRequestTimeout;

		/// <summary>
		/// Consecutive failed interstitial loads, reset to zero only by a successful load.
		/// </summary>
		private static int interstitialLoadFailedTime;

		private static int interstitialLoadFailMaxTime;

		/// <summary>
		/// The caller's data for the interstitial last asked for, handed to the open and click
		/// recorders.
		/// </summary>
		private static JSONNode interstitialAdData;

		private static RewardBasedVideoAd rewardBasedVideo;

		/// <summary>
		/// Maps each control source to whether it currently allows the banner. A key exists only
		/// once written, so "interstitial" has no say until the interstitial flow first sets it.
		/// </summary>
		private static Dictionary<string, bool> adBannerControlSource;

		/// <summary>
		/// Read once from the "appparams" section; a missing value is stored as an empty string
		/// and, being non-null, is not read again.
		/// </summary>
		private static string adBannerUnitId
		{
			get
			{
				if (mAdBannerUnitId == null)
				{
					mAdBannerUnitId = AY_Data.GetString("appparams", "ad_admob_id", string.Empty);
				}
				return mAdBannerUnitId;
			}
		}

		private static string adInterstitialUnitId
		{
			get
			{
				if (mAdInterstitialUnitId == null)
				{
					mAdInterstitialUnitId = AY_Data.GetString("appparams", "ad_admob_int_id", string.Empty);
				}
				return mAdInterstitialUnitId;
			}
		}

		private static string adAdRewardBasedVideoUnitId
		{
			get
			{
				if (mAdRewardBasedVideoUnitId == null)
				{
					mAdRewardBasedVideoUnitId = AY_Data.GetString("appparams", "ad_admob_video_id", string.Empty);
				}
				return mAdRewardBasedVideoUnitId;
			}
		}

		/// <summary>
		/// Timeouts are in seconds of Time.time. The Audience Network test flag is read only once,
		/// here, on first use of this class.
		/// </summary>
		static AY_AdMob()
		{
			bannerRequestTimeout = 120;
			intersitialRequestTimeout = 120;
			interstitialLoadFailMaxTime = 5;
			if (AY_Data.GetInt(AY_Data.STR_SYS, "key_fbad_test_mode", 0) > 0)
			{
				AY_FBAudienceNetwork.AddTestDevice();
			}
			adBannerControlSource = new Dictionary<string, bool>();
			// "game" starts false, so no banner appears until game code calls ShowBanner.
			adBannerControlSource["game"] = false;
		}

		/// <summary>
		/// Handlers are added with +=, so calling this twice hooks each rewarded-video handler
		/// twice.
		/// </summary>
		public static void Init()
		{
			RequestInterstitial();
			rewardBasedVideo = RewardBasedVideoAd.Instance;
			rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
			rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
			rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
			rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
			rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
			rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
			rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
		}

		/// <summary>
		/// Records this source's vote first, then returns early unless all votes are true. Example:
		/// after HideBanner(true, "interstitial"), a ShowBanner() from the game finds the
		/// "interstitial" vote still false and shows nothing.
		/// </summary>
		public static void ShowBanner(bool isSilence = false, string controlSource = "game")
		{
			adBannerControlSource[controlSource] = true;
			if (!IsAllControlSourceTrue())
			{
				return;
			}
			if (isBannerShow)
			{
				AY_Debug.Log("AY_AdMob ShowBanner: Already shown");
				return;
			}
			// While a request is younger than the timeout, the pending view is shown with the
			// banner button, but isBannerShow is not set; HandleBannerLoaded sets it from the
			// view. Requests older than the timeout are replaced.
			if (adBannerLoading)
			{
				if (Time.time - lastBannerRequestTime < bannerRequestTimeout)
				{
					AY_Debug.Log("AY_AdMob ShowBanner: Loading");
					if (bannerView != null)
					{
						bannerView.Show();
						AY_AdsUtils.ShowADBannerButton();
					}
				}
				else
				{
					RequestBanner();
				}
			}
			else if (bannerView != null)
			{
				AY_GTA.TrackeventAdView("banner", "sam");
				bannerView.Show();
				isBannerShow = true;
				AY_AdsUtils.ShowADBannerBG();
				if (!isSilence)
				{
					// The event carries the banner height in canvas units, truncated to int.
					AY_EventDispatcher.Instance.Dispatch("adbanner_show", (int)GetSmartAdBannerHeightPx());
				}
			}
			else
			{
				RequestBanner();
			}
		}

		/// <summary>
		/// Clears the vote even when no banner view exists, so the banner stays blocked until this
		/// same source shows again.
		/// </summary>
		public static void HideBanner(bool isSilence = false, string controlSource = "game")
		{
			adBannerControlSource[controlSource] = false;
			if (bannerView != null)
			{
				bannerView.Hide();
				isBannerShow = false;
				AY_AdsUtils.HideADBannerBG();
				AY_AdsUtils.HideADBannerButton();
				if (!isSilence)
				{
					AY_EventDispatcher.Instance.Dispatch("adbanner_hide");
				}
			}
		}

		/// <summary>
		/// Returns the cached flag, which can differ from IsBannerShow while a load is pending.
		/// </summary>
		public static bool IsBannerAlreadyShow()
		{
			return isBannerShow;
		}

		public static bool IsBannerShow()
		{
			if (bannerView == null)
			{
				return false;
			}
			return bannerView.isShown;
		}

		public static bool IsBannerLoading()
		{
			return adBannerLoading;
		}

		/// <summary>
		/// The data is stored even when the ad is not ready. In that case a new load starts,
		/// subject to the busy guard, and nothing is shown, so the caller must ask again.
		/// </summary>
		public static void ShowInterstitial(JSONNode adData)
		{
			interstitialAdData = adData;
			if (interstitial != null && interstitial.IsLoaded())
			{
				// Silently vetoes the banner while the interstitial is up;
				// HandleInterstitialClosed lifts the veto.
				HideBanner(true, "interstitial");
				interstitial.Show();
				AY_EventDispatcher.Instance.Dispatch("adinterstitial_show");
			}
			else
			{
				RequestInterstitial();
			}
		}

		public static bool IsInterstitialShow()
		{
			return isInterstitialShow;
		}

		/// <summary>
		/// Converts the native smart-banner height from screen pixels to canvas units by scaling
		/// with canvas height over screen height. Example: 168 px on a 1920-pixel screen with a
		/// 1280-unit canvas gives 168 * 1280 / 1920 = 112. A negative native value yields 0, and
		/// without a canvas root the raw pixels are returned.
		/// </summary>
		public static float GetSmartAdBannerHeightPx()
		{
			float heightPx = AY_Android.GetSmartBannerHeightPixel();
			if (heightPx < 0f)
			{
				return 0f;
			}
			if (AY_Utils.GetCanvasRoot() != null)
			{
				heightPx = heightPx * AY_Utils.GetCanvasRoot().GetComponent<RectTransform>().sizeDelta.y / Screen.height;
			}
			return heightPx;
		}

		private static bool IsAllControlSourceTrue()
		{
			return !adBannerControlSource.Values.Contains(false);
		}

		/// <summary>
		/// The old view is destroyed first, so only one banner and one set of its handlers exist.
		/// The banner button is shown until the load handler hides it.
		/// </summary>
		private static void RequestBanner()
		{
			adBannerLoading = true;
			lastBannerRequestTime = Time.time;
			if (bannerView != null)
			{
				bannerView.Destroy();
				bannerView = null;
			}
			bannerView = new BannerView(adBannerUnitId, AdSize.SmartBanner, AdPosition.Bottom);
			bannerView.OnAdLoaded += HandleBannerLoaded;
			bannerView.OnAdFailedToLoad += HandleBannerFailedToLoad;
			bannerView.OnAdOpening += HandleBannerOpened;
			bannerView.OnAdClosed += HandleBannerClosed;
			bannerView.OnAdLeavingApplication += HandleBannerLeftApplication;
			AdRequest request = createAdRequest();
			bannerView.LoadAd(request);
			AY_AdsUtils.ShowADBannerButton();
		}

		private static void RequestInterstitial()
		{
			// Skips while a load is in flight and younger than the timeout; after 120 seconds a
			// stuck load is abandoned and replaced.
			if (interstitialLoading && Time.time - lastInterstitialRequestTime < intersitialRequestTimeout)
			{
				AY_Debug.LogWarning("AY_AdMob RequestInterstitial load busying!");
				return;
			}
			interstitialLoading = true;
			lastInterstitialRequestTime = Time.time;
			if (interstitial != null)
			{
				interstitial.Destroy();
				interstitial = null;
			}
			interstitial = new InterstitialAd(adInterstitialUnitId);
			interstitial.OnAdLoaded += HandleInterstitialLoaded;
			interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
			interstitial.OnAdOpening += HandleInterstitialOpened;
			interstitial.OnAdClosed += HandleInterstitialClosed;
			interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
			// Each new interstitial gets a fresh purchase processor, which reads the current SKU
			// list.
			GoogleMobileAdsHandler purchaseProcessor = new GoogleMobileAdsHandler();
			interstitial.SetInAppPurchaseProcessor(purchaseProcessor);
			AdRequest request = createAdRequest();
			interstitial.LoadAd(request);
		}

		private static void RequestRewardBasedVideo()
		{
			rewardBasedVideo.LoadAd(createAdRequest(), adAdRewardBasedVideoUnitId);
		}

		private static void ShowRewardBasedVideo()
		{
			if (rewardBasedVideo.IsLoaded())
			{
				rewardBasedVideo.Show();
			}
			else
			{
				AY_Debug.Log("Reward based video ad is not ready yet.");
			}
		}

		/// <summary>
		/// With test mode on in system data, the request registers this device, with its id read
		/// from the Android side, as a test device.
		/// </summary>
		private static AdRequest createAdRequest()
		{
			AdRequest result;
			if (AY_Data.GetInt(AY_Data.STR_SYS, "key_admob_test_mode", 0) > 0)
			{
				string admobDeviceId = AY_Android.GetAdmobDeviceId();
				Debug.Log("admobDeviceId: " + admobDeviceId);
				result = new AdRequest.Builder().AddTestDevice(admobDeviceId).Build();
			}
			else
			{
				result = new AdRequest.Builder().Build();
			}
			return result;
		}

		private static void HandleBannerLoaded(object sender, System.EventArgs args)
		{
			// Only a pending request's load is acted on. The shown flag comes from the view
			// itself, and the show event fires only if the view is visible.
			if (adBannerLoading)
			{
				adBannerLoading = false;
				isBannerShow = bannerView.isShown;
				if (bannerView.isShown)
				{
					AY_GTA.TrackeventAdView("banner", "sam");
					AY_AdsUtils.ShowADBannerBG();
					// The button shown during loading is hidden once the banner is up.
					AY_AdsUtils.HideADBannerButton();
					AY_EventDispatcher.Instance.Dispatch("adbanner_show", (int)GetSmartAdBannerHeightPx());
				}
			}
			AY_Debug.Log("AY_AdMob HandleAdLoaded event received.");
		}

		private static void HandleBannerFailedToLoad(object sender, AdFailedToLoadEventArgs args)
		{
			AY_Debug.Log("AY_AdMob HandleFailedToReceiveAd event received with message: " + args.Message);
		}

		private static void HandleBannerOpened(object sender, System.EventArgs args)
		{
			AY_Debug.Log("AY_AdMob HandleAdOpened event received");
		}

		private static void HandleBannerClosed(object sender, System.EventArgs args)
		{
			AY_Debug.Log("AY_AdMob HandleAdClosed event received");
		}

		private static void HandleBannerLeftApplication(object sender, System.EventArgs args)
		{
			AY_GTA.TrackeventAdClick("banner", "sam");
			AY_Debug.Log("AY_AdMob HandleAdLeftApplication event received");
		}

		private static void HandleInterstitialLoaded(object sender, System.EventArgs args)
		{
			interstitialLoading = false;
			interstitialLoadFailedTime = 0;
			AY_Debug.Log("AY_AdMob HandleInterstitialLoaded event received.");
		}

		/// <summary>
		/// Clears the loading flag first so the retry passes the busy guard. The counter rises
		/// after each retry, so counts 0 to 4 each trigger one: five retries in all, then failures
		/// stop retrying until a load succeeds.
		/// </summary>
		private static void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
		{
			interstitialLoading = false;
			AY_Debug.Log("AY_AdMob HandleInterstitialFailedToLoad event received with message: " + args.Message);
			if (interstitialLoadFailedTime < interstitialLoadFailMaxTime)
			{
				RequestInterstitial();
				interstitialLoadFailedTime++;
			}
		}

		private static void HandleInterstitialOpened(object sender, System.EventArgs args)
		{
			// Paused here, resumed in HandleInterstitialClosed.
			isInterstitialShow = true;
			AY_AdsUtils.PauseGame();
			AY_AdsUtils.RecordScreenAdShowed(interstitialAdData);
			AY_Debug.Log("AY_AdMob HandleInterstitialOpened event received");
		}

		private static void HandleInterstitialClosed(object sender, System.EventArgs args)
		{
			isInterstitialShow = false;
			AY_AdsUtils.ResumeGame();
			AY_EventDispatcher.Instance.Dispatch("adinterstitial_hide");
			AY_Debug.Log("AY_AdMob HandleInterstitialClosed event received");
			// Lifts the interstitial's banner veto silently, so the banner appears only if the
			// game's vote is also true; the next interstitial is then preloaded.
			ShowBanner(true, "interstitial");
			RequestInterstitial();
		}

		private static void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
		{
			AY_AdsUtils.RecordScreenAdClicked(interstitialAdData);
			AY_Debug.Log("AY_AdMob HandleInterstitialLeftApplication event received");
		}

		/// <summary>
		/// The rewarded-video handlers, hooked up in Init, only write to the debug log.
		/// </summary>
		public static void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
		{
			AY_Debug.Log("HandleRewardBasedVideoLoaded event received.");
		}

		public static void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
		{
			AY_Debug.Log("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
		}

		public static void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
		{
			AY_Debug.Log("HandleRewardBasedVideoOpened event received");
		}

		public static void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
		{
			AY_Debug.Log("HandleRewardBasedVideoStarted event received");
		}

		public static void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
		{
			AY_Debug.Log("HandleRewardBasedVideoClosed event received");
		}

		public static void HandleRewardBasedVideoRewarded(object sender, Reward args)
		{
			string type = args.Type;
			double amount = args.Amount;
			AY_Debug.Log("HandleRewardBasedVideoRewarded event received for " + amount + " " + type);
		}

		public static void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
		{
			AY_Debug.Log("HandleRewardBasedVideoLeftApplication event received");
		}
	}
}
