/*
 * Wave-select button whose GameObject name, Button_1 to Button_10, sets its offset from the stage
 * index selected in the minimap. ChangeLockWave labels the button and locks or unlocks it, and
 * SetStar shows its star rating. OnWaveBtn stores the chosen stage in CCommon and asks the
 * ModeControl object to switch to game mode.
 */
using UnityEngine;

public class CWaveBtn : MonoBehaviour 
{
	public GameObject waveNum;
	public GameObject lockImg;
	public UISprite[] star = new UISprite[3];
	
	void Start()
	{
		
	} 
	
	
	void Update()
	{
		
	} 
	
	public void ChangeLockWave(bool flag)
	{
		// Looks up the minimap by its hierarchy path on each call, so it must exist under UI
		// Root/Camera when this runs.
		CMiniMapUI uiMiniMap = GameObject.Find("UI Root/Camera/MiniMapUI(Clone)").GetComponent<CMiniMapUI>();

		int stageIndex = uiMiniMap.GetSelectStageIndex();
		
		string waveNo = string.Empty;
		
		
		// The name sets the offset: with a selected index of 20, Button_3 gives wave 23.
		if(this.gameObject.name == "Button_1")
		{
			stageIndex += 1;
		}
		if(this.gameObject.name == "Button_2")
		{
			stageIndex += 2;
		}
		if(this.gameObject.name == "Button_3")
		{
			stageIndex += 3;
		}
		
		if(this.gameObject.name == "Button_4")
		{
			stageIndex += 4;
		}
		
		if(this.gameObject.name == "Button_5")
		{
			stageIndex += 5;
		}
		
		if(this.gameObject.name == "Button_6")
		{
			stageIndex += 6;
		}
		
		if(this.gameObject.name == "Button_7")
		{
			stageIndex += 7;
		}
		
		if(this.gameObject.name == "Button_8")
		{
			stageIndex += 8;
		}
		
		if(this.gameObject.name == "Button_9")
		{
			stageIndex += 9;
		}
		
		waveNo = stageIndex.ToString();
		
		
		// The tenth button is labelled BOSS instead of a number.
		if(this.gameObject.name == "Button_10")
		{
			waveNo = "BOSS";
		}
		
		
		waveNum.GetComponent<UILabel>().text = waveNo;
		
		
		// A locked button hides its number, shows the lock image and cannot be pressed.
		waveNum.SetActive(!flag);
		lockImg.SetActive(flag);
		
		this.gameObject.GetComponent<UIButton>().isEnabled = !flag;
	}
	
	public void SetStar(int _num)
	{
		// All three stars are reset first, so a _num of 0 or less shows none and any value above 3
		// shows three.
		for(int i=0; i<3; i++)
		{
			star[i].spriteName = "star_bg";
		}
		if(_num >= 1)
		{
			star[0].spriteName = "star";
		}
		if(_num >= 2)
		{
			star[1].spriteName = "star";
		}
		if(_num >= 3)
		{
			star[2].spriteName = "star";
		}
	}
	
	public void OnWaveBtn()
	{
        CMiniMapUI uiMiniMap = GameObject.Find("UI Root/Camera/MiniMapUI(Clone)").GetComponent<CMiniMapUI>();

        int stageIndex = uiMiniMap.GetSelectStageIndex();
		
		if(this.gameObject.name == "Button_1")
		{
			stageIndex += 1;
		}
		if(this.gameObject.name == "Button_2")
		{
			stageIndex += 2;
		}
		if(this.gameObject.name == "Button_3")
		{
			stageIndex += 3;
		}
		
		if(this.gameObject.name == "Button_4")
		{
			stageIndex += 4;
		}
		
		if(this.gameObject.name == "Button_5")
		{
			stageIndex += 5;
		}
		
		if(this.gameObject.name == "Button_6")
		{
			stageIndex += 6;
		}
		
		if(this.gameObject.name == "Button_7")
		{
			stageIndex += 7;
		}
		
		if(this.gameObject.name == "Button_8")
		{
			stageIndex += 8;
		}
		
		if(this.gameObject.name == "Button_9")
		{
			stageIndex += 9;
		}
		
		// Although its label reads BOSS, the tenth button selects the stage index plus 10.
		if(this.gameObject.name == "Button_10")
		{
			stageIndex += 10;
		}
		
		CCommon.curStage = stageIndex;
        CCommon.isDungeonMode = false;
		
		
		Debug.Log("On wave Btn : " + CCommon.curStage);

            CADManager.mode = enumBannerMode.none;
            GameObject go = GameObject.Find("ModeControl");
            if ( go != null )
            {
                go.SendMessage("Set","GameMode");
            }

	}

}
