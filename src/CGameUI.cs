/*
 * Drives the in-game HUD by mirroring shared state from CCommon and CDataBase onto labels,
 * sliders, buttons and list slots, and by turning clicks back into changes of that state. Start
 * picks music, layout, speed and difficulty colour, builds one unit slot per CCommon.unitList
 * entry and one artifact slot per CDataBase.artifact entry, then schedules UpdateUI every 0.05
 * seconds. UpdateUI recomputes the "new" markers through CCommon.availableFlag, refreshes
 * currencies and the upgrade, skill and artifact slots, and enables purchase buttons by gold and
 * gem thresholds. Click handlers spend currencies, call CCommon.Save, and send pause and mode
 * changes to the ModeControl object through SendMessage.
 */
using UnityEngine;
using System.Collections.Generic;

public class CGameUI : MonoBehaviour {
	public GameObject pausePanel;

	public GameObject noAdInfoPanel;

	public UILabel curWave;
	public UISprite waveBg;
	public UILabel gameTimeLabel;
	public UILabel curTicket;

	public UILabel curGold;
	public UILabel curMeat;
	public UILabel maxMeat;
	public UISlider meatCoolTimeGauge;

	public GameObject unitSlotPrefab;
	public GameObject unitUiGrid;
	public UIPanel shopScrollPanel;
	public GameObject shopUiGrid;
	public GameObject artifactItemPrefab;
	public GameObject artifactUiGrid;
	public UILabel artifactPrice;
	public UIButton artifactBuyBtn;
	public UILabel artifactOffSaleLeftTime;
	public GameObject getArtifactBtn;
	public UIToggle autoUseTicketBtn;

	/// <summary>
	/// Gem price of the next random artifact. UpdateArtifactList keeps it current, UpdateUI
	/// compares it with CCommon.curGem, and OnRandomArtifact deducts it.
	/// </summary>
	private int artifactGemNeed = 0;

	public UIToggle shopBtn;

	public UIButton buyTicketBtn;
	public UIButton buyTicket10Btn;

	private int totalArtifactLevel = 0;
	/// <summary>
	/// Changed only through SetEnableOffSaleArtifactBuyBtn. While it is true, UpdateArtifactList
	/// halves the price and UpdateUI stops restoring the normal buy sprite.
	/// </summary>
	private bool artifact50Off = false;
	private CArtifactData recentArtifact;

	/// <summary>
	/// UpdateUI indexes this array by position in CCommon.upgrade, so slot i must hold the button
	/// for upgrade i.
	/// </summary>
	public GameObject[] upgBtnListSlot = new GameObject[6];
	public GameObject[] skillBtnListSlot = new GameObject[3];

	/// <summary>
	/// Index i here pairs with CCommon.unitList[i]. Likewise, artifactList[i] below pairs with
	/// CDataBase.artifact[i] because MakeArtifactList adds the slots in database order.
	/// </summary>
	private List<GameObject> unitSlotList = new List<GameObject>();
	private List<CArtifactItem> artifactList = new List<CArtifactItem>();

	private Vector2 screenSize = new Vector2(Screen.width, Screen.height);


	public GameObject pauseUI;

	public GameObject helpCreateUnit;
	public GameObject helpUpgUnit;
	public UILabel helpCreateUnitTxt;
	public UILabel helpUpgUnitTxt;

	public GameObject unitNewSpr;
	public GameObject upgNewSpr;
	public GameObject artifactNewSpr;
	public GameObject skillNewSpr;
	public GameObject shopNewSpr;

	private Sprite[] heroSprSheet;
	private Sprite[] artifactIconSheet;

	public GameObject buyFoodBtn;
	public GameObject resetSkillCoolBtn;

	public GameObject speedDefaultBtn;
	public GameObject speedDoubleBtn;

	public GameObject eftGetArtifact;

	public GameObject popNextWnd;
	public UILabel popClearMsg;
	/// <summary>
	/// All six labels are refilled on every UpdateUI tick from CCommon.iapInfoPrice[0..5].
	/// </summary>
	public UILabel[] iapPrice = new UILabel[6];
	public GameObject[] starAni = new GameObject[3];

	public GameObject rewardAni;
	public GameObject NextBtn;
	public GameObject[] rewardBtn = new GameObject[3];
	public GameObject rewardTxt;
	public GameObject rewardPopGem;
	public GameObject rewardPopCoin;
	public UILabel rewardPopTxt;


	void Start() {
		// Dungeon mode and stage mode load different background clips from Resources into the same
		// AudioSource before it plays.
		if(CCommon.isDungeonMode) {
			gameObject.GetComponent<AudioSource>().clip = Resources.Load("Sound/bgm_dungeon") as AudioClip;
		}
		else {
			gameObject.GetComponent<AudioSource>().clip = Resources.Load("Sound/bgm_game") as AudioClip;
		}
		gameObject.GetComponent<AudioSource>().Play();

		// Free builds with no purchase show the no-ads panel, and the pause panel moves left to
		// make room for it. Otherwise the pause panel is centred.
		if(CCommon.isFree && CCommon.inAppPurchase == 0) {
			pausePanel.transform.localPosition = new Vector2(-320.0f, 20.0f);
			noAdInfoPanel.SetActive(true);
		}
		else {
			pausePanel.transform.localPosition = new Vector2(0.0f, 20.0f);
			noAdInfoPanel.SetActive(false);
		}

		popNextWnd.transform.localPosition = new Vector2(0.0f, -300f);

		// The stored CCommon.isDoubleSpeed flag is applied to Time.timeScale when the scene
		// starts. Only one of the two speed buttons is visible, and it shows the current speed.
		if(CCommon.isDoubleSpeed) {
			Time.timeScale = 2.0f;
			speedDefaultBtn.SetActive(false);
			speedDoubleBtn.SetActive(true);
		}
		else {
			Time.timeScale = 1.0f;
			speedDefaultBtn.SetActive(true);
			speedDoubleBtn.SetActive(false);
		}

		// Dungeon mode uses an untinted wave background, and stage mode tints it by difficulty. A
		// difficulty outside these three leaves the sprite colour unchanged.
		if(CCommon.isDungeonMode) {
			waveBg.color = new Color(1f, 1f, 1f);
		}
		else {
			if(CCommon.difficulty == enumDifficulty.easy) {
				waveBg.color = new Color(0.7f, 0.83f, 0.62f);;
			}
			if(CCommon.difficulty == enumDifficulty.normal) {
				waveBg.color = new Color(0.9f, 0.79f, 0.56f);
			}
			if(CCommon.difficulty == enumDifficulty.hard) {
				waveBg.color = new Color(0.87f, 0.67f, 0.65f);
			}
		}

		// Every "new" marker starts hidden. UpdateUI switches them on as the availability flags
		// allow.
		ShowHideNewUnit(false);
		ShowHideNewUpg(false);
		ShowHideNewSkill(false);
		ShowHideNewArtifact(false);
		ShowHideNewShop(false);

		heroSprSheet = Resources.LoadAll<Sprite> ("player_icon");

		// Each slot is parented under the grid with zero position and unit scale so that the
		// grid's layout alone places it. Reposition runs after each add to re-lay the grid.
		for(int i = 0; i < CCommon.unitList.Count; i++) {
			GameObject newObj = (GameObject)Instantiate(unitSlotPrefab);
			newObj.transform.parent = unitUiGrid.transform;
			newObj.transform.localPosition = new Vector3(0,0,0);
			newObj.transform.localScale = new Vector3(1,1,1);

			CUnitBtn unitBtnScript = (CUnitBtn)newObj.GetComponent(typeof(CUnitBtn));
			if(unitBtnScript) {
				// The j table maps slot index to a sprite index in the player_icon sheet. As
				// written, slot i uses sprite i for the first eight slots.
				int[] j = {0, 1, 2, 3, 4, 5, 6, 7};
				unitBtnScript.SetData(heroSprSheet[j[i]], CCommon.unitList[i].level, CCommon.unitList[i].food, CCommon.unitList[i].damage, CCommon.unitList[i].defense, CCommon.unitList[i].price, i);
			}

			unitSlotList.Add(newObj);
			unitUiGrid.GetComponent<UIGrid>().Reposition();

			// Both tutorial hints are re-parented onto the first unit slot so that they follow
			// that slot's position in the grid.
			if(i == 0) {
				helpCreateUnit.transform.parent = newObj.transform;
				helpUpgUnit.transform.parent = newObj.transform;
			}
		}

		artifactIconSheet = Resources.LoadAll<Sprite> ("artifact_icon");
		
		MakeArtifactList();

		// Each upgrade button gets starting data here, and the first UpdateUI replaces it with the
		// live level and price.
		for(int i = 0; i < upgBtnListSlot.Length; i++) {
			CUpgradeBtn upgBtnScript = upgBtnListSlot[i].GetComponent<CUpgradeBtn>();
			
			if(upgBtnScript) {
				upgBtnScript.SetData(1, 1);
			}
		}

		ShowHideHelpCreateUnit();
		ShowHideUpgCreateUnit();

		buyFoodBtn.SetActive(false);
		resetSkillCoolBtn.SetActive(false);

		// Invoke timing follows Time.timeScale, so at double speed the refresh runs twice as often
		// in real time. The direct call afterwards fills the HUD at once.
		InvokeRepeating("UpdateUI", 0, 0.05f);
		UpdateUI();
	}

	public void SetEnableGetArtifactBtn(bool _flag) {
		getArtifactBtn.GetComponent<UIButton>().isEnabled = _flag;
	}
	
	public void SetEnableBuyTicketBtn(bool _flag) {
		buyTicketBtn.isEnabled = _flag;
	}
	public void SetEnableBuyTicket10Btn(bool _flag) {
		buyTicket10Btn.isEnabled = _flag;
	}

	void UpdateUI() {
		// Markers 0 to 3 are cleared at the start of every tick. This method then sets 1 and 2
		// only when an upgrade or an artifact is affordable. Index 4 is read below but not reset
		// here.
		CCommon.availableFlag[0] = false;
		CCommon.availableFlag[1] = false;
		CCommon.availableFlag[2] = false;
		CCommon.availableFlag[3] = false;

		// The "#,##0" format groups thousands and drops decimals, so 1234567 shows as 1,234,567
		// with the current culture's separator.
		curTicket.text = CCommon.curGem.ToString("#,##0");

		curGold.text = CCommon.curGold.ToString("#,##0");
		curMeat.text = CCommon.curMeat.ToString("#,##0");
		maxMeat.text = CCommon.maxMeat.ToString("#,##0");

		// The font is reapplied every tick for the current language. The label reads prefix plus
		// stage number, such as "STAGE 12". The "WAVE" default is always overwritten by one of the
		// branches.
		curWave.trueTypeFont = CCommon.SetFont();
		string temp = "WAVE";
		if(CCommon.isDungeonMode) {
			if(CCommon.language == enumLanguage.korean) {
				temp = "웨이브 ";
			}
			else if(CCommon.language == enumLanguage.japanese) {
				temp = "ウエーブ ";
			}
			else {
				temp = "WAVE ";
			}
			curWave.text = temp + CCommon.curStage.ToString();
			// Dungeon mode uses smaller plain text, placed higher than the outlined 26-point stage
			// text in the else branch.
			curWave.fontSize = 18;
			curWave.effectStyle = UILabel.Effect.None;
			curWave.gameObject.transform.localPosition = new Vector2(0f, 26f);
		}
		else {
			if(CCommon.language == enumLanguage.korean) {
				temp = "스테이지 ";
			}
			else if(CCommon.language == enumLanguage.japanese) {
				temp = "ステージ ";
			}
			else {
				temp = "STAGE ";
			}
			curWave.text = temp + CCommon.curStage.ToString();
			curWave.fontSize = 26;
			curWave.effectStyle = UILabel.Effect.Outline8;
			curWave.effectDistance = new Vector2(2f, 2f);
			curWave.effectColor = new Color(1f, 1f, 1f, 1f);
			curWave.gameObject.transform.localPosition = new Vector2(0f, 22f);
		}

		// Slots are refreshed by position, so CCommon.unitList must keep the order and length it
		// had when Start built them.
		for(int i = 0; i < unitSlotList.Count; i++) {
			CUnitBtn unitData = (CUnitBtn)unitSlotList[i].GetComponent(typeof(CUnitBtn));
			if(unitData) {
				unitData.UpdateData(CCommon.unitList[i].level, CCommon.unitList[i].food, CCommon.unitList[i].damage, CCommon.unitList[i].defense, CCommon.unitList[i].price);
			}
		}

		for(int i = 0; i < CCommon.upgrade.Length; i++) {
			CUpgradeBtn data = upgBtnListSlot[i].GetComponent<CUpgradeBtn>();
			data.UpdateData(CCommon.upgrade[i].level, CCommon.upgrade[i].price);

			// The value text depends on the index. Index 0 shows -0.1 s per level, so level 3
			// gives "-0.3 Sec.". Index 1 shows "+level". Index 2 shows +10% per level, so level 4
			// gives "+40%". Index 3 shows 100+1000×level, so level 2 gives "2100". Index 4 shows
			// 5+50×level, so level 2 gives "105".
			switch(i) {
				case 0:
					data.SetValueTxt((-0.1f * (float)CCommon.upgrade[i].level).ToString("N1") + " Sec.");
					break;
				case 1:
					data.SetValueTxt("+" + CCommon.upgrade[i].level.ToString());
					break;
				case 2:
					data.SetValueTxt("+" + (10 * CCommon.upgrade[i].level).ToString() + "%");
					break;
				case 3:
					data.SetValueTxt((100 + (100 * (CCommon.upgrade[i].level * 10))).ToString());
					break;
				case 4:
					data.SetValueTxt((5 + (5 * (CCommon.upgrade[i].level * 10))).ToString());
					break;
			}

			// A maxed upgrade is marked with CheckMaxLv and never lights the upgrade marker.
			// Otherwise, any upgrade the current gold covers sets marker 1.
			if(CCommon.upgrade[i].level >= CCommon.upgrade[i].maxLevel) {
				data.CheckMaxLv();
			}
			else if(CCommon.curGold >= CCommon.upgrade[i].price) {
				CCommon.availableFlag[1] = true;
			}
		}

		for(int i = 0; i < CCommon.skill.Length; i++) {
			CSkillBtn skillData = skillBtnListSlot[i].GetComponent<CSkillBtn>();
			skillData.UpdateData(CCommon.skill[i].level, CCommon.skill[i].value, CCommon.skill[i].coolTime, CCommon.skill[i].coolTimeMax, CCommon.skill[i].levelCost);
		}

		// At the meat cap the gauge is full. Otherwise it shows 1 minus foodTime/maxFoodTime, so a
		// foodTime of one quarter of maxFoodTime gives 0.75.
		if(CCommon.curMeat == CCommon.maxMeat) {
			UpdateMeatGauge(1f);
		}
		else {
			UpdateMeatGauge(1f - (CCommon.foodTime / CCommon.maxFoodTime));
		}

		UpdateGameTime(CCommon.gameTime);

		for(int i = 0; i < 6; i++) {
			iapPrice[i].text = CCommon.iapInfoPrice[i];
		}

		// These thresholds match the gold that OnBuyTicketBtn and OnBuyTicket10Btn deduct: 100,000
		// for one gem and 900,000 for ten.
		if(CCommon.curGold < 100000m) {
			SetEnableBuyTicketBtn(false);
		}
		else {
			SetEnableBuyTicketBtn(true);
		}

		if(CCommon.curGold < 900000m) {
			SetEnableBuyTicket10Btn(false);
		}
		else {
			SetEnableBuyTicket10Btn(true);
		}

		// The button needs enough gems and at least one unowned artifact. Ownership is judged by
		// comparing the count of CCommon.artifactList with the database count. When gems fall
		// short, the label turns red.
		if(CCommon.curGem >= artifactGemNeed) {
			getArtifactBtn.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 1f);
			if(CCommon.artifactList.Count == CDataBase.artifact.Count)
				SetEnableGetArtifactBtn(false);
			else {
				SetEnableGetArtifactBtn(true);
				CCommon.availableFlag[2] = true;
			}
		}
		else {
			SetEnableGetArtifactBtn(false);
			getArtifactBtn.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(1f, 0f, 0f, 1f);
		}

		// The price is recomputed here after the check above, so that check used the price from
		// the previous tick, or from Start on the first tick.
		UpdateArtifactList();

		ShowHideNewUnit(CCommon.availableFlag[0]);
		ShowHideNewUpg(CCommon.availableFlag[1]);
		ShowHideNewArtifact(CCommon.availableFlag[2]);
		ShowHideNewSkill(CCommon.availableFlag[3]);
		ShowHideNewShop(CCommon.availableFlag[4]);

		// The button appears when meat is below half of maxMeat and at least one gem is left,
		// which is the cost in OnBuyFoodBtn. For example, with maxMeat 20 it shows while curMeat
		// is under 10.
		if(CCommon.curMeat < (CCommon.maxMeat / 2) && CCommon.curGem >= 1)
			buyFoodBtn.SetActive(true);
		else
			buyFoodBtn.SetActive(false);

		// The button is hidden first, then shown if three gems are available and at least one
		// skill is still cooling down. Three gems is the cost in OnResetSkillCoolBtn.
		resetSkillCoolBtn.SetActive(false);
		if(CCommon.curGem >= 3) {
			for(int i = 0; i < CCommon.skill.Length; i++) {
				if(CCommon.skill[i].coolTime > 0f) {
					resetSkillCoolBtn.SetActive(true);
					break;
				}
			}
		}

		// This is called every tick, so without a sale the half-price sprite is reset to the normal one.
		if(!artifact50Off)
			SetEnableOffSaleArtifactBuyBtn(false);
	}

	void Update() {
		// The pause overlay follows CCommon.isPaused every frame. Escape, which Unity also reports
		// for the Android back key, asks ModeControl to switch to the opposite pause state.
		if(CCommon.isPaused) {
			pauseUI.SetActive(true);
		}
		else {
			pauseUI.SetActive(false);
		}

		if(Input.GetKeyUp(KeyCode.Escape)) {
			GameObject obj = GameObject.Find("ModeControl");
			if(obj != null) {
				obj.SendMessage("Pause", !CCommon.isPaused);
			}
		}
	}

	public void ShowHideNewUnit(bool _flag) {
		unitNewSpr.SetActive(_flag);
	}
	public void ShowHideNewUpg(bool _flag) {
		upgNewSpr.SetActive(_flag);
	}
	public void ShowHideNewArtifact(bool _flag) {
		artifactNewSpr.SetActive(_flag);
	}
	public void ShowHideNewSkill(bool _flag) {
		skillNewSpr.SetActive(_flag);
	}
	public void ShowHideNewShop(bool _flag) {
		shopNewSpr.SetActive(_flag);
	}

	public void ShowHideHelpCreateUnit() {
		// The hint shows only when helpFlag[0] equals 1. Text 117 is reloaded with the current
		// language's font on each call.
		if(CCommon.helpFlag[0] == 1) {
			helpCreateUnit.SetActive(true);
		}
		else {
			helpCreateUnit.SetActive(false);
		}
		helpCreateUnitTxt.trueTypeFont = CCommon.SetFont();
		helpCreateUnitTxt.text = CDataBase.getText(117);
	}

	public void ShowHideUpgCreateUnit() {
		// This uses helpFlag[1] and text 118 in the same way as ShowHideHelpCreateUnit.
		if(CCommon.helpFlag[1] == 1) {
			helpUpgUnit.SetActive(true);
		}
		else {
			helpUpgUnit.SetActive(false);
		}
		helpUpgUnitTxt.trueTypeFont = CCommon.SetFont();
		helpUpgUnitTxt.text = CDataBase.getText(118);
	}


	//--------------------------- Artifact function ----------------------------------
	private void MakeArtifactList() {
		// One slot is created per database artifact before the fill, and the fill also sets the
		// first artifact price.
		for(int i = 0; i < CDataBase.artifact.Count; i++) {
			AddArtifactListSlot();
		}
		UpdateArtifactList();
	}

	/// <summary>
	/// Finds the five bottom tabs by hierarchy path. The active toggle of group 1 must be read
	/// before all tabs are cleared, or no tab would be left to turn back on. Afterwards, only that
	/// tab is set to true.
	/// </summary>
	public void RefreshBottomUI() {
		UIToggle[] toggle = new UIToggle[] {transform.FindChild("BottomUI/Anchor_bottomLeft/Panel/Toggle_unit").GetComponent<UIToggle>(),
			transform.FindChild("BottomUI/Anchor_bottomLeft/Panel/Toggle_upgrade").GetComponent<UIToggle>(),
			transform.FindChild("BottomUI/Anchor_bottomLeft/Panel/Toggle_shop").GetComponent<UIToggle>(),
			transform.FindChild("BottomUI/Anchor_bottomLeft/Panel/Toggle_artifact").GetComponent<UIToggle>(),
			transform.FindChild("BottomUI/Anchor_bottomLeft/Panel/Toggle_skill").GetComponent<UIToggle>()};
		
		UIToggle activeToggle = UIToggle.GetActiveToggle(1);
		Debug.Log(activeToggle.name);
		for(int i = 0; i < toggle.Length; i++) {
			toggle[i].value = false;
		}
		activeToggle.value = true;
	}

	private void UpdateArtifactList() {
		// An unowned artifact shows level 0 and "+ 0". An owned one shows value×level with two
		// decimals, so value 0.5 at level 3 gives "+ 1.50" followed by its unit.
		for(int i = 0; i < CDataBase.artifact.Count; i++) {
			CArtifactData artifactData = CDataBase.artifact[i];
			CArtifact artifactCurData = CCommon.GetArtifactByID(artifactData.id);
			if(artifactCurData == null) {
				artifactList[i].SetArtifactData(artifactIconSheet[artifactData.iconIdx], CDataBase.getText(artifactData.nameTextCode), CDataBase.getText(artifactData.descTextCode), "+ " + 0d + " " + artifactData.unit, 0, artifactData.maxLevel, i, 0);
			}
			else {
				artifactList[i].SetArtifactData(artifactIconSheet[artifactData.iconIdx], CDataBase.getText(artifactData.nameTextCode), CDataBase.getText(artifactData.descTextCode), "+ " + (artifactData.value * artifactCurData.level).ToString("N2") + " " + artifactData.unit, artifactCurData.level, artifactData.maxLevel, i, 0);
			}
		}

		// The price is 10 plus 15 per owned artifact, so 3 owned gives 55. A sale halves it with
		// integer division, so 55 becomes 27.
		artifactGemNeed = 10;
		for(int i = 0; i < CCommon.artifactList.Count; i++) {
			artifactGemNeed += 15;
		}
		if(artifact50Off)
			artifactGemNeed /= 2;
		artifactPrice.text = artifactGemNeed.ToString();
	}

	/// <summary>
	/// Each call appends one slot to artifactList and artifactUiGrid. The position pairing with
	/// CDataBase.artifact holds only when slots are added one per entry in database order.
	/// </summary>
	public void AddArtifactListSlot() {
		GameObject newObj = (GameObject)Instantiate(artifactItemPrefab);
		newObj.transform.parent = artifactUiGrid.transform;
		newObj.transform.localPosition = new Vector3(0,0,0);
		newObj.transform.localScale = new Vector3(1,1,1);

		CArtifactItem data = (CArtifactItem)newObj.GetComponent(typeof(CArtifactItem));

		artifactList.Add(data);
		artifactUiGrid.GetComponent<UIGrid>().Reposition();
	}

	/// <summary>
	/// Dungeon mode ignores _time and shows the score in large outlined gold text. Otherwise the
	/// label shows mm:ss, so 125.7 s gives "02:05".
	/// </summary>
	public void UpdateGameTime(float _time) {
		if(CCommon.isDungeonMode) {
			gameTimeLabel.text = CCommon.dungeonScore.ToString("#,##0");
			gameTimeLabel.fontSize = 36;
			gameTimeLabel.color = new Color(1f, 0.8f, 0f);
			gameTimeLabel.effectStyle = UILabel.Effect.Outline8;
			gameTimeLabel.effectDistance = new Vector2(2f, 2f);
			gameTimeLabel.effectColor = new Color(0f, 0f, 0f, 1f);
		}
		else {
			gameTimeLabel.text = ((int)(_time / 60)).ToString("D2") + ":" + ((int)_time % 60).ToString("D2");
			gameTimeLabel.fontSize = 18;
			gameTimeLabel.color = new Color(0f, 0f, 0f);
			gameTimeLabel.effectStyle = UILabel.Effect.None;
		}
	}

	public void UpdateMeatGauge(float _value) {
		meatCoolTimeGauge.value = _value;
	}

	/// <summary>
	/// Setting the flag also changes the price used by UpdateArtifactList. Passing false restores
	/// the normal sprite and clears the time label.
	/// </summary>
	public void SetEnableOffSaleArtifactBuyBtn(bool _flag, string _leftTime="") {
		artifact50Off = _flag;
		if(_flag) {
			artifactBuyBtn.normalSprite = "get_random_artifact_50off";
			artifactOffSaleLeftTime.text = _leftTime;
		}
		else {
			artifactBuyBtn.normalSprite = "get_random_artifact";
			artifactOffSaleLeftTime.text = "";
		}
	}

	public void SetActivePopNextWnd(bool _flag, int _wave, int getStar) {
		Debug.Log("pop next wave wnd");

		// Turning the window off before setting it to _flag makes it re-enable even if it was
		// already active.
		popNextWnd.SetActive(false);
		popNextWnd.SetActive(_flag);

		if(_flag) {
			// The clear message is the wave number followed by text 42.
			popClearMsg.text = _wave + CDataBase.getText(42);
		}

		NextBtn.SetActive(false);
		rewardTxt.SetActive(true);
		rewardAni.SetActive(false);
		for(int i = 0; i < 3; i++) {
			starAni[i].SetActive(false);
		}
		// Only star getStar-1 is shown, so getStar is expected to be 1 to 3. The three chest
		// buttons are re-enabled for OnChestBtn.
		starAni[getStar - 1].SetActive(true);
		for(int i = 0; i < 3; i++) {
			rewardBtn[i].SetActive(true);
		}
	}

	/// <summary>
	/// Called by Invoke after the reward animation. Next is shown only up to stage 120. On easy it
	/// is always shown. On other difficulties it also needs curStage below maxStage and a positive
	/// starCollect entry at row difficulty-1, column curStage.
	/// </summary>
	private void ActiveNextBtn() {
		NextBtn.SetActive(true);
		NextBtn.transform.FindChild("ButtonNext").gameObject.SetActive(false);
		if(CCommon.curStage <= 120) {
			if(CCommon.difficulty == enumDifficulty.easy) {
				NextBtn.transform.FindChild("ButtonNext").gameObject.SetActive(true);
			}
			else {
				if(CCommon.curStage < CCommon.maxStage && CCommon.starCollect[(int)CCommon.difficulty-1, CCommon.curStage] > 0) {
					NextBtn.transform.FindChild("ButtonNext").gameObject.SetActive(true);
				}
			}
		}
	}

	private void InActiveRewardTxt() {
		rewardTxt.SetActive(false);
	}

	/// <summary>
	/// Invoked by name after the stage 120 reward, and switches ModeControl to ResultMode.
	/// </summary>
	private void gameover() {
		GameObject.Find("ModeControl").SendMessage("Set", "ResultMode");
	}

	/// <summary>
	/// "gem" shows the gem icon and "gold" shows the coin icon. Any other string leaves both icons
	/// as they were, and only the amount text changes.
	/// </summary>
	public void SetReward(string _reward ,decimal qnt) {
		Debug.Log("reward Setting");
		if(_reward == "gem") {
			rewardPopCoin.SetActive(false);
			rewardPopGem.SetActive(true);
		}
		if(_reward == "gold") {
			rewardPopCoin.SetActive(true);
			rewardPopGem.SetActive(false);
		}
		rewardPopTxt.text = qnt.ToString("#,##0");
	}

	//---------------------------------------------------------------------------
	//	OnClick Functions
	//---------------------------------------------------------------------------
	public void OnTopShopBtn() {
		shopBtn.value = true;
	}


	public void OnPopNextWaveBtn() {
		Debug.Log("on pop next wave btn");
		CGameMode.instance.SetEndWave();
	}
	
	public void OnPopRetryBtn() {
		Debug.Log("On Pop Retry Btn");
		OnRetryBtn();
	}

	public void OnPopHomeBtn() {
		Debug.Log("On Pop Home Btn");
		OnHomeBtn();
	}

	public void OnChestBtn() {
		// Random.Range(0, 10) returns 0 to 9, giving ten equal outcomes. Outcome 0 (10%) gives
		// curStage/10+1 gems with integer division, so stage 37 gives 4. Outcomes 1 to 3 (30%)
		// give goldDrop×100 gold. The rest (60%) give goldDrop×10 gold.
		switch(Random.Range(0, 10)) {
			case 0:
				SetReward("gem", CCommon.curStage / 10 + 1);
				CCommon.curGem += CCommon.curStage / 10 + 1;
				break;
			case 1:
			case 2:
			case 3:
				SetReward("gold", CCommon.goldDrop * 100m);
				CCommon.curGold += CCommon.goldDrop * 100m;
				break;
			default:
				SetReward("gold", CCommon.goldDrop * 10m);
				CCommon.curGold += CCommon.goldDrop * 10m;
				break;
		}
		CCommon.Save();

		// The reward animation moves over whichever chest UICamera reports as hovered, at -170, 0
		// or 170. If none matches, it stays at 0.
		float nextUILocFix = 0;
		if(UICamera.hoveredObject == rewardBtn[0]) {
			nextUILocFix = -170f;
		}
		if(UICamera.hoveredObject == rewardBtn[1]) {
			nextUILocFix = 0f;
		}
		if(UICamera.hoveredObject == rewardBtn[2]) {
			nextUILocFix = 170f;
		}
		for(int i = 0; i < 3; i++) {
			rewardBtn[i].SetActive(false);
		}
		rewardAni.transform.localPosition = new Vector2(nextUILocFix, -90f);
		rewardAni.SetActive(true);
		// Both paths wait 4.2 s of scaled time so the animation can play. Stage 120 ends the run
		// in results, and any other stage brings back the Next button and hides the reward text.
		if(CCommon.curStage == 120) {
			Invoke("gameover", 4.2f);
		}
		else {
			Invoke("ActiveNextBtn", 4.2f);
			Invoke("InActiveRewardTxt", 4.2f);
		}
	}

	public void OnPauseBtn() {
		GameObject obj = GameObject.Find("ModeControl");
		if(obj != null) {
			obj.SendMessage("Pause", true);
		}
	}

	public void OnHomeBtn() {
		// The game is unpaused before ModeControl changes mode. Dungeon mode returns to the
		// dungeon lobby, and every other mode returns to the minimap.
		pauseUI.SetActive(false);
		GameObject obj = GameObject.Find("ModeControl");
		if(obj != null) {
			obj.SendMessage("Pause", false);
			if(CCommon.isDungeonMode) {
				obj.SendMessage("Set", "DungeonLobbyMode");
			}
			else {
				obj.SendMessage("Set", "MiniMapMode");
			}
		}
		CADManager.instance.ShowCount(3);
	}

	public void OnRetryBtn() {
		Debug.Log("On Pause Retry Btn");
		pauseUI.SetActive(false);
		GameObject obj = GameObject.Find("ModeControl");
		if(obj != null) {
			obj.SendMessage("Pause", false);
		}
		// CGameMode.Retry is called with curStage one lower than the stage being played.
		CCommon.curStage--;
		CGameMode.instance.Retry();
	}

	public void OnResumeBtn() {
		pauseUI.SetActive(false);
		GameObject obj = GameObject.Find("ModeControl");
		if(obj != null) {
			obj.SendMessage("Pause", false);
		}
	}

	public void OnBuyFoodBtn() {
		// One gem refills meat to maxMeat. The guard only blocks a balance of zero or less.
		if(CCommon.curGem <= 0)
			return;
		CCommon.curGem -= 1;
		CCommon.curMeat = CCommon.maxMeat;
		CCommon.Save();
	}

	public void OnResetSkillCoolBtn() {
		Debug.Log("Reset Skill Cool");
		// Three gems clear the cooldown of every skill.
		if(CCommon.curGem < 3)
			return;
		CCommon.curGem -= 3;
		for(int i = 0; i < CCommon.skill.Length; i++) {
			CCommon.skill[i].coolTime = 0f;
		}
		CCommon.Save();
	}

	public void OnSpeedBtn() {
		// The branch reads the old flag value, and the flag is flipped only at the end, so
		// timeScale and the flag always agree.
		if(CCommon.isDoubleSpeed) {
			Time.timeScale = 1.0f;
			speedDefaultBtn.SetActive(true);
			speedDoubleBtn.SetActive(false);
		}
		else {
			Time.timeScale = 2.0f;
			speedDefaultBtn.SetActive(false);
			speedDoubleBtn.SetActive(true);
		}
		CCommon.isDoubleSpeed = !CCommon.isDoubleSpeed;
	}

	public void OnHelpBtn() {
		Debug.Log("helpWnd");
		// The game pauses first. Then a help prefab is spawned under this object: Korean gets its
		// own prefab, and every other language uses the English one.
		GameObject obj = GameObject.Find("ModeControl");
		if(obj != null) {
			obj.SendMessage("Pause", true);
		}
		GameObject helpWnd;
		if(CCommon.language == enumLanguage.korean) {
			helpWnd = (GameObject)Instantiate(Resources.Load("UI/Prefabs/HelpUI_Ko"));
		}
		else {
			helpWnd = (GameObject)Instantiate(Resources.Load("UI/Prefabs/HelpUI_En"));
		}
		helpWnd.transform.parent = gameObject.transform;
		helpWnd.transform.localPosition = new Vector3(0,0,0);
		helpWnd.transform.localScale = new Vector3(1,1,1);
	}

	/// <summary>
	/// The enum value is used as the index into CCommon.upgrade, so its order must match that
	/// array. Only an affordable upgrade below max level is bought. Calc then re-derives stats,
	/// Save persists them, and CGameMode updates the base and tower.
	/// </summary>
	private void UpgradeLevelUp(enumUpgrade upgType) {
		if(CCommon.curGold >= CCommon.upgrade[(int)upgType].price && CCommon.upgrade[(int)upgType].level < CCommon.upgrade[(int)upgType].maxLevel) {
			CCommon.curGold -= CCommon.upgrade[(int)upgType].price;
			CCommon.upgrade[(int)upgType].level += 1;

			CCommon.Calc();
			CCommon.Save();
			CGameMode.instance.CalcBaseAndTower();
		}
	}

	public void OnUpgradeMaxFoodBtn() {
		Debug.Log("OnUpgradeMaxFoodBtn");
		UpgradeLevelUp(enumUpgrade.foodMax);
	}

	public void OnUpgradeFoodSpeedBtn() {
		Debug.Log("OnUpgradeFoodSpeedBtn");
		UpgradeLevelUp(enumUpgrade.foodGrow);
	}

	public void OnUpgradeGainGoldBtn() {
		Debug.Log("OnUpgradeGainGoldBtn");
		UpgradeLevelUp(enumUpgrade.goldGet);
	}

	/// <summary>
	/// These handlers share UpgradeLevelUp and differ only in the enum they pass.
	/// </summary>
	public void OnUpgradeBaseUpBtn() {
		Debug.Log("OnUpgradeGainGoldBtn");
		UpgradeLevelUp(enumUpgrade.baseUp);
	}

	public void OnUpgradeBowTowerBtn() {
		Debug.Log("OnUpgradeGainGoldBtn");
		UpgradeLevelUp(enumUpgrade.bowTower);
	}

	public void OnRandomArtifact() {
		// Draws random database entries until it finds one not already owned, then adds that entry
		// at level 1. The flag is false after the add, so the loop ends. After 1000 draws without
		// a match it returns without charging. The first draw is always replaced inside the loop.
		CArtifactData artifactData = CDataBase.artifact[Random.Range(0, CDataBase.artifact.Count)];
		int cnt = 0;
		bool flag = true;
		while(flag) {
			cnt++;
			if(cnt > 1000) {
				return;
			}
			flag = false;
			artifactData = CDataBase.artifact[Random.Range(0, CDataBase.artifact.Count)];
			for(int j = 0; j < CCommon.artifactList.Count; j++) {
				if(artifactData.id == CCommon.artifactList[j].id) {
					flag = true;
					break;
				}
			}
			if(flag)
				continue;

			CArtifact artifact = new CArtifact();
			artifact.id = artifactData.id;
			artifact.level = 1;
			CCommon.artifactList.Add(artifact);
		}

		// The deducted price was set before this artifact was added. The gem balance isn't checked
		// here, and the handler relies on UpdateUI enabling the button only when curGem covers the
		// price.
		CCommon.curGem -= artifactGemNeed;
		CCommon.Save();

		GameObject newEft = (GameObject)Instantiate(eftGetArtifact);
		// The effect is parented under "UI Root/Camera" so it draws over the HUD, and it is
		// destroyed after 2.1 s.
		newEft.transform.parent = GameObject.Find("UI Root/Camera").transform;
		newEft.transform.localPosition = new Vector3(0,0,0);
		newEft.transform.localScale = new Vector3(1,1,1);
		Destroy(newEft, 2.1f);

		CEftGetArtifact eftScript = newEft.GetComponent<CEftGetArtifact>();
		eftScript.SetArtifactData(CDataBase.getText(artifactData.nameTextCode), artifactIconSheet[artifactData.iconIdx]);
		
		// The refresh raises the next price by 15, or by the halved amount during a sale.
		UpdateArtifactList();
		CCommon.Calc();
	}


	
	public void OnBuyTicketBtn() {
		// 100,000 gold buys one gem through CItemManager, and OnBuyTicket10Btn buys ten for
		// 900,000.
		if(CCommon.curGold < 100000m)
			return;
		CCommon.curGold -= 100000m;
		CItemManager.instance.BuyGem(1);
		CCommon.Save();
		Debug.Log("Buy Ticket 1 Btn");
	}

	public void OnBuyTicket10Btn() {
		if(CCommon.curGold < 900000m)
			return;
		CCommon.curGold -= 900000m;
		CItemManager.instance.BuyGem(10);
		CCommon.Save();
		Debug.Log("Buy Ticket 10 Btn");
	}

	public void OnBuyGoldBtn() {
		// Ten gems buy gold, and CItemManager sets the amount.
		if(CCommon.curGem < 10)
			return;
		CCommon.curGem -= 10;
		CItemManager.instance.BuyGold();
		Debug.Log("Buy Gold Btn");
	}

	public void OnIap_1_btn() {
		Debug.Log("OnIap_1_btn");
		// Buttons 1 to 6 map to the six gem packs. In the Windows editor, button 1 also adds 1000
		// gems directly.
		CIAPManager.Purchase(enumIAP.gem30);
		if(Application.platform == RuntimePlatform.WindowsEditor) {
			CCommon.curGem += 1000;
		}
	}

	public void OnIap_2_btn() {
		Debug.Log("OnIap_2_btn");
		CIAPManager.Purchase(enumIAP.gem60);
	}

	public void OnIap_3_btn() {
		Debug.Log("OnIap_3_btn");
		CIAPManager.Purchase(enumIAP.gem140);
	}

	public void OnIap_4_btn() {
		Debug.Log("OnIap_4_btn");
		CIAPManager.Purchase(enumIAP.gem480);
	}

	public void OnIap_5_btn() {
		Debug.Log("OnIap_5_btn");
		CIAPManager.Purchase(enumIAP.gem900);
	}

	public void OnIap_6_btn() {
		Debug.Log("OnIap_6_btn");
		CIAPManager.Purchase(enumIAP.gem2000);
	}
}
