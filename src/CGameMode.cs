/*
 * Runs a battle on shared CCommon state. Init starts a stage, and Update adds meat, ticks
 * cooldowns and spawns the wave. When spawning is done and no enemies remain, WaveClear either
 * chains the next dungeon wave or scores the stage. The base's hp reaching zero leads to Defeat,
 * which saves and switches to ResultMode. The game UI calls CreatePlayer, UseSkill and SetEndWave,
 * and the over flag freezes Update between a result and the next stage.
 */
using UnityEngine;

public class CGameMode : CModeObject
{
	public CUiManager uiManager;
	public static CGameMode instance;

	CBase gem;
	GameObject[] group;
	int toSpawn;
	float spawnTime;
	bool over;

	public override void Init()
	{
		instance = this;
		CCommon.isPaused = false;
		uiManager.SetUI(UiMode.UM_GAME);
		if(CCommon.isDungeonMode) CCommon.dungeonScore = 0;
		StartStage();
	}

	public override void Close()
	{
		ClearField();
		Time.timeScale = 1f;
		CCommon.isPaused = false;
	}

	public override void Pause(bool isPause)
	{
		CCommon.isPaused = isPause;
		// Double speed is applied only through timeScale, so unpausing restores whichever speed is
		// selected.
		Time.timeScale = isPause ? 0f : (CCommon.isDoubleSpeed ? 2f : 1f);
	}

	void Update()
	{
		if(CCommon.isPaused || over) return;
		float dt = Time.deltaTime;
		CCommon.gameTime += dt;
		// Meat grows only below the cap, one point per maxFoodTime seconds, for example every 1.5
		// s at foodGrow level 5.
		if(CCommon.curMeat < CCommon.maxMeat && (CCommon.foodTime += dt) >= CCommon.maxFoodTime) {
			CCommon.foodTime = 0;
			CCommon.curMeat++;
		}
		foreach(CUnit u in CCommon.unitList) u.coolTime = Mathf.Max(0, u.coolTime - dt);
		foreach(CSkill s in CCommon.skill) s.coolTime = Mathf.Max(0, s.coolTime - dt);

		// Defeat is checked before spawning, and the wave clears only once every monster is
		// spawned and none is left.
		if(gem.hp <= 0) {
			Defeat();
		} else if(toSpawn > 0) {
			if((spawnTime -= dt) <= 0) {
				spawnTime = Random.Range(1.5f, 3f);
				toSpawn--;
				float y = Random.Range(0.8f, 1.2f);
				// z is y - 3, so each monster's depth follows its random height.
				Instantiate(group[Random.Range(0, group.Length)], new Vector3(9, y, y - 3), Quaternion.identity);
			}
		} else if(CContainerUtil.FindGameObjectsWithTag("Enemy").Length == 0) {
			WaveClear();
		}
	}

	void ClearField()
	{
		foreach(string tag in new string[] { "Enemy", "Player" })
			foreach(GameObject g in CContainerUtil.FindGameObjectsWithTag(tag)) Destroy(g);
		CObjectPool.instance.Clear();
	}

	void StartStage()
	{
		ClearField();
		over = false;
		gem = ((GameObject)Instantiate(Resources.Load("Prefabs/GemStone"), new Vector3(-7, 1, 0), Quaternion.identity)).GetComponent<CBase>();
		StartWave();
		CalcBaseAndTower();
		// Runs after StartWave, whose Calc call sets maxMeat; a cap of 15 starts the stage with 7
		// meat.
		CCommon.curMeat = CCommon.maxMeat / 2;
		CCommon.foodTime = 0;
		CCommon.gameTime = 0;
		CCommon.IncDailyQuest(0);
	}

	// Dungeon waves cycle through the areas; stages take their area's monsters, and every
	// tenth stage its boss.
	void StartWave()
	{
		int s = CCommon.curStage, d = (int)CCommon.difficulty;
		// Example: stage 25 is area 3, while in the dungeon stage 13 wraps back to area 1.
		int area = CCommon.isDungeonMode ? (s - 1) % 12 + 1 : (s - 1) / 10 + 1;
		CCommon.Calc();
		CBGManager.instance.SetBG("Prefabs/Bg/bg_" + area);

		GameObject eft = (GameObject)Instantiate(Resources.Load("Prefabs/UI/NewWaveEft"));
		eft.transform.parent = GameObject.Find("UI Root/Camera").transform;
		eft.transform.localPosition = Vector3.zero;
		eft.transform.localScale = Vector3.one;
		eft.GetComponent<CNewWaveEft>().SetText(s);
		Destroy(eft, 2f);

		group = Resources.LoadAll<GameObject>("Prefabs/EnemyGroup/" + area);
		// Example: stage 25 on hard (2) spawns 6 + 6 + 4 = 16 monsters.
		toSpawn = 6 + s / 4 + 2 * d;
		spawnTime = 1f;
		if(!CCommon.isDungeonMode && s % 10 == 0)
			Instantiate(Resources.Load("Prefabs/Boss/boss_" + area), new Vector3(9, 1, -2), Quaternion.identity);
	}

	void WaveClear()
	{
		if(CCommon.isDungeonMode) {
			CCommon.curStage++;
			StartWave();
			return;
		}
		over = true;
		int s = CCommon.curStage, d = (int)CCommon.difficulty;
		// Three stars at two thirds of max hp or more, two at one third or more, otherwise one;
		// 500 of 1100 gives 2.
		int star = gem.hp * 3 >= gem.maxHp * 2 ? 3 : (gem.hp * 3 >= gem.maxHp ? 2 : 1);
		CCommon.starCollect[d, s - 1] = Mathf.Max(CCommon.starCollect[d, s - 1], star);
		// Unlocks the next stage but never beyond 120.
		CCommon.maxStage = Mathf.Min(120, Mathf.Max(CCommon.maxStage, s + 1));
		CCommon.IncDailyQuest(2);
		// Every tenth stage clears a world, so stage 30 unlocks Clear3World.
		if(s % 10 == 0) CGameCenter.UnlockAchievement(enumAchievement.Clear1World + (s / 10 - 1));
		int stars = 0;
		foreach(int n in CCommon.starCollect) stars += n;
		if(stars >= 108) CGameCenter.UnlockAchievement(enumAchievement.GetStar108);
		CCommon.Save();
		UI().SetActivePopNextWnd(true, s, star);
	}

	void Defeat()
	{
		over = true;
		if(CCommon.dungeonScore > CCommon.maxDungeonScore) CCommon.maxDungeonScore = CCommon.dungeonScore;
		CCommon.Save();
		GameObject.Find("ModeControl").SendMessage("Set", "ResultMode");
	}

	CGameUI UI()
	{
		return GameObject.Find("UI Root/Camera/GameUI(Clone)").GetComponent<CGameUI>();
	}

	// Next stage from the clear window (Retry: CGameUI steps curStage back first).
	public void SetEndWave()
	{
		UI().popNextWnd.SetActive(false);
		CCommon.curStage++;
		StartStage();
	}

	public void Retry()
	{
		SetEndWave();
	}

	public void CalcBaseAndTower()
	{
		decimal max = 100 + 100 * (CCommon.upgrade[(int)enumUpgrade.baseUp].level * 10);
		// Shifts hp by the change in max so that damage already taken is kept; baseUp level 1
		// gives 100 + 1000 = 1100.
		gem.hp += max - gem.maxHp;
		gem.maxHp = max;
		gem.towerDamage = 5 + 5 * (CCommon.upgrade[(int)enumUpgrade.bowTower].level * 10);
	}

	public void CreatePlayer(int i)
	{
		if(CCommon.curMeat < CCommon.unitList[i].food) return;
		CCommon.curMeat -= CCommon.unitList[i].food;
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Unit/unit_" + i), gem.transform.position, Quaternion.identity);
		go.GetComponent<CPlayer>().unitIndex = i;
		CCommon.IncDailyQuest(4);
		CGameCenter.IncreaseAchievement(enumAchievement.HireKnight10000 + i, 1);
		CGameCenter.IncreaseAchievement(enumAchievement.HireKnight10000 + i, 0.01f);
	}

	// Meteor hits every monster, the ice field freezes, the tornado throws back.
	public void UseSkill(enumSkillType type)
	{
		CSkill sk = CCommon.skill[(int)type - 1];
		// Locked skills (level 0) and ones still cooling down do nothing.
		if(sk.level <= 0 || sk.coolTime > 0) return;
		string msg = type == enumSkillType.ST_METEOR ? "SetDamage" : (type == enumSkillType.ST_ICEFIELD ? "Frozen" : "Tornado");
		foreach(GameObject g in CContainerUtil.FindGameObjectsWithTag("Enemy")) {
			CDamageData dd = new CDamageData();
			dd.damage = sk.value;
			dd.level = sk.level;
			dd.direction = 1;
			g.SendMessage(msg, dd);
		}
		CEffectManager.instance.CreateEffect((enumEffect)((int)type + 1), new Vector3(2, 1, -5), Vector3.one, 1.5f, null);
		sk.coolTime = sk.coolTimeMax;
		CCommon.IncDailyQuest(3);
	}
}
