/*
 * Gift popup that grants gems when created: 10 when CCommon.isFree, else 60. It marks kingsGift
 * and saves, so the title screen does not spawn it again, and it sets a localized title.
 */
using UnityEngine;

public class CStartFreeGem60 : MonoBehaviour {

	public GameObject bg;
	public TweenPosition popWnd;
	public UILabel txt;
	public UILabel gemQntyTxt;	
	// Use this for initialization
	void Start () {
		CCommon.kingsGift = true;	
		if(CCommon.isFree) {
			CCommon.curGem+=10;
			SetGemQntyTxt(10);
		} else {
			CCommon.curGem+=60;
			SetGemQntyTxt(60);
		}
		CCommon.Save();
		
		if(CCommon.language == enumLanguage.japanese) {
			txt.text = "王の贈り物";	
		} else if (CCommon.language == enumLanguage.korean) {
			txt.text = "왕의 선물";	
		}  else {
			txt.text = "Gift of the King.";	
		}
		CCommon.isActiveKingsGiftPop = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape)) {
			OnOkBtn();	
		}
	}
	
	void ClosePop()
	{
		Destroy(this.gameObject);
		bg.SetActive(false);	
	}
	
	void SetGemQntyTxt(int num) {
		gemQntyTxt.text = "X " + num;
	}
	
	public void OnOkBtn() {
		// Clearing this flag re-enables the title screen's Escape handling; the destroy waits 0.1
		// s for the reverse tween.
		CCommon.isActiveKingsGiftPop = false;
		popWnd.PlayReverse();
		Invoke("ClosePop",0.1f);
	}
	
}
