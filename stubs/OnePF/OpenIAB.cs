// Stand-in for OpenIAB's OnePF.OpenIAB billing: setup succeeds, the inventory owns nothing, and a purchase fails
// as the store reports it unpaid.
using System;

namespace OnePF
{
	public static class OpenIAB
	{
		public const int UNPAID_ERROR_CODE = 6;

		public static void enableDebugLogging(bool enabled)
		{
		}

		/// <summary>
		/// Ignored: no store SKU mapping is kept.
		/// </summary>
		public static void mapSku(string sku, string storeName, string storeSku)
		{
		}

		/// <summary>
		/// Options are ignored.
		/// </summary>
		public static void init(Options options)
		{
			OpenIABEventManager.Answer(OpenIABEventManager.BillingSupported);
		}

		public static void queryInventory(string[] skus)
		{
			OpenIABEventManager.Answer(() => OpenIABEventManager.QueryInventorySucceeded(new Inventory()));
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			OpenIABEventManager.Answer(() => OpenIABEventManager.PurchaseFailed(UNPAID_ERROR_CODE, "Purchase not paid: " + sku));
		}

		public static void purchaseSubscription(string sku, string developerPayload)
		{
			purchaseProduct(sku, developerPayload);
		}

		/// <summary>
		/// Succeeds for any purchase, even one never bought.
		/// </summary>
		public static void consumeProduct(Purchase purchase)
		{
			OpenIABEventManager.Answer(() => OpenIABEventManager.ConsumePurchaseSucceeded(purchase));
		}

		public static void restoreTransactions()
		{
			OpenIABEventManager.Answer(OpenIABEventManager.RestoreSucceeded);
		}
	}
}
