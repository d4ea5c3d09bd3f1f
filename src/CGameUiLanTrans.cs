/*
 * Localizes the in-game UI once, at start. Every listed label gets its font from CCommon.SetFont
 * and its text from CDataBase.getText by numeric id. The five upgrade buttons get sprite names
 * chosen by CCommon.language: Korean and Japanese use suffixed sprites, and any other language
 * falls back to the unsuffixed ones. The no-ads notice is chosen the same way. All of this runs in
 * Start only, so a language change during play shows only after the component starts again.
 */
using UnityEngine;

public class CGameUiLanTrans : MonoBehaviour {
    
    /// <summary>
    /// Each toggle array holds the two labels of one toggle button. Start writes indexes 0 and 1 of
    /// every array, so both slots must be assigned in the inspector.
    /// </summary>
    public UILabel[] toggleHeroBtnTxt = new UILabel[2];
    public UILabel[] toggleSkillBtnTxt = new UILabel[2];
    public UILabel[] toggleUpgradeBtnTxt = new UILabel[2];
    public UILabel[] toggleArtifactBtnTxt = new UILabel[2];
    public UILabel[] toggleShopBtnTxt = new UILabel[2];

    public UIButton upgradeSpeedBtn;
    public UIButton upgradeMaxBtn;
    public UIButton upgradeGainBtn;
    public UIButton upgradeBaseBtn;
    public UIButton upgradeBowTowerBtn;

    public UILabel rewardTxt;

    public UILabel pausedTxt;
    public UILabel noAdInfoTxt;
    public UILabel resusumBtnTxt;
    public UILabel retryBtnTxt;
    public UILabel exitBtnTxt;

    public Font jpFont;
    public Font defaultFont;

    // Use this for initialization
    void Start() {
        // Both labels of a toggle get the same font and the same text id. The hero, skill,
        // upgrade, artifact and shop toggles use ids 28 to 32 in that order.
        for (int i = 0; i < 2; i++)
        {
            toggleHeroBtnTxt[i].trueTypeFont = CCommon.SetFont();
            toggleSkillBtnTxt[i].trueTypeFont = CCommon.SetFont();
            toggleUpgradeBtnTxt[i].trueTypeFont = CCommon.SetFont();
            toggleArtifactBtnTxt[i].trueTypeFont = CCommon.SetFont();
            toggleShopBtnTxt[i].trueTypeFont = CCommon.SetFont();
            toggleHeroBtnTxt[i].text = CDataBase.getText(28);
            toggleSkillBtnTxt[i].text = CDataBase.getText(29);
            toggleUpgradeBtnTxt[i].text = CDataBase.getText(30);
            toggleArtifactBtnTxt[i].text = CDataBase.getText(31);
            toggleShopBtnTxt[i].text = CDataBase.getText(32);
        }

        rewardTxt.trueTypeFont = CCommon.SetFont();
        rewardTxt.text = CDataBase.getText(43);

        pausedTxt.trueTypeFont = CCommon.SetFont();
        pausedTxt.text = CDataBase.getText(47);

        resusumBtnTxt.trueTypeFont = CCommon.SetFont();
        retryBtnTxt.trueTypeFont = CCommon.SetFont();
        exitBtnTxt.trueTypeFont = CCommon.SetFont();
        resusumBtnTxt.text = CDataBase.getText(46);
        retryBtnTxt.text = CDataBase.getText(45);
        exitBtnTxt.text = CDataBase.getText(44);

        // Only normalSprite is replaced, so each button's other state sprites keep their inspector
        // values. Each name is looked up in the button's sprite atlas.
        if (CCommon.language == enumLanguage.korean)
        {
            upgradeSpeedBtn.normalSprite = "upgrade_speed_KO";
            upgradeMaxBtn.normalSprite = "upgrade_max_KO";
            upgradeGainBtn.normalSprite = "upgrade_gold_KO";
            upgradeBaseBtn.normalSprite = "upgrade_base_KO";
            upgradeBowTowerBtn.normalSprite = "upgrade_bow_KO";
            noAdInfoTxt.text = "보석 구매시, 광고 없음";
        }
        else if (CCommon.language == enumLanguage.japanese)
        {
            upgradeSpeedBtn.normalSprite = "upgrade_speed_JP";
            upgradeMaxBtn.normalSprite = "upgrade_max_JP";
            upgradeGainBtn.normalSprite = "upgrade_gold_JP";
            upgradeBaseBtn.normalSprite = "upgrade_base_JP";
            upgradeBowTowerBtn.normalSprite = "upgrade_bow_JP";
            noAdInfoTxt.text = "宝石購入、広告なし";
        }
        else
        {
            upgradeSpeedBtn.normalSprite = "upgrade_speed";
            upgradeMaxBtn.normalSprite = "upgrade_max";
            upgradeGainBtn.normalSprite = "upgrade_gold";
            upgradeBaseBtn.normalSprite = "upgrade_base";
            upgradeBowTowerBtn.normalSprite = "upgrade_bow";
            noAdInfoTxt.text = "No Ads, buy Gem";
        }
    }

    // Update is called once per frame
    void Update() {

    }
}
