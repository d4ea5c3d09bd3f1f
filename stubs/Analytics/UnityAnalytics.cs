// Stands in for Unity Analytics: a transaction is logged.
namespace UnityEngine.Cloud.Analytics {
	public static class UnityAnalytics {
		public static void Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature) {
			Debug.Log("Analytics: transaction " + productId + " " + amount + " " + currency);
		}
	}
}
