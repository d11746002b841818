// Stand-in for the Google Mobile Ads SDK's InterstitialAd: a request loads at once, Show opens it over the screen,
// and the shown one stays open until its "Close" button (host: gui Close) or InterstitialAd.CloseShown() closes it.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		private static InterstitialAd shown;
		private static GameObject window;
		private bool loaded;

		public InterstitialAd(string adUnitId)
		{
		}

		public static void CloseShown()
		{
			InterstitialAd ad = shown;
			shown = null;
			if (window != null)
				UnityEngine.Object.Destroy(window);
			if (ad != null && ad.OnAdClosed != null)
				ad.OnAdClosed(ad, EventArgs.Empty);
		}

		public void SetInAppPurchaseProcessor(IDefaultInAppPurchaseProcessor processor)
		{
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			if (OnAdLoaded != null)
				OnAdLoaded(this, EventArgs.Empty);
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (!loaded)
				return;
			loaded = false;
			shown = this;
			window = new GameObject("InterstitialAd", typeof(AdWindow));
			if (OnAdOpening != null)
				OnAdOpening(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			loaded = false;
		}

		// The shown ad as the player sees it: the ad over the whole screen and its close button.
		private class AdWindow : MonoBehaviour
		{
			void OnGUI()
			{
				GUI.Box(new Rect(0, 0, Screen.width, Screen.height), "Interstitial ad");
				if (GUI.Button(new Rect(Screen.width - 200, 0, 200, 100), "Close"))
					CloseShown();
			}
		}
	}
}
