// Stand-in for the Google Mobile Ads SDK's IInAppPurchaseResult.
namespace GoogleMobileAds.Api
{
	public interface IInAppPurchaseResult
	{
		void FinishPurchase();
	}
}
