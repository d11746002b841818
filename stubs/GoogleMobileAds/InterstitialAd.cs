// Stand-in for the Google Mobile Ads SDK's InterstitialAd: a request loads at once, Show opens it,
// and the shown one stays open until the host or a test calls InterstitialAd.CloseShown().
using System;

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
		private bool loaded;

		public InterstitialAd(string adUnitId)
		{
		}

		public static void CloseShown()
		{
			InterstitialAd ad = shown;
			shown = null;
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
			if (OnAdOpening != null)
				OnAdOpening(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			loaded = false;
		}
	}
}
