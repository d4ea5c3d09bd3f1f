/*
 * Builds in code the object tree the game starts from. It registers world resources and help
 * popups, creates the manager objects and the main camera, builds each UI screen and popup and
 * registers them as prefabs. Last, it creates the mode objects, which receive the finished UI
 * manager. Small helpers create named children, buttons bound to handler methods by name, grouped
 * toggles and tweened windows that start 2000 units below. Fill gives each still-empty public
 * GameObject or widget field a new child of its own, and one shop popup is shared by the title,
 * map and lobby screens.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds what the Unity scene and its prefabs held: ModeControl with the five modes, UI Root with
/// CUiManager and its seven screens, Managers, the main camera and the notice manager.
/// </summary>
public static class Scene
{
	public static void Build()
	{
		WorldPrefabs.Register();
		Resources.Register("Fonts/default", new Font { name = "default" });
		Resources.Register("Fonts/japanese", new Font { name = "japanese" });
		// The eight player icons are numbered 0 to 7 and the six artifact icons 0 to 5, each
		// registered under its index.
		for (int i = 0; i < 8; i++) Resources.Register("player_icon/" + i, new Sprite { name = "player_icon_" + i });
		for (int i = 0; i < 6; i++) Resources.Register("artifact_icon/" + i, new Sprite { name = "artifact_icon_" + i });
		Help("Ko", "도움말: 식량으로 영웅을 소환해 보석을 지키세요.");
		Help("En", "Help: summon heroes with food and guard the gem stone.");
		Help("Jp", "ヘルプ：食料で英雄を召喚して宝石を守りましょう。");
		// The lambda reads CCommon on every call, so the ad check follows the current free flag
		// and purchase count, not their values at build time.
		CADManager.adsOn = () => CCommon.isFree && CCommon.inAppPurchase == 0;

		GameObject managers = new GameObject("Managers");
		managers.AddComponent<CSoundManager>();
		managers.AddComponent<CItemManager>();
		managers.AddComponent<CObjectPool>();
		managers.AddComponent<CEffectManager>();
		managers.AddComponent<CBGManager>();
		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		new GameObject("NoticeManager").AddComponent<CNoticeManager>();

		CUiManager ui = new GameObject("UI Root").AddComponent<CUiManager>();
		Obj("Camera", ui.transform).AddComponent<UICamera>();
		// The shop popup is built once here, and the same object is given to Title, MiniMap and
		// Lobby.
		GameObject shop = ShopPop();
		ui.WarningUI = Warning();
		ui.IntroUI = Intro();
		ui.TitleUI = Title(shop);
		ui.MiniMapUI = MiniMap(shop);
		ui.LobbyUI = Lobby(shop);
		ui.GameUI = GameScreen();
		ui.ResultUI = Result();

		// Modes are created after the UI so each can be handed the finished CUiManager. Only
		// TitleMode is marked as the default.
		CModeControl mc = new GameObject("ModeControl").AddComponent<CModeControl>();
		mc.modeObject = new CModeData[] {
			Mode<CTitleMode>("TitleMode", ui, true), Mode<CMiniMapMode>("MiniMapMode", ui), Mode<CGameMode>("GameMode", ui),
			Mode<CResultMode>("ResultMode", ui), Mode<CDungeonLobbyMode>("DungeonLobbyMode", ui) };
	}

	static CModeData Mode<T>(string name, CUiManager ui, bool isDefault = false) where T : CModeObject, new()
	{
		GameObject go = new GameObject(name);
		T mode = go.AddComponent<T>();
		// T must declare a public instance field named uiManager. Otherwise GetField returns null
		// and the SetValue call throws.
		typeof(T).GetField("uiManager").SetValue(mode, ui);
		// Each mode object starts inactive.
		go.SetActive(false);
		return new CModeData { name = name, gameObject = go, isDefault = isDefault };
	}

	// ------------------------------------------------------------------ building blocks

	static GameObject Obj(string name, Transform parent, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		// The parent is set before the position, so x and y are local to that parent.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static UILabel Label(Transform parent, string name, string text = "")
	{
		UILabel label = Obj(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static GameObject Sprite(Transform parent, string name, string spriteName)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<UISprite>().spriteName = spriteName;
		return go;
	}

	/// <summary>A button named after its handler, or given its name and its handler.</summary>
	static UIButton Button(Transform parent, string name, MonoBehaviour target, string method = null)
	{
		UIButton button = Obj(name, parent).AddComponent<UIButton>();
		// With no method given, the button's own name is used as the handler name, so Button(tr,
		// "OnHelpBtn", t) calls t.OnHelpBtn. With a null target no handler is added, and callers
		// attach their own delegates afterwards.
		if (target != null) button.onClick.Add(new EventDelegate(target, method ?? name));
		return button;
	}

	static UIButton Button(Transform parent, string name, MonoBehaviour target, string method, string caption)
	{
		UIButton button = Button(parent, name, target, method);
		// The caption is a child label always named "Label".
		Label(button.transform, "Label", caption);
		return button;
	}

	static UIToggle Toggle(UIButton button, int group, params GameObject[] activate)
	{
		UIToggle toggle = button.gameObject.AddComponent<UIToggle>();
		// The group number ties toggles together: the builders below use group 1 for the game
		// tabs, 2 for the difficulty buttons and 3 for the ranking tabs. The activate list holds
		// the objects the toggle shows.
		toggle.group = group;
		toggle.activate = activate;
		return toggle;
	}

	/// <summary>Tween from off screen (hidden) to the centre; shown at once when visible is set.</summary>
	static GameObject Tweened(string name, Transform parent, bool visible = false)
	{
		// Hidden windows sit at y -2000, which Host.Visit treats as off screen. Visible windows
		// start at 0 but keep the same from point, so their tween still starts from below.
		GameObject go = Obj(name, parent, 0, visible ? 0 : -2000);
		TweenPosition tween = go.AddComponent<TweenPosition>();
		tween.from = new Vector3(0, -2000, 0);
		return go;
	}

	static GameObject Prefab(GameObject go)
	{
		// The path is "Prefabs/UI/" plus the object's name, so each prefab's name is its lookup
		// key.
		Resources.Register("Prefabs/UI/" + go.name, go);
		return go;
	}

	/// <summary>A blank placeholder child for each unassigned GameObject or widget field, as the prefab held.</summary>
	static void Fill(MonoBehaviour c)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType, e = t.IsArray ? t.GetElementType() : t;
			// This skips any field whose type, or array element type, is neither GameObject nor a
			// component from UILabel's assembly. Transform fields are skipped too.
			if (e != typeof(GameObject) && !(typeof(Component).IsAssignableFrom(e) && e != typeof(Transform) && e.Assembly == typeof(UILabel).Assembly)) continue;
			if (!t.IsArray)
			{
				// A null single field gets a new child named after the field.
				if (f.GetValue(c) == null) f.SetValue(c, Placeholder(c.transform, f.Name, e));
				continue;
			}
			// Arrays are never created here, so a null array stays null. In an existing array,
			// each null slot gets a child named field_n with n counting from 1, for example star_1
			// to star_3.
			Array a = (Array)f.GetValue(c);
			for (int i = 0; a != null && i < a.Length; i++) if (a.GetValue(i) == null) a.SetValue(Placeholder(c.transform, f.Name + "_" + (i + 1), e), i);
		}
	}

	static object Placeholder(Transform parent, string name, Type t)
	{
		GameObject go = Obj(name, parent);
		// A GameObject field stores the new object itself. Any other field gets a component of its
		// type, added through AddComponent made generic for that type.
		return t == typeof(GameObject) ? go : typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(go, null);
	}

	// ------------------------------------------------------------------ screens and popups

	static void Help(string lang, string text)
	{
		GameObject go = new GameObject("HelpUI_" + lang);
		CHelpUI help = go.AddComponent<CHelpUI>();
		// The help text label and a close button that calls CHelpUI's OnCloseBtn.
		Label(go.transform, "Label", text);
		Button(go.transform, "OnCloseBtn", help);
		// Help popups are registered under "UI/Prefabs/HelpUI_" plus the language code, a
		// different root from the one Prefab uses.
		Resources.Register("UI/Prefabs/HelpUI_" + lang, go);
	}

	static GameObject Warning()
	{
		GameObject go = new GameObject("WarningUI");
		CWarning w = go.AddComponent<CWarning>();
		Button(go.transform, "OnTouchScreen", w);
		// Fill runs after the explicit assignments, so only the fields still left null get new
		// children. The same order holds in each builder that calls it.
		Fill(w);
		return Prefab(go);
	}

	static GameObject Intro()
	{
		GameObject go = new GameObject("IntroUI");
		CIntro intro = go.AddComponent<CIntro>();
		intro.sayBg = Sprite(go.transform, "sayBg", "");
		intro.sayTxt = Label(go.transform, "sayTxt");
		intro.sayTxt.gameObject.AddComponent<TypewriterEffect>();
		intro.servant = Sprite(go.transform, "servant", "servant");
		intro.heroGroup = Sprite(go.transform, "heroGroup", "heroes");
		// heroGroup starts at x 1000, which is inside Host's 2000 bound, so it is still listed as
		// shown.
		intro.heroGroup.transform.localPosition = new Vector3(1000, 0, 0);
		Button(go.transform, "OnSkipBtn", intro, null, "Skip");
		Fill(intro);
		return Prefab(go);
	}

	static GameObject Title(GameObject shop)
	{
		GameObject go = new GameObject("TitleUI");
		CTitleUI t = go.AddComponent<CTitleUI>();
		Transform tr = go.transform;
		t.logoKo = Sprite(tr, "logoKo", "logo_ko");
		t.logoEn = Sprite(tr, "logoEn", "logo_en");
		t.logoJp = Sprite(tr, "logoJp", "logo_jp");
		t.stageModeBtnTxt = Label(Button(tr, "OnStageModeBtn", t).transform, "Label");
		t.dungeonModeBtnTxt = Label(Button(tr, "OnDungeonModeBtn", t).transform, "Label");
		// The three language buttons share SetLanguageState and differ only in caption. In Host
		// taps they are "SetLanguageState#1" for KO, "#2" for EN and "#3" for JP, by creation
		// order. The two sound buttons below pair the same way.
		t.krBtn = Button(tr, "SetLanguageState", t, null, "KO").gameObject;
		t.enBtn = Button(tr, "SetLanguageState", t, null, "EN").gameObject;
		t.jpBtn = Button(tr, "SetLanguageState", t, null, "JP").gameObject;
		t.OnStateBtn = Button(tr, "setSndChangeState", t, null, "SOUND ON").gameObject;
		t.OffStateBtn = Button(tr, "setSndChangeState", t, null, "SOUND OFF").gameObject;
		t.LogInBtn = Button(tr, "OnLogInBtn", t).gameObject;
		t.LogOutBtn = Button(tr, "OnLogOutBtn", t).gameObject;
		t.rankingBtn = Button(tr, "OnRankBtn", t);
		t.achieveBtn = Button(tr, "OnAchieveBtn", t);
		Button(tr, "OnShopPopBtn", t);
		Button(tr, "OnHelpBtn", t);
		Button(tr, "OnMoreGameBtn", t);
		Button(tr, "OnCreditBtn", t);
		t.creditBgObj = Sprite(tr, "creditBgObj", "credit_bg");
		t.creditBgObj.AddComponent<TweenAlpha>();
		// The credit window starts hidden below the screen, and its close button calls
		// OnCloseCredit.
		t.creditObj = Tweened("creditObj", tr);
		Label(t.creditObj.transform, "Label", "Credits: planning, art, programming and sound by the game's team.");
		Button(t.creditObj.transform, "OnCloseCredit", t);
		t.shopPopPrefab = shop;
		// These two popups are built as separate roots with no parent, and are kept only through
		// these fields and their prefab paths.
		t.dcEventPopPrefab = DcEventPop();
		t.startFreeGem60 = StartFreeGem60();
		// Each of the title, map and lobby screens builds its own daily quest panel under itself.
		DailyQuest(tr);
		Fill(t);
		return Prefab(go);
	}

	static GameObject ShopPop()
	{
		GameObject go = new GameObject("ShopPop");
		CShopPop s = go.AddComponent<CShopPop>();
		s.popBg = Tweened("popBg", go.transform);
		Transform tr = s.popBg.transform;
		Label(tr, "title", "SHOP");
		s.goldTxt = Label(tr, "goldTxt");
		s.gemTxt = Label(tr, "gemTxt");
		s.priceTxt = Label(Button(tr, "OnBuyGold", s).transform, "priceTxt");
		// iapPrice is indexed here, not created, so CShopPop must already hold at least six slots.
		// The handlers are named OnIap_1_btn to OnIap_6_btn.
		for (int i = 0; i < 6; i++) s.iapPrice[i] = Label(Button(tr, "OnIap_" + (i + 1) + "_btn", s).transform, "price");
		Button(tr, "OnCloseBtn", s);
		return Prefab(go);
	}

	static GameObject DcEventPop()
	{
		GameObject go = new GameObject("DcEventPop");
		CDcEventPop d = go.AddComponent<CDcEventPop>();
		d.bg = Sprite(go.transform, "bg", "dim");
		// The window starts centred because visible is set, and only its TweenPosition is kept.
		d.popWnd = Tweened("popWnd", go.transform, true).GetComponent<TweenPosition>();
		Transform tr = d.popWnd.transform;
		d.dcRateTxt = Label(tr, "dcRateTxt");
		d.gemQntyTxt = Label(tr, "gemQntyTxt");
		d.dcPriceTxt = Label(Button(tr, "OnBuyBtn", d).transform, "dcPriceTxt");
		Button(tr, "OnCloseBtn", d);
		return Prefab(go);
	}

	static GameObject StartFreeGem60()
	{
		GameObject go = new GameObject("StartFreeGem60");
		CStartFreeGem60 g = go.AddComponent<CStartFreeGem60>();
		g.bg = Sprite(go.transform, "bg", "dim");
		g.popWnd = Tweened("popWnd", go.transform, true).GetComponent<TweenPosition>();
		g.txt = Label(g.popWnd.transform, "txt");
		g.gemQntyTxt = Label(g.popWnd.transform, "gemQntyTxt");
		Button(g.popWnd.transform, "OnOkBtn", g, null, "OK");
		return Prefab(go);
	}

	static void DailyQuest(Transform parent)
	{
		CDailyQuest q = Obj("DailyQuest", parent).AddComponent<CDailyQuest>();
		q.dailyQuestBtn = Button(q.transform, "OnDailyQuestBtn", q);
		q.popPanel = Obj("popPanel", q.transform);
		q.BackBtnPanel = Obj("BackBtnPanel", q.transform);
		Button(q.BackBtnPanel.transform, "OnClosePopBtn", q);
		q.popWnd = Tweened("popWnd", q.popPanel.transform);
		// Types and values pair up by index: quest_1 gives 3 gems, quest_2 3000 gold, quest_3 5
		// gems, quest_4 5000 gold, quest_5 2000 gold and quest_6 5 gems.
		RewardType[] types = { RewardType.gem, RewardType.gold, RewardType.gem, RewardType.gold, RewardType.gold, RewardType.gem };
		int[] values = { 3, 3000, 5, 5000, 2000, 5 };
		for (int i = 0; i < 6; i++)
		{
			CDailyQuestItem item = Obj("quest_" + (i + 1), q.popWnd.transform).AddComponent<CDailyQuestItem>();
			item.rewardType = types[i];
			item.rewardValue = values[i];
			item.getRewardBtn = Button(item.transform, "OnGetRewardBtn", item);
			// Each reward button calls the item's OnGetRewardBtn first and then the panel's
			// GetRewardBtn, in the order the delegates were added.
			item.getRewardBtn.onClick.Add(new EventDelegate(q, "GetRewardBtn"));
			item.getReward = Label(item.getRewardBtn.transform, "getReward", "GET").gameObject;
			item.DoneTxt = Label(item.transform, "DoneTxt", "DONE").gameObject;
			item.progressBar = Obj("progressBar", item.transform);
			item.progressBar.AddComponent<UISlider>();
			item.gemSpr = Sprite(item.transform, "gemSpr", "gem");
			item.goldSpr = Sprite(item.transform, "goldSpr", "gold");
			Fill(item);
			// MissionItem is indexed, not created, so it must already have six slots.
			q.MissionItem[i] = item;
		}
	}

	static GameObject MiniMap(GameObject shop)
	{
		GameObject go = new GameObject("MiniMapUI");
		CMiniMapUI m = go.AddComponent<CMiniMapUI>();
		Transform tr = go.transform;
		// Unlike the wave arrays below, stageBtn is created here with twelve slots.
		m.stageBtn = new CStageBtn[12];
		for (int i = 0; i < 12; i++)
		{
			UIButton b = Button(tr, "Button_area_" + i, null);
			CStageBtn s = b.gameObject.AddComponent<CStageBtn>();
			// SetStageIndex is added before OnAreaBtn, so it comes first in the click list.
			b.onClick.Add(new EventDelegate(s, "SetStageIndex"));
			b.onClick.Add(new EventDelegate(m, "OnAreaBtn"));
			s.stageNum = Label(b.transform, "stageNum", (i + 1).ToString()).gameObject;
			s.lockImg = Sprite(b.transform, "lockImg", "lock");
			m.stageBtn[i] = s;
		}
		m.popPanel = Obj("popPanel", tr);
		m.popBackBtnPanel = Obj("popBackBtnPanel", tr);
		Button(m.popBackBtnPanel.transform, "OnCloseBtn", m);
		m.popBg = Tweened("popBg", m.popPanel.transform);
		Transform pop = m.popBg.transform;
		m.stageName = Label(pop, "stageName");
		string[] handlers = { "OnDifficultyEasyBtn", "OnDifficultyHardBtn", "OnDifficultyHellBtn" };
		string[] rows = { "easy", "hard", "hell" };
		// The inner arrays are the screen's own fields, so writing waves[d][w] fills them
		// directly. Each must already hold ten slots, and each wave button's star array must hold
		// three.
		CWaveBtn[][] waves = { m.easyWaveBtn, m.hardWaveBtn, m.hellWaveBtn };
		m.difficultModeBtn = new UIToggle[3];
		for (int d = 0; d < 3; d++)
		{
			UIButton b = Button(pop, handlers[d], m);
			m.difficultModeBtnTxt[d] = Label(b.transform, "Label");
			GameObject row = Obj(rows[d], pop);
			// Each difficulty toggle is in group 2 and shows its own row of wave buttons.
			m.difficultModeBtn[d] = Toggle(b, 2, row);
			for (int w = 0; w < 10; w++)
			{
				UIButton wb = Button(row.transform, "Button_" + (w + 1), null);
				CWaveBtn cw = wb.gameObject.AddComponent<CWaveBtn>();
				wb.onClick.Add(new EventDelegate(cw, "OnWaveBtn"));
				cw.waveNum = Label(wb.transform, "waveNum").gameObject;
				cw.lockImg = Sprite(wb.transform, "lockImg", "lock");
				for (int k = 0; k < 3; k++) cw.star[k] = Sprite(wb.transform, "star_" + (k + 1), "star_bg").GetComponent<UISprite>();
				waves[d][w] = cw;
			}
		}
		for (int i = 0; i < 6; i++) m.chest[i] = Button(tr, "OnChestBtn", m, null, "chest").gameObject;
		// The six chests share OnChestBtn and are laid out at y -200 with x at -500, -300, -100,
		// 100, 300 and 500.
		for (int i = 0; i < 6; i++) m.chest[i].transform.localPosition = new Vector3(-500 + 200 * i, -200, 0);
		m.chestAni = Obj("chestAni", tr);
		m.rewardPopGem = Sprite(m.chestAni.transform, "rewardPopGem", "gem");
		m.rewardPopCoin = Sprite(m.chestAni.transform, "rewardPopCoin", "gold");
		m.rewardPopTxt = Label(m.chestAni.transform, "rewardPopTxt");
		m.noAdInfoPanel = Obj("noAdInfoPanel", tr);
		m.noAdInfoTxt = Label(m.noAdInfoPanel.transform, "noAdInfoTxt");
		Button(tr, "OnBackBtn", m);
		Button(tr, "OnRankBtn", m);
		m.achieveBtn = Button(tr, "OnAchieveBtn", m);
		Button(tr, "OnShopPopBtn", m);
		m.shopPopPrefab = shop;
		DailyQuest(tr);
		Fill(m);
		return Prefab(go);
	}

	static GameObject Lobby(GameObject shop)
	{
		GameObject go = new GameObject("LobbyUI");
		CDungeonLobbyUI l = go.AddComponent<CDungeonLobbyUI>();
		Transform tr = go.transform;
		l.leaderbordTitleTxt = Label(tr, "leaderbordTitleTxt");
		l.gridAll = Obj("gridAll", tr);
		l.gridWeek = Obj("gridWeek", tr);
		// Both grids get 25 rows, rankingItem_1 to rankingItem_25; the rows are not kept in any
		// field.
		foreach (GameObject grid in new[] { l.gridAll, l.gridWeek })
			for (int i = 1; i <= 25; i++)
			{
				GameObject row = Sprite(grid.transform, "rankingItem_" + i, "rank_bg");
				CRankingItem item = row.AddComponent<CRankingItem>();
				item.RankText = Label(row.transform, "RankText");
				item.playerNameTxt = Label(row.transform, "playerNameTxt");
				item.scoreTxt = Label(row.transform, "scoreTxt");
			}
		UIButton all = Button(tr, "OnAllTimeRankTabBtn", l);
		UIButton week = Button(tr, "OnWeeklyRankTabBtn", l);
		for (int i = 0; i < 2; i++)
		{
			l.alltimeBtnTxt[i] = Label(all.transform, "Label" + (i + 1));
			l.weeklyBtnTxt[i] = Label(week.transform, "Label" + (i + 1));
		}
		Toggle(all, 3, l.gridAll);
		// The weekly tab is the one that starts active.
		Toggle(week, 3, l.gridWeek).startsActive = true;
		l.gameStartBtnTxt = Label(Button(tr, "OnGameStartBtn", l).transform, "Label");
		Button(tr, "OnBackBtn", l);
		l.rankingBtn = Button(tr, "OnRankBtn", l);
		l.achieveBtn = Button(tr, "OnAchieveBtn", l);
		Button(tr, "OnShopPopBtn", l);
		l.shopPopPrefab = shop;
		DailyQuest(tr);
		Fill(l);
		return Prefab(go);
	}

	static GameObject GameScreen()
	{
		GameObject go = new GameObject("GameUI");
		CGameUI g = go.AddComponent<CGameUI>();
		CGameUiLanTrans lan = go.AddComponent<CGameUiLanTrans>();
		go.AddComponent<AudioSource>();
		Transform tr = go.transform;

		g.waveBg = Sprite(tr, "waveBg", "wave_bg").GetComponent<UISprite>();
		g.curWave = Label(g.waveBg.transform, "curWave");
		Button(tr, "OnPauseBtn", g);
		Button(tr, "OnHelpBtn", g);
		Button(tr, "OnTopShopBtn", g);
		g.speedDefaultBtn = Button(tr, "OnSpeedBtn", g, null, "x1").gameObject;
		g.speedDoubleBtn = Button(tr, "OnSpeedBtn", g, null, "x2").gameObject;
		g.buyFoodBtn = Button(tr, "OnBuyFoodBtn", g).gameObject;
		g.resetSkillCoolBtn = Button(tr, "OnResetSkillCoolBtn", g).gameObject;

		g.pauseUI = Obj("pauseUI", tr);
		g.pausePanel = Obj("pausePanel", g.pauseUI.transform);
		Transform pause = g.pausePanel.transform;
		lan.pausedTxt = Label(pause, "pausedTxt");
		lan.resusumBtnTxt = Label(Button(pause, "OnResumeBtn", g).transform, "Label");
		lan.retryBtnTxt = Label(Button(pause, "OnRetryBtn", g).transform, "Label");
		lan.exitBtnTxt = Label(Button(pause, "OnHomeBtn", g).transform, "Label");
		g.noAdInfoPanel = Obj("noAdInfoPanel", g.pauseUI.transform);
		lan.noAdInfoTxt = Label(g.noAdInfoPanel.transform, "noAdInfoTxt");

		// Bottom tabs, each showing its panel.
		Transform tabs = Obj("Panel", Obj("Anchor_bottomLeft", Obj("BottomUI", tr).transform).transform).transform;
		string[] tabNames = { "Toggle_unit", "Toggle_upgrade", "Toggle_shop", "Toggle_artifact", "Toggle_skill" };
		UILabel[][] tabTexts = { lan.toggleHeroBtnTxt, lan.toggleUpgradeBtnTxt, lan.toggleShopBtnTxt, lan.toggleArtifactBtnTxt, lan.toggleSkillBtnTxt };
		string[] markers = { "unitNewSpr", "upgNewSpr", "shopNewSpr", "artifactNewSpr", "skillNewSpr" };
		Transform[] panels = new Transform[5];
		for (int i = 0; i < 5; i++)
		{
			// Substring(7) drops "Toggle_", so the panels are named unitPanel, upgradePanel,
			// shopPanel, artifactPanel and skillPanel. They are children of the screen, not of
			// their tabs.
			panels[i] = Obj(tabNames[i].Substring(7) + "Panel", tr).transform;
			UIButton tab = Button(tabs, tabNames[i], null);
			UIToggle toggle = Toggle(tab, 1, panels[i].gameObject);
			// Only the unit tab starts active.
			toggle.startsActive = i == 0;
			if (i == 2) g.shopBtn = toggle;
			tabTexts[i][0] = Label(tab.transform, "Label1");
			tabTexts[i][1] = Label(tab.transform, "Label2");
			// The "new" marker sprites are stored through reflection because the field names come
			// from the markers array. Each name must be a public field of CGameUI.
			typeof(CGameUI).GetField(markers[i]).SetValue(g, Sprite(tab.transform, markers[i], "new"));
		}

		g.unitUiGrid = Obj("unitUiGrid", panels[0]);
		g.unitUiGrid.AddComponent<UIGrid>();
		g.helpCreateUnit = Obj("helpCreateUnit", panels[0]);
		g.helpCreateUnitTxt = Label(g.helpCreateUnit.transform, "Label");
		g.helpUpgUnit = Obj("helpUpgUnit", panels[0]);
		g.helpUpgUnitTxt = Label(g.helpUpgUnit.transform, "Label");
		g.unitSlotPrefab = UnitSlot();

		string[] upgrades = { "OnUpgradeFoodSpeedBtn", "OnUpgradeMaxFoodBtn", "OnUpgradeGainGoldBtn", "OnUpgradeBaseUpBtn", "OnUpgradeBowTowerBtn" };
		UIButton[] upgradeButtons = new UIButton[5];
		// The loop runs six times. The first five passes make upgrade buttons, and the sixth makes
		// the empty upgradeSlot_6 and stops, so upgradeButtons holds five entries.
		for (int i = 0; i < 6; i++)
		{
			if (i == 5) { g.upgBtnListSlot[i] = Obj("upgradeSlot_6", panels[1]); break; }
			upgradeButtons[i] = Button(panels[1], upgrades[i], g);
			CUpgradeBtn u = upgradeButtons[i].gameObject.AddComponent<CUpgradeBtn>();
			Fill(u);
			g.upgBtnListSlot[i] = u.gameObject;
		}
		lan.upgradeSpeedBtn = upgradeButtons[0];
		lan.upgradeMaxBtn = upgradeButtons[1];
		lan.upgradeGainBtn = upgradeButtons[2];
		lan.upgradeBaseBtn = upgradeButtons[3];
		lan.upgradeBowTowerBtn = upgradeButtons[4];

		g.shopUiGrid = Obj("shopUiGrid", panels[2]);
		g.shopScrollPanel = g.shopUiGrid.AddComponent<UIPanel>();
		Transform shop = g.shopUiGrid.transform;
		for (int i = 0; i < 6; i++) g.iapPrice[i] = Label(Button(shop, "OnIap_" + (i + 1) + "_btn", g).transform, "price");
		g.buyTicketBtn = Button(shop, "OnBuyTicketBtn", g);
		g.buyTicket10Btn = Button(shop, "OnBuyTicket10Btn", g);
		Button(shop, "OnBuyGoldBtn", g);
		CGoldDropBtn bless = Obj("GoldBless", shop).AddComponent<CGoldDropBtn>();
		// GoldBless is a button whose click calls its own OnBtnMe.
		bless.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(bless, "OnBtnMe"));
		Fill(bless);
		g.autoUseTicketBtn = Obj("autoUseTicketBtn", shop).AddComponent<UIToggle>();

		g.artifactUiGrid = Obj("artifactUiGrid", panels[3]);
		g.artifactUiGrid.AddComponent<UIGrid>();
		g.artifactPrice = Label(panels[3], "artifactPrice");
		g.artifactBuyBtn = Button(panels[3], "OnRandomArtifact", g, null, "GET");
		g.getArtifactBtn = g.artifactBuyBtn.gameObject;
		g.artifactOffSaleLeftTime = Label(panels[3], "artifactOffSaleLeftTime");
		g.artifactItemPrefab = ArtifactItem();
		CEftGetArtifact eft = new GameObject("EftGetArtifact").AddComponent<CEftGetArtifact>();
		Fill(eft);
		// The artifact pickup effect is registered as "Prefabs/UI/EftGetArtifact".
		g.eftGetArtifact = Prefab(eft.gameObject);

		for (int i = 0; i < 3; i++)
		{
			UIButton b = Button(panels[4], "skill_" + (i + 1), null);
			CSkillBtn s = b.gameObject.AddComponent<CSkillBtn>();
			b.onClick.Add(new EventDelegate(s, "OnBtnMe"));
			// The three skill slots get enumSkillType values 1, 2 and 3.
			s.skillType = (enumSkillType)(i + 1);
			s.upBtn = Button(b.transform, "OnUpgradeBtn", s);
			s.btnName = Label(s.upBtn.transform, "btnName");
			s.price = Label(s.upBtn.transform, "price");
			Fill(s);
			g.skillBtnListSlot[i] = b.gameObject;
		}

		// The clear window with its stars, chests and Next.
		g.popNextWnd = Obj("popNextWnd", tr);
		Transform next = g.popNextWnd.transform;
		g.popClearMsg = Label(next, "popClearMsg");
		for (int i = 0; i < 3; i++) g.starAni[i] = Sprite(next, "starAni_" + (i + 1), "star_" + (i + 1));
		for (int i = 0; i < 3; i++) g.rewardBtn[i] = Button(next, "OnChestBtn", g, null, "chest").gameObject;
		g.rewardTxt = Obj("rewardTxt", next);
		lan.rewardTxt = Label(g.rewardTxt.transform, "Label");
		g.rewardAni = Obj("rewardAni", next);
		g.rewardPopGem = Sprite(g.rewardAni.transform, "rewardPopGem", "gem");
		g.rewardPopCoin = Sprite(g.rewardAni.transform, "rewardPopCoin", "gold");
		g.rewardPopTxt = Label(g.rewardAni.transform, "rewardPopTxt");
		g.NextBtn = Obj("NextBtn", next);
		// The button is named ButtonNext but calls OnPopNextWaveBtn, through the overload that
		// takes an explicit method.
		Button(g.NextBtn.transform, "ButtonNext", g, "OnPopNextWaveBtn", "NEXT");
		Button(next, "OnPopRetryBtn", g);
		Button(next, "OnPopHomeBtn", g);
		// The clear window is deactivated once built, so Host lists none of it until the game
		// activates it.
		g.popNextWnd.SetActive(false);
		Fill(g);
		return Prefab(go);
	}

	static GameObject UnitSlot()
	{
		GameObject go = new GameObject("UnitSlot");
		CUnitBtn u = go.AddComponent<CUnitBtn>();
		go.AddComponent<UIButton>().onClick.Add(new EventDelegate(u, "OnBtnMe"));
		// The unit icon is nested one level down, under unitInfo.
		Obj("Icon", Obj("unitInfo", go.transform).transform).AddComponent<UI2DSprite>();
		u.dmgIcon = Sprite(go.transform, "dmgIcon", "icon_damage");
		u.healIcon = Sprite(go.transform, "healIcon", "icon_heal");
		u.upBtn = Button(go.transform, "OnUpgradeBtn", u);
		u.btnName = Label(u.upBtn.transform, "btnName");
		u.price = Label(u.upBtn.transform, "price");
		Fill(u);
		return Prefab(go);
	}

	static GameObject ArtifactItem()
	{
		GameObject go = new GameObject("ArtifactItem");
		CArtifactItem a = go.AddComponent<CArtifactItem>();
		go.AddComponent<UIButton>().onClick.Add(new EventDelegate(a, "OnBtnMe"));
		Obj("Icon", go.transform).AddComponent<UI2DSprite>();
		a.gem = Sprite(go.transform, "gem", "gem");
		Fill(a);
		return Prefab(go);
	}

	static GameObject Result()
	{
		GameObject go = new GameObject("ResultUI");
		ResultUI r = go.AddComponent<ResultUI>();
		r.mainPanel = Obj("mainPanel", go.transform);
		Transform tr = r.mainPanel.transform;
		r.defeat = Sprite(tr, "defeat", "defeat");
		r.congratulation = Sprite(tr, "congratulation", "congratulation");
		r.result = Sprite(tr, "result", "result");
		r.clearWaveTxt = Label(tr, "clearWaveTxt");
		r.clearWave = Label(tr, "clearWave");
		r.maxWaveTxt = Label(tr, "maxWaveTxt");
		r.maxWave = Label(tr, "maxWave");
		r.tipTxt = Label(tr, "tipTxt");
		r.shareTipObj = Obj("shareTipObj", tr);
		r.shareTip = Label(r.shareTipObj.transform, "shareTip");
		Button(tr, "OnShareBtn", r);
		// The home handler is named OnHomBtn.
		r.homeBtnTxt = Label(Button(tr, "OnHomBtn", r).transform, "Label");
		r.retryBtnTxt = Label(Button(tr, "OnTryAgainBtn", r).transform, "Label");
		// The result screen has no Fill call. Its noAdInfoPanel is a direct child of the screen
		// root, outside mainPanel.
		r.noAdInfoPanel = Obj("noAdInfoPanel", go.transform);
		r.noAdInfoTxt = Label(r.noAdInfoPanel.transform, "noAdInfoTxt");
		return Prefab(go);
	}
}
