/*
 * Drives the dungeon lobby screen: localized labels, two leaderboard grids (all-time and weekly)
 * of 25 rows each, a personal record, a shop popup, and buttons that switch modes through the
 * "ModeControl" object. Score loading is asynchronous. GetScores subscribes to
 * CGameCenter.UpdateScoresDisaplay and requests one time span. The callback then fills the grid
 * for the span that was requested and unsubscribes. If the selected tab changed while the request
 * was pending, the callback requests again. Escape is routed through the CCommon popup flags, so
 * it closes the topmost popup or leaves the lobby.
 */
using UnityEngine;

public class CDungeonLobbyUI : MonoBehaviour {

	public GameObject gridAll;
	public GameObject gridWeek;
	public UILabel myRankTxt;
	public UILabel myWaveTxt;
	public UILabel myScoreTxt;
	/// <summary>
	/// True while a score request is pending. It makes GetScores ignore further calls until the
	/// callback arrives.
	/// </summary>
	private bool getScoreFlag = false;

	public GameObject shopPopPrefab;
	private GameObject shopPop;

	public UIButton rankingBtn;
	public UIButton achieveBtn;

	public UILabel leaderbordTitleTxt;
	public UILabel myRecordTitleTxt;
	public UILabel rankCategoryTxt;
	public UILabel scoreCategoryTxt;
	public UILabel gameStartBtnTxt;

	private CRankingItem[] allRankItem = new CRankingItem[25];
	private CRankingItem[] weekRankItem = new CRankingItem[25];
	private GameObject[] allRankObj = new GameObject[25];
	private GameObject[] weekRankObj = new GameObject[25];

	public UILabel[] alltimeBtnTxt = new UILabel[2];
	public UILabel[] weeklyBtnTxt = new UILabel[2];
		
	// Use this for initialization
	
	private enumGameCenterLeaderboardTimeSpan lbTimeSpan = enumGameCenterLeaderboardTimeSpan.week;
	/// <summary>
	/// Remembers which span the pending request was for, since lbTimeSpan can change before the
	/// callback arrives.
	/// </summary>
	private enumGameCenterLeaderboardTimeSpan requestTimeSpan;

	void Start () {
		leaderbordTitleTxt.trueTypeFont = CCommon.SetFont ();
		myRecordTitleTxt.trueTypeFont = CCommon.SetFont ();
		rankCategoryTxt.trueTypeFont = CCommon.SetFont ();
		scoreCategoryTxt.trueTypeFont = CCommon.SetFont ();
		gameStartBtnTxt.trueTypeFont = CCommon.SetFont ();

		// The tab buttons have two labels each, and both labels get the same font and text.
		for (int i=0; i<2; i++) {
			alltimeBtnTxt [i].trueTypeFont = CCommon.SetFont ();
			weeklyBtnTxt [i].trueTypeFont = CCommon.SetFont ();
		}

		leaderbordTitleTxt.text = CDataBase.getText (5);
		myRecordTitleTxt.text = CDataBase.getText (6);
		rankCategoryTxt.text = CDataBase.getText (7);
		scoreCategoryTxt.text = CDataBase.getText (8);
		gameStartBtnTxt.text = CDataBase.getText (11);

		for (int i=0; i<2; i++) {
			alltimeBtnTxt [i].text = CDataBase.getText (10);
			weeklyBtnTxt [i].text = CDataBase.getText (9);
		}


		// The rows are found by the names rankingItem_1 to rankingItem_25 under each grid. They
		// stay hidden until scores arrive.
		for (int i=0; i<25; i++) {
			allRankObj[i] = gridAll.transform.FindChild("rankingItem_" + (i+1)).gameObject;
			weekRankObj[i] = gridWeek.transform.FindChild("rankingItem_" + (i+1)).gameObject;
			allRankObj[i].SetActive(false);
			weekRankObj[i].SetActive(false);
		}
		
		GetScores ();

		// The shop popup is instantiated once under the lobby at unit scale and kept hidden.
		// OnShopPopBtn shows it.
		shopPop = (GameObject)Instantiate (shopPopPrefab);
		shopPop.transform.parent = gameObject.transform;
		shopPop.transform.localPosition = Vector3.zero;
		shopPop.transform.localScale = new Vector3 (1f, 1f, 1f);
		shopPop.SetActive (false);

		Debug.Log ("Dungeon Lobby Start");
	}

	void GetScores() {
		if (getScoreFlag == true ) {
			return;
		}
		// Subscribing before each request and unsubscribing in the callback keeps exactly one
		// handler attached per request.
		CGameCenter.UpdateScoresDisaplay += UpdateScoresDisaplay;
		requestTimeSpan = lbTimeSpan;
		CGameCenter.GetScores (25, lbTimeSpan, enumGameCenterLeaderboardCollectionType.global);
		getScoreFlag = true;
	}

	void UpdateScoresDisaplay() {
		// The handler detaches itself first, so a later notification does not run this method
		// twice.
		CGameCenter.UpdateScoresDisaplay -= UpdateScoresDisaplay;
		getScoreFlag = false;
		
		for (int i=0; i<25; i++) {
			// Ranks are 1-based. An empty rank hides the row in the requested span's grid, so rows
			// left over from a longer earlier list are cleared.
			CGameCenterScore tmp = CGameCenter.GetScore(i+1);
			if (tmp == null) {
				if( requestTimeSpan == enumGameCenterLeaderboardTimeSpan.allTime ) {
					allRankObj[i].SetActive (false);
				} else {
					weekRankObj[i].SetActive(false);
					
				}
				continue;
			}
			string name = CGameCenter.GetPlayerNameByID (tmp.playerId);
			if( requestTimeSpan == enumGameCenterLeaderboardTimeSpan.allTime ) {
				allRankObj[i].SetActive (true);
				allRankItem[i] = gridAll.transform.FindChild("rankingItem_" + (i+1)).GetComponent<CRankingItem>();				
				allRankItem[i].UpdateRankItem(i+1, name, tmp.score );
			} else {
				weekRankObj[i].SetActive(true);
				weekRankItem[i] = gridWeek.transform.FindChild("rankingItem_" + (i+1)).GetComponent<CRankingItem>();
				weekRankItem[i].UpdateRankItem(i+1, name, tmp.score );

			}
			
		}
		
		CGameCenterScore myScore = CGameCenter.GetMyScore();
		if (myScore != null) {
			SetMyRank ( myScore.rank, (int)(myScore.score), myScore.score );
		}

		// Example: a weekly request is pending when the player taps All Time. GetScores returns
		// early, the weekly result fills the weekly grid, and this check then sends the all-time
		// request.
		if (requestTimeSpan != lbTimeSpan) {
			GetScores ();
		}
	}

	// Update is called once per frame
	void Update () {

		rankingBtn.isEnabled = true;
		achieveBtn.isEnabled = true;

		if (Input.GetKeyUp (KeyCode.Escape)) {
			// When the daily-quest or discount popup is open, the lobby ignores Escape because
			// those popups close themselves. Otherwise Escape closes the shop if it is open, or
			// returns to the title.
			if( CCommon.isActiveDailyQuestPop == false && CCommon.isActiveDCEventPop == false) {
				if( CCommon.isActiveShopPop == false ) {
					OnBackBtn();
				} else {
					shopPop.GetComponent<CShopPop>().OnCloseBtn();
				}
			}
		}
	}

	private void SetMyRank( int _rank, int _wave , decimal _score ) {
		myRankTxt.text = _rank.ToString ();
		myWaveTxt.text = _wave.ToString ();
		myScoreTxt.text = _score.ToString ("#,##0"); 
	}

	public void OnAllTimeRankTabBtn() {
		lbTimeSpan = enumGameCenterLeaderboardTimeSpan.allTime;
		GetScores();
		Debug.Log ("On All Time Btn");
	}

	public void OnWeeklyRankTabBtn() {
		lbTimeSpan = enumGameCenterLeaderboardTimeSpan.week;
		GetScores();
		Debug.Log ("On Weekly Btn");
	}

	public void OnBackBtn() {
	
		GameObject mc;
		mc = GameObject.Find ("ModeControl");
		if (mc != null) {
			// CModeControl.Set on this object closes the lobby mode and activates the title mode.
			mc.SendMessage ("Set", "TitleMode");
		}
	}

	public void OnGameStartBtn() {
		// The stage and dungeon flag are set before the mode switch, so the game mode sees them
		// when it initialises.
		CCommon.curStage = 1;
		CCommon.isDungeonMode = true;
		
		GameObject mc;
		mc = GameObject.Find ("ModeControl");
		if (mc != null) {
			mc.SendMessage ("Set", "GameMode");
		}
	}

	public void OnRankBtn() {
		Debug.Log ("On Rank Btn");

		if (CGameCenter.isOnline () == false) {
			// If the player is not signed in, a connection is started before the leaderboard is
			// shown.
			SA_Singleton<GooglePlayConnection>.instance.connect ();
		}

		CGameCenter.ShowLeaderboard();

	}

	public void OnAchieveBtn() {
		Debug.Log ("On Achieve Btn");

		if (CGameCenter.isOnline () == false) {
			SA_Singleton<GooglePlayConnection>.instance.connect ();
		}

		CGameCenter.ShowAchievement();
	}

	public void OnShopPopBtn() {
		Debug.Log ("On Shop Pop Btn");
		shopPop.SetActive (true);
		shopPop.GetComponent<CShopPop> ().SetActivePop ();

		// This flag makes the next Escape close the shop instead of leaving the lobby.
		CCommon.isActiveShopPop = true;
	}
}
