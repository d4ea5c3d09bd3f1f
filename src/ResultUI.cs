/*
 * Fills the end-of-run screen when it starts. Dungeon runs show the score and best score and
 * submit the score. Stage runs show a congratulation at stage 120, or else a defeat with the
 * reached and best stage. A one-second resultTime lock keeps the share, home and retry buttons
 * from reacting just after the screen opens. Sharing can grant one gem at most once every 180
 * minutes, tracked by a tick timestamp in CCommon and PlayerPrefs. The home and retry buttons hand
 * control back to ModeControl.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResultUI : MonoBehaviour {

	public GameObject mainPanel;

	public UILabel clearWaveTxt;
	public UILabel clearWave;
	
	public UILabel maxWave;
	public UILabel maxWaveTxt;

    public UILabel tipTxt;

    public GameObject defeat;
    public GameObject congratulation;
    public GameObject result;

	float resultTime;

    /// <summary>
    /// True when enough time has passed since the last share for the next share to pay out.
    /// </summary>
    bool shareTicket;

    public GameObject shareTipObj;
    public UILabel shareTip;

    public UILabel homeBtnTxt;
    public UILabel retryBtnTxt;

	public GameObject noAdInfoPanel;
	public UILabel noAdInfoTxt;

	void Start () 
	{
		// Free builds without a purchase shift the main panel right by 320 to make room for the
		// no-ad notice.
		if(CCommon.isFree && CCommon.inAppPurchase == 0)
		{
			mainPanel.transform.localPosition = new Vector2(320f,0f);
			noAdInfoPanel.SetActive(true);
		}
        else
		{
			mainPanel.transform.localPosition = new Vector2(0f, 0f);
			noAdInfoPanel.SetActive(false);
		}

		

		homeBtnTxt.trueTypeFont = CCommon.SetFont();
		retryBtnTxt.trueTypeFont = CCommon.SetFont();
		homeBtnTxt.text = CDataBase.getText(120);
		retryBtnTxt.text = CDataBase.getText(45);


        clearWaveTxt.trueTypeFont = CCommon.SetFont();
        maxWaveTxt.trueTypeFont = CCommon.SetFont();


        // Counts every result screen shown, dungeon or stage.
        CCommon.playCnt++;

		resultTime = 1f;

        if (CCommon.isDungeonMode)
        {
            result.SetActive(true);
            congratulation.SetActive(false);
            defeat.SetActive(false);

           

            // 검투장 최고 기록 저장
            if (CCommon.dungeonScore > CCommon.maxDungeonScore)
            {
                CCommon.maxDungeonScore = CCommon.dungeonScore;
			}
            
            clearWaveTxt.text = CDataBase.getText(8);
            maxWaveTxt.text = CDataBase.getText(121);
            clearWave.text = CCommon.dungeonScore.ToString();
            maxWave.text = CCommon.maxDungeonScore.ToString();

            CGameCenter.SummitScore(CCommon.dungeonScore);
        }
        else
        {
			result.SetActive(false);
			maxWaveTxt.text = CDataBase.getText(52);

			// Stage 120 is treated as a full clear, and both labels show 120.
			if ( CCommon.curStage == 120 )
            {
				congratulation.SetActive(true);
				defeat.SetActive(false);

				clearWaveTxt.text = CDataBase.getText(122);
				clearWave.text = "120";
				maxWave.text = "120";
            }
            else
            {
                congratulation.SetActive(false);
                defeat.SetActive(true);

				clearWaveTxt.text = CDataBase.getText(51);
				clearWave.text = ""+CCommon.curStage;
				maxWave.text = "" + CCommon.maxStage;
			}
        }
 

        tipTxt.text = GetTipsText();

		if(CCommon.language == enumLanguage.korean)
		{
			SetStringShareTip("지금 공유하면 티켓을 \n하나 얻을 수 있습니다.");
			noAdInfoTxt.text = "보석 구매시, 광고 없음";
		}
		else if(CCommon.language == enumLanguage.japanese)
		{
			SetStringShareTip("Share now! you can get 1 ticket.");
			noAdInfoTxt.text = "宝石購入、広告なし";			
		}
		else
		{
			SetStringShareTip("Share now! you can get 1 ticket.");
			noAdInfoTxt.text = "No Ads, buy Gem";
		}

		CheckShareTicket();

	}

    void CheckShareTicket()
    {
        // Ticks are 100 ns, so dividing by 10,000, 1,000 and 60 gives minutes. A share two hours
        // ago gives 120, which is under 180, so no ticket.
        long elapsedTick = ( System.DateTime.Now.Ticks - CCommon.lastShareTicketTime ) / 10000L / 1000L / 60L;

        if (elapsedTick < 180L )
        {
            SetActiveShareTip(false);
            shareTicket = false;
        }
        else
        {
            SetActiveShareTip(true);
            shareTicket = true;
        }
    }

    public void SetActiveShareTip(bool _flag)
    {
        shareTipObj.SetActive(_flag);
    }

    public void SetStringShareTip(string _txt)
    {
        shareTip.text = _txt;
    }

	void Update () 
	{
        if( resultTime > 0 )
		    resultTime -= Time.smoothDeltaTime;
	

		// Escape acts as the home button and is subject to the same lock.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			OnHomBtn();
		}
	}
	
	public void OnShareBtn()
	{
        if (resultTime > 0)
            return;

        Debug.Log("Result Share");

        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            UM_ShareUtility.ShareMedia("잡아라! 몬스터를 즐겨보세요.", Mathf.Floor(CCommon.curStage) + "웨이브까지 도달하였습니다! 더 높은 웨이브에 도전해 보세요. #잡아라몬스터 http://games.example/applink/getmonster.html");
        }
        else
        {
            UM_ShareUtility.ShareMedia("Fun with Get! Monster", "Your wave is " + Mathf.Floor(CCommon.curStage) + ". Try higher waves. #GetMonster http://games.example/applink/getmonster.html");
        }

        // The gem is granted only when the share window was open. The time is recorded either way,
        // which restarts the 180-minute wait.
        if (shareTicket)
        {
            CCommon.curGem++;
            CCommon.Save();
        }

        CCommon.lastShareTicketTime = System.DateTime.Now.Ticks;
        PlayerPrefs.SetString("sharetime", CCommon.lastShareTicketTime.ToString());
        PlayerPrefs.Save();

        // Rechecks at once, which hides the tip because the elapsed time is now zero.
        CheckShareTicket();
	}

	public void OnHomBtn()
	{
        if (resultTime > 0)
            return;

        GameObject go = GameObject.Find("ModeControl");
        if ( go != null )
        {
            if (CCommon.isDungeonMode)
                go.SendMessage("Set", "DungeonLobbyMode");
            else
            {
                go.SendMessage("Set", "MiniMapMode");
            }
        }
        // Both home and retry pass 3 to the ad manager's ShowCount after switching mode.
        CADManager.instance.ShowCount(3);
	}

	public void OnTryAgainBtn()
	{
        if (resultTime > 0)
            return;

        // 역할 이양
        GameObject go = GameObject.Find("ModeControl");
        if ( go != null )
        {
            go.SendMessage("Set","GameMode");
        }

        CADManager.instance.ShowCount(3);
	}

    private string GetTipsText()
    {
        List<string> listTips = new List<string>();
        listTips.Add(CDataBase.getText(56));
        listTips.Add(CDataBase.getText(57));
        listTips.Add(CDataBase.getText(58));
        listTips.Add(CDataBase.getText(59));
        listTips.Add(CDataBase.getText(60));
        listTips.Add(CDataBase.getText(61));

        // Picks uniformly among the six tip texts; the integer range excludes Count.
        int rndInt = Random.Range(0, listTips.Count);

        return listTips[rndInt];
    }
}
