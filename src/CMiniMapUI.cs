/*
 * Drives the stage-select map. Start localizes the difficulty labels, hides the stage popup, may
 * place a reward chest, and creates a hidden shop popup from a prefab. Every frame, Update
 * recomputes lock state and stars from CCommon.maxStage and CCommon.starCollect. It covers the
 * area buttons and the ten waves per difficulty of the area picked by selectStageIndex.
 * SetSelectStageIndex and OnAreaBtn open the popup; OnCloseBtn tweens it away and resets the
 * selection.
 */
using UnityEngine;

public class CMiniMapUI : MonoBehaviour {
    public CStageBtn[] stageBtn;
    public CWaveBtn[] easyWaveBtn = new CWaveBtn[10];
    public CWaveBtn[] hardWaveBtn = new CWaveBtn[10];
    public CWaveBtn[] hellWaveBtn = new CWaveBtn[10];

    public GameObject popPanel;
    public GameObject popBackBtnPanel;
    public GameObject popBg;
    int selectStageIndex;
    public UILabel stageName;
    public UIToggle[] difficultModeBtn;
    public UILabel[] difficultModeBtnTxt = new UILabel[3];

    public GameObject[] chest = new GameObject[6];
    public GameObject chestAni;

    public GameObject rewardPopGem;
    public GameObject rewardPopCoin;
    public UILabel rewardPopTxt;

    public GameObject shopPopPrefab;
    GameObject shopPop;

    public UIButton achieveBtn;

    /// <summary>
    /// True while the stage popup is open. It gates the no-ads panel and decides what Escape
    /// closes.
    /// </summary>
    bool isActiveStagePop = false;

    public GameObject noAdInfoPanel;
    public UILabel noAdInfoTxt;

    void Start()
    {
        difficultModeBtnTxt[0].trueTypeFont = CCommon.SetFont();
        difficultModeBtnTxt[1].trueTypeFont = CCommon.SetFont();
        difficultModeBtnTxt[2].trueTypeFont = CCommon.SetFont();

        difficultModeBtnTxt[0].text = CDataBase.getText(12);
        difficultModeBtnTxt[1].text = CDataBase.getText(13);
        difficultModeBtnTxt[2].text = CDataBase.getText(14);

        TweenPosition obj = popBg.GetComponent<TweenPosition>();
        obj.enabled = false;

        //init
        SetInActivePop();

        chestAni.SetActive(false);
        for (int i = 0; i < 6; i++)
            chest[i].SetActive(false);

        // With int bounds, Random.Range excludes the upper bound, so the chest index is 0 to 5.
        // Below 3 plays no chest is shown.
        if (CCommon.playCnt >= 3)
            SetActiveChest(Random.Range(0, 6));

        //instantiate shop pop
        shopPop = GameObject.Instantiate(shopPopPrefab) as GameObject;
        // Parented with zero local position and unit scale, so the popup sits at this object's
        // origin. It stays hidden until OnShopPopBtn.
        shopPop.transform.parent = gameObject.transform;
        shopPop.transform.localPosition = Vector3.zero;
        shopPop.transform.localScale = new Vector3(1f, 1f, 1f);
        shopPop.SetActive(false);

        //no ad info txt
        if (CCommon.language == enumLanguage.korean)
        {
            noAdInfoTxt.text = "보석 구매시, 광고 없음";
        }
        else if (CCommon.language == enumLanguage.japanese)
        {
            noAdInfoTxt.text = "宝石購入、広告なし";
        }
        else
        {
            noAdInfoTxt.text = "No Ads, buy Gem";
        }
    }

    /// <summary>
    /// The no-ads panel shows only for the free build with no in-app purchase, and only while the
    /// stage popup is open. The rest of Update rebuilds lock and star state each frame.
    /// </summary>
    void Update()
    {
        //no ad info panel
        if (CCommon.isFree && CCommon.inAppPurchase == 0)
        {
            if (isActiveStagePop)
                noAdInfoPanel.SetActive(true);
            else
                noAdInfoPanel.SetActive(false);
        }
        else
        {
            noAdInfoPanel.SetActive(false);
        }

        achieveBtn.isEnabled = true;

        // Area i is locked while maxStage <= i*10. For example, maxStage 15 unlocks areas 0 and 1
        // and locks area 2 onward.
        for (int i = 0; i < stageBtn.Length; i++)
        {
            if (CCommon.maxStage <= (i * 10)) stageBtn[i].ChangeLockStage(true);
            else stageBtn[i].ChangeLockStage(false);
        }
        
        for(int i=0; i < 10; i++)
        {
            // Wave i is locked while maxStage < selectStageIndex + i + 1. With selectStageIndex 10
            // and maxStage 13, waves 0 to 2 open and wave 3 onward is locked with 0 stars.
            if (CCommon.maxStage < ((selectStageIndex) + (i + 1)))
            {
                easyWaveBtn[i].ChangeLockWave(true);
                hardWaveBtn[i].ChangeLockWave(true);
                hellWaveBtn[i].ChangeLockWave(true);

                easyWaveBtn[i].SetStar(0);
                hardWaveBtn[i].SetStar(0);
                hellWaveBtn[i].SetStar(0);
            }
            else
            {
                easyWaveBtn[i].ChangeLockWave(false);

                // starCollect rows 0, 1 and 2 feed the easy, hard and hell buttons. A wave's hard
                // button unlocks once its row-0 entry has a star, and its hell button once its
                // row-1 entry has one.
                if (CCommon.starCollect[0, (selectStageIndex) + (i)] > 0) hardWaveBtn[i].ChangeLockWave(false);
                else hardWaveBtn[i].ChangeLockWave(true);

                if (CCommon.starCollect[1, (selectStageIndex) + (i)] > 0) hellWaveBtn[i].ChangeLockWave(false);
                else hellWaveBtn[i].ChangeLockWave(true);

                easyWaveBtn[i].SetStar(CCommon.starCollect[0, (selectStageIndex) + (i)]);
                hardWaveBtn[i].SetStar(CCommon.starCollect[1, (selectStageIndex) + (i)]);
                hellWaveBtn[i].SetStar(CCommon.starCollect[2, (selectStageIndex) + (i)]);

            }
        }

        // Escape is ignored while the daily quest or event popup is open. Otherwise it closes the
        // stage popup first, then the shop popup, and with neither open it returns to the title
        // mode.
        if (Input.GetKeyUp(KeyCode.Escape) && CCommon.isActiveDailyQuestPop == false && CCommon.isActiveDCEventPop == false)
        {
            if (isActiveStagePop) OnCloseBtn();
            else if (CCommon.isActiveShopPop) shopPop.GetComponent<CShopPop>().OnCloseBtn();
            else OnBackBtn();
        }
    }

    void SetActivePop()
    {
        popPanel.SetActive(true);
        popBackBtnPanel.SetActive(true);

        // The difficulty enum's integer value is used as the toggle index, so the toggle order
        // must match the enum order.
        int temp = (int)CCommon.difficulty;
        for (int i = 0; i < difficultModeBtn.Length; i++)
        {
            difficultModeBtn[i].startsActive = false;
            if (temp == i) difficultModeBtn[i].startsActive = true;
        }

        CADManager.mode = enumBannerMode.stage_select;
    }

    void SetInActivePop()
    {
        popPanel.SetActive(false);
        popBackBtnPanel.SetActive(false);

        CADManager.mode = enumBannerMode.none;
    }

    public void SetStageName(int num)
    {
        string stage_name = string.Empty;

        // Only multiples of 10 from 0 to 110 have a name (text ids 16 to 27). Any other value
        // leaves the label empty.
        if (num == 0)
            stage_name = CDataBase.getText(16);
        if (num == 10)
            stage_name = CDataBase.getText(17);
        if (num == 20)
            stage_name = CDataBase.getText(18);
        if (num == 30)
            stage_name = CDataBase.getText(19);
        if (num == 40)
            stage_name = CDataBase.getText(20);
        if (num == 50)
            stage_name = CDataBase.getText(21);
        if (num == 60)
            stage_name = CDataBase.getText(22);
        if (num == 70)
            stage_name = CDataBase.getText(23);
        if (num == 80)
            stage_name = CDataBase.getText(24);
        if (num == 90)
            stage_name = CDataBase.getText(25);
        if (num == 100)
            stage_name = CDataBase.getText(26);
        if (num == 110)
            stage_name = CDataBase.getText(27);

        stageName.text = stage_name;
    }
    
    public void SetSelectStageIndex(int num)
    {
        selectStageIndex = num;
        SetStageName(num);
    }

    public int GetSelectStageIndex()
    {
        return selectStageIndex;
    }

    
    void SetInActiveChestAni()
    {
        chestAni.SetActive(false);
    }
    
    void SetActiveChest(int _chestNum)
    {
        for(int i=0; i<6; i++)
        {
            chest[_chestNum].SetActive(false);
        }
        chest[_chestNum].SetActive(true);
    }

    public void SetReward(string _reward, decimal qnt)
    {
        Debug.Log("reward Setting");
        if (_reward == "gem")
        {
            rewardPopCoin.SetActive(false);
            rewardPopGem.SetActive(true);
		}
        if (_reward == "gold")
		{
            rewardPopCoin.SetActive(true);
            rewardPopGem.SetActive(false);
        }

        rewardPopTxt.text = qnt.ToString("#,##0");
    }
    
    public void OnBackBtn()
    {
        GameObject obj = GameObject.Find("ModeControl");
        if (obj != null) obj.SendMessage("Set", "TitleMode");
    }

    public void OnAreaBtn()
    {
        // Cancels a hide still pending from OnCloseBtn's 0.2 s delay, so reopening right after
        // closing is not undone by that late call.
        CancelInvoke("SetInActivePop");
        SetActivePop();
        
        TweenPosition obj = popBg.GetComponent<TweenPosition>();
        obj.enabled = true;
        obj.PlayForward();

        Debug.Log(gameObject.name);

        isActiveStagePop = true;
    }

    public void OnCloseBtn()
    {
        TweenPosition obj = popBg.GetComponent<TweenPosition>();
        obj.enabled = true;
        obj.PlayReverse();

        Invoke("SetInActivePop", 0.2f);

        // After the reset, Update checks wave locks against area 0 until another area is selected.
        selectStageIndex = 0;
        isActiveStagePop = false;
    }
    
    /// <summary>
    /// Easy sets easy, the hard button sets normal, and the hell button sets hard.
    /// </summary>
    public void OnDifficultyEasyBtn()
    {
        CCommon.difficulty = enumDifficulty.easy;
    }

    public void OnDifficultyHardBtn()
    {
        CCommon.difficulty = enumDifficulty.normal;
    }

    public void OnDifficultyHellBtn()
    {
        CCommon.difficulty = enumDifficulty.hard;
    }

    public void OnRankBtn()
    {
        Debug.Log("On Rank Btn");

        // A Google Play connection is requested only when offline; the leaderboard call follows in
        // either case.
        if (!CGameCenter.isOnline())
        {
            //Google Play Connection Single
            SA_Singleton<GooglePlayConnection>.instance.connect();
        }

        CGameCenter.ShowLeaderboard();
    }

    public void OnAchieveBtn()
    {
        Debug.Log("On Achieve Btn");

        if (!CGameCenter.isOnline())
        {
            //Google Play Connection Single
            SA_Singleton<GooglePlayConnection>.instance.connect();
        }

        CGameCenter.ShowAchievement();
    }

    public void OnChestBtn()
    {
        Debug.Log("On Chest Btn");

        // The counter reset means Start places no chest again until playCnt is 3 or more.
        CCommon.playCnt = 0;

        // Random.Range(0, 10) returns 0 to 9, so gems come one time in ten, as maxStage / 10 + 1.
        // Otherwise gold is (4 × curStage + 4) × (1 + 0.1 × upgrade[2].level) × 60. For example,
        // curStage 9 and level 2 give 40 × 1.2 × 60 = 2,880.
        if(Random.Range(0, 10) == 0)
        {
            SetReward("gem", (CCommon.maxStage / 10 + 1));
            CCommon.curGem += CCommon.maxStage / 10 + 1;
        }
        else
        {
            decimal gold = ((decimal)(4 * CCommon.curStage + 4) * (1.0m + ((decimal)CCommon.upgrade[2].level * 0.1m)));
            SetReward("gold", gold * 60);
            CCommon.curGold += (gold * 60);
        }

        CCommon.Save();

        Vector2 pos = new Vector2(0f, 0f);
        // The chest under the cursor gives the position for the opening animation, or the origin
        // if none matches. Every chest is then hidden.
        for(int i=0; i<6; i++)
        {
            if (UICamera.hoveredObject == chest[i])
            {
                pos = chest[i].transform.localPosition;
            }
            chest[i].SetActive(false);
        }

        chestAni.transform.localPosition = pos;
        chestAni.SetActive(true);
        Invoke("SetInActiveChestAni", 4.2f);
    }

    public void OnShopPopBtn()
    {
        Debug.Log("On Shop Pop Btn");
        shopPop.SetActive(true);
        shopPop.GetComponent<CShopPop>().SetActivePop();

        CCommon.isActiveShopPop = true;
    }
}
