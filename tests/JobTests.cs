/*
 * Each test plays the example host through GameRunner.Play with a prefs file and a
 * newline-separated script of commands (wait, tap, key, answer, screen), then asserts on the
 * returned text, which holds the printed log and screen dumps. Screens cuts that text at each
 * screen marker, so s[i] is the dump of the i-th screen command together with the log lines
 * printed after it. Prefs writes a returning player's prefs file. Runs that share one prefs path
 * see what earlier runs saved, so several tests play twice to check it. The engine collection
 * keeps these tests from running in parallel, and J19 also swaps the process-wide HttpClient
 * proxy.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Xunit;

/// <summary>One test a job of JOBS.md, played from the example host with typed commands.</summary>
[Collection("engine")]
public class JobTests
{
	/// <summary>
	/// ToTitle waits four seconds, which takes a returning player past the warning screen to the
	/// title. ToWave1 enters stage mode from there, closes the discount popup that opens on entry,
	/// and starts easy stage 1 of area 0.
	/// </summary>
	const string ToTitle = "wait 4\n";
	const string ToWave1 = "wait 4\ntap OnStageModeBtn\nwait 1\ntap DcEventPop(Clone)/popWnd/OnCloseBtn\nwait 1\ntap Button_area_0\ntap easy/Button_1\n";

	/// <summary>A returning player's prefs (intro seen, gift taken) plus the given keys and values.</summary>
	static string Prefs(params string[] keysAndValues)
	{
		string path = GameRunner.NewPrefs();
		// The date is today's so the daily quests are not reset at start. Keys given later are
		// written after these, and on load a later line for the same key overwrites the earlier
		// one. So Prefs("questDate", older) in J10 replaces today's date. Prefs("gem", "40") gives
		// eight strings and so four lines.
		string[] all = new[] { "isViewIntro", "1", "kingsGift", "1", "questDate", DateTime.Now.ToString("yyyyMMdd") }.Concat(keysAndValues).ToArray();
		File.WriteAllLines(path, Enumerable.Range(0, all.Length / 2).Select(i => all[2 * i] + "\t" + all[2 * i + 1]));
		return path;
	}

	/// <summary>
	/// Skip(1) drops the log printed before the first dump, so index 0 is the first screen
	/// command's dump.
	/// </summary>
	static string[] Screens(string output) { return output.Split("--- screen ---").Skip(1).ToArray(); }

	static string Repeat(string commands, int times) { return string.Concat(Enumerable.Repeat(commands, times)); }

	[Fact]
	public void J1_FirstRunShowsWarningThenIntroAndLaterRunsGoToTheTitle()
	{
		// A new temp path has no file yet, so this run starts with empty prefs, as a first-time
		// player does.
		string prefs = GameRunner.NewPrefs();
		string[] first = Screens(GameRunner.Play(prefs, "wait 1\nscreen\nwait 3\nscreen\ntap OnSkipBtn\nwait 1\ntap OnOkBtn\nwait 1\n", "--lang", "ko"));
		Assert.Contains("warningTxt: \"과도한 게임", first[0]);
		Assert.Contains("IntroUI(Clone)/introText_1", first[1]);
		// This run passes --lang ja, yet the asserts expect Korean: the language saved by the
		// first run must win over the argument.
		string again = GameRunner.Play(prefs, "wait 1\nscreen\nwait 3\nscreen\ntap OnShopPopBtn\nwait 1\nscreen\n", "--lang", "ja");
		Assert.Contains("Language korean", again);
		string[] screens = Screens(again);
		Assert.Contains("WarningUI(Clone)", screens[0]);
		Assert.Contains("TitleUI(Clone)/OnStageModeBtn/Label: \"스테이지\"", screens[1]);
		Assert.DoesNotContain("IntroUI", again);
		// Ten gems from the king's gift, taken in the first run, must still be there.
		Assert.Contains("gemTxt: \"10\"", screens[2]);
	}

	[Fact]
	public void J2_IntroTellsItsLinesThenGoesToTheTitleByItself()
	{
		// Thirteen seconds land inside the intro's narration, 28 still inside the intro, and 33 on
		// the title reached without any tap.
		string[] screens = Screens(GameRunner.Play(GameRunner.NewPrefs(), "wait 13\nscreen\nwait 15\nscreen\nwait 5\nscreen\n"));
		Assert.Contains("sayTxt: \"Summon gate is still open", screens[0]);
		Assert.Contains("IntroUI(Clone)", screens[1]);
		Assert.Contains("TitleUI(Clone)", screens[2]);
	}

	[Fact]
	public void J3_TitleButtonsLanguageSoundCreditsHelpAndQuit()
	{
		string prefs = Prefs();
		// Each SetLanguageState tap moves on one language from the default: JP, then KO, then EN.
		string output = GameRunner.Play(prefs, ToTitle + "tap SetLanguageState\nscreen\ntap SetLanguageState\nscreen\ntap SetLanguageState\nscreen\n" +
			"tap setSndChangeState\ntap OnCreditBtn\nscreen\nkey escape\ntap OnHelpBtn\nscreen\nkey escape\ntap OnMoreGameBtn\nwait 1\nscreen\n" +
			"key escape\nanswer no\nwait 1\nkey escape\nanswer yes\nwait 1\nscreen\n");
		string[] s = Screens(output);
		Assert.Contains("SetLanguageState/Label: \"JP\"", s[0]);
		Assert.Contains("OnStageModeBtn/Label: \"ステージ\"", s[0]);
		Assert.Contains("SetLanguageState/Label: \"KO\"", s[1]);
		Assert.Contains("SetLanguageState/Label: \"EN\"", s[2]);
		Assert.Contains("setSndChangeState/Label: \"SOUND OFF\"", s[3]);
		Assert.Contains("creditObj/OnCloseCredit", s[3]);
		Assert.DoesNotContain("creditObj", s[4]);
		Assert.Contains("HelpUI_En(Clone)/Label: \"Help", s[4]);
		Assert.DoesNotContain("HelpUI", s[5]);
		Assert.Contains("OpenURL http://www.gamemaker.example/applink/app_android.php", output);
		Assert.Contains("TitleRun", s[5]);
		// Two quit dialogs come from the two escape presses: the first is answered no and the
		// second yes.
		Assert.Equal(2, output.Split("Dialog: Quit?").Length - 1);
		Assert.Contains("Application.Quit", output);
		// The script asks for seven screens, but only six print, because the one after answering
		// yes comes after the game has quit.
		Assert.Equal(6, s.Length);
		// A second run on the same prefs shows that the sound-off choice was saved.
		Assert.Contains("SOUND OFF", GameRunner.Play(prefs, ToTitle + "screen\n"));
	}

	[Fact]
	public void J4_KingsGiftGivesTenGemsOnTheFirstTitleVisitOnly()
	{
		string prefs = GameRunner.NewPrefs();
		// Fresh prefs hold no kingsGift key, so the gift popup opens once the intro is skipped.
		string[] first = Screens(GameRunner.Play(prefs, "wait 4\ntap OnSkipBtn\nwait 1\nscreen\nkey escape\nwait 1\ntap OnShopPopBtn\nwait 1\nscreen\n"));
		Assert.Contains("StartFreeGem60(Clone)/popWnd/gemQntyTxt: \"X 10\"", first[0]);
		Assert.DoesNotContain("StartFreeGem60", first[1]);
		Assert.Contains("gemTxt: \"10\"", first[1]);
		// The gift is now recorded in prefs, so the popup stays away and the gem count stays at
		// 10.
		string again = GameRunner.Play(prefs, ToTitle + "screen\ntap OnShopPopBtn\nwait 1\nscreen\n");
		Assert.DoesNotContain("StartFreeGem60", again);
		Assert.Contains("gemTxt: \"10\"", again);
	}

	[Fact]
	public void J5_DiscountOfferShowsAtMostOncePerTypeADay()
	{
		string enter = "tap OnStageModeBtn\nwait 1\ntap DcEventPop(Clone)/popWnd/OnCloseBtn\nwait 1\ntap OnBackBtn\nwait 1\n";
		// The first entry goes through dungeon mode and buys from the popup, which fails without a
		// paid answer. Twelve more stage-mode entries follow.
		string output = GameRunner.Play(Prefs(), ToTitle + "tap OnDungeonModeBtn\nwait 1\nscreen\ntap DcEventPop(Clone)/popWnd/OnBuyBtn\nwait 1\ntap OnBackBtn\nwait 1\n" + Repeat(enter, 12));
		string first = Screens(output)[0];
		Assert.Contains("% D.C.", first);
		Assert.Contains("dcPriceTxt: \"₩", first);
		Assert.Contains("Billing: purchase gem", output);
		Assert.Contains("Product Purchase Failed", output);
		// The count goes by the popup path the log prints for a tap, not by the script's taps. One
		// to three offers pass.
		int offers = output.Split("tap UI Root/Camera/DcEventPop(Clone)").Length - 1;
		Assert.InRange(offers, 1, 3);
	}

	[Fact]
	public void J6_ShopBuysGoldForGemsAndAGemPackIsAnsweredUnpaid()
	{
		// 40 gems minus 30 for gold leaves 10. The second OnBuyGold then cannot pay, so gold and
		// gems stay unchanged, and the unpaid gem pack fails.
		string[] s = Screens(GameRunner.Play(Prefs("gem", "40"), ToTitle + "tap OnShopPopBtn\nwait 1\nscreen\ntap OnBuyGold\nwait 1\nscreen\ntap OnBuyGold\ntap OnIap_1_btn\nwait 1\nscreen\ntap OnCloseBtn\nwait 1\nscreen\n"));
		Assert.Contains("gemTxt: \"40\"", s[0]);
		Assert.Contains("OnIap_1_btn/price: \"₩3,000\"", s[0]);
		Assert.Contains("goldTxt: \"10,000,000\"", s[1]);
		Assert.Contains("gemTxt: \"10\"", s[1]);
		Assert.Contains("goldTxt: \"10,000,000\"", s[2]);
		Assert.Contains("gemTxt: \"10\"", s[2]);
		// The failure message may land in either screen's chunk, so both are joined.
		Assert.Contains("Message: Product Purchase Failed", s[1] + s[2]);
		Assert.DoesNotContain("ShopPop(Clone)", s[3]);
	}

	[Fact]
	public void J7_PaidPurchaseAddsGemsConsumesAndHidesTheNoAdsPanels()
	{
		// The hook runs on this run's own Stubs assembly through reflection. The type exists only
		// in the isolated load context, so the answer must be set there, before the game starts.
		string output = GameRunner.Play(Prefs(), ToTitle + "tap OnShopPopBtn\nwait 1\ntap OnIap_2_btn\nwait 1\nscreen\ntap OnCloseBtn\nwait 1\ntap OnStageModeBtn\nwait 1\ntap DcEventPop(Clone)/popWnd/OnCloseBtn\nwait 1\ntap Button_area_0\nwait 1\nscreen\n",
			stubs => stubs.GetType("AndroidInAppPurchaseManager").GetMethod("AnswerPaidForTest").Invoke(null, new object[] { true }));
		string[] s = Screens(output);
		// Sixty gems from the gem60 pack on an empty balance, then the purchase is consumed. The
		// stage popup opened later shows no no-ads text.
		Assert.Contains("gemTxt: \"60\"", s[0]);
		Assert.Contains("Billing: consumed gem60", output);
		Assert.Contains("popPanel/popBg/stageName", s[1]);
		Assert.DoesNotContain("noAdInfoTxt", s[1]);
		// On iOS the first pack is bought and must give 30 gems.
		string ios = GameRunner.Play(Prefs(), ToTitle + "tap OnShopPopBtn\nwait 1\ntap OnIap_1_btn\nwait 1\nscreen\n",
			stubs => stubs.GetType("IOSInAppPurchaseManager").GetMethod("AnswerPaidForTest").Invoke(null, new object[] { true }), "--platform", "ios");
		Assert.Contains("gemTxt: \"30\"", ios);
	}

	[Fact]
	public void J8_SignInButtonsFollowPlayGamesAndBoardsOpen()
	{
		// Play Games starts signed in, so only the log-out button shows. Logging out swaps it for
		// the log-in button, and opening the leaderboard signs in again.
		string[] s = Screens(GameRunner.Play(Prefs(), ToTitle + "screen\ntap OnLogOutBtn\nwait 1\nscreen\ntap OnRankBtn\nwait 1\nscreen\ntap OnRankBtn\ntap OnAchieveBtn\nwait 1\n"));
		Assert.Contains("OnLogOutBtn", s[0]);
		Assert.DoesNotContain("OnLogInBtn", s[0]);
		Assert.Contains("Play Games: signed out", s[0]);
		Assert.Contains("OnLogInBtn", s[1]);
		Assert.Contains("Play Games: signed in", s[1]);
		Assert.Contains("OnLogOutBtn", s[2]);
		Assert.Contains("Play Games: leaderboard LEADERBOARD_HIGHSCORES_ID shown", s[2]);
		Assert.Contains("Play Games: achievements shown", s[2]);
	}

	[Fact]
	public void J9_MapLocksAreasAndWavesAndAChestPaysAfterThreePlays()
	{
		// Six hundred comma-separated star values: the first stage has one star and all others
		// none.
		string stars = "1" + Repeat(",0", 599);
		// maxStage 2 opens easy stages 1 and 2 and locks stage 3 and area 1. playCnt 3 makes the
		// chest button pay at once, and gem 0 starts from no gems.
		string output = GameRunner.Play(Prefs("maxStage", "2", "star", stars, "playCnt", "3", "gem", "0"), ToTitle +
			"tap OnStageModeBtn\nwait 1\ntap DcEventPop(Clone)/popWnd/OnCloseBtn\nwait 1\ntap Button_area_0\nwait 1\nscreen\ntap OnDifficultyHardBtn\nwait 1\nscreen\n" +
			"key escape\nwait 1\nscreen\ntap OnChestBtn\nwait 1\nscreen\nkey escape\nwait 1\nscreen\n");
		string[] s = Screens(output);
		Assert.Contains("Button_area_0: [button]", s[0]);
		Assert.Contains("Button_area_1: [disabled]", s[0]);
		Assert.Contains("easy/Button_1/star_1: <star>", s[0]);
		Assert.Contains("easy/Button_2: [button]", s[0]);
		Assert.Contains("easy/Button_3: [disabled]", s[0]);
		Assert.Contains("hard/Button_1: [button]", s[1]);
		Assert.Contains("hard/Button_2: [disabled]", s[1]);
		// The hard tab replaces the easy buttons, and hard opens only its first stage.
		Assert.DoesNotContain("easy/", s[1]);
		Assert.DoesNotContain("popBg", s[2]);
		Assert.Contains("OnChestBtn", s[2]);
		Assert.Contains("chestAni/rewardPopTxt", s[3]);
		Assert.DoesNotContain("OnChestBtn", s[3]);
		Assert.Contains("TitleUI(Clone)", s[4]);
	}

	[Fact]
	public void J10_DailyQuestsShowProgressPayOnceAndResetOnANewDay()
	{
		// Quest 1 starts with progress 3, which completes it, and its reward is 3 gems on an empty
		// balance.
		string output = GameRunner.Play(Prefs("quest", "3,0,0,0,0,0", "gem", "0", "gold", "1000"), ToTitle +
			"tap OnDailyQuestBtn\nwait 1\nscreen\ntap quest_1/OnGetRewardBtn\nwait 1\nscreen\nkey escape\nwait 1\ntap OnShopPopBtn\nwait 1\nscreen\n");
		string[] s = Screens(output);
		Assert.Contains("quest_1/OnGetRewardBtn: [button]", s[0]);
		Assert.Contains("quest_2/progressTxt: \"0/100\"", s[0]);
		Assert.Contains("quest_6/missionDetail: \"Upgrade units 5 times\"", s[0]);
		Assert.Contains("quest_1/DoneTxt: \"DONE\"", s[1]);
		Assert.Contains("gemTxt: \"3\"", s[2]);

		// An older questDate resets the quests at start. Then one stage play and one unit upgrade
		// must show as 1 of 3 and 1 of 5.
		string play = GameRunner.Play(Prefs("quest", "3,0,0,0,0,0", "questDate", "20000101", "gold", "1000"), ToWave1 +
			"wait 1\ntap UnitSlot(Clone)/OnUpgradeBtn#1\nkey escape\nwait 1\ntap OnHomeBtn\nwait 1\ntap OnDailyQuestBtn\nwait 1\nscreen\n");
		string quests = Screens(play)[0];
		Assert.Contains("quest_1/progressTxt: \"1/3\"", quests);
		Assert.Contains("quest_6/progressTxt: \"1/5\"", quests);
	}

	[Fact]
	public void J11_StagePlayFoodSummonsFightsAndCoins()
	{
		// Food goes from 5 to 6 in two seconds. Three summons three seconds apart then fight
		// slimes, which die, drop coins and are collected.
		string output = GameRunner.Play(Prefs(), ToWave1 + "wait 1\nscreen\nwait 2\nscreen\ntap UnitSlot(Clone)#1\nwait 3\ntap UnitSlot(Clone)#1\nwait 3\ntap UnitSlot(Clone)#1\nwait 3\nscreen\nwait 20\nscreen\n");
		string[] s = Screens(output);
		Assert.Contains("curWave: \"STAGE 1\"", s[0]);
		Assert.Contains("curMeat: \"5\"", s[0]);
		Assert.Contains("curMeat: \"6\"", s[1]);
		Assert.Contains("unit_0(Clone)", s[2]);
		Assert.Contains("N_slime", s[2]);
		Assert.Contains("GemStone(Clone) x=-7.0", s[2]);
		Assert.Contains("arrow(Clone)", output);
		Assert.Contains("Sound: DieMonster", output);
		Assert.Contains("Sound: getGold", output);
		Assert.DoesNotContain("curGold: \"0\"", s[3]);
	}

	[Fact]
	public void J12_SpendingGoldAndGemsInPlay()
	{
		// The upgrades make unit 1 level 2 before it is summoned. Then a skill is upgraded and
		// cast, its cooldown is reset, max food is raised, an artifact is drawn, and a ticket and
		// gold are bought.
		string output = GameRunner.Play(Prefs("gold", "2000000", "gem", "100", "artifact", "price:5"), ToWave1 + "wait 1\nscreen\n" +
			"tap UnitSlot(Clone)/OnUpgradeBtn#1\ntap UnitSlot(Clone)/OnUpgradeBtn#2\ntap UnitSlot(Clone)#1\nwait 1\nscreen\n" +
			"tap Toggle_skill\ntap skill_1/OnUpgradeBtn\nwait 1\ntap skill_1\nwait 1\nscreen\ntap OnResetSkillCoolBtn\nwait 1\nscreen\n" +
			"tap Toggle_upgrade\ntap OnUpgradeMaxFoodBtn\nwait 1\nscreen\n" +
			"tap Toggle_artifact\ntap OnRandomArtifact\nwait 1\nscreen\n" +
			"tap Toggle_shop\ntap OnBuyTicketBtn\ntap OnBuyGoldBtn\nwait 2\nscreen\n");
		string[] s = Screens(output);
		Assert.Contains("UnitSlot(Clone)/OnUpgradeBtn/price: \"45\"", s[0]);
		Assert.Contains("UnitSlot(Clone)/helpCreateUnit/Label", s[0]);
		Assert.Contains("UnitSlot(Clone)/level: \"LV.2\"", s[1]);
		Assert.Contains("btnName: \"Upgrade\"", s[1]);
		Assert.DoesNotContain("helpCreateUnit", s[1]);
		Assert.Contains("Play Games: achievement ACHIEVEMENT_HIRE_KNIGHT_ID", output);
		Assert.Contains("skill_1/level: \"LV.1\"", s[2]);
		Assert.Contains("skill_1/coolTime: \"00:2", s[2]);
		Assert.Contains("eftPrefab_meteor(Clone) x=", s[2]);
		Assert.Contains("OnResetSkillCoolBtn: [button]", s[2]);
		Assert.Contains("skill_1/coolTime: \"00:00\"", s[3]);
		// Starting from the 100 gems given, curTicket reads 97 after the cooldown reset, 72 after
		// the artifact draw and 63 after the shop, so these steps cost 3, 25 and 9.
		Assert.Contains("curTicket: \"97\"", s[3]);
		Assert.Contains("maxMeat: \"11\"", s[4]);
		Assert.Contains("OnUpgradeMaxFoodBtn/level: \"LV.1\"", s[4]);
		Assert.Contains("/grade: \"1/10\"", s[5]);
		Assert.Contains("curTicket: \"72\"", s[5]);
		Assert.Contains("curTicket: \"63\"", s[6]);
	}

	[Fact]
	public void J13_SpeedPauseResumeRetryHomeAndHelp()
	{
		// Language 0 gives the Korean labels asserted below.
		string output = GameRunner.Play(Prefs("language", "0"), ToWave1 + "wait 2\ntap OnSpeedBtn\nwait 1\nscreen\nkey escape\nwait 2\nscreen\nwait 2\nscreen\ntap OnResumeBtn\nwait 1\ntap OnHelpBtn\nwait 1\nscreen\n" +
			"tap HelpUI_Ko(Clone)/OnCloseBtn\ntap OnResumeBtn\nwait 3\ntap OnPauseBtn\ntap OnRetryBtn\nwait 1\nscreen\ntap OnPauseBtn\ntap OnHomeBtn\nwait 1\nscreen\n");
		string[] s = Screens(output);
		Assert.Contains("OnSpeedBtn/Label: \"x2\"", s[0]);
		Assert.Contains("Toggle_unit/Label1: \"영웅\"", s[0]);
		Assert.Contains("pausedTxt: \"일시정지\"", s[1]);
		// The game time read on the first paused screen must be unchanged two seconds later,
		// showing that the clock stops while paused.
		string time = s[1].Split("gameTimeLabel: ")[1].Split('\n')[0];
		Assert.Contains("gameTimeLabel: " + time, s[2]);
		Assert.Contains("HelpUI_Ko(Clone)", s[3]);
		Assert.Contains("pausedTxt", s[3]);
		Assert.Contains("gameTimeLabel: \"00:0", s[4]);
		Assert.DoesNotContain("pausedTxt", s[4]);
		Assert.Contains("MiniMapUI(Clone)", s[5]);
	}

	[Fact]
	public void J14_StageClearShowsStarsPaysAChestAndNextStartsStageTwo()
	{
		string prefs = Prefs("gem", "0");
		// Ten summons three seconds apart clear stage 1. The chest is opened, and Next starts
		// stage 2.
		string output = GameRunner.Play(prefs, ToWave1 + "wait 2\n" + Repeat("tap UnitSlot(Clone)#1\nwait 3\n", 10) + "screen\ntap OnChestBtn\nwait 1\nscreen\nwait 4\nscreen\ntap ButtonNext\nwait 1\nscreen\n");
		string[] s = Screens(output);
		Assert.Contains("popClearMsg: \"1 Stage Clear!\"", s[0]);
		Assert.Contains("starAni_", s[0]);
		Assert.Contains("rewardAni/rewardPopTxt", s[1]);
		Assert.Contains("NextBtn/ButtonNext: [button]", s[2]);
		Assert.Contains("curWave: \"STAGE 2\"", s[3]);
		// The prefs file on disk must hold the new maxStage, written as a tab-separated line.
		Assert.Contains("maxStage\t2", File.ReadAllText(prefs));

		// With maxStage 120, strong units and upgrades, easy stage 10 of area 11 is played to its
		// clear, which must end with the congratulations screen.
		string last = GameRunner.Play(Prefs("maxStage", "120", "unit", "2000,0,0,0,0,0,0,0", "upgrade", "0,20,0,20,20"), "wait 4\ntap OnStageModeBtn\nwait 1\ntap DcEventPop(Clone)/popWnd/OnCloseBtn\nwait 1\ntap Button_area_11\ntap easy/Button_10\nwait 2\n" +
			Repeat("tap UnitSlot(Clone)#1\nwait 2\n", 30) + "wait 40\ntap OnChestBtn\nwait 5\nscreen\n");
		Assert.Contains("clearWaveTxt: \"Congratulations!\"", last);
		Assert.Contains("congratulation: <congratulation>", last);
	}

	[Fact]
	public void J15_DefeatShowsTheResultTryAgainShareAndHome()
	{
		// Sixty seconds with no summons lose stage 1. Share is tapped twice, then try again
		// restarts, and the second loss goes home.
		string output = GameRunner.Play(Prefs("gem", "0"), ToWave1 + "wait 60\nscreen\ntap OnShareBtn\ntap OnShareBtn\nwait 1\ntap OnTryAgainBtn\nwait 1\nscreen\nwait 60\ntap OnHomBtn\nwait 1\nscreen\ntap OnShopPopBtn\nwait 1\nscreen\n");
		string[] s = Screens(output);
		Assert.Contains("clearWaveTxt: \"Reached Stage\"", s[0]);
		Assert.Contains("mainPanel/clearWave: \"1\"", s[0]);
		Assert.Contains("maxWaveTxt: \"Best Stage\"", s[0]);
		Assert.Contains("tipTxt: \"", s[0]);
		Assert.Contains("shareTipObj/shareTip", s[0]);
		Assert.Contains("Your wave is 1.", output);
		Assert.Contains("curWave: \"STAGE 1\"", s[1]);
		Assert.Contains("MiniMapUI(Clone)", s[2]);
		// The defeat leaves one gem on a balance that started at zero.
		Assert.Contains("gemTxt: \"1\"", s[3]);
	}

	[Fact]
	public void J16_BossStageShowsTheSlimeItsFallingGaugeAndItsMinions()
	{
		// Boss stage 10 starts with the gauge full. One skill level lets the skill be cast, so the
		// gauge has dropped by the next screen.
		string output = GameRunner.Play(Prefs("maxStage", "10", "skill", "1,0,0"), ToTitle + "tap OnStageModeBtn\nwait 1\ntap DcEventPop(Clone)/popWnd/OnCloseBtn\nwait 1\ntap Button_area_0\ntap easy/Button_10\nwait 1\nscreen\n" +
			"tap Toggle_skill\ntap skill_1\nwait 1\nscreen\nwait 12\nscreen\nwait 2\nscreen\n");
		string[] s = Screens(output);
		Assert.Contains("boss_1(Clone) x=", s[0]);
		Assert.Contains("gauge=1.00", s[0]);
		Assert.DoesNotContain("gauge=1.00", s[1]);
		// The slime summons 4 to 9 at 15 s; in two seconds at most two come from the stage itself.
		Assert.True(s[3].Split("N_slime").Length - s[2].Split("N_slime").Length >= 3);
	}

	[Fact]
	public void J17_DungeonRunsWavesScoresAndTheScoreShowsInTheLobbyBoard()
	{
		string output = GameRunner.Play(Prefs(), ToTitle + "tap OnDungeonModeBtn\nwait 1\ntap DcEventPop(Clone)/popWnd/OnCloseBtn\nwait 1\nscreen\ntap OnGameStartBtn\nwait 1\nscreen\n" +
			"wait 90\nscreen\ntap OnHomBtn\nwait 1\nscreen\n");
		string[] s = Screens(output);
		Assert.Contains("myRecordTitleTxt", s[0]);
		Assert.Contains("curWave: \"WAVE 1\"", s[1]);
		Assert.Contains("Sound: bgm_dungeon", output);
		Assert.Contains("clearWaveTxt: \"Score\"", s[2]);
		Assert.Contains("maxWaveTxt: \"Best Score\"", s[2]);
		// The score is read from the result screen. It must be reported to Play Games and show on
		// the lobby board with thousands separators.
		string score = s[2].Split("mainPanel/clearWave: \"")[1].Split('"')[0];
		Assert.Contains("Play Games: score " + score, output);
		Assert.Contains("gridWeek/rankingItem_1/playerNameTxt: \"Player\"", s[3]);
		Assert.Contains("gridWeek/rankingItem_1/scoreTxt: \"" + int.Parse(score).ToString("#,##0") + "\"", s[3]);
		Assert.Contains("myScoreTxt", s[3]);
	}

	[Fact]
	public void J18_MusicAndEffectsFollowTheSoundSetting()
	{
		// With sound off, the stub logs volume 0, since it prints the listener volume times the
		// source volume.
		string output = GameRunner.Play(Prefs("sound", "0"), ToWave1 + "wait 30\n");
		Assert.Contains("Sound: bgm_game (volume 0)", output);
		Assert.Contains("Sound: DieMonster (volume 0)", output);
		Assert.Contains("Sound: bgm_game (volume 1)", GameRunner.Play(Prefs("sound", "1"), ToWave1));
	}

	[Fact]
	public void J19_NoticesAreDownloadedFromTheNoticeServer()
	{
		// Port 0 lets the notice server pick a free port, and all HTTP from the game then goes
		// through it as a proxy. Each run loads Stubs anew, so the static HttpClient in WWW is
		// created after the proxy is set.
		int port = NoticeServer.Start(0, Path.Combine(AppContext.BaseDirectory, "notices"));
		IWebProxy before = HttpClient.DefaultProxy;
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
		try
		{
			string output = GameRunner.Play(Prefs(), "wait 10\n");
			Assert.Contains("loadingProcess 2", output);
			Assert.Contains("GetNoticeImage 0 : ", output);
			Assert.Contains(" : 4", output);
			Assert.Contains(" : 8", output);
			// Nothing listens on port 1, so the notice list download fails.
			HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:1");
			// An unreachable server starts no image downloads.
			Assert.DoesNotContain("GetNoticeImage", GameRunner.Play(Prefs(), "wait 30\n"));
		}
		finally
		{
			// The process-wide proxy is restored even when an assert fails, so later tests are not
			// affected.
			HttpClient.DefaultProxy = before;
			NoticeServer.Stop();
		}
	}

	[Fact]
	public void J20_AdsAreAskedForAtTheTitleAndEveryThirdExitOnlyWithoutAPurchase()
	{
		// Three more stage exits through pause and home are added to the one after the pause key
		// in the script, four in all.
		string exits = Repeat("tap Button_area_0\ntap easy/Button_1\nwait 1\ntap OnPauseBtn\ntap OnHomeBtn\nwait 1\n", 3);
		string free = GameRunner.Play(Prefs(), ToWave1 + "key escape\nwait 1\ntap OnHomeBtn\nwait 1\n" + exits);
		// Two interstitial requests are expected: the one asked for at the title and the one at
		// the third exit.
		Assert.Equal(2, free.Split("Ads: interstitial requested").Length - 1);
		Assert.Contains("Ads: banner stage_select", free);
		// With inAppPurchase set, the same script must ask for no interstitial at all.
		string paid = GameRunner.Play(Prefs("inAppPurchase", "1"), ToWave1 + "key escape\nwait 1\ntap OnHomeBtn\nwait 1\n" + exits);
		Assert.DoesNotContain("Ads: interstitial requested", paid);
	}
}
