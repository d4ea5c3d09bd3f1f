/*
 * Drives one unit row. SetData binds an icon and an index into CCommon.unitList, then calls
 * UpdateData, which applies an artifact price discount and sets button states and labels. Update
 * redraws the cooldown gauge from the shared unit entry each frame. OnBtnMe spawns the unit and
 * starts its cooldown, and OnUpgradeBtn buys a level at the last discounted price.
 */
using UnityEngine;

public class CUnitBtn : MonoBehaviour {

	public UILabel level;
	public UILabel needMeat;
	
	private UI2DSprite heroImg;
	public GameObject dmgIcon;
	public GameObject healIcon;
	
	public UILabel dmg;
	public UILabel def;
	public UIButton upBtn;
	public UILabel btnName;
	public UILabel price;
	
	private int unitIndex;
	private decimal upgradePrice;
	public UISlider coolTimeGauge;
	// Use this for initialization
	void Start () {
		btnName.trueTypeFont = CCommon.SetFont();
	}
	
	// Update is called once per frame
	void Update () {
		// Until SetData runs, unitIndex is 0, so the gauge follows the first unit; coolTime 0.5 of
		// coolTimeMax 1.5 fills it to about 0.67.
		if(CCommon.unitList[unitIndex].coolTime > 0) {
			UpdateCoolTimeGauge(1-(CCommon.unitList[unitIndex].coolTime / CCommon.unitList[unitIndex].coolTimeMax));
		} else {
			UpdateCoolTimeGauge(1);	
		}
	}
	
	//unit Btn에 데이터를 셋팅함.
	public void SetData(Sprite icon, int lv, int food, decimal dmg, decimal def, decimal price, int _unitIndex ) {
		heroImg = transform.FindChild("unitInfo/Icon").GetComponent<UI2DSprite>();
		heroImg.sprite2D = icon;
		unitIndex = _unitIndex;
        UpdateData(lv, food, dmg, def, price );
		// Index 4 alone shows the heal icon instead of the damage icon.
		if(unitIndex == 4) { // Priest info
			healIcon.SetActive(true);
			dmgIcon.SetActive(false);
		} else {
			healIcon.SetActive(false);
			dmgIcon.SetActive(true);
		}
	}
	// 아이템 정보 변경시 해당 박스의 정보를 변경한다.	
	public void UpdateData( int lv, int food, decimal dmg, decimal def, decimal price ) {
		
        // The price artifact is a percentage off: 20 gives proc 0.8 and turns 1000 into 800. This
        // discounted value is shown and later charged.
        decimal proc = 1.0m - (decimal)CCommon.GetArtifactValue("price") / 100.0m;
		price = price*proc;
		if(CCommon.curGold < price) {
			SetEnableUpBtn(false);
		} else {
			// availableFlag[0] is only set here, never cleared.
			CCommon.availableFlag[0] = true;
			SetEnableUpBtn(true);	
		}		
		
		if(lv == 0) {			
			SetEnableUnit(false);			
			// Must follow SetEnableUnit, which tints needMeat red, so a level 0 unit shows it grey
			// instead.
			needMeat.color = new Color(0.7f,0.7f,0.7f);
			btnName.text = CDataBase.getText(34); 
		} else {
			// A bought unit is usable only with enough meat and no cooldown left.
			if(CCommon.curMeat < food) {
				SetEnableUnit(false);							
			} else if(CCommon.unitList[unitIndex].coolTime > 0) {
				SetEnableUnit(false);				
			} else {
				SetEnableUnit(true);								
			}
			btnName.text = CDataBase.getText(33); 
		}
		upgradePrice = price;
		SetLevelTxt( lv );
		SetNeedMeatTxt( food );
		SetDmgTxt( dmg );
		SetDefTxt( def );
		SetPrice(price);		
	}
	
	//유닛 레벨 텍스트 셋팅
	void SetLevelTxt( int _lv ) {
		level.text = "LV." + _lv;
	}
	//유닛 식량 텍스트 셋팅
	void SetNeedMeatTxt( int _num ) {
		needMeat.text = "X " + _num;
	}
	//유닛 데미지 텍스트 셋팅
	void SetDmgTxt( decimal _dmg ) {
		dmg.text = _dmg.ToString("#,##0");
	}
	//유닛 체력 텍스트 셋팅
	void SetDefTxt( decimal _def ) {
		def.text = _def.ToString("#,##0");
	}
	void SetPrice( decimal _price ) {
		price.text = _price.ToString("#,##0");
	}
	
	public void SetEnableUnit( bool _flag ) {
		gameObject.GetComponent<UIButton>().isEnabled = _flag;	
		if(_flag) {
			needMeat.color = new Color( 1, 1, 1 );				
			level.color = new Color( 1, 1, 1 );
			dmg.color = new Color( 1, 1, 1 );				
			def.color = new Color( 1, 1, 1 );
		} else {
			needMeat.color = new Color( 1, 0.4f, 0.4f );
			level.color = new Color( 0.7f, 0.7f, 0.7f );
			dmg.color = new Color( 0.7f, 0.7f, 0.7f );				
			def.color = new Color( 0.7f, 0.7f, 0.7f );
		}		
	}
	
	public void SetEnableUpBtn( bool _flag ) {
		upBtn.isEnabled = _flag;	
		if(_flag) {
			price.color = new Color ( 0, 0, 0, 1 );
		} else {
			price.color = new Color ( 1, 0, 0, 1 );
		}
	}
	
	public void UpdateCoolTimeGauge( float _value ) {
		coolTimeGauge.value = _value;
	}
	
	///////// 버튼 클릭 이벤트 메서드 ///////////
	public void OnBtnMe() {
		if(CCommon.unitList[unitIndex].coolTime > 0) {
			return;
		}
        // The cooldown is recomputed on every spawn as 1.5 seconds less the cooltime artifact, so
        // 0.3 gives 1.2.
        CCommon.unitList[unitIndex].coolTimeMax = 1.5f;
		CCommon.unitList[unitIndex].coolTimeMax -= CCommon.GetArtifactValue("cooltime");
		CCommon.unitList[unitIndex].coolTime = CCommon.unitList[unitIndex].coolTimeMax;
		CGameMode.instance.CreatePlayer(unitIndex);
		// The first spawn while helpFlag[0] is 1 clears and saves the flag, then messages GameUI
		// once.
		if(CCommon.helpFlag[0] == 1) {			
			CCommon.helpFlag[0] = 0;
			CCommon.Save();
			GameObject guiObj = GameObject.Find("GameUI(Clone)");
			if(guiObj) {
				guiObj.SendMessage("ShowHideHelpCreateUnit");
			}
		}
	}
	
	//Upgrade 버튼 클릭시 처리 메서드
	public void OnUpgradeBtn() {
		// Charges upgradePrice from the last UpdateData, so that price has to be refreshed after
		// artifact or level changes.
		if(CCommon.curGold >= upgradePrice) 
		{
            CCommon.curGold -= upgradePrice;
			CCommon.unitList[unitIndex].level++;
            CCommon.unitList[unitIndex].Setting();
            CCommon.Save();		       		
            CCommon.IncDailyQuest(5);         
		}
		// Runs whether or not the purchase went through.
		if(CCommon.helpFlag[1] == 1) {			
			CCommon.helpFlag[1] = 0;
			CCommon.Save();
			GameObject guiObj = GameObject.Find("GameUI(Clone)");
			if(guiObj) {
				guiObj.SendMessage("ShowHideUpgCreateUnit");
			}
		}
	}	
}
