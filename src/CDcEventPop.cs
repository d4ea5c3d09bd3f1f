/*
 * Shows a discounted gem-pack popup for one of three offers and buys the matching store product.
 * SetType picks the offer before Start runs. Start then fills the discount, the gem amount and the
 * store price. Closing plays the slide-out, clears CCommon.isActiveDCEventPop and destroys the
 * popup.
 */
using UnityEngine;

public class CDcEventPop : MonoBehaviour {

	public GameObject bg;
	public TweenPosition popWnd;
	public UILabel dcRateTxt;
	public UILabel gemQntyTxt;
	public UILabel dcPriceTxt;

	private int dcType;
	/// <summary>
	/// The discount percentage and gem amount for each offer are indexed by dcType, which must be
	/// 0, 1 or 2.
	/// </summary>
	private int[] dcRate = {
		33,
		40,
		50
	};

	private int[] gemQnty = {
		225,
		900,
		2000
	};

	// Use this for initialization
	void Start () {
		ActiveDCPop (dcType);
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp (KeyCode.Escape)) {
			OnCloseBtn();
		}
	}

	public void SetType(int type) {
		dcType = type;
	}

	private void ActiveDCPop( int num ) {
		if (dcType == num) {
			dcRateTxt.text = dcRate [num] + "% D.C.";
			gemQntyTxt.text = "X " + gemQnty [num].ToString ("#,##0");
			// The discounted offers come after the six regular packs in the price list, so offer 0
			// reads entry 6. This matches the order of the product codes in CIAPManager.
			string price = CCommon.iapInfoPrice [num + 6];
			SetPrice (price);
		}
	}

	private void SetPrice( string _txt ) {
		dcPriceTxt.text = _txt;
	}

	private void ClosePop() {
		CCommon.isActiveDCEventPop = false;
		// Destroy takes effect at the end of the frame, so the background is still hidden on the
		// next line.
		Destroy (gameObject);
		bg.SetActive (false);
	}

	public void OnCloseBtn() {
		popWnd.PlayReverse ();
		Invoke ("ClosePop", 0.1f);
	}

	public void OnBuyBtn() {
		if (dcType == 0) {
			CIAPManager.Purchase (enumIAP.gem225dc);
		}
		if (dcType == 1) {
			CIAPManager.Purchase (enumIAP.gem900dc);
		}
		if (dcType == 2) {
			CIAPManager.Purchase (enumIAP.gem2000dc);
		}
		popWnd.PlayReverse ();
		// The close is delayed 0.5 s so the reverse slide can finish.
		Invoke ("ClosePop", 0.5f);
	}
}
