/*
 * Global game state and rules live in static fields here: gold, gems, meat, stage progress, daily
 * quests, and the unit, upgrade, skill and artifact lists. Save and Load move progress through
 * PlayerPrefs as integers or comma-joined strings, and SetDefault resets it. SetDefault and Load
 * both end in Calc, which rebuilds caps, prices and unit stats from levels and artifacts.
 * CUnit.Setting turns one row of its stat table plus a level into live stats. Artifact effects
 * need CDataBase.Init to have loaded the artifact table.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

/// <summary>
/// A unit type: index picks its row in data, and Setting derives live stats from that row, the
/// level and artifacts; coolTime counts down in CGameMode.Update.
/// </summary>
public class CUnit {
	public int index, level, food;
	public decimal damage, defense, price;
	public float coolTime, coolTimeMax = 1.5f, speed, range, attackTime;

	// food, damage, hp, speed, range, attackTime, hire price, upgrade price step
	static readonly float[,] data = {
		{2, 10, 60, 1f, 0.8f, 1f, 0, 50},		// knight
		{3, 8, 35, 1f, 4f, 1.2f, 300, 60},		// archer
		{4, 5, 150, 0.8f, 0.8f, 1.5f, 800, 80},	// defender
		{4, 25, 50, 1.2f, 0.8f, 0.8f, 1500, 100},	// dealer
		{5, 10, 40, 0.9f, 3f, 2f, 2500, 120},		// priest (damage = heal)
		{5, 18, 80, 1.1f, 1.5f, 1.2f, 4000, 150},	// spearman
		{8, 40, 60, 0.7f, 5f, 2.5f, 6000, 200},	// cannon
		{8, 30, 50, 0.8f, 4.5f, 2f, 10000, 250}	// mage
	};

	public void Setting() {
		// Level 0 scales like level 1, and each later level adds 20 percent, so level 3 gives 1.4
		// and a knight's damage 10 × 1.4 = 14 without artifacts.
		decimal lv = 1 + 0.2m * (Mathf.Max(level, 1) - 1);
		food = (int)data[index, 0];
		damage = Math.Round((decimal)data[index, 1] * lv * (1 + (decimal)CCommon.GetArtifactValue("damage") / 100m));
		// The hp column becomes defense, which CPlayer uses as hit points.
		defense = Math.Round((decimal)data[index, 2] * lv * (1 + (decimal)CCommon.GetArtifactValue("hp") / 100m));
		speed = data[index, 3];
		range = data[index, 4];
		attackTime = data[index, 5];
		// Level 0 shows the hire price; otherwise the price is step × level², so a level 3 knight
		// costs 50 × 9 = 450.
		price = level == 0 ? (decimal)data[index, 6] : (decimal)data[index, 7] * level * level;
	}
}

public class CUpgrade {
	public int level, maxLevel;
	public decimal price;
}

public class CSkill {
	public int level, maxLevel;
	public decimal value;
	public float coolTime, coolTimeMax;
	public decimal levelCost;
}

public class CCommon {
	public static enumLanguage language = enumLanguage.none;
	public static int volume = 1;
	public static bool isFirstRun = true;
	public static int isViewIntro;
	public static bool isFree = true;
	public static int inAppPurchase;
	public static bool kingsGift;

	public static decimal curGold;
	public static int curGem;
	public static int curMeat, maxMeat;
	public static float foodTime, maxFoodTime;
	public static float gameTime;
	public static decimal goldDrop;
	public static int curStage = 1, maxStage = 1;
	public static int[,] starCollect = new int[3, 200];
	public static enumDifficulty difficulty;
	public static bool isDungeonMode;
	public static int dungeonScore, maxDungeonScore;
	public static bool isPaused, isDoubleSpeed;
	public static int playCnt;
	public static int[] popupDC = new int[3];
	public static int[] dailyQuestCur = new int[6];
	/// <summary>
	/// Goals by quest index; IncDailyQuest is called with 0 per stage played, 1 per kill, 2 per
	/// clear, 3 per skill use and 4 per summon.
	/// </summary>
	public static int[] dailyQuestMax = {3, 100, 3, 5, 50, 5};
	public static int dailyQuestDate;
	public static int[] helpFlag = {1, 1};
	public static bool[] availableFlag = new bool[5];
	public static string[] iapInfoPrice = new string[9];
	public static long lastShareTicketTime;
	public static bool isActiveShopPop, isActiveHelpPop, isActiveKingsGiftPop, isActiveDailyQuestPop, isActiveDCEventPop;

	public static List<CUnit> unitList = new List<CUnit>();
	public static CUpgrade[] upgrade = new CUpgrade[5];
	public static CSkill[] skill = new CSkill[3];
	public static List<CArtifact> artifactList = new List<CArtifact>();

	/// <summary>
	/// Indexed by enumUpgrade: max level and base price.
	/// </summary>
	static readonly int[] upgMax = {10, 20, 10, 20, 20};
	static readonly int[] upgPrice = {100, 80, 150, 120, 120};
	// meteor, ice field, tornado: damage, damage per level, cooldown, learn cost
	static readonly int[,] skillData = {{50, 25, 30, 1000}, {20, 10, 20, 800}, {30, 15, 25, 1200}};

	static CCommon() {
		// Eight units, one per row of CUnit.data.
		for(int i = 0; i < 8; i++) unitList.Add(new CUnit { index = i });
		for(int i = 0; i < upgrade.Length; i++) upgrade[i] = new CUpgrade();
		for(int i = 0; i < skill.Length; i++) skill[i] = new CSkill();
	}

	// Resets progress (not language, volume or isFirstRun).
	public static void SetDefault() {
		curGold = 0;
		curGem = 0;
		maxStage = 1;
		starCollect = new int[3, 200];
		foreach(CUnit u in unitList) { u.level = u.index == 0 ? 1 : 0; u.coolTime = 0; }
		foreach(CUpgrade u in upgrade) u.level = 0;
		foreach(CSkill s in skill) { s.level = 0; s.coolTime = 0; }
		artifactList.Clear();
		dailyQuestCur = new int[6];
		dailyQuestDate = 0;
		helpFlag = new int[] {1, 1};
		popupDC = new int[3];
		playCnt = 0;
		kingsGift = false;
		inAppPurchase = 0;
		dungeonScore = maxDungeonScore = 0;
		difficulty = enumDifficulty.easy;
		lastShareTicketTime = 0;
		iapInfoPrice = new string[] {"₩3,000", "₩5,000", "₩10,000", "₩30,000", "₩50,000", "₩100,000", "₩10,000", "₩30,000", "₩50,000"};
		Calc();
	}

	public static void Save() {
		// PlayerPrefs has no decimal setter, so gold is stored as an invariant-culture string and
		// parsed back the same way in Load.
		PlayerPrefs.SetString("gold", curGold.ToString(CultureInfo.InvariantCulture));
		PlayerPrefs.SetInt("gem", curGem);
		PlayerPrefs.SetInt("maxStage", maxStage);
		// Flattens all 600 cells row by row; Load maps entry i back to [i / 200, i % 200], so
		// entry 205 is difficulty 1, stage 6.
		PlayerPrefs.SetString("star", string.Join(",", starCollect.Cast<int>()));
		PlayerPrefs.SetString("unit", string.Join(",", unitList.Select(u => u.level)));
		PlayerPrefs.SetString("upgrade", string.Join(",", upgrade.Select(u => u.level)));
		PlayerPrefs.SetString("skill", string.Join(",", skill.Select(s => s.level)));
		PlayerPrefs.SetString("artifact", string.Join(",", artifactList.Select(a => a.id + ":" + a.level)));
		PlayerPrefs.SetString("quest", string.Join(",", dailyQuestCur));
		PlayerPrefs.SetInt("questDate", dailyQuestDate);
		PlayerPrefs.SetString("help", string.Join(",", helpFlag));
		PlayerPrefs.SetString("popupDC", string.Join(",", popupDC));
		PlayerPrefs.SetInt("playCnt", playCnt);
		PlayerPrefs.SetInt("kingsGift", kingsGift ? 1 : 0);
		PlayerPrefs.SetInt("inAppPurchase", inAppPurchase);
		PlayerPrefs.SetInt("maxDungeonScore", maxDungeonScore);
		PlayerPrefs.SetInt("difficulty", (int)difficulty);
		PlayerPrefs.Save();
	}

	public static void Load() {
		curGold = decimal.Parse(PlayerPrefs.GetString("gold", "0"), CultureInfo.InvariantCulture);
		// A missing key falls back to the value already in memory, such as one set by SetDefault.
		curGem = PlayerPrefs.GetInt("gem", curGem);
		maxStage = PlayerPrefs.GetInt("maxStage", maxStage);
		Read("star", (i, v) => starCollect[i / 200, i % 200] = v);
		Read("unit", (i, v) => unitList[i].level = v);
		Read("upgrade", (i, v) => upgrade[i].level = v);
		Read("skill", (i, v) => skill[i].level = v);
		artifactList.Clear();
		foreach(string s in Split("artifact")) {
			string[] p = s.Split(':');
			// Each entry must hold an id, a colon and an integer level, as Save writes them.
			artifactList.Add(new CArtifact { id = p[0], level = int.Parse(p[1]) });
		}
		Read("quest", (i, v) => dailyQuestCur[i] = v);
		dailyQuestDate = PlayerPrefs.GetInt("questDate", dailyQuestDate);
		Read("help", (i, v) => helpFlag[i] = v);
		Read("popupDC", (i, v) => popupDC[i] = v);
		playCnt = PlayerPrefs.GetInt("playCnt", playCnt);
		kingsGift = PlayerPrefs.GetInt("kingsGift", 0) == 1;
		inAppPurchase = PlayerPrefs.GetInt("inAppPurchase", inAppPurchase);
		maxDungeonScore = PlayerPrefs.GetInt("maxDungeonScore", maxDungeonScore);
		difficulty = (enumDifficulty)PlayerPrefs.GetInt("difficulty", (int)difficulty);
		lastShareTicketTime = long.Parse(PlayerPrefs.GetString("sharetime", "0"));
		Calc();
	}

	static string[] Split(string key) {
		string s = PlayerPrefs.GetString(key, "");
		// Without this check an empty string would split into one empty item, which int.Parse
		// rejects.
		return s == "" ? new string[0] : s.Split(',');
	}

	static void Read(string key, Action<int, int> set) {
		string[] p = Split(key);
		// Entries fill the target from index 0, so a stored list shorter than the array leaves the
		// rest unchanged.
		for(int i = 0; i < p.Length; i++) set(i, int.Parse(p[i]));
	}

	// Derived values from levels and artifacts.
	public static void Calc() {
		// Example: foodMax level 3 plus a level 2 food artifact gives 10 + 3 + 2 = 15.
		maxMeat = 10 + upgrade[(int)enumUpgrade.foodMax].level + (int)GetArtifactValue("food");
		maxFoodTime = 2.0f - 0.1f * upgrade[(int)enumUpgrade.foodGrow].level;
		// Depends on curStage, so it is refreshed each wave; stage 1 with goldGet 2 and a 5
		// percent gold artifact gives 8 × 1.2 × 1.05 = 10.08.
		goldDrop = (4 * curStage + 4) * (1 + 0.1m * upgrade[(int)enumUpgrade.goldGet].level) * (1 + (decimal)GetArtifactValue("gold") / 100m);
		for(int i = 0; i < upgrade.Length; i++) {
			upgrade[i].maxLevel = upgMax[i];
			// Price for the next level: foodGrow at level 2 costs 100 × 3² = 900.
			upgrade[i].price = upgPrice[i] * (upgrade[i].level + 1) * (upgrade[i].level + 1);
		}
		foreach(CUnit u in unitList) u.Setting();
		for(int i = 0; i < skill.Length; i++) {
			CSkill s = skill[i];
			s.maxLevel = 10;
			// Meteor at level 3: value 50 + 25 × 2 = 100, cooldown 30 - 3 = 27 s, next level cost
			// 1000 × 16 = 16000.
			s.value = skillData[i, 0] + skillData[i, 1] * (Mathf.Max(s.level, 1) - 1);
			s.coolTimeMax = skillData[i, 2] - s.level;
			s.levelCost = skillData[i, 3] * (s.level + 1) * (s.level + 1);
		}
	}

	public static Font SetFont() {
		return Resources.Load(language == enumLanguage.japanese ? "Fonts/japanese" : "Fonts/default") as Font;
	}

	public static CArtifact GetArtifactByID(string id) {
		return artifactList.Find(a => a.id == id);
	}

	public static float GetArtifactValue(string id) {
		CArtifact a = GetArtifactByID(id);
		// Level × per-level value from CDataBase.artifact; a level 4 gold artifact returns 20.
		return a == null ? 0f : a.level * CDataBase.artifact.Find(d => d.id == id).value;
	}

	// A claimed quest (-1) stays claimed; progress stops at the goal.
	public static void IncDailyQuest(int i) {
		if(dailyQuestCur[i] >= 0 && dailyQuestCur[i] < dailyQuestMax[i]) dailyQuestCur[i]++;
	}
}
