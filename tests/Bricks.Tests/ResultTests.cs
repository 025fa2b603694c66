using System.Collections.Generic;
using JalreTia;
using UnityEngine;
using Xunit;

// J17 revive or game over at the end of a round, J18 the result
public class ResultTests
{
	const string ACCOUNT = "tester@mail.example";

	public ResultTests() { Scene.Reset(); }

	static RalrevikServer.Account Account() { return RalrevikServer.Get_Account(ACCOUNT); }

	static float X(string name) { return GameObject.Find(name).transform.localPosition.x; }

	static string Text(string name) { return GameObject.Find(name).GetComponent<tk2dTextMesh>().text; }

	// J17
	[Fact]
	public void Yes_on_the_revival_popup_buys_the_revival_for_7_rubies_and_continues_after_the_countdown()
	{
		Scene.LoggedIn();
		long rubies = Account().Get_Item(1, 2);
		GameControl control = Round();

		control.Change_GameState(Definition_DataType.GAME_STATE.GAMEEND);
		Assert.Equal(0f, X("16_1up_popup_panel"));

		GameObject.Find("16_1up_popup_panel").SendMessage("OK");
		Scene.Until(() => Time.timeScale == 0);
		Assert.Equal(rubies - 7, Account().Get_Item(1, 2));
		Assert.Equal(rubies - 7, SaveLoad.instance.Load_Ruby());
		Assert.Equal(Definition_DataType.GAME_STATE.GAME, BaseGame.game_state);
		Assert.InRange(control.elapsedTime, 30f, 30.1f);
		Assert.Equal(5000f, X("16_1up_popup_panel"));

		// the countdown counts 90 frames with time stopped, then the round goes on
		Scene.Frames(88);
		Assert.Equal(0f, Time.timeScale);
		Scene.Frames(1);
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Scene.Exceptions());
	}

	[Fact]
	public void A_1UP_item_revives_without_the_popup()
	{
		Scene.LoggedIn();
		long rubies = Account().Get_Item(1, 2);
		SaveLoad.instance.shopitem_buy[6] = 1;
		GameControl control = Round();

		control.Change_GameState(Definition_DataType.GAME_STATE.GAMEEND);
		Assert.Equal(0, SaveLoad.instance.shopitem_buy[6]);
		Scene.Until(() => BaseGame.game_state == Definition_DataType.GAME_STATE.GAME);

		Assert.InRange(control.elapsedTime, 30f, 30.1f);
		Assert.Equal(5000f, X("16_1up_popup_panel"));
		Assert.Equal(rubies, Account().Get_Item(1, 2));
		Assert.Empty(Scene.Exceptions());
	}

	[Fact]
	public void Yes_without_7_rubies_shows_the_not_enough_popup()
	{
		Scene.LoggedIn();
		GameControl control = Round();

		// too few on the device
		SaveLoad.instance.Save_Ruby(6);
		Account().m_Items[(1, 2)] = 6;
		control.Change_GameState(Definition_DataType.GAME_STATE.GAMEEND);
		GameObject.Find("16_1up_popup_panel").SendMessage("OK");
		Assert.Equal(0f, X("18_popup_empty"));
		Assert.Equal(5000f, X("16_1up_popup_panel"));

		// enough on the device but too few on the server: the server's refusal shows it too
		GameObject.Find("18_popup_empty").SendMessage("OutSide");
		Assert.Equal(0f, X("16_1up_popup_panel"));
		SaveLoad.instance.Save_Ruby(7);
		GameObject.Find("16_1up_popup_panel").SendMessage("OK");
		Scene.Until(() => X("18_popup_empty") == 0);
		Assert.Equal(6, Account().Get_Item(1, 2));
		Assert.Equal(Definition_DataType.GAME_STATE.GAMEEND, BaseGame.game_state);
	}

	[Fact]
	public void No_on_the_revival_popup_plays_the_death_and_shows_the_result()
	{
		Scene.LoggedIn();
		MainMenuRank();
		GameControl control = Round();
		ResultPanel();
		BaseGame.SetPlayScore(500);

		control.Change_GameState(Definition_DataType.GAME_STATE.GAMEEND);
		GameObject.Find("16_1up_popup_panel").SendMessage("Exit");
		Scene.Until(() => BaseGame.game_state == Definition_DataType.GAME_STATE.GAMERESULT);

		Assert.Equal(0f, X("205_Result_Panel(Clone)"));
		Assert.Equal("505", Text("03_result_score"));
		Assert.Equal(0f, GameObject.Find("100_Top_Panel(Clone)").transform.localPosition.y);
		Assert.Empty(Scene.Exceptions());
	}

	// J18
	[Fact]
	public void The_result_shows_and_saves_score_exp_and_gold_sends_them_and_registers_a_new_best()
	{
		Scene.LoggedIn();
		MainMenuRank();
		long gold = Account().Get_Item(1, 1);
		Round();
		game_result result = ResultPanel();
		BaseGame.SetPlayScore(1000);
		BaseGame.SetPlayGold(120);
		BaseGame.SetPlayBlockBreak(30);

		result.SendMessage("Show_Result");

		// level 1 adds 1% to the score; exp is the blocks broken plus one
		Assert.Equal("1,010", Text("03_result_score"));
		Assert.Equal("1,010", Text("05_result_best_score"));
		Assert.True(GameObject.Find("10_result_best_text").GetComponent<UISprite>().enabled);
		Assert.Equal("31", Text("05_result_get_level"));
		Assert.Equal("120", Text("05_result_get_coin"));
		Assert.Equal("1", Text("level"));

		Scene.Frames(60);
		Assert.Equal(gold + 120, SaveLoad.instance.Load_Gold());
		Assert.Equal(31, SaveLoad.instance.level_value);
		Assert.Equal(1010, SaveLoad.instance.Get_CurMaxScore());

		RalrevikServer.Account account = Account();
		Assert.Equal(gold + 120, account.Get_Item(1, 1));
		Assert.Equal("31", account.m_Objects["UserSaveData"].m_Data["exp"]);
		Assert.Equal("1", account.m_Objects["UserSaveData"].m_Data["lv"]);
		Assert.Equal(1010, RalrevikServer.Get_RankPoint(account.m_AuthSeq, 1, true));
		Assert.Equal("Hero_001", account.m_Objects["UserSaveData"].m_Data["week_hero"]);
		Assert.Empty(Scene.Exceptions());

		// on another device the exp comes back from the server
		Scene.Restart();
		Application.persistentDataPath += "-other";
		Scene.LoggedIn();
		Assert.Equal(31, SaveLoad.instance.level_value);
	}

	[Fact]
	public void Enough_exp_raises_the_level_and_refills_the_paddles()
	{
		Scene.LoggedIn();
		MainMenuRank();
		Account().m_Items[(1, 3)] = 2;
		Round();
		game_result result = ResultPanel();
		BaseGame.SetPlayBlockBreak(99);

		result.SendMessage("Show_Result");
		Scene.Frames(10);

		Assert.Equal(2, SaveLoad.instance.Get_Level());
		Assert.Equal(0, SaveLoad.instance.level_value);
		Assert.Equal(0f, X("206_Levelup_Panel(Clone)"));
		Assert.Equal("2", Text("01_levelup_value"));
		Assert.Equal(5, Account().Get_Item(1, 3));
		Assert.Equal("2", Account().m_Objects["UserSaveData"].m_Data["lv"]);
	}

	// the main menu's MyRank asks for the rank the result compares with, also for a player
	// whose rank was kept from the login
	[Fact]
	public void A_score_not_above_my_rank_is_no_new_best()
	{
		Scene.LoggedIn();
		RalrevikServer.Rank_Point(Account().m_AuthSeq, 1, 5000);
		Scene.Restart();
		Scene.LoggedIn();
		MainMenuRank();
		Round();
		game_result result = ResultPanel();
		BaseGame.SetPlayScore(1000);

		result.SendMessage("Show_Result");
		Scene.Frames(10);

		Assert.Equal("1,010", Text("03_result_score"));
		Assert.False(GameObject.Find("10_result_best_text").GetComponent<UISprite>().enabled);
		Assert.Equal(5000, RalrevikServer.Get_RankPoint(Account().m_AuthSeq, 1, true));
		Assert.Equal("1", Account().m_Objects["UserSaveData"].m_Data["exp"]);
	}

	[Fact]
	public void A_result_the_server_refuses_is_offered_again()
	{
		Scene.LoggedIn();
		MainMenuRank();
		Round();
		game_result result = ResultPanel();
		BaseGame.SetPlayBlockBreak(9);

		RalrevikServer.Refuse = 6;
		result.SendMessage("Show_Result");
		Scene.Until(() => Scene.PopupText() != null);
		Assert.Equal(Textmanager.Instance.getText(Textmanager.TEXTINDEX._SENDGAMERESULT_ERROR), Scene.PopupText());
		Assert.Equal("0", Account().m_Objects["UserSaveData"].m_Data["exp"]);

		GameObject.Find("popup_confirm(Clone)").SendMessage("ClickYes");
		Scene.Frames(5);
		Assert.Equal("10", Account().m_Objects["UserSaveData"].m_Data["exp"]);
	}

	// the main menu's own rank box (MyRank), which asks for the player's rank on Start
	static void MainMenuRank()
	{
		GameObject box = Scene.Obj("MyRank");
		MyRank rank = box.AddComponent<MyRank>();
		rank.userrank = Scene.Add<UISprite>("userrank", box);
		rank.userchar = Scene.Add<UISprite>("userchar", box);
		rank.userpet = Scene.Add<UISprite>("userpet", box);
		rank.userlevel = Scene.Add<UILabel>("userlevel", box);
		rank.username = Scene.Add<UILabel>("username", box);
		rank.userscore = Scene.Add<UILabel>("userscore", box);
		rank.userRanking = Scene.Add<UILabel>("userRanking", box);
		rank.textureImg = Scene.Add<UITexture>("textureImg", box);
		rank.LoadingBar = Scene.Obj("LoadingBar", box);
		Scene.Until(() => !rank.LoadingBar.activeSelf);
	}

	// the round's part that its end finds: GameControl and its HUD, the board with a ball prefab,
	// the paddle, the pet, the combo panel, the 1UP effect and the two popups; the round has run
	// out of its 60 s
	static GameControl Round()
	{
		GameControl control = Scene.Add<GameControl>("GameControl(Clone)");
		foreach (string sprite in new[] { "00_warning_back", "warning_effect", "02_warning_effect1", "05_chr_life_level", "hp_background", "hp_foreground" })
			Scene.Add<tk2dSprite>(sprite);
		Scene.Add<tk2dTextMesh>("03_warning_Count");
		Scene.Obj("01_gune_animation");
		Scene.Add<tk2dSpriteAnimator>("01_warning_effect0");
		Scene.Add<tk2dButton>("04_pause_button");
		Scene.Add<tk2dButton>("17_BtnShowTime");
		UISlider slider = Scene.Add<UISlider>("05_hp_progress");

		BoardControl board = Scene.Add<BoardControl>("BoardControl");
		board.ballList = new List<GameObject>();
		board.Ball_prefabs = Scene.Prefab("prefabs/ball", root =>
		{
			root.AddComponent<tk2dSprite>();
			root.AddComponent<Rigidbody>();
			root.AddComponent<SphereCollider>();
			ball_script ball = root.AddComponent<ball_script>();
			ball.particle = Scene.Obj("particle", root);
			ball.particle.AddComponent<ParticleEmitter>();
			ball.particle.AddComponent<MeshRenderer>();
		});
		Scene.Add<tk2dSprite>("03_game_effect_glass");
		Scene.Add<tk2dButton>("20_item_button");
		Scene.Add<tk2dSpriteAnimator>("30_bonus_shoot_effect");

		Scene.Obj("mover_other");
		Scene.Add<tk2dTextMesh>("RevivalCount");
		foreach (string anim in new[] { "getCoinEff", "continueEff", "mover_body" })
			Scene.Add<tk2dSpriteAnimator>(anim);
		foreach (string sprite in new[] { "mover_pet", "mover_effect1", "mover_effect2", "mover_bar_effect0", "01_die_petsprite" })
			Scene.Add<tk2dSprite>(sprite);
		Scene.Add<BoxCollider>("mover_magnetcollider");
		Scene.Obj("11_die_action");
		Scene.Add<tk2dSpriteAnimator>("mover").gameObject.AddComponent<bar_script>();

		combopanel_script combo = Scene.Add<combopanel_script>("combo_panel");
		Scene.Add<tk2dSpriteAnimator>("00_combo_panel");
		for (int i = 0; i < 7; i++) Scene.Add<tk2dSprite>("01_combo_effect" + i);
		pet_script pet = Scene.Add<tk2dSpriteAnimator>("pet").gameObject.AddComponent<pet_script>();
		pet.birdEffect_2 = Scene.Obj("birdEffect_2");
		foreach (string sprite in new[] { "pet_uisprite", "pet_waponsprite", "pet_waponsprite1", "pet_waponsprite2", "pet4_effect", "pet_afterimage" })
			Scene.Add<tk2dSprite>(sprite);
		foreach (string collider in new[] { "pet_bombcollider", "pet_bombcollider1", "pet_bombcollider2", "pet_linecollider" })
			Scene.Add<SphereCollider>(collider);

		Scene.Add<tk2dSpriteAnimator>("1up_effect");
		GameObject revival = Scene.Obj("16_1up_popup_panel");
		revival.transform.localPosition = new Vector3(5000, 0, 0);
		revival.AddComponent<revival_popup>().hero = Scene.Add<UISprite>("hero", revival);
		GameObject empty = Scene.Obj("18_popup_empty");
		empty.transform.localPosition = new Vector3(5000, 0, 0);
		empty.AddComponent<notenough_ruby>();

		// as the game's Initialize and SET_STAGE leave them
		control.Local_Start();
		BaseGame.boardcontrol = board;
		combo.Init_Combopanel();
		pet.Set_PetCreate(Definition_DataType.PET_KIND.NULL);
		Scene.Frames(1);

		Scene.Set(control, "max_limit", 60);
		Scene.Set(control, "hp_slider", slider);
		BaseGame.SetPlayTime(60);
		control.elapsedTime = 60;
		BaseGame.game_state = Definition_DataType.GAME_STATE.GAME;
		return control;
	}

	// the result panel (prefab 205) and the level-up panel (206) with what they find, and the top
	// panel (100) that shows the level; both panels wait off screen
	static game_result ResultPanel()
	{
		GameObject root = Scene.Obj("205_Result_Panel(Clone)", null, "GAME_RESULT_PANEL");
		root.transform.localPosition = new Vector3(5000, 0, 0);
		game_result result = root.AddComponent<game_result>();
		Scene.Obj("02_result_detail", root);
		foreach (string label in new[] { "03_result_score", "05_result_best_score", "05_result_get_level_box_text", "05_result_get_level", "05_result_get_coin" })
			Scene.Add<tk2dTextMesh>(label, root);
		Scene.Add<UISprite>("10_result_best_text", root);
		Scene.Add<UISprite>("10_result_chr", root);
		result.coinhero11 = Scene.Add<UISprite>("coinhero11", Scene.Obj("coinhero11_box", root));
		result.coinhero12 = Scene.Add<UISprite>("coinhero12", Scene.Obj("coinhero12_box", root));
		result.coinpet11 = Scene.Add<UISprite>("coinpet11", Scene.Obj("coinpet11_box", root));
		result.coinpet12 = Scene.Add<UISprite>("coinpet12", Scene.Obj("coinpet12_box", root));
		result.share_waiting = Scene.Obj("share_waiting", root);

		GameObject levelup = Scene.Obj("206_Levelup_Panel(Clone)", null, "GAME_LEVELUP_PANEL");
		levelup.transform.localPosition = new Vector3(5000, 0, 0);
		levelup.AddComponent<game_levelup>();
		Scene.Add<tk2dTextMesh>("01_levelup_value", levelup);
		Scene.Add<tk2dTextMesh>("06_levelup_giftvalue", levelup);
		Scene.Obj("05_levelup_effect", levelup);

		GameObject top = Scene.Obj("100_Top_Panel(Clone)");
		top.transform.localPosition = new Vector3(0, 500, 0);
		Scene.TopBar(top);

		result.Init();
		Scene.Frames(1);
		return result;
	}
}
