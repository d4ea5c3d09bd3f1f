/*
 * Runs the title screen. Init shows a one-time warning screen on first run and otherwise the title
 * UI. Update keeps one running figure crossing the screen: prefabs TitleRun1 to TitleRun11 spawn
 * in turn, alternating sides, and each is destroyed once it passes the far edge. Close hides the
 * web notice and removes the current runner.
 */
using UnityEngine;

public class CTitleMode : CModeObject
{
	public CUiManager uiManager;

	int curRun = 0;
	GameObject runObject = null;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Nothing spawns or moves while the warning screen is shown.
		if(uiManager.GetUI() == UiMode.UM_WARNING)return;

		Vector3 pos = Vector3.zero;
	
		if(runObject == null)
		{
			if(curRun == 11)
				curRun = 0;

			if(curRun%2 == 0)
				pos.x = -16;
			else
				pos.x = 16;

			runObject = GameObject.Instantiate(Resources.Load("Prefabs/TitleRun/TitleRun"+(curRun+1)),pos,Quaternion.identity) as GameObject;
			if(runObject == null)
			{
				curRun = 0;
				return;
			}

			curRun++;
		}
		
		pos = runObject.transform.position;
		
		
		// curRun was already incremented after spawning, so an odd value means the figure started
		// at x = -16 and moves right at 3.5 units per second.
		if(curRun%2 == 1)
		{
			pos.x += 3.5f * Time.smoothDeltaTime;
			
			if(pos.x > 16)
			{
				Destroy(runObject);
				runObject = null;
				return;
			}
		}
		else
		{
			pos.x -= 3.5f * Time.smoothDeltaTime;
			
			if(pos.x < -16)
			{
				Destroy(runObject);
				runObject = null;
				return;
			}
		}
		
		pos.y = 0.24f;
		runObject.transform.position = pos;
	}	
	
	public override void Init()
	{
		if(CCommon.isFirstRun)
		{
			CCommon.isFirstRun = false;
			uiManager.SetUI(UiMode.UM_WARNING);
		}
		else
		{
			uiManager.SetUI(UiMode.UM_TITLE);
		}
	
		curRun = 0;
		runObject = null;
	}
	
	public override void Close()
	{
		GameObject webNotice = GameObject.Find("WebNotice");
		if(webNotice)
		{
			webNotice.SendMessage("Show", false);
		}
	
	
		if(runObject)
		{
			Destroy(runObject);
			runObject = null;
		}
	}
	
	public override void Pause(bool isPause)
	{	
	}
}
