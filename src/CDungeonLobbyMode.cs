/*
 * Lobby mode: shows the lobby UI and clears the banner mode on close.
 */
using UnityEngine;

public class CDungeonLobbyMode : CModeObject
{
	public CUiManager uiManager;

	public override void Init()
	{
		uiManager.SetUI(UiMode.UM_LOBBY);
	}

	public override void Close()
	{
		CADManager.mode = enumBannerMode.none;
	}
}
