/*
 * Drives one artifact row in an upgrade list: SetArtifactData fills the row and computes the gem
 * price, and OnBtnMe spends gems to raise the artifact's level. The upgrade price is 5 gems per
 * current grade, with a minimum of 5. Each refresh sets the grade text, the button's enabled state
 * and the price colour from the shared gem balance in CCommon. The grade and price are cached in
 * fields so that OnBtnMe can recheck the price and recompute it after an upgrade.
 */
using UnityEngine;

public class CArtifactItem : MonoBehaviour {

	public UILabel name;
	private UI2DSprite icon;
	public UILabel detail;
	public UILabel value;
	public UILabel grade;
	public GameObject gem;
	public UILabel upPrice;

	private int artifactIndex;
	private string curvalue;
	/// <summary>
	/// Grade 0 is handled like the max grade: SetGrade disables the button and hides the price.
	/// </summary>
	private int curGrade;
	private int maxGrade;
	private int upgradePrice;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public int GetArtifactMaxLevel() {
		return maxGrade;
	}

	/// <summary>
	/// Both the icon and the row's artifact index must be set here before OnBtnMe is pressed,
	/// because it looks the artifact up in CDataBase.artifact by that index.
	/// </summary>
	public void SetArtifactData( Sprite _icon, string _name, string _detail, string _value, int _curGrade, int _maxGrade, int _artifactIndex, int _price ) {

		icon = transform.FindChild("Icon").GetComponent<UI2DSprite>();
		icon.sprite2D = _icon;

		artifactIndex = _artifactIndex;

		// The price is 5 times the grade, with a floor of 5. For grade 3, the loop runs twice: 5,
		// then 10, then 15. Grades 0 and 1 both give 5.
		upgradePrice = 5;
		for (int i=1; i<_curGrade; i++) {
			upgradePrice += 5;
		}
		
		// This raises the shared "something affordable" flag at index 2 only when the row can be
		// upgraded and paid for. Nothing here sets it back to false.
		if( (_curGrade < _maxGrade) && (_curGrade != 0)) {
			if( CCommon.curGem >= upgradePrice ) {
				CCommon.availableFlag[2] = true;
			}
		}

		UpdateArtifactData (_name, _detail, _value, _curGrade, _maxGrade, upgradePrice );
	}

	public void UpdateArtifactData( string _name, string _detail, string _value, int _curGrade, int _maxGrade , int _price ) {
		SetName (_name);
		SetDetail (_detail);
		SetValue (_value);
		SetGrade (_curGrade, _maxGrade);
		SetPrice (_price);
	}

	private void SetName( string _name ) {
		name.text = _name;
	}

	private void SetDetail( string _txt ) {
		detail.text = _txt;
	}

	private void SetValue( string _value ) {
		curvalue = _value;
		value.text = curvalue;
	}

	private void SetGrade( int _curGrade, int _maxGrade ) {
		curGrade = _curGrade;
		maxGrade = _maxGrade;
		grade.text = curGrade + "/" + maxGrade;

		// The button is enabled and the price is shown only when 0 < grade < max.
		if (_curGrade >= maxGrade || curGrade == 0) {
			SetEnableUpBtn(false);
			SetActivePrice(false);	
		} else {
			SetEnableUpBtn(true);
			SetActivePrice(true);
		}
	}

	private void SetActivePrice( bool _flag ) {
		gem.SetActive (_flag);
		upPrice.gameObject.SetActive (_flag);
	}

	private void SetPrice( int _price ) {
		upgradePrice = _price;
		// White means the balance covers the price. Red means it falls short. For example, a
		// balance of 12 and a price of 15 shows red.
		upPrice.text = upgradePrice.ToString("#,##0");

		if (CCommon.curGem >= upgradePrice) {
			upPrice.color = new Color(1f, 1f, 1f, 1f );
		} else {
			upPrice.color = new Color( 1f, 0f, 0f, 1f );
		}
	}

	public void SetEnableUpBtn( bool _flag ) {
		gameObject.GetComponent<UIButton>().isEnabled = _flag;
	}

	/// <summary>
	/// The gem check is repeated here because the button can stay enabled while the balance is
	/// below the price.
	/// </summary>
	public void OnBtnMe() {
		
		Debug.Log ("On Upgrade Artifact Btn");
	

		if (CCommon.curGem >= upgradePrice) {
			CCommon.curGem -= upgradePrice;

			// The level lives on the CCommon artifact record, matched by the database id. It does
			// not live on this row.
			CArtifact tmp = CCommon.GetArtifactByID (CDataBase.artifact [artifactIndex].id);
	
			tmp.level++;
			// Stats are recalculated and saved before the row is redrawn, so the saved state
			// already includes the new level.
			CCommon.Calc ();
			CCommon.Save ();
		
			// The value shown is the total bonus, level times per-level value, with two decimals.
			// For example, level 4 with a value of 0.5 shows "+ 2.00" followed by the unit.
			SetValue ("+ " + (tmp.level * CDataBase.artifact [artifactIndex].value).ToString ("N2") + " " + CDataBase.artifact [artifactIndex].unit);
			SetGrade (tmp.level, CDataBase.artifact [artifactIndex].maxLevel );

			// This uses the same 5-per-grade rule as SetArtifactData, applied to the new level.
			upgradePrice = 5;
			for (int i=1; i<tmp.level; i++) {
				upgradePrice += 5;
			}
			SetPrice (upgradePrice);
		}
	}
}
