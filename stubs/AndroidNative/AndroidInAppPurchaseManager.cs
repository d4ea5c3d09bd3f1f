// Stands in for Android Native's billing: the store has no products and answers every purchase unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager> {
	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;
	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;

	public AndroidInventory inventory = new AndroidInventory();

	static bool paid;
	// Only a test may make the store answer paid.
	public static void AnswerPaidForTest(bool p) { paid = p; }

	public void loadStore() {
		Later(() => {
			Debug.Log("Billing: store connected, no products");
			ActionBillingSetupFinished?.Invoke(new BillingResult(0, "ok"));
		});
	}

	public void retrieveProducDetails() {
		Later(() => ActionRetrieveProducsFinished?.Invoke(new BillingResult(0, "ok")));
	}

	public void purchase(string sku) {
		Debug.Log("Billing: purchase " + sku);
		// The answer is fixed when purchase is called and comes a frame later, without any Google
		// Play billing flow; unpaid gives response 6, which isSuccess reads as failure.
		bool p = paid;
		Later(() => {
			Debug.Log("Billing: " + sku + (p ? " paid" : " unpaid"));
			ActionProductPurchased?.Invoke(p ? new BillingResult(0, "paid", sku) : new BillingResult(6, "unpaid"));
		});
	}

	public void consume(string sku) {
		Later(() => {
			Debug.Log("Billing: consumed " + sku);
			ActionProductConsumed?.Invoke(new BillingResult(0, "consumed", sku));
		});
	}
}

public class AndroidInventory {
	public List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();

	// The store has no products.
	public GoogleProductTemplate GetProductDetails(string sku) { return null; }
}

public class GoogleProductTemplate {
	public string price;
}

public class GooglePurchaseTemplate {
	public string SKU;
}

public class BillingResult {
	public int response;
	public string message;
	public GooglePurchaseTemplate purchase;

	public BillingResult(int response, string message, string sku = null) {
		this.response = response;
		this.message = message;
		if (sku != null) purchase = new GooglePurchaseTemplate { SKU = sku };
	}

	public bool isSuccess { get { return response == 0; } }
}
