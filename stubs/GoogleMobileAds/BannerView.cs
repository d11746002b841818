// Stand-in for the Google Mobile Ads SDK's BannerView: a request loads at once; a loaded banner is shown until hidden.
using System;

namespace GoogleMobileAds.Api
{
	public class BannerView
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		private bool loaded;
		private bool hidden;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
		}

		public bool isShown
		{
			get { return loaded && !hidden; }
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			if (OnAdLoaded != null)
				OnAdLoaded(this, EventArgs.Empty);
		}

		public void Show()
		{
			hidden = false;
		}

		public void Hide()
		{
			hidden = true;
		}

		public void Destroy()
		{
			loaded = false;
		}
	}
}
