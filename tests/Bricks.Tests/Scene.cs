using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using JalreTia;
using UnityEngine;

// The scene's part of a test: a clean game state, the objects a panel would hold, and frames.
static class Scene
{
	static Dictionary<FieldInfo, object> s_initial;

	// no objects, no saved data, an empty server, and every static of the game as it first was
	public static void Reset()
	{
		Engine.Reset();
		RestoreStatics(true);
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "bricks-tests", Guid.NewGuid().ToString("N"));
		UnityEngine.Random.seed = 1;
		RalrevikServer.Reset();
	}

	// the game started again on the same device: the server and the saved data stay
	public static void Restart()
	{
		string saved = Application.persistentDataPath;
		Engine.Reset();
		RestoreStatics(false);
		Application.persistentDataPath = saved;
	}

	static void RestoreStatics(bool server)
	{
		IEnumerable<FieldInfo> fields = typeof(GameManager).Assembly.GetTypes()
			.Where(t => !t.ContainsGenericParameters && t != typeof(Engine))
			.Concat(SingletonTypes())
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			.Where(f => !f.IsLiteral && !f.IsInitOnly);
		if (s_initial == null)
		{
			s_initial = new Dictionary<FieldInfo, object>();
			foreach (FieldInfo f in fields) s_initial[f] = Copy(f.GetValue(null));
		}
		foreach (KeyValuePair<FieldInfo, object> pair in s_initial)
			if (server || pair.Key.DeclaringType != typeof(RalrevikServer)) pair.Key.SetValue(null, Copy(pair.Value));
	}

	// the closed Singleton<T> types, whose statics hold the instance
	static IEnumerable<Type> SingletonTypes()
	{
		return typeof(GameManager).Assembly.GetTypes()
			.Where(t => t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>))
			.Select(t => t.BaseType);
	}

	static object Copy(object value)
	{
		if (value is Array a) return a.Clone();
		if (value is IList || value is IDictionary)
		{
			object copy = Activator.CreateInstance(value.GetType());
			if (value is IList list) foreach (object o in list) ((IList)copy).Add(o);
			else foreach (DictionaryEntry e in (IDictionary)value) ((IDictionary)copy).Add(e.Key, e.Value);
			return copy;
		}
		return value;
	}

	public static GameObject Obj(string name, GameObject parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (tag != null) go.tag = tag;
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	public static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	// the scene's GameManager and cm_sound, and the login panel's prefab with its few objects
	public static GameManager Boot()
	{
		Prefab("prefabs/000_Login_Panel", root =>
		{
			Obj("loading_icon", root, "LOADING_ICON");
			Add<tk2dSprite>("00_titleback", root);
			login_script login = root.AddComponent<login_script>();
			login.day_blackBg = Obj("day_blackBg", root);
			login.lormelinLogo = Obj("lormelinLogo", root);
		});
		ConfirmPopup();
		return Program.Boot().GetComponent<GameManager>();
	}

	// logs in and lets the title's Initialize run
	public static void LogIn(GameManager manager)
	{
		Until(() => manager.GetCurMainMode() == ChangeModeOption.MAIN_MODE.MODE_TITLE);
		Engine.RunFrames(2);
	}

	// a player logged in through the login panel, at the title; the mode machine's GameManager
	public static GameManager LoggedIn()
	{
		GameManager manager = Boot();
		Title();
		LogIn(manager);
		return manager;
	}

	// the title panel's prefab: clouds, the background button, the night objects and the logo
	public static void Title()
	{
		Prefab("prefabs/001_Title_Panel", root =>
		{
			root.tag = "TITLE_PANEL";
			title_script title = root.AddComponent<title_script>();
			title.day_blackBg = Obj("day_blackBg", root);
			title.lormelinLogo = Obj("lormelinLogo", root);
			title.cloud_ = new GameObject[5];
			for (int i = 0; i < 5; i++)
			{
				title.cloud_[i] = Obj("cloud_" + i, root);
				title.cloud_[i].AddComponent<tk2dSprite>();
				title.cloud_[i].AddComponent<TweenPosition>();
				title.cloud_[i].AddComponent<cloud>();
			}
			Add<tk2dButton>("00_title_back", root).gameObject.AddComponent<tk2dSprite>();
			Obj("01_night_obj", root);
			Add<tk2dSprite>("00_title_name", root);
			Obj("00_touch_start", root);
		});
	}

	// a logged-in player asks GameManager for a round; runs until the ready animation is over
	public static GameManager Round(int hero = 0, System.Action bought = null)
	{
		GameManager manager = LoggedIn();
		SaveLoad.instance.selectchr = hero;
		if (bought != null) bought();
		GameScene();
		manager.SendMessage("ChangeMode", new ChangeModeOption(ChangeModeOption.MAIN_MODE.MODE_GAME, ChangeModeOption.SUB_MODE.NULL));
		Until(() => BaseGame.game_state == Definition_DataType.GAME_STATE.GAME, 1200);
		return manager;
	}

	// the prefabs that GameManager's MODE_GAME makes, each with the few objects its scripts find
	static void GameScene()
	{
		Prefab("prefabs/100_Top_Panel", root => TopBar(root));
		Prefab("prefabs/GameControl", root => root.AddComponent<GameControl>());
		Prefab("prefabs/203_Pause_Panel", root =>
		{
			root.tag = "GAME_PAUSE_PANEL";
			root.transform.localPosition = new Vector3(5000, 0, 0);
			Button("01_pause_resume", root, "Set_Continue");
			Button("03_pause_exit", root, "Set_MainMenu");
		});
		Prefab("prefabs/205_Result_Panel", root =>
		{
			root.tag = "GAME_RESULT_PANEL";
			root.transform.localPosition = new Vector3(5000, 0, 0);
			game_result result = root.AddComponent<game_result>();
			Obj("02_result_detail", root);
			foreach (string name in new[] { "03_result_score", "05_result_best_score", "05_result_get_level", "05_result_get_level_box_text", "05_result_get_coin" })
				Add<tk2dTextMesh>(name, root);
			Add<UISprite>("10_result_best_text", root);
			Add<UISprite>("10_result_chr", root);
			result.coinhero11 = Add<UISprite>("coinhero11", Obj("coinhero11_box", root));
			result.coinhero12 = Add<UISprite>("coinhero12", Obj("coinhero12_box", root));
			result.coinpet11 = Add<UISprite>("coinpet11", Obj("coinpet11_box", root));
			result.coinpet12 = Add<UISprite>("coinpet12", Obj("coinpet12_box", root));
			result.share_waiting = Obj("share_waiting", root);
		});
		Prefab("prefabs/206_Levelup_Panel", root =>
		{
			root.tag = "GAME_LEVELUP_PANEL";
			root.transform.localPosition = new Vector3(5000, 0, 0);
			root.AddComponent<game_levelup>();
			Add<tk2dTextMesh>("01_levelup_value", root);
			Add<tk2dTextMesh>("06_levelup_giftvalue", root);
			Obj("05_levelup_effect", root);
		});
		Prefab("prefabs/game_startani_ready", root =>
		{
			root.tag = "GAME_START_ANI_READY";
			root.AddComponent<tk2dSpriteAnimator>();
		});
		GameObject effect = Prefab("prefabs/test_effect", root => root.AddComponent<tk2dSpriteAnimator>());
		Prefab("prefabs/GameEffect_Manager", root => root.AddComponent<effect_sprite>().Effect_Prefabs = effect);
		Prefab("prefabs/200_Game_Panel", GamePanel);
	}

	static void GamePanel(GameObject root)
	{
		root.tag = "GAME_PANEL";
		Add<background_script>("00_game_background", root);
		for (int i = 1; i <= 5; i++) Obj("05_background_layer" + i, root);
		for (int i = 1; i <= 4; i++) Add<MeshRenderer>("0" + (4 + i) + "_background_light" + i, root);
		Add<tk2dButton>("20_item_button", root);
		Button("04_pause_button", root, "Set_Pause");
		Add<tk2dSprite>("03_game_effect_glass", root);
		Add<BoxCollider>("wall_bottom", root);
		Add<tk2dSprite>("warningwall", root).gameObject.AddComponent<WarningWall>();
		// the end of a round: the 1UP item's effect, the revival popup and its not-enough popup
		Add<tk2dSpriteAnimator>("1up_effect", root);
		revival_popup revival = Add<revival_popup>("16_1up_popup_panel", root);
		revival.transform.localPosition = new Vector3(5000, 0, 0);
		revival.hero = Add<UISprite>("hero", revival.gameObject);
		Add<notenough_ruby>("18_popup_empty", root).transform.localPosition = new Vector3(5000, 0, 0);

		// the head-up display
		foreach (string name in new[] { "03_score_value", "01_gold_value", "05_hp_value", "00_wave_value", "03_warning_Count", "ShowTimeNum" })
			Add<tk2dTextMesh>(name, root);
		foreach (string name in new[] { "00_wave_img", "05_item_life_level", "05_chr_life_level", "hp_background", "hp_foreground", "00_warning_back", "warning_effect", "02_warning_effect1", "10_showtime_effect" })
			Add<tk2dSprite>(name, root);
		foreach (string name in new[] { "01_warning_effect0", "20_bonus_effect", "30_bonus_shoot_effect" })
			Add<tk2dSpriteAnimator>(name, root);
		Add<UISlider>("05_hp_progress", root);
		Obj("05_game_life_effect", root);
		for (int i = 0; i < 10; i++) Add<tk2dTextMesh>((10 + i) + "_combo_text", root);
		for (int i = 1; i <= 8; i++)
		{
			Add<tk2dSprite>("0" + i + "_alphabet", root);
			Add<tk2dSpriteAnimator>("0" + i + "_alphabet_effect", root);
		}
		GameObject combo = Add<combopanel_script>("12_combo_panel", root).gameObject;
		Add<tk2dSpriteAnimator>("00_combo_panel", combo);
		for (int i = 0; i < 7; i++) Add<MeshRenderer>("01_combo_effect" + i, combo);
		GameObject wave = Add<wavebonus_script>("13_wave_bonus", root).gameObject;
		Add<tk2dSpriteAnimator>("00_wave_panel", wave);
		Add<tk2dSprite>("01_wave_bonus_score", wave);
		Add<UISprite>("02_wave_bonus_icon", wave);
		showtimebtn_script showtime = Add<showtimebtn_script>("17_BtnShowTime", root);
		showtime.gameObject.AddComponent<tk2dButton>().messageName = "Btn_ShowTime";
		showtime.gameObject.AddComponent<UISprite>();
		showtime.progressbar = Obj("progressbar", showtime.gameObject);

		// the board, its shield and the bear gun
		BoardControl board = Add<BoardControl>("BoardControl", root);
		board.transform.localScale = new Vector3(650, 1250, 1);
		board.ParentGameObject = Obj("00_board_tiles", root);
		GameObject block = Prefab("prefabs/test_block", b =>
		{
			b.AddComponent<BoxCollider>();
			b.AddComponent<tk2dSpriteAnimator>();
			b.AddComponent<block_script>();
		});
		board.Block_List = Enumerable.Repeat(block, 10).ToArray();
		board.Item_Prefabs = Prefab("prefabs/test_item", i =>
		{
			i.AddComponent<BoxCollider>();
			i.AddComponent<tk2dSprite>();
			i.AddComponent<item_script>();
		});
		board.Ball_prefabs = Prefab("prefabs/test_ball", b =>
		{
			b.AddComponent<tk2dSprite>();
			b.AddComponent<SphereCollider>();
			b.AddComponent<Rigidbody>();
			ball_script ball = b.AddComponent<ball_script>();
			ball.particle = Obj("particle", b);
			ball.particle.AddComponent<ParticleEmitter>();
			ball.particle.AddComponent<MeshRenderer>();
		});
		shild_script shild = Add<shild_script>("wall_shild", root);
		shild.gameObject.AddComponent<BoxCollider>();
		shild.back = Obj("shild_back", shild.gameObject);
		Add<tk2dSpriteAnimator>("worm_ani", shild.gameObject);
		Add<tk2dTextMesh>("shieldRemainTime", root);
		Add<tk2dSpriteAnimator>("01_gune_animation", root).gameObject.AddComponent<gune_script>();
		Add<BoxCollider>("02_gune_collider", root);
		Add<BoxCollider>("line_speedstop", root).gameObject.AddComponent<speed_line>().transform.position = new Vector3(0, 520, 0);

		// the paddle: the hero, its pet, its effects and guns
		Add<touch_script>("BaseTouch", root);
		Obj("01_touch_btn_img", root);
		GameObject bar = Add<tk2dSpriteAnimator>("mover_bar", root).gameObject;
		bar.transform.localPosition = new Vector3(0, -380, 0);
		bar.AddComponent<BoxCollider>();
		bar.AddComponent<bar_script>();
		Obj("mover_other", bar);
		Add<tk2dSpriteAnimator>("mover_body", bar);
		GameObject moverPet = Add<tk2dSprite>("mover_pet", bar).gameObject;
		Add<tk2dSpriteAnimator>("moverpet_animation", moverPet);
		Add<tk2dSprite>("mover_bar_effect0", bar);
		Add<MeshRenderer>("mover_effect1", bar);
		Add<BoxCollider>("mover_magnetcollider", bar);
		Add<tk2dTextMesh>("RevivalCount", bar);
		Add<tk2dSpriteAnimator>("getCoinEff", bar);
		Add<tk2dSpriteAnimator>("continueEff", bar);
		for (int i = 0; i < 10; i++) Add<tk2dTextMesh>((10 + i) + "_addscore_text", root);
		GameObject die = Obj("11_die_action", root);
		Add<tk2dSprite>("01_die_petsprite", die);
		Add<pet_moving_script>("mover_petmove", root);
		bar_ready_script ready = Add<tk2dSpriteAnimator>("00_mover_ready", root).gameObject.AddComponent<bar_ready_script>();
		ready.path_jump_parent = Obj("path_jump", ready.gameObject);
		for (int i = 0; i < 3; i++) Obj("path_" + i, ready.path_jump_parent);
		GameObject shadow = Obj("01_ready_shdow", root);
		Add<MeshRenderer>("ready_shadow_big", shadow);
		Add<MeshRenderer>("ready_shadow_small", shadow);

		GameObject padgune = Obj("padgune", root);
		padgune_script pad = padgune.AddComponent<padgune_script>();
		pad.bullet_parent = Obj("bullets", root);
		pad.bullet_prefabs = Prefab("prefabs/test_bullet", b =>
		{
			b.AddComponent<BoxCollider>();
			b.AddComponent<bullet_script>();
		});
		Add<tk2dSpriteAnimator>("0_mover_gune", bar);
		Add<tk2dSpriteAnimator>("1_mover_gune", bar);
		lazer_script lazer = Add<lazer_script>("lazer", root);
		lazer.lazer_parent = Obj("lazers", root);
		lazer.lazer_prefabs = Prefab("prefabs/test_lazer", l =>
		{
			l.tag = "lazer_obj";
			l.AddComponent<BoxCollider>();
			l.AddComponent<lazershot_script>();
		});
		Add<tk2dSpriteAnimator>("mover_lazer", bar);

		// the pet helper
		pet_script pet = Add<tk2dSpriteAnimator>("pet_animation", root).gameObject.AddComponent<pet_script>();
		pet.birdEffect_2 = Obj("bird_effect_2", pet.gameObject);
		foreach (string name in new[] { "pet_uisprite", "pet_waponsprite", "pet_waponsprite1", "pet_waponsprite2", "pet4_effect", "pet_afterimage" })
			Add<tk2dSprite>(name, root);
		// the bombs' colliders go with them
		Add<SphereCollider>("pet_bombcollider", root.transform.Find("pet_waponsprite").gameObject);
		Add<SphereCollider>("pet_linecollider", root.transform.Find("pet_waponsprite").gameObject);
		Add<SphereCollider>("pet_bombcollider1", root.transform.Find("pet_waponsprite1").gameObject);
		Add<SphereCollider>("pet_bombcollider2", root.transform.Find("pet_waponsprite2").gameObject);
	}

	static tk2dButton Button(string name, GameObject parent, string message)
	{
		tk2dButton button = Add<tk2dButton>(name, parent);
		button.messageName = message;
		return button;
	}

	// the text of the text mesh of that name
	public static string Text(string name) { return GameObject.Find(name).GetComponent<tk2dTextMesh>().text; }

	// the main menu's own rank box (MyRank), which asks for the player's rank on Start
	public static MyRank MyRankBox()
	{
		MyRank mine = Add<MyRank>("MyRank_panel");
		GameObject root = mine.gameObject;
		mine.userrank = Add<UISprite>("userrank", root);
		mine.userchar = Add<UISprite>("userchar", root);
		mine.userpet = Add<UISprite>("userpet", root);
		mine.userlevel = Add<UILabel>("userlevel", root);
		mine.username = Add<UILabel>("username", root);
		mine.userscore = Add<UILabel>("userscore", root);
		mine.userRanking = Add<UILabel>("userRanking", root);
		mine.textureImg = Add<UITexture>("textureImg", root);
		mine.LoadingBar = Obj("LoadingBar", root);
		return mine;
	}

	// the popup panel (011_Popup_Panel) that shows "not enough", "done" and "failed"; it waits off
	// the screen
	public static void PopupPanel()
	{
		Prefab("prefabs/011_Popup_Panel", root =>
		{
			root.tag = "POPUP_INFO";
			root.transform.localPosition = new Vector3(5000, 0, 0);
			menu_popup popup = root.AddComponent<menu_popup>();
			GameObject empty = Obj("02_popup_empty", root);
			popup._coin = Obj("coin", empty);
			popup._ruby = Obj("ruby", empty);
			popup._txt_notenough = Sprite("txt_notenough", empty);
			popup._txt_ok = Sprite("txt_ok", empty);
			popup._txt_success = Sprite("txt_success", Obj("03_popup_success", root));
		});
	}

	// an NGUI sprite with an atlas (which has no art) to look its names up in
	public static UISprite Sprite(string name, GameObject parent)
	{
		UISprite sprite = Add<UISprite>(name, parent);
		sprite.atlas = sprite.gameObject.AddComponent<UIAtlas>();
		return sprite;
	}

	// the player's gold and rubies, the same on the server and the device
	public static void Give(RalrevikServer.Account account, int gold, int rubies)
	{
		account.m_Items[(1, 1)] = gold;
		account.m_Items[(1, 2)] = rubies;
		SaveLoad.instance.Save_Gold(gold);
		SaveLoad.instance.Save_Ruby(rubies);
	}

	// the device's Back key, and frames for what it opens or closes
	public static void Back()
	{
		Input.SetKeyUp(KeyCode.Escape);
		Engine.RunFrames(2);
	}

	// the main menu behind a panel: the top bar, and the main panel, whose script stays disabled
	// (its Start and Update need the whole main menu) and draws only the treasure points
	public static menu_main MainPanel()
	{
		TopBar(Obj("100_Top_Panel(Clone)"));
		menu_main main = Add<menu_main>("002_Main_Panel(Clone)");
		main.enabled = false;
		main.tag = "GAME_MAIN";
		main._treasure_text = Add<tk2dTextMesh>("treasure_text", main.gameObject);
		main._treasure_slider = Add<UISprite>("treasure_slider", main.gameObject);
		main.treasure_count = Add<UILabel>("treasure_count", main.gameObject);
		return main;
	}

	// the top bar on the given root: its menu_top with the gold, ruby, level and exp widgets
	public static menu_top TopBar(GameObject root)
	{
		root.tag = "ITEM_TABLE";
		menu_top top = root.AddComponent<menu_top>();
		top.gold_Label = Add<UILabel>("gold", root);
		top.ruby_Label = Add<UILabel>("ruby", root);
		top.level_textmesh = Add<tk2dTextMesh>("level", root);
		top.exp_Label = Add<UILabel>("exp", root);
		top.expgauge = Add<UISprite>("expgauge", root);
		return top;
	}

	// a prefab built in code where the art would be: build fills the inactive root
	public static GameObject Prefab(string path, Action<GameObject> build)
	{
		GameObject root = new GameObject(Path.GetFileName(path));
		root.SetActive(false);
		build(root);
		Resources.Add(path, root);
		return root;
	}

	// the confirm popup that Popmessage shows
	public static void ConfirmPopup()
	{
		Prefab("Prefabs/popup_confirm", root =>
		{
			popup_confirm popup = root.AddComponent<popup_confirm>();
			popup.context = Add<tk2dTextMesh>("context", root);
			popup.ButtonYes = Obj("ButtonYes", root);
			popup.ButtonNo = Obj("ButtonNo", root);
			popup.ButtonOK = Obj("ButtonOK", root);
		});
	}

	// the text of the confirm popup that is open, or null
	public static string PopupText()
	{
		popup_confirm popup = UnityEngine.Object.FindObjectOfType(typeof(popup_confirm)) as popup_confirm;
		return popup == null ? null : popup.context.text;
	}

	// a private field that the scene (a prefab, the inspector) would have filled
	public static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	// runs frames until the condition holds; fails after the given count
	public static void Until(Func<bool> done, int maxFrames = 600)
	{
		for (int i = 0; i < maxFrames && !done(); i++) Engine.RunFrame();
		if (!done()) throw new Exception("not reached within " + maxFrames + " frames; log:\n" + string.Join("\n", Engine.Log.Distinct().TakeLast(30)));
	}

	// the lines that scripts threw
	public static string[] Exceptions() { return Engine.Log.Where(l => l.StartsWith("Exception:")).ToArray(); }
}
