/*
 * Shows a warning text on start. After three seconds, or on a touch, it moves to the intro screen
 * the first time and to the title screen afterwards. The intro-seen flag is loaded from
 * PlayerPrefs into CCommon and saved back once the intro is shown.
 */
using UnityEngine;

public class CWarning : MonoBehaviour 
{
	CUiManager uiManager;
	public UILabel warningTxt;
	
	string txt;
	
	float warningTime = 3f;
	
	void Start()
	{
		uiManager = GameObject.Find("UI Root").GetComponent<CUiManager>();
		
		
		txt = CDataBase.getText(2);
		
		SetWarningTxt(txt);

		int _isViewIntro = PlayerPrefs.GetInt("isViewIntro",0);

		if(_isViewIntro == 1)
		{
			CCommon.isViewIntro = 1;
		}
		else
		{
			CCommon.isViewIntro = 0;
		}
		Debug.Log("isViewIntro : " + _isViewIntro);
	}
	
	void Update () 
	{
		if(warningTime < 0)
		{
			OnTouchScreen();
		}
		
		warningTime -= Time.smoothDeltaTime;
	}
	
	public void OnTouchScreen()
	{
		if(CCommon.isViewIntro == 0)
		{
			uiManager.SetUI(UiMode.UM_INTRO);
			CCommon.isViewIntro = 1;
			
			PlayerPrefs.SetInt("isViewIntro",CCommon.isViewIntro);
			PlayerPrefs.Save();
		}
		else
		{
			uiManager.SetUI(UiMode.UM_TITLE);
		}
		CADManager.instance.Show();

	}
	
	private void SetWarningTxt(string _txt)
	{
		warningTxt.text = _txt;
	}
	
}
