/*
 * Creates one object for each world resource the game loads and registers it under its path. For
 * each of twelve areas these are its monsters, a boss with an HP gauge and a background. Then come
 * the units, the gem stone base, the arrow, the coins and gem, one effect per enumEffect value,
 * the title runners, sound effect sources, music clips and the new-wave label effect. Body gives
 * combat objects a tag, a box collider, a sprite renderer and their behaviour, with a rigid body
 * only when asked. Each registered object is a root with no parent.
 */
using UnityEngine;

// Builds and registers the world's resources (monsters, bosses, units, base, arrow, pickups,
// effects, backgrounds, title runners, sounds, the "STAGE n" effect).
public static class WorldPrefabs
{
	// Monsters of each area; areas 1, 5, 6 and 8 hold the minions their bosses summon.
	static readonly string[] groups = {
		"N_slime_blue N_slime_red",
		"N_goblin N_goblin_archer N_wolf_wild",
		"N_skeleton N_zombie",
		"N_orc N_orc_chief",
		"H_vet N_wolf_black N_wolf_brown N_wolf_gray",
		"B_lich D_golem_rock E_godofdeath",
		"N_ghost N_wraith N_banshee",
		"B_darkmage D_armorknight_blue D_armorknight_red D_armorknight_yellow H_DarkHealer N_gargoyle N_gargoyle_chief N_gargoyle_red",
		"N_imp N_demon",
		"N_yeti N_golem_ice",
		"N_lizard N_drake",
		"N_darkknight N_demon_lord"
	};

	static GameObject Obj(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		// Without a parent the object stays a root.
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	// A world body: tag, collider box (with a rigid body where it must meet triggers), sprite and its behaviour.
	static T Body<T>(string name, string tag, float w, float h, bool rigid = false) where T : Component, new()
	{
		GameObject go = Obj(name);
		go.tag = tag;
		go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
		if (rigid) go.AddComponent<Rigidbody2D>();
		go.AddComponent<SpriteRenderer>();
		return go.AddComponent<T>();
	}

	static void Reg(string path, Component c) { Resources.Register(path, c.gameObject); }

	static AudioClip Clip(string name) { AudioClip c = new AudioClip(); c.name = name; return c; }

	static CMonster Boss(int area)
	{
		string n = "boss_" + area;
		switch (area)
		{
			// Areas 1, 5, 6 and 8 get their own boss types, and every other area gets a plain
			// CMonster. Every boss has a 2 by 2 box.
			case 1: return Body<CBossGiantSlime>(n, "Enemy", 2, 2);
			case 5: return Body<CBossBeastMaster>(n, "Enemy", 2, 2);
			case 6: return Body<CBossLich>(n, "Enemy", 2, 2);
			case 8: return Body<CBossDarkArmor>(n, "Enemy", 2, 2);
		}
		return Body<CMonster>(n, "Enemy", 2, 2);
	}

	public static void Register()
	{
		for (int a = 1; a <= 12; a++)
		{
			// Area a reads groups[a - 1], so area 1 takes the first entry. Each name in it is
			// registered under Prefabs/EnemyGroup/a/name with a 1 by 1 box and no rigid body.
			foreach (string n in groups[a - 1].Split(' '))
				Reg("Prefabs/EnemyGroup/" + a + "/" + n, Body<CMonster>(n, "Enemy", 1, 1));

			// Bosses: child 0 is the HP gauge, whose bar is its child.
			CMonster boss = Boss(a);
			boss.isBoss = true;
			// Every boss, whatever its area, gets 1000 HP and 20 damage here.
			boss.maxHp = 1000;
			boss.damage = 20;
			GameObject gauge = Obj("gauge", boss.transform);
			gauge.transform.localPosition = new Vector3(0, 1.4f, 0);
			// Host.Screen reads this bar's x scale as the printed gauge value.
			gauge.AddComponent<CGaugeBase>().gauge = Obj("bar", gauge.transform);
			Reg("Prefabs/Boss/boss_" + a, boss);

			Reg("Prefabs/Bg/bg_" + a, Obj("bg_" + a).AddComponent<SpriteRenderer>());
		}
		// The eight units, unit_0 to unit_7, are tagged Player and get rigid bodies, as do the gem
		// stone and the arrow.
		for (int i = 0; i < 8; i++) Reg("Prefabs/Unit/unit_" + i, Body<CPlayer>("unit_" + i, "Player", 0.8f, 1, true));
		Reg("Prefabs/GemStone", Body<CBase>("GemStone", "Player", 1.5f, 2, true));
		Reg("Prefabs/Bullet/arrow", Body<CArrow>("arrow", "PlayerBullet", 0.5f, 0.2f, true));
		for (int i = 0; i < 4; i++) Reg("Prefabs/Gold/coin_" + i, Obj("coin_" + i).AddComponent<SpriteRenderer>().gameObject.AddComponent<CGold>());
		CGold gem = Obj("gem").AddComponent<SpriteRenderer>().gameObject.AddComponent<CGold>();
		gem.isGem = true;
		Reg("Prefabs/Gold/gem", gem);

		foreach (enumEffect e in System.Enum.GetValues(typeof(enumEffect)))
			Reg("effect/eftPrefab_" + e, Obj("eftPrefab_" + e).AddComponent<SpriteRenderer>());
		Reg("effect/eftPrefab_meteor_lich", Obj("eftPrefab_meteor_lich").AddComponent<SpriteRenderer>());
		for (int i = 1; i <= 11; i++) Reg("Prefabs/TitleRun/TitleRun" + i, Obj("TitleRun" + i).AddComponent<SpriteRenderer>());

		foreach (string s in new string[] { "dropTicket", "getGold", "DieMonster", "DieUnit", "getTicket" })
		{
			AudioSource src = Obj("sfxPrefab_" + s).AddComponent<AudioSource>();
			src.clip = Clip(s);
			// playOnAwake is set so that each sound source plays when its object is created from
			// the prefab.
			src.playOnAwake = true;
			Reg("Sound/sfxPrefab_" + s, src);
		}
		Resources.Register("Sound/bgm_game", Clip("bgm_game"));
		Resources.Register("Sound/bgm_dungeon", Clip("bgm_dungeon"));

		CNewWaveEft wave = Obj("NewWaveEft").AddComponent<CNewWaveEft>();
		wave.wave = Obj("Label", wave.transform).AddComponent<UILabel>();
		Reg("Prefabs/UI/NewWaveEft", wave);
	}
}
