// Stands in for the game's ad manager: records the banner mode and logs interstitial requests.
using System;
using UnityEngine;

public enum enumBannerMode { none, stage_select, result }

public class CADManager {
	public static CADManager instance = new CADManager();

	// Ads are on in the free build without a purchase; the host wires this to CCommon.
	public static Func<bool> adsOn = () => true;

	static enumBannerMode _mode;
	public static enumBannerMode mode {
		get { return _mode; }
		set {
			if (value != _mode) Debug.Log("Ads: banner " + value);
			_mode = value;
		}
	}

	public int count;

	public void Show() {
		if (adsOn()) Debug.Log("Ads: interstitial requested");
	}

	// Asks for an interstitial on every n-th call.
	public void ShowCount(int n) {
		count++;
		if (count % n == 0) Show();
	}
}
