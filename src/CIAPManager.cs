/*
 * Wraps in-app purchases for Android and iOS. Init and Purchase go to the store manager for the
 * running platform and do nothing on any other platform. Products are named by the codes in
 * iapCode, indexed by enumIAP. PurchaseDone maps a completed product code to its gem amount,
 * reports the sale to Unity Analytics, marks the player as a purchaser and saves.
 */
using UnityEngine;
using System;
using UnityEngine.Cloud.Analytics;

public class CIAPManager {

	static AndroidIAPManager iapManager = new AndroidIAPManager();
	static IOSIAPManager iOS_iapManager = new IOSIAPManager();	

	/// <summary>
	/// The array index must match the enumIAP value. Entries 0 to 5 are the regular packs and
	/// entries 6 to 8 are the discounted ones that CDcEventPop uses.
	/// </summary>
	static string[] iapCode = {
		"gem30",
		"gem60",
		"gem140",
		"gem480",
		"gem900",
		"gem2000",

		"gem225dc",
		"gem900dc",
		"gem2000dc"
	};

	public static void Init() {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			iOS_iapManager.Init();
		}
		else if (Application.platform == RuntimePlatform.Android) {
			iapManager.Init();
		}
	}

	public static void Purchase(enumIAP iap) {
		if (Application.platform == RuntimePlatform.Android) {
			// The purchase is only started here. Gems are granted later, when PurchaseDone is
			// called with the product code.
			SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase (iapCode [(int)iap]);
		}

		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			ISN_Singleton<IOSInAppPurchaseManager>.Instance.buyProduct(iapCode [(int)iap]);
		}
	}

	public static void PurchaseDone(string sku) {
	
		// Each branch adds the pack's gems, reports the transaction with its price in KRW, and
		// sets CCommon.inAppPurchase to 1. An unknown code matches no branch and grants nothing.
		if (sku.Equals ("gem30")) {
			CCommon.curGem += 30;
			UnityAnalytics.Transaction ("gem30", 3000 , "KRW", null, null);
			CCommon.inAppPurchase = 1;
		}
		if (sku.Equals ("gem60")) {
			CCommon.curGem += 60;
			UnityAnalytics.Transaction ("gem60", 5000 , "KRW", null, null);
			CCommon.inAppPurchase = 1;
		}
		if (sku.Equals ("gem140")) {
			CCommon.curGem += 140;
			UnityAnalytics.Transaction ("gem140", 10000 , "KRW", null, null);
			CCommon.inAppPurchase = 1;
		}
		if (sku.Equals ("gem480")) {
			CCommon.curGem += 480;
			UnityAnalytics.Transaction ("gem480", 30000 , "KRW", null, null);
			CCommon.inAppPurchase = 1;
		}
		if (sku.Equals ("gem900")) {
			CCommon.curGem += 900;
			UnityAnalytics.Transaction ("gem900", 50000 , "KRW", null, null);
			CCommon.inAppPurchase = 1;
		}
		if (sku.Equals ("gem2000")) {
			CCommon.curGem += 2000;
			UnityAnalytics.Transaction ("gem2000", 100000 , "KRW", null, null);
			CCommon.inAppPurchase = 1;
		}
		if (sku.Equals ("gem225dc")) {
			CCommon.curGem += 225;
			UnityAnalytics.Transaction ("gem225dc", 10000 , "KRW", null, null);
			CCommon.inAppPurchase = 1;
		}
		if (sku.Equals ("gem900dc")) {
			CCommon.curGem += 900;
			UnityAnalytics.Transaction ("gem900dc", 30000 , "KRW", null, null);
			CCommon.inAppPurchase = 1;
		}
		if (sku.Equals ("gem2000dc")) {
			CCommon.curGem += 2000;
			UnityAnalytics.Transaction ("gem2000dc", 50000 , "KRW", null, null);
			CCommon.inAppPurchase = 1;
		}

		// The save runs for every call, including codes that matched no pack.
		CCommon.Save ();
	}
}
