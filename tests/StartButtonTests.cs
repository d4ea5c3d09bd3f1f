/*
 * Builds the full scene, lets it run 4 s, then wires a start button by hand; tapping it must show
 * the stage number, make it current, leave dungeon mode and open the game screen.
 */
using System.IO;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class StartButtonTests
{
	[Fact]
	public void J21_StartButtonGivenAStageShowsItAndATapStartsItOutsideTheDungeon()
	{
		Engine.Reset();
		Engine.log = TextWriter.Null;
		Scene.Build();
		Engine.Run(4);
		CStartBtn start = new GameObject("StartBtn").AddComponent<CStartBtn>();
		start.stageTxt = start.gameObject.AddComponent<UILabel>();
		start.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(start, "OnBtnME"));
		start.SetStage(7);
		CCommon.isDungeonMode = true;
		start.SendMessage("OnClick");
		Engine.Step();
		Assert.Equal("7", start.stageTxt.text);
		Assert.Equal(7, CCommon.curStage);
		Assert.False(CCommon.isDungeonMode);
		Assert.NotNull(GameObject.Find("UI Root/Camera/GameUI(Clone)"));
	}
}
