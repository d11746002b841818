/*
 * Lets interstitial ads handle in-app purchases: SKUs known to the IAP manager count as valid, and
 * each completed purchase is finished at once.
 */
using GoogleMobileAds.Api;
using System.Linq;

namespace RalbeVex.Private
{
	public class GoogleMobileAdsHandler : IDefaultInAppPurchaseProcessor
	{
		/// <summary>
		/// Captured once per handler. RequestInterstitial builds a new handler per ad, so each load
		/// sees the list current at that time.
		/// </summary>
		private readonly string[] validSkus = RalbeVex.Public.AY_IAPMgr.GetAllIapKeys().ToArray();

		/// <summary>
		/// Null when "google_key" is absent.
		/// </summary>
		private string googlePublicKey = RalbeVex.Public.AY_Data.GetString("appcfg", "google_key", null);

		public void ProcessCompletedInAppPurchase(IInAppPurchaseResult result)
		{
			result.FinishPurchase();
		}

		public bool IsValidPurchase(string sku)
		{
			// Exact, case-sensitive comparison against each known SKU.
			string[] array = validSkus;
			foreach (string a in array)
			{
				if (sku == a)
				{
					return true;
				}
			}
			return false;
		}

		public string AndroidPublicKey
		{
			get
			{
				return googlePublicKey;
			}
		}
	}
}
