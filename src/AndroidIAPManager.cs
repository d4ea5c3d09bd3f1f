/*
 * Connects the game's gem store to Google Play billing through the AndroidInAppPurchaseManager
 * singleton. Init attaches the static handlers and loads the store. Once billing connects, product
 * details are requested. When they arrive, the local price table is filled and any purchases still
 * held in the inventory are consumed. A successful purchase is credited through CIAPManager by SKU
 * and then consumed; a failed one shows a native message with the response code and text.
 */
using UnityEngine;


public class AndroidIAPManager
{
	public AndroidIAPManager()
	{
	}


	public	void Init()
	{
		// Subscribing before loadStore means the setup and purchase callbacks already have
		// listeners whenever they fire.
		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
		AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
		SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore();
	}
	
	/// <summary>
	/// Copies localized price strings into CCommon.iapInfoPrice, slots 0 to 8 in the order listed.
	/// A SKU missing from the inventory leaves its slot unchanged.
	/// </summary>
	public	static	void GetPrices()
	{
		GoogleProductTemplate product;
		
		product = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("gem30");
		if(product != null)
			CCommon.iapInfoPrice[0] = product.price;
		
		product = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("gem60");
		if(product != null)
			CCommon.iapInfoPrice[1] = product.price;
		
		product = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("gem140");
		if(product != null)
			CCommon.iapInfoPrice[2] = product.price;
		
		product = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("gem480");
		if(product != null)
			CCommon.iapInfoPrice[3] = product.price;
		
		product = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("gem900");
		if(product != null)
			CCommon.iapInfoPrice[4] = product.price;
		
		product = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("gem2000");
		if(product != null)
			CCommon.iapInfoPrice[5] = product.price;
		
		product = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("gem225dc");
		if(product != null)
			CCommon.iapInfoPrice[6] = product.price;

		product = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("gem900dc");
		if(product != null)
			CCommon.iapInfoPrice[7] = product.price;

		product = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("gem2000dc");
		if(product != null)
			CCommon.iapInfoPrice[8] = product.price;
	}
	
	private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
	{
		CIAPManager.PurchaseDone(purchase.SKU);
	}

	private static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase)
	{
	}

	private static void OnProductPurchased(BillingResult result)
	{
		if(result.isSuccess)
		{
			OnProcessingPurchasedProduct(result.purchase);
			
			// Consuming right after crediting lets the same consumable SKU be bought again.
			SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(result.purchase.SKU);
		}
		else
		{
			AndroidMessage.Create("Product Purchase Failed", result.response.ToString() + " " + result.message);
		}
	}
	
	
	private static void OnProductConsumed(BillingResult result) 
	{
		if(result.isSuccess)
		{
			OnProcessingConsumeProduct(result.purchase);
		}
	}

	
	
	private static void OnBillingConnected(BillingResult result)
	{
		if(result.isSuccess) {
			SA_Singleton<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();
			// The handler removes itself on its first call, so each successful connection triggers
			// one price refresh.
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
		}
	}
	
	private static void OnRetrieveProductsFinised(BillingResult result) 
	{
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
		
		
		if(result.isSuccess)
		{
			GetPrices();
			
			// Purchases still owned from earlier sessions are consumed here. They are not passed
			// to CIAPManager on this path.
			foreach(GooglePurchaseTemplate purchase in SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases)
			{
				SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(purchase.SKU);
			}
		}
	}
}
