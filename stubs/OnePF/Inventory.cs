// Stand-in for OpenIAB's OnePF.Inventory: the store's answer owns nothing and lists no prices.
using System.Collections.Generic;

namespace OnePF
{
	public class Inventory
	{
		private readonly List<Purchase> purchases = new List<Purchase>();
		private readonly List<SkuDetails> skuDetails = new List<SkuDetails>();

		public List<string> GetAllOwnedSkus()
		{
			return purchases.ConvertAll(p => p.Sku);
		}

		public Purchase GetPurchase(string sku)
		{
			return purchases.Find(p => p.Sku == sku);
		}

		public List<SkuDetails> GetAllAvailableSkus()
		{
			return skuDetails;
		}

		public List<Purchase> GetAllPurchases()
		{
			return purchases;
		}

		public override string ToString()
		{
			return "{purchases: " + purchases.Count + ", skus: " + skuDetails.Count + "}";
		}
	}
}
