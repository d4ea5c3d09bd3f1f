/*
 * Drives one skill row. Start picks the skill's localized name by skillType. UpdateData is fed the
 * current level, damage, remaining and full cooldown and price, and refreshes which buttons are
 * enabled, the gauge and the labels. The two click handlers either cast the skill through
 * CGameMode or buy a level. Skill state lives in the shared CCommon.skill array, indexed by
 * skillType minus one.
 */
using UnityEngine;

public class CSkillBtn : MonoBehaviour {

	public enumSkillType skillType; // 1:메테오, 2:눈보라, 3:토네이도
	public UILabel name;
	public UILabel dmg;
	public UILabel coolTime;
	public UIButton upBtn;
	public UILabel btnName;
	public UILabel price;
	public UILabel level;
    private decimal upgradePrice;
    public UISlider coolTimeGauge;
    private decimal value;
	// Use this for initialization
	void Start() {
        if (skillType == enumSkillType.ST_METEOR)
        {
            name.text = CDataBase.getText(85);
        }
        if (skillType == enumSkillType.ST_ICEFIELD)
        {
            name.text = CDataBase.getText(86);
        }
        if (skillType == enumSkillType.ST_TORNADO)
        {
            name.text = CDataBase.getText(87);
        }
        btnName.trueTypeFont = CCommon.SetFont();
    }
    
	
	public void SetData( int lv, decimal dmg, float cool, decimal price ) {
	}
	// 아이템 정보 변경시 해당 박스의 정보를 변경한다.	
	public void UpdateData( int lv, decimal dmg, float cool, float coolMax, decimal price) {
        // The upgrade button follows affordability only. availableFlag[3] is cleared when the
        // price is unaffordable, set only when it is affordable and the skill is below max level,
        // and left as is when affordable at max level.
        if (CCommon.curGold < price) {
            SetEnableUpBtn(false);
            CCommon.availableFlag[3] = false;
		} else {
			if(CCommon.skill[(int)skillType-1].level < CCommon.skill[(int)skillType-1].maxLevel) {
				CCommon.availableFlag[3] = true;
			}
            SetEnableUpBtn(true);	
		}		
		
		// Level 0 keeps the cast button disabled; otherwise it is enabled only once cool has
		// reached 0 or below.
		if(lv == 0) {
			SetEnableSkill(false);			
			btnName.text = CDataBase.getText(34);
		} else {
			if(cool > 0) {
                SetEnableSkill(false);							
			} else {
                SetEnableSkill(true);						
			}
			btnName.text = CDataBase.getText(33);
		}
		if(CCommon.skill[(int)skillType-1].level >= CCommon.skill[(int)skillType-1].maxLevel) {
			upBtn.gameObject.SetActive(false);
		}
		// The gauge fills as the cooldown drains: cool 3 of coolMax 12 gives 1 - 0.25 = 0.75.
		UpdateCoolTimeGauge(1-(cool / coolMax));
        upgradePrice = price;
        value = dmg;
        SetLevelTxt( lv );
        SetDmgTxt( dmg );
        SetCoolTxt( cool );
        SetPrice(price);		
        
	}
	//스킬 레벨 텍스트 셋팅
	void SetLevelTxt( int _lv ) {
		if(_lv == 0) {
			level.text = string.Empty;
		} else {
			level.text = "LV."+_lv;
		}
	}
	//스킬 데미지 텍스트 셋팅
	void SetDmgTxt( decimal _dmg ) {
		dmg.text = _dmg.ToString("#,##0");
	}
	//스킬 쿨타임 텍스트 셋팅
	void SetCoolTxt( float _cool ) {
        // The cast truncates before dividing, so 125.7 seconds shows as 02:05.
        coolTime.text = ((int)_cool / 60).ToString("D2") + ":" + ((int)_cool % 60).ToString("D2");
	}
	void SetPrice( decimal _price ) {
		price.text = _price.ToString("#,##0");
	}
	
	
	public void SetEnableSkill( bool _flag ) {
		gameObject.GetComponent<UIButton>().isEnabled = _flag;	
		if(_flag) {
			dmg.color = new Color( 1, 1, 1 );				
			coolTime.color = new Color( 1, 1, 1 );
		} else {
			dmg.color = new Color( 0.7f, 0.7f, 0.7f );				
			coolTime.color = new Color( 0.7f, 0.7f, 0.7f );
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
        CGameMode.instance.UseSkill(skillType);
	}
	


	
	//Upgrade 버튼 클릭시 처리 메서드
	public void OnUpgradeBtn() {
		// Charges the skill's levelCost from CCommon, not the upgradePrice stored by UpdateData.
		// Gold and level change before Calc and Save so both see the new level.
		if(CCommon.curGold >= CCommon.skill[(int)skillType-1].levelCost) 
		{
            CCommon.curGold -= CCommon.skill[(int)skillType-1].levelCost;
            CCommon.skill[(int)skillType-1].level++;
			CCommon.Calc();
			
			if(skillType == enumSkillType.ST_METEOR) {
				Debug.Log("UP METEOR");
			}
			if(skillType == enumSkillType.ST_ICEFIELD) {
				Debug.Log("UP ICEFIELD");
			}
			if(skillType == enumSkillType.ST_TORNADO) {
				Debug.Log("UP TORNADO");
			}
			CCommon.Save();
		}		
	}	
}
