/*
 * Subscribes to iOS purchase completion and loads the store; a successful transaction goes to
 * CIAPManager.PurchaseDone by product id, and a failure is logged.
 */
using UnityEngine;


public class IOSIAPManager
{
	public	void Init()
	{
		IOSInAppPurchaseManager.OnTransactionComplete += OnTransactionComplete;
		ISN_Singleton<IOSInAppPurchaseManager>.Instance.loadStore();
	}

	private static void OnTransactionComplete(IOSStoreKitResult result)
	{
		if(result.IsSucceeded)
		{
			CIAPManager.PurchaseDone(result.ProductIdentifier);
		}
		else
		{
			Debug.Log("Product Purchase Failed " + result.Error);
		}
	}
}
