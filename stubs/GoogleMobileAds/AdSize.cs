// Stand-in for the Google Mobile Ads SDK's AdSize.
namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}
}
