/*
 * Shows one daily mission row and handles claiming its reward. The row has three mutually
 * exclusive states. In the Yet state the progress bar is shown and the button is off. In the Get
 * state the claim graphic is shown and the button is on. In the Done state the done text is shown
 * and the button is off. CDailyQuest sets the state and index every frame. When the player claims,
 * the reward is added to CCommon, the counter is marked -1 and the game is saved, and CDailyQuest
 * then switches the row to Done.
 */
using UnityEngine;

public class CDailyQuestItem : MonoBehaviour {

	public UILabel missionDetail;
	public UIButton getRewardBtn;
	public GameObject progressBar;
	public UILabel progressTxt;
	public GameObject getReward;
	public UILabel rewardValueTxt;
	public GameObject DoneTxt;
	public GameObject gemSpr;
	public GameObject goldSpr;


	private GetRewardBtnState rewardBtnState;
	/// <summary>
	/// The reward type and value are meant to be set before Start, which reads them once to pick
	/// the gem or gold icon and to format the amount.
	/// </summary>
	public RewardType rewardType;
	public int rewardValue;
	private int idx;
	// Use this for initialization
	void Start () {
		ChangeGetRewardBtnState(GetRewardBtnState.Yet);
		gemSpr.SetActive (false);
		goldSpr.SetActive (false);
		if (rewardType == RewardType.gem) {
			gemSpr.SetActive (true);
		}
		if (rewardType == RewardType.gold) {
			goldSpr.SetActive (true);
		}
		SetRewardValueText ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void SetRewardValueText() {
		rewardValueTxt.text = rewardValue.ToString("#,##0");
	}

	private void SetEnableGetRewardBtn(bool _flag) {
		getRewardBtn.isEnabled = _flag;
	}

	public void SetIdx( int _idx ) {
		idx = _idx;
	}

	public void ChangeGetRewardBtnState( GetRewardBtnState _state ) {
		rewardBtnState = _state;
		// All three state visuals are hidden first, so exactly one is shown for the known states.
		// Any other value leaves all three hidden.
		progressBar.SetActive (false);
		getReward.SetActive (false);
		DoneTxt.SetActive (false);

		if (rewardBtnState == GetRewardBtnState.Yet) {
			SetEnableGetRewardBtn(false);
			progressBar.SetActive(true);
			return;
		}
		if (rewardBtnState == GetRewardBtnState.Get) {
			SetEnableGetRewardBtn(true);
			getReward.SetActive(true);
			return;
		}
		if (rewardBtnState == GetRewardBtnState.Done) {
			SetEnableGetRewardBtn(false);
			DoneTxt.SetActive(true);
			return;
		}
	}

	public void SetRewardType(RewardType _type) {
		rewardType = _type;
	}

	public void SetRewardValue( int _value ) {
		rewardValue = _value;
	}

	public void SetMissionDetail( string _txt ) {
		// The font is reset on every call, so the text follows the font CCommon.SetFont returns
		// for the current language.
		missionDetail.trueTypeFont = CCommon.SetFont ();
		missionDetail.text = _txt;
	}

	public void UpdateGauege( int _cur , int _max ) {
		// A zero _max gives NaN for 0/0 or Infinity otherwise, because the division is done in
		// float. For example, 3 of 5 gives 0.6 and "3/5".
		progressBar.GetComponent<UISlider> ().value = (float) _cur / (float) _max;
		progressTxt.text = _cur + "/" + _max;

		// A row still marked in progress becomes claimable once progress reaches the goal.
		if (rewardBtnState == GetRewardBtnState.Yet) {
			if (_cur >= _max) {
				ChangeGetRewardBtnState (GetRewardBtnState.Get);
			}
		}
	}

	public void OnGetRewardBtn() {
		if (rewardType == RewardType.gem) {
			CCommon.curGem += rewardValue;
		}
		if (rewardType == RewardType.gold) {
			CCommon.curGold += rewardValue;
		}
		// Setting the slot to -1 is the claimed marker. On the next frame, CDailyQuest switches
		// this row to Done.
		CCommon.dailyQuestCur [idx] = -1;
		CCommon.Save ();
	}
}
