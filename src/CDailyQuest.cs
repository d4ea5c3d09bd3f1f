/*
 * Runs the daily-quest popup and keeps its six mission rows in step with the progress counters in
 * CCommon every frame. A counter of -1 marks a claimed reward. A counter equal to its max means
 * the reward is ready to claim, and any other value means the mission is in progress. The popup
 * slides in and out with a TweenPosition. CCommon.isActiveDailyQuestPop tells other screens, such
 * as the lobby's Escape handling, that the popup is open. When the local calendar day changes,
 * every counter is reset to 0.
 */
using UnityEngine;
using System;

public class CDailyQuest : MonoBehaviour {

	public UIButton dailyQuestBtn;

	public GameObject popPanel;
	public GameObject BackBtnPanel;

	public GameObject popWnd;

	/// <summary>
	/// Incremented by GetRewardBtn. Once it reaches 6, the daily-quest button is disabled.
	/// </summary>
	private int completeMissionCnt;

	/// <summary>
	/// Six rows are expected, one per slot in the CCommon.dailyQuest arrays.
	/// </summary>
	public CDailyQuestItem[] MissionItem = new CDailyQuestItem[6];

	private string[] detailTxt = new string[6];


	// Use this for initialization
	void Start () {
		InActivePopPanel ();
		// The tween is turned off at start so the window does not slide in until the button opens
		// it.
		TweenPosition tp = popWnd.GetComponent<TweenPosition>();
		tp.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {

		ActiveDailyQuestBtn ();

		for( int i=0; i<6; i++) {
			SetMissionTxt();
			// The row index is pushed each frame so that the row's claim handler writes to the
			// right counter slot.
			MissionItem[i].SetIdx (i);

			if( CCommon.dailyQuestCur[i] == -1 ) {
				MissionItem[i].ChangeGetRewardBtnState(GetRewardBtnState.Done);
				continue;
			} 

			// This checks for exact equality. A counter above its max falls to the in-progress
			// branch, where UpdateGauege then promotes the row to claimable.
			if( CCommon.dailyQuestCur[i] == CCommon.dailyQuestMax[i] ) {
				MissionItem[i].ChangeGetRewardBtnState(GetRewardBtnState.Get);
				continue;
			} else {
				MissionItem[i].ChangeGetRewardBtnState(GetRewardBtnState.Yet);
			}
			MissionItem[i].UpdateGauege(CCommon.dailyQuestCur[i], CCommon.dailyQuestMax[i]);
		}

		if (Input.GetKeyUp (KeyCode.Escape) && CCommon.isActiveDailyQuestPop == true) {
			OnClosePopBtn();
		}

		// The day is encoded as an eight-digit yyyyMMdd integer, so any change of local date,
		// including one made backward, triggers the reset. Claimed slots (-1) are also set back to
		// 0.
		int date = Convert.ToInt32 (DateTime.Now.ToString ("yyyyMMdd"));
		if (CCommon.dailyQuestDate != date) {
			CCommon.dailyQuestDate = date;
			for( int i=0; i<CCommon.dailyQuestCur.Length; i++) {
				CCommon.dailyQuestCur[i] = 0;
			}
		}
	}

	private void SetMissionTxt() {
		// The localized texts for the six missions are held at text ids 91 to 96, in slot order.
		detailTxt [0] = CDataBase.getText (91);
		detailTxt [1] = CDataBase.getText (92);
		detailTxt [2] = CDataBase.getText (93);
		detailTxt [3] = CDataBase.getText (94);
		detailTxt [4] = CDataBase.getText (95);
		detailTxt [5] = CDataBase.getText (96);

		for( int i=0; i<6; i++) {

			MissionItem[i].SetMissionDetail (detailTxt[i]);

		}
	}

	private void InActivePopPanel() {
		popPanel.SetActive (false);
		BackBtnPanel.SetActive (false);
	}

	private void ActiveDailyQuestBtn() {
		if (completeMissionCnt < 6) {
			dailyQuestBtn.isEnabled = true;
		} else {
			dailyQuestBtn.isEnabled = false;
		}
	}

	public void OnDailyQuestBtn() {

		Debug.Log ("On DailyQuest Btn");

		popPanel.SetActive (true);
		BackBtnPanel.SetActive (true);
		TweenPosition tp = popWnd.GetComponent<TweenPosition>();
		tp.enabled = true;
		tp.PlayForward ();

		CCommon.isActiveDailyQuestPop = true;
	}

	public void OnClosePopBtn() {
		TweenPosition tp = popWnd.GetComponent<TweenPosition>();
		tp.PlayReverse ();
		// The back-button panel hides at once. The popup panel stays active for 0.3 s so the
		// reverse slide can play before it is deactivated.
		BackBtnPanel.SetActive (false);
		Invoke ("InActivePopPanel", 0.3f);

		CCommon.isActiveDailyQuestPop = false;
	}

	public void GetRewardBtn() {
		completeMissionCnt++;
	}
}
