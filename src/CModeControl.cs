/*
 * Switches the game between named screen modes, each a GameObject listed in modeObject, and runs
 * app-level startup. Start resolves the language, starts purchases, deactivates every mode and
 * opens the first one marked as default. It then loads the database and the saved state, and
 * starts the game service one second later. Set sends "Close" to the old mode and "Init" to the
 * new one. Pause sends "Pause" the same way. Other screens reach Set with SendMessage on the
 * object named "ModeControl".
 */
using UnityEngine;

public class CModeControl : MonoBehaviour {

	public CModeData[] modeObject;
	private CModeData currentMode;
	
	// Use this for initialization
	void Start () {	
		
		// With no saved key, this reads 9999. If the stored value equals enumLanguage.none, the
		// language is chosen from the system language (Korean, Japanese, otherwise English) and
		// saved so the choice persists.
		CCommon.language = (enumLanguage)PlayerPrefs.GetInt ("language", 9999);
		if ((int)CCommon.language == (int)enumLanguage.none ) {
			if (Application.systemLanguage == SystemLanguage.Korean) {
				CCommon.language = enumLanguage.korean;
			} else if (Application.systemLanguage == SystemLanguage.Japanese) {
				CCommon.language = enumLanguage.japanese;
			} else {
				CCommon.language = enumLanguage.english;
			}
			PlayerPrefs.SetInt ("language", (int)CCommon.language);
			PlayerPrefs.Save ();
		}
		Debug.Log ("Language " + CCommon.language.ToString ());
		
		CIAPManager.Init ();
		
		if (Application.platform == RuntimePlatform.Android) {
			SA_Singleton<ImmersiveMode>.instance.EnableImmersiveMode();		
		}
		
		foreach (CModeData md in modeObject) {
			md.gameObject.SetActive (false);
		}
		foreach (CModeData md in modeObject) {
			if (md.isDefault == true) {
				// SendMessage runs synchronously, so the default mode's Init runs here, before
				// CDataBase.Init and CCommon.Load further down.
				Set (md.name);
				break;
			}
		}
		
		Application.targetFrameRate = 60;
		
		CDataBase.Init();
		
		CCommon.SetDefault ();
		CCommon.Load ();

		// The game service starts one second after the rest of startup.
		Invoke ("InitDelay", 1.0f);
	}

	void InitDelay() {
		CGameCenter.Init ();
	}

	// Update is called once per frame
	void Update () {
	}

	public void Reload() {

		CModeObject mo;
	
		// This expects the current mode's object to carry a CModeObject. The mode is restarted by
		// calling Close and then Init directly.
		mo = (CModeObject)currentMode.gameObject.GetComponent (typeof(CModeObject));
		if (mo) {
			mo.Close();
			mo.Init();
		} else {
			Debug.Log("CModeObject is null");
		}
	}

	public void Set(string modeName) {
		
		if (currentMode != null) {
			// Asking for the mode that is already current does nothing, so that mode is not
			// re-initialised.
			if( (currentMode.name).CompareTo (modeName) == 0) {
				return;
			}
			currentMode.gameObject.SendMessage("Close");
			currentMode.gameObject.SetActive(false);
		}
		
		// Modes are matched by exact name, and the first match wins. If no name matches, the old
		// mode has already been closed and deactivated, and currentMode still refers to it.
		for(int i=0; i<modeObject.Length; i++) {
			if( (modeObject[i].name).CompareTo(modeName) == 0) {
				currentMode = modeObject[i];
				currentMode.gameObject.SetActive(true);
				currentMode.gameObject.SendMessage("Init");
				return;
			}
		}
		
		Debug.Log ("Can not found mode name : " + modeName);
	}

	public void Pause(bool pauseStatus) {
		
		if (currentMode == null) {
			return;
		}
		
		currentMode.gameObject.SendMessage ("Pause", pauseStatus);
	}
	
	// 홈 버튼에 의해 화면 밖으로 나갔을 때 발생되는 이벤트
	void OnApplicationPause(bool pauseStatus){
		
		if (currentMode == null) {
			return;
		}
		
		// Only a pause is forwarded. When the app returns to the foreground (false), nothing is
		// sent.
		if (pauseStatus == false) {
			return;
		}
		
		Pause (pauseStatus);
	}
}

/// <summary>
/// Serializable so that the list of modes, their names and the default flag can be edited in the
/// Inspector.
/// </summary>
[System.Serializable]
public class CModeData {
	public string name;
	public GameObject gameObject;
	public bool isDefault;
}
