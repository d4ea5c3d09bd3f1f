using UnityEngine;

public class CMiniMapMode : CModeObject
{
	public CUiManager uiManager;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}	
	
	/// <summary>
	/// Unlike the result mode, this mode sets no banner mode on entry.
	/// </summary>
	public override void Init()
	{
		uiManager.SetUI(UiMode.UM_MINIMAP);
	}
	
	/// <summary>
	/// Clears the banner mode even though Init here never sets it.
	/// </summary>
	public override void Close()
	{
		CADManager.mode = enumBannerMode.none;
	}
	
	public override void Pause(bool isPause)
	{	
	}
}
