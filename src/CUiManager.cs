/*
 * Keeps one screen under the Camera child. SetUI destroys the current screen, instantiates the
 * prefab matching the mode, parents it with zero position and unit scale, and records the mode for
 * GetUI.
 */
using UnityEngine;

public class CUiManager : MonoBehaviour {
	
	public GameObject WarningUI;
	public GameObject TitleUI;	
	public GameObject GameUI;
	public GameObject ResultUI;
	public GameObject MiniMapUI;
	public GameObject LobbyUI;

    public GameObject IntroUI;
	private GameObject UiObject;
	private UiMode mode;
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Returns the default enum value until SetUI has run.
	/// </summary>
	public UiMode GetUI() {
		return mode;	
	}
	
	public void SetUI(UiMode _mode) {
		if(UiObject != null) {
			// Destroy takes effect at the end of the frame, so the old and new screens briefly
			// coexist.
			Destroy(UiObject);
		}
		
		if(_mode == UiMode.UM_WARNING) {	
			UiObject = Instantiate(WarningUI);	
		}		
		
		if(_mode == UiMode.UM_TITLE) {
			UiObject = Instantiate(TitleUI);	
		}		
		
		if(_mode == UiMode.UM_GAME) {
			UiObject = Instantiate(GameUI);
		}		
		
		if(_mode == UiMode.UM_RESULT) {
			UiObject = Instantiate(ResultUI);
		}
		
		if(_mode == UiMode.UM_MINIMAP) {
			UiObject = Instantiate(MiniMapUI);
		}
		
		if(_mode == UiMode.UM_LOBBY) {
			UiObject = Instantiate(LobbyUI);
		}

        if (_mode == UiMode.UM_INTRO) {
            UiObject = Instantiate(IntroUI);
        }
		
		GameObject rootObj = transform.FindChild("Camera").gameObject;
		
		UiObject.transform.parent = rootObj.transform;
		UiObject.transform.localPosition = new Vector3(0,0,0);
		UiObject.transform.localScale = new Vector3(1,1,1);
		mode = _mode;
	}
}
