// Stand-in for OpenIAB's OnePF.Purchase (with the TransactionId the code reads).
namespace OnePF
{
	public class Purchase
	{
		public string Sku { get; set; }
		public long PurchaseTime { get; set; }
		public string OriginalJson { get; set; }
		public string Signature { get; set; }
		public string Receipt { get; set; }
		public string TransactionId { get; set; }

		/// <summary>
		/// Writes only sku, purchaseTime and transactionId; OpenIAB's Serialize writes every field.
		/// </summary>
		public string Serialize()
		{
			return "{\"sku\":\"" + Sku + "\",\"purchaseTime\":" + PurchaseTime + ",\"transactionId\":\"" + TransactionId + "\"}";
		}

		public override string ToString()
		{
			return Serialize();
		}
	}
}
