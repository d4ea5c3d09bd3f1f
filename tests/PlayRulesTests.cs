/*
 * Drives gameplay rules through the test engine, with the constructor giving each test a fresh
 * world: it resets the engine, registers prefabs, adds the manager components, restores CCommon's
 * static defaults and seeds the random generator, so spawns repeat from run to run. Tests that
 * need the game screen call StartGame first, which builds a minimal UI tree and initialises the
 * game mode, while others instantiate prefabs directly. Time moves only through Engine.Step and
 * Engine.Run, and assertions then read the static counters and component fields those frames
 * changed.
 */
using UnityEngine;
using Xunit;

[Collection("engine")]
public class PlayRulesTests {
	/// <summary>
	/// Receives SendMessage calls aimed at a player-tagged object and only counts them, so a test
	/// can tell whether a monster attacked or cursed it.
	/// </summary>
	public class Target : MonoBehaviour {
		public int hits;
		public int curses;
		public void SetDamage(CDamageData d) { hits++; }
		public void Curse(float t) { curses++; }
	}

	CGameMode gm;

	/// <summary>
	/// xUnit builds a new instance for every test, so this reset runs before each one and no
	/// CCommon value carries over between tests.
	/// </summary>
	public PlayRulesTests() {
		Engine.Reset();
		WorldPrefabs.Register();
		GameObject m = new GameObject("Managers");
		m.AddComponent<CSoundManager>();
		m.AddComponent<CItemManager>();
		m.AddComponent<CObjectPool>();
		m.AddComponent<CEffectManager>();
		m.AddComponent<CBGManager>();
		CDataBase.Init();
		CCommon.SetDefault();
		CCommon.curStage = 1;
		// Normal, unpaused stage mode is the starting point; the dungeon test switches its flag on
		// before calling StartGame.
		CCommon.isDungeonMode = CCommon.isPaused = false;
		Random.InitState(1);
	}

	/// <summary>
	/// Parenting through the transform makes the child reachable by a slash path under its parent,
	/// which ClearShown depends on.
	/// </summary>
	static GameObject Child(GameObject p, string name) {
		GameObject c = new GameObject(name);
		c.transform.parent = p.transform;
		return c;
	}

	// The game mode with a bare game screen holding just the clear window.
	void StartGame() {
		// ClearShown looks for the game screen's clone under UI Root/Camera, so the root gets a
		// Camera child.
		CUiManager ui = new GameObject("UI Root").AddComponent<CUiManager>();
		Child(ui.gameObject, "Camera");
		GameObject p = new GameObject("GameUI");
		CGameUI g = p.AddComponent<CGameUI>();
		g.enabled = false;
		g.popNextWnd = Child(p, "pop");
		g.NextBtn = Child(p, "next");
		g.rewardTxt = Child(p, "txt");
		g.rewardAni = Child(p, "ani");
		g.popClearMsg = Child(p, "msg").AddComponent<UILabel>();
		for(int i = 0; i < 3; i++) {
			g.starAni[i] = Child(p, "star" + i);
			g.rewardBtn[i] = Child(p, "chest" + i);
		}
		// GameObject.Find skips inactive objects, so hiding the clear window here means ClearShown
		// turns true only once the game activates it in the clone.
		g.popNextWnd.SetActive(false);
		Resources.Register("test/GameUI", p);
		ui.GameUI = p;
		gm = new GameObject("GameMode").AddComponent<CGameMode>();
		gm.uiManager = ui;
		gm.Init();
	}

	static bool ClearShown() {
		return GameObject.Find("UI Root/Camera/GameUI(Clone)/pop") != null;
	}

	// Steps frames, killing every monster as soon as it is on the field.
	static void PlayUntil(System.Func<bool> done) {
		// The 6000-frame cap makes a stage that never ends fail the caller's assertion instead of
		// hanging, and done is checked before each step; the damage of 1000000 is large enough to
		// kill each enemy on the frame it is found.
		for(int i = 0; i < 6000 && !done(); i++) {
			Engine.Step();
			foreach(GameObject e in GameObject.FindGameObjectsWithTag("Enemy"))
				e.SendMessage("SetDamage", new CDamageData { damage = 1000000 });
		}
	}

	/// <summary>
	/// Places the prefab at height 1 and returns its CMonster; the cast expects the loaded resource
	/// to be a GameObject.
	/// </summary>
	static CMonster Spawn(string path, float x) {
		return ((GameObject)Object.Instantiate(Resources.Load(path), new Vector3(x, 1, 0), Quaternion.identity)).GetComponent<CMonster>();
	}

	/// <summary>
	/// Base hp is set before play, and the cases expect 100 to earn three stars, 50 two and 20 one
	/// at index [0, 0]; clearing stage 1 raises maxStage to 2 and adds one to daily quest counter
	/// 2.
	/// </summary>
	[Theory]
	[InlineData(100, 3)]
	[InlineData(50, 2)]
	[InlineData(20, 1)]
	public void ClearGivesStarsByBaseHpAndOpensTheNextStage(int hp, int stars) {
		StartGame();
		GameObject.Find("GemStone(Clone)").GetComponent<CBase>().hp = hp;
		PlayUntil(ClearShown);
		Assert.True(ClearShown());
		Assert.Equal(stars, CCommon.starCollect[0, 0]);
		Assert.Equal(2, CCommon.maxStage);
		Assert.Equal(1, CCommon.dailyQuestCur[2]);
	}

	[Fact]
	public void DungeonScoreRisesWithKillsAndTheNextWaveFollows() {
		// Setting dungeonScore to 99 before StartGame lets the next assertion show that Init
		// resets it to 0.
		CCommon.isDungeonMode = true;
		CCommon.dungeonScore = 99;
		StartGame();
		Assert.Equal(0, CCommon.dungeonScore);
		PlayUntil(() => CCommon.curStage == 2);
		Assert.Equal(6, CCommon.dungeonScore);	// six level-1 monsters in wave 1
		// In dungeon mode, finishing a wave moves curStage on without opening the clear window,
		// and the kills have paid gold.
		Assert.False(ClearShown());
		Assert.True(CCommon.curGold > 0);
	}

	[Fact]
	public void FoodRefillsOneEveryMaxFoodTime() {
		StartGame();
		Assert.Equal(CCommon.maxMeat / 2, CCommon.curMeat);
		CCommon.curMeat = 0;
		Engine.Run(CCommon.maxFoodTime - 0.1f);
		Assert.Equal(0, CCommon.curMeat);
		Engine.Run(0.2f);
		Assert.Equal(1, CCommon.curMeat);
		CCommon.curMeat = CCommon.maxMeat;
		Engine.Run(5);
		Assert.Equal(CCommon.maxMeat, CCommon.curMeat);
	}

	[Fact]
	public void SummonSpendsFoodAndCooldownsRunDown() {
		StartGame();
		int meat = CCommon.curMeat;
		// A 1.5 s cooldown should sit near 0.5 after 1 s of frames; the range absorbs frame-step
		// rounding.
		CCommon.unitList[0].coolTime = 1.5f;
		gm.CreatePlayer(0);
		Assert.Equal(meat - CCommon.unitList[0].food, CCommon.curMeat);
		Engine.Run(1);
		Assert.InRange(CCommon.unitList[0].coolTime, 0.4f, 0.6f);
		// The summoned unit carries the index of the slot it was summoned from.
		Assert.Equal(0, GameObject.FindGameObjectsWithTag("Player")[1].GetComponent<CPlayer>().unitIndex);

		CSkill meteor = CCommon.skill[0];
		Engine.Run(1);
		// By now an enemy is on the field; the meteor must leave its hp alone at skill level 0,
		// and after Calc it takes exactly meteor.value, starts the full cooldown and counts daily
		// quest 3.
		CMonster m = GameObject.FindGameObjectsWithTag("Enemy")[0].GetComponent<CMonster>();
		decimal hp = m.hp;
		gm.UseSkill(enumSkillType.ST_METEOR);	// not learned yet
		Assert.Equal(hp, m.hp);
		meteor.level = 1;
		CCommon.Calc();
		gm.UseSkill(enumSkillType.ST_METEOR);
		Assert.Equal(hp - meteor.value, m.hp);
		Assert.Equal(meteor.coolTimeMax, meteor.coolTime);
		Assert.Equal(1, CCommon.dailyQuestCur[3]);
		// The cooldown falls with elapsed time, so 5 s leaves coolTimeMax minus 5, within 0.1.
		Engine.Run(5);
		Assert.InRange(meteor.coolTime, meteor.coolTimeMax - 5.1f, meteor.coolTimeMax - 4.9f);
	}

	[Fact]
	public void BossTakesHalfDamageFromArrowsAndTornado() {
		CMonster boss = Spawn("Prefabs/Boss/boss_1", 2);
		Engine.Step();
		decimal hp = boss.hp;
		GameObject arrow = CObjectPool.instance.GetObject(Resources.Load("Prefabs/Bullet/arrow"), new Vector3(-2, 1, 0), Quaternion.identity);
		arrow.GetComponent<CArrow>().Fire(boss.transform.position, 10);
		Engine.Run(0.5f);
		Assert.Equal(hp - 5, boss.hp);
		Assert.False(arrow.activeSelf);
		Assert.True(boss.transform.GetChild(0).GetComponent<CGaugeBase>().gauge.transform.localScale.x < 1);
		float x = boss.position.x;
		boss.SendMessage("Tornado", new CDamageData { damage = 40 });
		Assert.Equal(hp - 25, boss.hp);
		Assert.True(boss.position.x > x + 1);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(5)]
	[InlineData(6)]
	[InlineData(8)]
	public void EachBossSummonsTheMinionsOfItsArea(int area) {
		// After 18 s at least five enemies exist, and each one other than the boss must match a
		// prefab in that area's EnemyGroup folder.
		Spawn("Prefabs/Boss/boss_" + area, 5);
		Engine.Run(18);
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		Assert.True(enemies.Length >= 5);
		foreach(GameObject e in enemies)
			Assert.True(e.name == "boss_" + area + "(Clone)" || Resources.Load("Prefabs/EnemyGroup/" + area + "/" + e.name.Replace("(Clone)", "")) != null);
	}

	[Fact]
	public void LichCursesAndDropsItsMeteorOnUnitsButNotOnTheBase() {
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		GameObject t = new GameObject("unit");
		t.tag = "Player";
		t.transform.position = new Vector3(-50, 1, 0);
		Target target = t.AddComponent<Target>();
		// The base stands at the same spot as the unit with hp 100, so an unchanged hp after 61 s
		// shows the meteor struck the unit and not the base.
		CBase stone = ((GameObject)Object.Instantiate(Resources.Load("Prefabs/GemStone"), new Vector3(-50, 1, 0), Quaternion.identity)).GetComponent<CBase>();
		stone.hp = 100;
		Spawn("Prefabs/Boss/boss_6", 5);
		// A curse shows up within the first 8 s, while the hits need the longer 53 s wait.
		Engine.Run(8);
		Assert.True(target.curses > 0);
		Engine.Run(53);
		Assert.True(target.hits > 0);
		Assert.Equal(100, stone.hp);
	}

	[Fact]
	public void CurseStopsAttacksForItsTime() {
		GameObject t = new GameObject("target");
		t.tag = "Player";
		t.AddComponent<BoxCollider2D>();
		Target target = t.AddComponent<Target>();
		// The slime starts 0.5 from the target; under a 3 s curse it has dealt no damage at 2.5 s
		// but has attacked by 4 s.
		CMonster m = Spawn("Prefabs/EnemyGroup/1/N_slime_blue", 0.5f);
		m.SendMessage("Curse", 3f);
		Engine.Run(2.5f);
		Assert.Equal(0, target.hits);
		Engine.Run(1.5f);
		Assert.True(target.hits > 0);
	}

	[Fact]
	public void SoundPlaysAtMostOneOfAKindEveryTenthOfASecond() {
		// Captured engine output is counted by splitting on each sound's log text: two getGold
		// calls in one frame yield one entry and the call after 0.12 s a second, while dieMonster
		// is counted apart, so the limit applies per kind.
		System.IO.StringWriter log = new System.IO.StringWriter();
		Engine.log = log;
		Engine.Step();
		CSoundManager.instance.Create(enumSound.getGold, Vector3.zero);
		CSoundManager.instance.Create(enumSound.getGold, Vector3.zero);
		CSoundManager.instance.Create(enumSound.dieMonster, Vector3.zero);
		Engine.Run(0.12f);
		CSoundManager.instance.Create(enumSound.getGold, Vector3.zero);
		Assert.Equal(2, log.ToString().Split("Sound: getGold").Length - 1);
		Assert.Equal(1, log.ToString().Split("Sound: DieMonster").Length - 1);
	}
}
