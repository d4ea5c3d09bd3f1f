// Stands in for iOS Native's store kit: the store has no products and answers every purchase unpaid.
using System;
using UnityEngine;

public class IOSInAppPurchaseManager : ISN_Singleton<IOSInAppPurchaseManager> {
	public static event Action<IOSStoreKitResult> OnTransactionComplete;

	static bool paid;
	// Only a test may make the store answer paid.
	public static void AnswerPaidForTest(bool p) { paid = p; }

	public void loadStore() {
		Later(() => Debug.Log("StoreKit: store loaded, no products"));
	}

	public void buyProduct(string sku) {
		Debug.Log("StoreKit: purchase " + sku);
		bool p = paid;
		Later(() => {
			Debug.Log("StoreKit: " + sku + (p ? " paid" : " unpaid"));
			OnTransactionComplete?.Invoke(new IOSStoreKitResult(p) { ProductIdentifier = sku, Error = p ? null : "unpaid" });
		});
	}
}

public class IOSStoreKitResult : ISN_Result {
	public string ProductIdentifier;
	public string Error;

	public IOSStoreKitResult(bool ok) : base(ok) { }
}
