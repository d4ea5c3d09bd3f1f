/*
 * Checks CCommon's static state rules without a scene, with the constructor resetting the engine,
 * loading the data tables and restoring defaults before each test. Tests set levels or lists
 * directly, call Calc to recompute derived values, and then read the results or round-trip them
 * through PlayerPrefs.
 */
using UnityEngine;
using Xunit;

[Collection("engine")]
public class StateTests {
	public StateTests() {
		Engine.Reset();
		CDataBase.Init();
		CCommon.SetDefault();
	}

	[Fact]
	public void CalcDerivesFromLevels() {
		CCommon.curStage = 5;
		CCommon.upgrade[(int)enumUpgrade.goldGet].level = 3;
		CCommon.upgrade[(int)enumUpgrade.foodMax].level = 4;
		CCommon.upgrade[(int)enumUpgrade.foodGrow].level = 5;
		CCommon.Calc();
		Assert.Equal(31.2m, CCommon.goldDrop);	// (4*5+4) x 1.3
		// foodMax level 4 gives 14 meat and foodGrow level 5 gives 1.5 s per unit, compared to
		// three decimal places.
		Assert.Equal(14, CCommon.maxMeat);
		Assert.Equal(1.5f, CCommon.maxFoodTime, 3);
	}

	[Fact]
	public void ArtifactValueIsLevelTimesValue() {
		// An artifact missing from the list counts as 0; a present one gives its level times the
		// table value, so price at level 3 reading 6 means 2 per level.
		Assert.Equal(0f, CCommon.GetArtifactValue("price"));
		decimal dmg = CCommon.unitList[0].damage;
		CCommon.artifactList.Add(new CArtifact { id = "price", level = 3 });
		CCommon.artifactList.Add(new CArtifact { id = "gold", level = 2 });
		CCommon.artifactList.Add(new CArtifact { id = "damage", level = 4 });
		CCommon.curStage = 1;
		CCommon.Calc();
		Assert.Equal(6f, CCommon.GetArtifactValue("price"));
		Assert.Equal(8.8m, CCommon.goldDrop);	// 8 x 1.1
		// The damage artifact at level 4 raises unit damage by 20%, and the result is rounded to a
		// whole number.
		Assert.Equal(System.Math.Round(dmg * 1.2m), CCommon.unitList[0].damage);
	}

	[Fact]
	public void DailyQuestStopsAtGoalAndClaimedStays() {
		// Ten increments stop at dailyQuestMax; a value of -1 marks a claimed quest, which further
		// increments leave unchanged.
		for(int i = 0; i < 10; i++) CCommon.IncDailyQuest(0);
		Assert.Equal(CCommon.dailyQuestMax[0], CCommon.dailyQuestCur[0]);
		CCommon.dailyQuestCur[2] = -1;
		CCommon.IncDailyQuest(2);
		Assert.Equal(-1, CCommon.dailyQuestCur[2]);
	}

	[Fact]
	public void SaveLoadRoundTrip() {
		CCommon.curGold = 12345.6m;
		CCommon.curGem = 7;
		CCommon.maxStage = 15;
		CCommon.starCollect[2, 14] = 3;
		CCommon.unitList[3].level = 2;
		CCommon.upgrade[1].level = 4;
		CCommon.skill[2].level = 1;
		CCommon.artifactList.Add(new CArtifact { id = "hp", level = 3 });
		CCommon.dailyQuestCur[1] = -1;
		CCommon.helpFlag[0] = 0;
		CCommon.popupDC[2] = 20240101;
		CCommon.kingsGift = true;
		CCommon.maxDungeonScore = 99;
		CCommon.difficulty = enumDifficulty.hard;
		PlayerPrefs.SetString("sharetime", "123");
		// SetDefault wipes the written values, and curGem going back to 0 shows the wipe took
		// effect; Load must then restore each one, with maxMeat reading 14 because derived values
		// are recomputed from the loaded levels and the sharetime key becoming
		// lastShareTicketTime.
		CCommon.Save();
		CCommon.SetDefault();
		Assert.Equal(0, CCommon.curGem);
		CCommon.Load();
		Assert.Equal(12345.6m, CCommon.curGold);
		Assert.Equal(7, CCommon.curGem);
		Assert.Equal(15, CCommon.maxStage);
		Assert.Equal(3, CCommon.starCollect[2, 14]);
		Assert.Equal(2, CCommon.unitList[3].level);
		Assert.Equal(4, CCommon.upgrade[1].level);
		Assert.Equal(14, CCommon.maxMeat);
		Assert.Equal(1, CCommon.skill[2].level);
		Assert.Equal(3, CCommon.GetArtifactByID("hp").level);
		Assert.Equal(-1, CCommon.dailyQuestCur[1]);
		Assert.Equal(0, CCommon.helpFlag[0]);
		Assert.Equal(20240101, CCommon.popupDC[2]);
		Assert.True(CCommon.kingsGift);
		Assert.Equal(99, CCommon.maxDungeonScore);
		Assert.Equal(enumDifficulty.hard, CCommon.difficulty);
		Assert.Equal(123L, CCommon.lastShareTicketTime);
	}

	[Fact]
	public void TextFollowsLanguage() {
		// The same text id read in three languages must give three different strings.
		CCommon.language = enumLanguage.korean;
		string ko = CDataBase.getText(3);
		CCommon.language = enumLanguage.japanese;
		string ja = CDataBase.getText(3);
		CCommon.language = enumLanguage.english;
		Assert.NotEqual(ko, CDataBase.getText(3));
		Assert.NotEqual(ja, CDataBase.getText(3));
		Assert.NotEqual(ko, ja);
	}
}
