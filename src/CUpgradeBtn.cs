/*
 * Generic upgrade button showing a level and a price. UpdateData enables it only while it is not
 * at max level and the player has enough gold.
 */
using UnityEngine;

public class CUpgradeBtn : MonoBehaviour {

	public UILabel level;
	public UILabel price;
	
	private decimal upgradePrice;
	bool isMaxLv = false;
	
	public UILabel upgradeValue;
	// Use this for initialization
	void Start () {
		
	}
	
	public void SetValueTxt(string _txt) {
        upgradeValue.text = _txt;
    }
	
	public void CheckMaxLv() {
		// isMaxLv is set and never cleared, so every later UpdateData keeps the button disabled.
		isMaxLv = true;
		if(isMaxLv) {
			DisplayMaxLv();
		}
	}
	
	void DisplayMaxLv() {
		price.color = Color.red;
		price.text = "LV.MAX";
	}
	
	//업그레이드 버튼에 데이터를 셋팅함.
	public void SetData( int lv, decimal price ) {
		UpdateData(lv, price );
	}
	// 아이템 정보 변경시 해당 박스의 정보를 변경한다.	
	public void UpdateData( int lv, decimal price ) {
		
		upgradePrice = price;		
		
		if(isMaxLv) {
			SetEnableBtn(false);
		}else if(CCommon.curGold < upgradePrice) {
			SetEnableBtn(false);
		} else {
			SetEnableBtn(true);	
		}		
		
		SetLevelTxt( lv );
		SetPrice( price );		
	}
	
	//업그레이드 버튼 레벨 텍스트 셋팅
	void SetLevelTxt( int _lv ) {
		level.text = "LV." + _lv;
	}
	//업그레이드 버튼 가격 텍스트 셋팅
	void SetPrice( decimal _price ) {
		// Thousands grouping with no decimals, so 1234567.8 shows as 1,234,568 under a culture
		// that groups with commas.
		price.text = _price.ToString("#,##0");
	}
	
	public void SetEnableBtn( bool _flag ) {
		gameObject.GetComponent<UIButton>().isEnabled = _flag;	
		if(_flag) {
			level.color = new Color( 1, 1, 1 );							
			price.color = new Color( 1, 1, 1 );			
		} else {
			level.color = new Color( 0.7f, 0.7f, 0.7f );
			price.color = new Color( 1, 0.4f, 0.4f );			
		}		
	}
	
	void Update () {
	}
}
