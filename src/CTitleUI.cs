/*
 * Drives the title screen. Start sets up the background, the language logo and toggle button,
 * sound from player prefs, the credit tweens, the login buttons and a hidden shop popup, then may
 * spawn the gift popup. Update re-applies language text and login visibility every frame and
 * routes the Escape key according to which popup is open, using flags shared through CCommon.
 * Button handlers switch modes by messaging the ModeControl object, open popups, and persist sound
 * and language choices.
 */
using UnityEngine;


#region AndroidNative
using UnionAssets.FLE;
#endregion

public class CTitleUI : MonoBehaviour {

	public GameObject logoEn;
	public GameObject logoKo;		
	public GameObject logoJp;
	public GameObject creditObj;
	public GameObject creditBgObj;
	public GameObject OnStateBtn;
	public GameObject OffStateBtn;
	bool isCredit = false;
	
	//GameCenter
	public GameObject LogInBtn;
	public GameObject LogOutBtn;
	private bool isLogIn;
	
	//Shop
	public GameObject shopPopPrefab;
	private GameObject shopPop;
	public UIButton rankingBtn;
	public UIButton achieveBtn;
	
	public GameObject krBtn;
	public GameObject enBtn;
	public GameObject jpBtn;
	
	public UILabel stageModeBtnTxt;
	public UILabel dungeonModeBtnTxt;
	
	public GameObject dcEventPopPrefab;
	public GameObject startFreeGem60;
    
	// Use this for initialization
	void Start () {
		CBGManager.instance.SetBG("Prefabs/Bg/bg_1");
		
		enBtn.SetActive(false);
		krBtn.SetActive(false);
		jpBtn.SetActive(false);
		
		
		logoEn.SetActive(false);
		logoKo.SetActive(false);	
		logoJp.SetActive(false);		
		if(CCommon.language == enumLanguage.korean) {
			logoKo.SetActive(true);
			krBtn.SetActive(true);				
			
			
		} else if(CCommon.language == enumLanguage.japanese) {
			jpBtn.SetActive(true);				
			logoJp.SetActive(true);			
		}else {			
			logoEn.SetActive(true);
			enBtn.SetActive(true);			
		}
		
		if(CCommon.volume == 0) {
			OnStateBtn.SetActive(true);		
			OffStateBtn.SetActive(false);
		} else {
			OnStateBtn.SetActive(false);		
			OffStateBtn.SetActive(true);		
		}
		
		
		// The credit tweens stay disabled until OnCreditBtn enables and plays them, which keeps
		// the credit panel in its starting pose.
		TweenAlpha at = creditBgObj.GetComponent<TweenAlpha>();
		at.enabled = false;
		
		TweenPosition tp = creditObj.GetComponent<TweenPosition>();
		tp.enabled = false;	
		
		// 환경 설정 값 얻어옴 ( 0: 꺼짐, 1: 켜짐)
		int snd = PlayerPrefs.GetInt("sound", 1);
		// A missing key defaults to 1, so sound starts on; any stored value other than 1 means
		// off. This replaces the button state set just above.
		if(snd == 1)
		{
			CCommon.volume = 1;
			OnStateBtn.SetActive(true);
			OffStateBtn.SetActive(false);				
		}
		else
		{
			CCommon.volume = 0;			
			OnStateBtn.SetActive(false);
			OffStateBtn.SetActive(true);
		}	
		
		AudioListener.volume = CCommon.volume;
		
		// Initial state only; Update resets it each frame from CGameCenter.isOnline.
		ChangeLogIn(true);
		
		//Shop
		shopPop = (GameObject)Instantiate(shopPopPrefab);
		shopPop.transform.parent = this.gameObject.transform;
		shopPop.transform.localPosition = Vector3.zero;
		shopPop.transform.localScale = new Vector3(1,1,1);
		shopPop.SetActive(false);
		
		ActiveStartFreeGem60();
	}
	
	// Update is called once per frame
	void Update () {
		UpdateLanguage();
	
		if(CGameCenter.isOnline()) {
			ChangeLogIn(true);	
		} else {
			ChangeLogIn(false);	
		}
		
		rankingBtn.isEnabled = true;
		achieveBtn.isEnabled = true;
		
		// Escape priority: nothing while the help or gift popup is open, then close the credits,
		// then nothing while the daily quest popup is open, then close the shop. Only when none of
		// these apply, and only on Android, does it ask to quit.
		if(Input.GetKeyUp(KeyCode.Escape)) {
			if(!CCommon.isActiveHelpPop &&!CCommon.isActiveKingsGiftPop) {
				if(isCredit) {
					OnCloseCredit();
				} else if(!CCommon.isActiveDailyQuestPop) {
					if(CCommon.isActiveShopPop) {
						shopPop.GetComponent<CShopPop>().OnCloseBtn();	
						
					} else {
						if (Application.platform == RuntimePlatform.Android) {
							AndroidDialog dialog = AndroidDialog.Create("Quit?", CDataBase.getText(119));
							dialog.addEventListener("complete", OnDialogClose);
						}
					}
				}				
			}
		}
		
	}
	
	/// <summary>
	/// Runs every frame from Update, so a language change from SetLanguageState shows on the next
	/// frame.
	/// </summary>
	void UpdateLanguage() {
		
		logoEn.SetActive(false);
		logoKo.SetActive(false);				
		logoJp.SetActive(false);				
		if(CCommon.language == enumLanguage.korean) {
			logoKo.SetActive(true);
		} else if(CCommon.language == enumLanguage.japanese) {
			logoJp.SetActive(true);			
		}else {			
			logoEn.SetActive(true);
		}
		stageModeBtnTxt.text = CDataBase.getText(3); //STAGE
		dungeonModeBtnTxt.text = CDataBase.getText(4); //DUNGEON
		stageModeBtnTxt.trueTypeFont = CCommon.SetFont();		//폰트 적용
		dungeonModeBtnTxt.trueTypeFont = CCommon.SetFont();		//폰트 적용
		
	}
	
	/// <summary>
	/// Removes itself first so each dialog's listener fires once. e.data carries the button result
	/// as an int. YES saves before quitting; NO leaves the title screen as is.
	/// </summary>
	void OnDialogClose(CEvent e){
		(e.dispatcher as AndroidDialog).removeEventListener("complete", OnDialogClose);
		
		AndroidDialogResult result = (AndroidDialogResult) ((int)e.data);
		
		switch(result) {
							
			case AndroidDialogResult.YES:
						CCommon.Save();
						Application.Quit();
			break;
			
			case AndroidDialogResult.NO:		
			break;
		}
	}
		
	
	
	//GameCenter
	void ChangeLogIn(bool _flag) {
		isLogIn = _flag;	
		// On iPhone both login buttons stay hidden; elsewhere the login button shows while offline
		// and the logout button while online.
		if ( Application.platform == RuntimePlatform.IPhonePlayer ) {
            LogInBtn.SetActive(false);
    		LogOutBtn.SetActive(false);	
		} else {
    		LogInBtn.SetActive(!_flag);
    		LogOutBtn.SetActive(_flag);	
        }
	}
	
	void ActiveStartFreeGem60() {		
		// The gift popup sets and saves kingsGift when it starts, so later title loads return
		// here.
		if(CCommon.kingsGift) {
			return;	
		}
		
		GameObject duplicate = (GameObject)Instantiate(startFreeGem60);
		GameObject rootObj = GameObject.Find("UI Root/Camera");
		duplicate.transform.parent = rootObj.transform;
		duplicate.transform.localPosition = Vector3.zero;
		duplicate.transform.localScale = new Vector3(1,1,1);			
	}
	
	void ActiveDcEventPopWnd(int type){
		GameObject duplicate = (GameObject)Instantiate(dcEventPopPrefab);
		// SendMessage runs SetType immediately, before the popup is parented under the camera.
		duplicate.SendMessage("SetType",type);		
		GameObject rootObj = GameObject.Find("UI Root/Camera");
		duplicate.transform.parent = rootObj.transform;
		duplicate.transform.localPosition = Vector3.zero;
		duplicate.transform.localScale = new Vector3(1,1,1);		
		
		CCommon.isActiveDCEventPop = true;	
		
	}
	
	public void PopupDCCheck() {
		// Today as an eight-digit year-month-day number, compared against the last day each popup
		// type was shown.
		int date = System.Convert.ToInt32(System.DateTime.Now.ToString("yyyyMMdd"));		
		
		//화면 출력 조건 확인
		int type = Random.Range(0, 3);
		if(date != CCommon.popupDC[type]) {
			CCommon.popupDC[type] = date;
			CCommon.Save();						
			ActiveDcEventPopWnd(type);
		}
	}	
	
	public void OnStageModeBtn() {
		PopupDCCheck();
		GameObject obj = GameObject.Find("ModeControl");
		if(obj != null) {
			obj.SendMessage("Set", "MiniMapMode");	
		}
	}
	
	public void OnDungeonModeBtn() {
		PopupDCCheck();
		GameObject obj = GameObject.Find("ModeControl");
		if(obj != null) {
			obj.SendMessage("Set", "DungeonLobbyMode");	
		}
	}
	
	public void OnMoreGameBtn() {
		if(Application.platform == RuntimePlatform.Android) {
			// Opens a store page chosen by platform, with a general page for every other platform.
			Application.OpenURL("http://www.gamemaker.example/applink/app_android.php?name=getmonster");
		} else if(Application.platform == RuntimePlatform.IPhonePlayer) {
			Application.OpenURL("http://www.gamemaker.example/applink/app_ios.php?name=getmonster");
		} 
		else {
			Application.OpenURL("http://www.gamemaker.example");
		}
	}
	
	public void OnHelpBtn() {
		Debug.Log("helpWnd");
		GameObject help;
		// Loads the help prefab for the current language from Resources; isActiveHelpPop then
		// blocks Escape handling in Update.
		if(CCommon.language == enumLanguage.korean) {
			help = (GameObject) MonoBehaviour.Instantiate(Resources.Load("UI/Prefabs/HelpUI_Ko"));	 	
		} else if(CCommon.language == enumLanguage.japanese) {
			help = (GameObject) MonoBehaviour.Instantiate(Resources.Load("UI/Prefabs/HelpUI_Jp"));	 	
		} else {
			help = (GameObject) MonoBehaviour.Instantiate(Resources.Load("UI/Prefabs/HelpUI_En"));	 	
		}
		help.transform.parent = this.gameObject.transform;
		help.transform.localPosition = new Vector3(0,0,0);
		help.transform.localScale = new Vector3(1,1,1);			
		CCommon.isActiveHelpPop = true;
	}
	
	public void setSndChangeState() {
	// Toggles between 0 and 1, applies the value globally and stores it under the same sound key
	// that Start reads.
	if(CCommon.volume == 0) {
			CCommon.volume = 1;
			OnStateBtn.SetActive(true);		
			OffStateBtn.SetActive(false);
		} else {
			CCommon.volume = 0;			
			OnStateBtn.SetActive(false);
			OffStateBtn.SetActive(true);		
		}		
		AudioListener.volume = CCommon.volume;
		
		
		PlayerPrefs.SetInt("sound", CCommon.volume);
		PlayerPrefs.Save();
	}
	
	public void SetLanguageState() {
		enBtn.SetActive(false);
		krBtn.SetActive(false);				
		jpBtn.SetActive(false);				
		// Cycles Korean to English to Japanese to Korean and shows only the new language's button.
		// Any other language value leaves all three buttons hidden and the language unchanged.
		if(CCommon.language == enumLanguage.korean) {
			CCommon.language = enumLanguage.english;
			enBtn.SetActive(true);
		} else if(CCommon.language == enumLanguage.english) {
			CCommon.language = enumLanguage.japanese;
			jpBtn.SetActive(true);	
		} else if (CCommon.language == enumLanguage.japanese) {
			CCommon.language = enumLanguage.korean;		
			krBtn.SetActive(true);			
		}
		
		PlayerPrefs.SetInt("language", (int)CCommon.language);
		PlayerPrefs.Save();
  
	}

	
	public void OnCreditBtn() {
		TweenAlpha at = creditBgObj.GetComponent<TweenAlpha>();
		at.enabled = true;
		at.PlayForward();
		
		TweenPosition tp = creditObj.GetComponent<TweenPosition>();
		tp.enabled = true;		
		tp.PlayForward();
		// isCredit lets Escape close the credits ahead of the shop or quit handling.
		isCredit = true;
		Debug.Log("OpenCredit :"+isCredit);
	}
	
	public void OnCloseCredit() {
		TweenAlpha at = creditBgObj.GetComponent<TweenAlpha>();
		at.PlayReverse();
		
		TweenPosition tp = creditObj.GetComponent<TweenPosition>();
		tp.PlayReverse();
		isCredit = false;
		Debug.Log("CloseCredit :"+isCredit);
	}
	
	//GameCenter
	public void OnLogOutBtn() {
		Debug.Log("On Log-Out Btn");
		
		// Connects or disconnects only when the state differs; the buttons themselves update in
		// Update.
		if(CGameCenter.isOnline()) {
			SA_Singleton<GooglePlayConnection>.instance.disconnect();
		}
        
	}
	
	public void OnLogInBtn() {
		Debug.Log("On Log-In Btn");
		
		if(!CGameCenter.isOnline()) {
			SA_Singleton<GooglePlayConnection>.instance.connect();
		}         
	}
	
	public void OnShopPopBtn() {
		Debug.Log("On Shop Pop Btn");
		shopPop.SetActive(true);
		shopPop.GetComponent<CShopPop>().SetActivePop();
		// Marks the shop as open so Escape closes it rather than asking to quit.
		CCommon.isActiveShopPop = true;
	}
	
	public void OnRankBtn() {
		Debug.Log("On Rank Btn");
		
		// Requests a connection when offline, then asks for the leaderboard in the same call.
		if(!CGameCenter.isOnline()) {
			SA_Singleton<GooglePlayConnection>.instance.connect();
		}
		
		CGameCenter.ShowLeaderboard();
	}
	
	public void OnAchieveBtn() {
		Debug.Log("On Achieve Btn");
	
		if(!CGameCenter.isOnline()) {
			SA_Singleton<GooglePlayConnection>.instance.connect();
		}
		
		CGameCenter.ShowAchievement();
	}
}
