/*
 * Stage-area button on the minimap. SetStageIndex maps its own GameObject name to a starting stage
 * index on the minimap UI instance, and ChangeLockStage swaps its number for a lock image and
 * disables it.
 */
using UnityEngine;

public class CStageBtn : MonoBehaviour {

	public GameObject stageNum;
	public GameObject lockImg;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {	
	}
	
	public void SetStageIndex() {
		// Requires the cloned minimap UI to exist at this path, or the GetComponent call fails.
		CMiniMapUI miniUI = GameObject.Find("UI Root/Camera/MiniMapUI(Clone)").GetComponent<CMiniMapUI>();
		// The name Button_area_N selects index N times 10, so Button_area_3 gives 30; names
		// outside 0 to 13 leave the selection unchanged.
		if(gameObject.name == "Button_area_0" ) {
			miniUI.SetSelectStageIndex(0);
		}		
		if(gameObject.name == "Button_area_1" ) {
			miniUI.SetSelectStageIndex(10);
		}
		if(gameObject.name == "Button_area_2" ) {
			miniUI.SetSelectStageIndex(20);
		}		
		if(gameObject.name == "Button_area_3" ) {
			miniUI.SetSelectStageIndex(30);
		}
		if(gameObject.name == "Button_area_4" ) {
			miniUI.SetSelectStageIndex(40);
		}
		if(gameObject.name == "Button_area_5" ) {
			miniUI.SetSelectStageIndex(50);
		}
		if(gameObject.name == "Button_area_6" ) {
			miniUI.SetSelectStageIndex(60);
		}
		if(gameObject.name == "Button_area_7" ) {
			miniUI.SetSelectStageIndex(70);
		}
		if(gameObject.name == "Button_area_8" ) {
			miniUI.SetSelectStageIndex(80);
		}
		if(gameObject.name == "Button_area_9" ) {
			miniUI.SetSelectStageIndex(90);
		}
		if(gameObject.name == "Button_area_10" ) {
			miniUI.SetSelectStageIndex(100);
		}
		if(gameObject.name == "Button_area_11" ) {
			miniUI.SetSelectStageIndex(110);
		}
		if(gameObject.name == "Button_area_12" ) {
			miniUI.SetSelectStageIndex(120);
		}
		if(gameObject.name == "Button_area_13" ) {
			miniUI.SetSelectStageIndex(130);
		}
		
		Debug.Log("MaxWave : "+CCommon.maxStage);
		Debug.Log("On stage Btn : "+miniUI.GetSelectStageIndex());
	}
	
	public void ChangeLockStage(bool flag) {
		// The number is hidden whether or not the stage is locked.
		stageNum.SetActive(false);
		lockImg.SetActive(flag);
		gameObject.GetComponent<UIButton>().isEnabled = !flag;
	}
}
