using UnityEngine;

public class CStartBtn : MonoBehaviour {
    public UILabel stageTxt;
    private int wave;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void SetStage(int _wave) {
        wave = _wave;
        stageTxt.text = _wave.ToString();
    }
	
	public void OnBtnME() {
		// Starting from here always leaves dungeon mode.
		CCommon.curStage = wave;
        CCommon.isDungeonMode = false;
		GameObject obj = GameObject.Find("ModeControl");
		if(obj != null) {
			// ModeControl is found by name; if it is missing the click does nothing.
			obj.SendMessage("Set", "GameMode");	
		}
	}
}
