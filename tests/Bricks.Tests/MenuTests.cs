using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JalreTia;
using UnityEngine;
using Xunit;

// the main menu, options, notices, back key, sound and platform glue
public class MenuTests
{
	/// <summary>
	/// The account the tests look up on RalrevikServer to check what the game sent it.
	/// </summary>
	const string ACCOUNT = "tester@mail.example";

	/// <summary>
	/// xUnit makes a new instance for each test, so Scene.Reset runs before every one of them.
	/// </summary>
	public MenuTests() { Scene.Reset(); }

	[Fact]
	public void The_top_bar_and_main_menu_show_the_players_status()
	{
		Scene.LoggedIn();
		SaveLoad save = SaveLoad.instance;
		// The status is set before ToMainMenu so that the menus read it when they are made.
		save.Save_Gold(1234567);
		save.Save_Ruby(250);
		save.Set_Level(3);
		save.level_value = 220;
		save.treasure_count = 2;
		save.treasure_point = 40;
		save.selectchr = 1;
		save.selectpet = 5;
		ToMainMenu();

		menu_top top = Find<menu_top>();
		// Gold is shown with thousands separators.
		Assert.Equal("1,234,567", top.gold_Label.text);
		Assert.Equal("250", top.ruby_Label.text);
		Assert.Equal("3", top.level_textmesh.text);
		// 220 of the 440 that level 3 needs; the gauge is 148 wide
		Assert.Equal("50%", top.exp_Label.text);
		// 220 / 440 = 0.5, and 0.5 × 148 = 74.
		Assert.Equal(74f, top.expgauge.transform.localScale.x);

		menu_main main = Find<menu_main>();
		// the weekly rank reset counts down: days, or the time on the last day
		Assert.Matches(@"^(\d+ Day|\d\d:\d\d:\d\d)$", main.rankReset_time.text);
		Assert.Equal("+2", main.treasure_count.text);
		Assert.Equal("TREASURE MAP POINT(40/100)", main._treasure_text.text);
		// 40 points of 100 fill the slider to 0.4.
		Assert.Equal(0.4f, main._treasure_slider.fillAmount);
		Assert.Equal("+5", main.paddle_count.text);
		// Sprite names are one-based: hero 1 shows hero_2 and bar_icon_2_on, and pet 5 shows
		// pet_6.
		Assert.Equal("bar_icon_2_on", main.paddle.spriteName);
		Assert.Equal("hero_2", main.hero.spriteName);
		Assert.Equal("pet_6", main.pet.spriteName);
		// pet 5 is hero 1's partner
		Assert.True(main.friendsship_Obj.activeSelf);
		Assert.Equal("friendship_pet_6", main.friendsship_icon.spriteName);
	}

	[Fact]
	public void A_used_paddle_comes_back_after_the_charge_time_and_never_past_the_maximum()
	{
		Scene.LoggedIn();
		ToMainMenu();
		menu_main main = Find<menu_main>();
		// The charge time and the maximum come from the config, so the test follows whatever
		// values it holds.
		int chargeTime = RalrevikPacket.Instance.mConfig.DEFAULT_CHARGETIME;
		int max = RalrevikPacket.Instance.mConfig.DEFAULT_CHARGENUM;
		// two rounds started, as menu_item takes a paddle
		for (int i = 0; i < 2; i++)
		{
			// The paddle is taken on both the client and the server, so both counts drop together
			// as they do when a round starts.
			SaveLoad.instance.Use_Paddle(1);
			RalrevikPacket.Instance.PaddleUse(null);
		}
		Time.timeScale = 60f;

		// Two seconds before the first paddle returns, the count is still two below the maximum
		// and the timer reads 0:02 as m:ss.
		Engine.RunSeconds(chargeTime - 2);
		Assert.Equal("+" + (max - 2), main.paddle_count.text);
		Assert.Equal("0:02", main.paddle_time.text);

		// Three more seconds pass the charge point with one to spare: one paddle is back, both on
		// the label and in the save.
		Engine.RunSeconds(3);
		Assert.Equal("+" + (max - 1), main.paddle_count.text);
		Assert.Equal(max - 1, SaveLoad.instance.Get_Paddle());

		// Three charge times are more than the second paddle needs; the count stops at the
		// maximum, the timer reads max, and the server's item (1, 3) holds no more than the
		// maximum.
		Engine.RunSeconds(chargeTime * 3);
		Assert.Equal("+" + max, main.paddle_count.text);
		Assert.Equal("max", main.paddle_time.text);
		Assert.Equal(max, RalrevikServer.Get_Account(ACCOUNT).Get_Item(1, 3));
	}

	[Fact]
	public void Each_option_toggle_flips_its_value_sprite_and_server_data_and_closing_saves_it()
	{
		Scene.LoggedIn();
		ToMainMenu();
		GameObject panel = OpenOptions();
		menu_option option = panel.GetComponent<menu_option>();
		// option_txt_7 is the sprite of an option that is on, and option_txt_8 of one that is off.
		Assert.Equal("option_txt_7", option.option_music.spriteName);

		// Each message flips its option once, from on to off; two frames let the server updates
		// land.
		panel.SendMessage("Set_Music");
		panel.SendMessage("Set_Effect");
		panel.SendMessage("Set_Push_Notify");
		Engine.RunFrames(2);

		// Music off is done by volume 0, not by stopping the track.
		Assert.Equal(0, BaseGame.sound.audio_music.volume);
		// The server keeps the options as "0" or "1" strings in UserSaveData under BGM, EFFECT and
		// PUSH.
		Dictionary<string, string> data = RalrevikServer.Get_Account(ACCOUNT).m_Objects["UserSaveData"].m_Data;
		foreach (var (sprite, key) in new[] { (option.option_music, "BGM"), (option.option_effect, "EFFECT"), (option.option_push, "PUSH") })
		{
			Assert.Equal("option_txt_8", sprite.spriteName);
			Assert.Equal("0", data[key]);
		}

		// Closing saves the options. After a restart, Load_Data must succeed and bring back all
		// three as 0.
		panel.SendMessage("CloseButtonClick");
		Engine.RunFrames(1);
		Assert.Null(GameObject.Find("007_Option_Panel(Clone)"));
		Scene.Restart();
		Assert.True(SaveLoad.instance.Load_Data());
		Assert.Equal((0, 0, 0), (SaveLoad.instance.option_sound, SaveLoad.instance.option_effect, SaveLoad.instance.option_push));
	}

	[Fact]
	public void Music_switched_back_on_resumes()
	{
		Scene.LoggedIn();
		ToMainMenu();
		GameObject panel = OpenOptions();
		// Two flips bring music back on. The track was only silenced, so it plays again at volume
		// 1.
		panel.SendMessage("Set_Music");
		panel.SendMessage("Set_Music");
		Engine.RunFrames(2);

		Assert.Equal(1, SaveLoad.instance.option_sound);
		Assert.Equal("option_txt_7", panel.GetComponent<menu_option>().option_music.spriteName);
		Assert.Equal(1f, BaseGame.sound.audio_music.volume);
		Assert.True(BaseGame.sound.audio_music.isPlaying);
		Assert.Equal("1", RalrevikServer.Get_Account(ACCOUNT).m_Objects["UserSaveData"].m_Data["BGM"]);
	}

	[Fact]
	public void A_language_change_is_saved_sent_and_reloads_the_title_and_main_menu_texts()
	{
		Scene.LoggedIn();
		ToMainMenu();
		// Three frames let the language be saved, sent, and the title and main menu be remade.
		OpenOptions().SendMessage("Set_Lang_JP");
		Engine.RunFrames(3);

		Assert.Equal(SaveLoad._eCountryCode.jp, SaveLoad.instance.Get_LangCode());
		// PlayerPrefs holds the enum value under save_langcode, and the server holds "1" under
		// Langage.
		Assert.Equal((int)SaveLoad._eCountryCode.jp, PlayerPrefs.GetInt("save_langcode"));
		Assert.Equal("1", RalrevikServer.Get_Account(ACCOUNT).m_Objects["UserSaveData"].m_Data["Langage"]);
		// The title and the button texts pick sprites with a _jp suffix.
		Assert.Equal("image_title_jp", GameObject.Find("00_title_name").GetComponent<tk2dSprite>().spriteName);
		// the main menu was made again, with its button texts in the new language
		menu_main main = Find<menu_main>();
		Assert.Equal("but_txt_start_jp", main.btn_starttext.spriteName);
		Assert.Equal("but_txt_hero_jp", main.btn_herotext.spriteName);
	}

	[Fact]
	public void The_how_to_pages_turn_and_Back_closes_them()
	{
		Scene.LoggedIn();
		ToMainMenu();
		// The how-to popup opens from the options panel. Its prefab waits at x 5000, so x 0 means
		// it is shown.
		OpenOptions().SendMessage("viewHowTo");
		Engine.RunFrames(1);
		menu_Howto howto = Find<menu_Howto>();
		Assert.Equal(0f, howto.transform.localPosition.x);
		Assert.Equal("image_help_1", howto.helpImg.spriteName);

		// The second page takes the language suffix (_en here) and hides the control text. Next on
		// that page wraps back to the first.
		howto.SendMessage("NextHelp");
		Assert.Equal("image_help_2_en", howto.helpImg.spriteName);
		Assert.False(howto.controlText.gameObject.activeSelf);
		howto.SendMessage("NextHelp");
		Assert.Equal("image_help_1", howto.helpImg.spriteName);

		// Back closes only the top popup; the option panel stays open under it.
		Scene.Back();
		Assert.Null(Find<menu_Howto>());
		Assert.NotNull(GameObject.Find("007_Option_Panel(Clone)"));
	}

	[Fact]
	public void Log_out_asks_the_game_manager_for_a_reset_to_a_new_title()
	{
		GameManager manager = Scene.LoggedIn();
		ToMainMenu();
		GameObject title = GameObject.Find("001_Title_Panel(Clone)");
		// Two frames let the manager change mode; the top bar is gone afterwards.
		OpenOptions().SendMessage("onLogout");
		Engine.RunFrames(2);

		Assert.Equal(ChangeModeOption.MAIN_MODE.MODE_TITLE, manager.GetCurMainMode());
		Assert.Equal(ChangeModeOption.SUB_MODE.NULL, manager.GetCurSubMode());
		Assert.Null(GameObject.Find("100_Top_Panel(Clone)"));
		// a new title, started as at the game's start (Undo): its touch-to-start shows
		GameObject again = GameObject.Find("001_Title_Panel(Clone)");
		Assert.NotSame(title, again);
		Assert.True(again.transform.Find("00_touch_start").gameObject.activeSelf);
		// the main menu and its help popup went with the log out
		Assert.Null(Find<menu_main>());
		Assert.Null(Find<menu_Howto>());

		// Logging in again from the new title rebuilds the main menu, which reads +5 paddles.
		again.SendMessage("Start_Login");
		Engine.RunFrames(4);
		Assert.Equal("+5", Find<menu_main>().paddle_count.text);
	}

	[Fact]
	public void The_servers_notices_load_in_turn_and_the_last_close_clears_the_list_and_saves_not_today()
	{
		Scene.LoggedIn();
		// The login fetched two notices; the panel shows them in list order, by texture name
		// without the extension.
		Assert.Equal(2, EventData.Instance.m_ArrNotiFile.Count);
		ToMainMenu();
		notice panel = Find<notice>();
		Assert.True(panel.main.activeSelf);
		Assert.Equal("notice_1", panel.notice_image.mainTexture.name);

		// Closing the first notice loads the second.
		panel.SendMessage("btn_close");
		Engine.RunFrames(1);
		Assert.Equal("notice_2", panel.notice_image.mainTexture.name);

		// OnActivate(true) ticks not today. The last close then destroys the panel, empties the
		// list and saves the flag, which Get_Notice reads as 1 after a restart.
		panel.SendMessage("OnActivate", true);
		panel.SendMessage("btn_close");
		Engine.RunFrames(1);
		Assert.Null(Find<notice>());
		Assert.Empty(EventData.Instance.m_ArrNotiFile);
		Scene.Restart();
		SaveLoad.instance.Load_Data();
		Assert.Equal(1, SaveLoad.instance.Get_Notice());
	}

	[Fact]
	public void An_empty_notice_is_skipped_and_one_that_fails_to_load_ends_the_notices()
	{
		Scene.LoggedIn();
		// An empty file is written and put first as a file URI. The third entry, the second notice
		// before the insert, becomes an unreachable URL. The list now runs: empty, first notice,
		// lost.
		string empty = System.IO.Path.Combine(Application.persistentDataPath, "empty.png");
		System.IO.File.WriteAllBytes(empty, new byte[0]);
		Aunp.Data.FileInfo first = (Aunp.Data.FileInfo)EventData.Instance.m_ArrNotiFile[0];
		EventData.Instance.m_ArrNotiFile.Insert(0, new Aunp.Data.FileInfo("empty.png", new System.Uri(empty).AbsoluteUri, "", "", 0, 1, 0));
		EventData.Instance.m_ArrNotiFile[2] = new Aunp.Data.FileInfo("lost.png", "http://notice.example/lost.png", "", "", 0, 1, 0);
		ToMainMenu();
		Engine.RunFrames(1);
		notice panel = Find<notice>();
		// The empty entry is skipped and the first real notice shows. The texture name lacks .png,
		// so it is added for the comparison.
		Assert.Equal(first.getName(), panel.notice_image.mainTexture.name + ".png");

		// Closing it tries the lost file; the failed load removes the panel and empties the list.
		panel.SendMessage("btn_close");
		Engine.RunFrames(1);
		Assert.Null(Find<notice>());
		Assert.Empty(EventData.Instance.m_ArrNotiFile);
	}

	[Fact]
	public void Back_closes_the_open_panel_first_then_asks_for_the_exit_panel_whose_Yes_quits()
	{
		Scene.LoggedIn();
		ToMainMenu();
		// Only registers the exit panel's prefab; the notice is still open over the main menu.
		ExitPanel();
		Assert.NotNull(Find<notice>());

		// The first Back closes the notice only, without asking to exit.
		Scene.Back();
		Assert.Null(Find<notice>());
		Assert.Null(GameObject.Find("211_ExitPanel"));

		// The second Back opens the exit panel and shows the ad banner.
		Scene.Back();
		GameObject exit = GameObject.Find("211_ExitPanel");
		Assert.NotNull(exit);
		Assert.True(Singleton<AdmobManager>.Instance.banner.visible);

		// Yes requests the quit and hides the banner.
		exit.SendMessage("On_Yes");
		Assert.True(Engine.QuitRequested);
		Assert.False(Singleton<AdmobManager>.Instance.banner.visible);
	}

	[Fact]
	public void Back_in_a_round_does_nothing_and_the_exit_panels_Back_closes_it_without_quitting()
	{
		Scene.LoggedIn();
		ExitPanel();
		// In the GAME state, Back does not open the exit panel.
		BaseGame.game_state = Definition_DataType.GAME_STATE.GAME;
		Scene.Back();
		Assert.Null(GameObject.Find("211_ExitPanel"));

		BaseGame.game_state = Definition_DataType.GAME_STATE.NULL;
		Scene.Back();
		Assert.NotNull(GameObject.Find("211_ExitPanel"));
		// Back on the open exit panel closes it without quitting and leaves no object registered
		// for cancel.
		Scene.Back();
		Assert.Null(GameObject.Find("211_ExitPanel"));
		Assert.False(Engine.QuitRequested);
		Assert.Equal(0, androidMng.Instance.Get_ProcCancelObjCount());
	}

	[Fact]
	public void Music_and_effects_play_on_their_sources_and_not_when_their_option_is_off()
	{
		// Boots without logging in, so only the sound and save objects are needed.
		Program.Boot();
		cm_sound sound = BaseGame.sound;
		sound.Play_OneShot(CM_SOUND.SOUND_SELECT);
		Assert.Equal("sound_select", sound.audio_oneshot.lastOneShot.name);
		// the effects take the sources in turn
		for (int i = 0; i <= sound.audio_effect.Length; i++) sound.Play_MultySound(CM_SOUND.sound_s1 + i);
		Assert.Equal(new[] { "sound_s5", "sound_s2", "sound_s3", "sound_s4" }, sound.audio_effect.Select(s => s.clip.name));
		Assert.All(sound.audio_effect, s => Assert.True(s.isPlaying));
		sound.Play_Music(CM_SOUND.MUSIC_GAME, true);
		Assert.Equal("music_game", sound.audio_music.clip.name);
		Assert.True(sound.audio_music.isPlaying && sound.audio_music.loop);
		Assert.Equal(1f, sound.audio_music.volume);
		sound.Stop_Sound();
		sound.Stop_Music();
		Assert.False(sound.audio_music.isPlaying || sound.audio_effect.Any(s => s.isPlaying));

		// With both options 0, the coin plays on neither source. The one-shot still reports
		// sound_select, the last sound it played.
		SaveLoad.instance.option_effect = 0;
		SaveLoad.instance.option_sound = 0;
		sound.Play_OneShot(CM_SOUND.SOUND_COIN);
		sound.Play_MultySound(CM_SOUND.SOUND_COIN);
		Assert.Equal("sound_select", sound.audio_oneshot.lastOneShot.name);
		Assert.DoesNotContain(sound.audio_effect, s => s.isPlaying);
		// music off still plays its track, silently, so that switching it on resumes it
		sound.Play_Music(CM_SOUND.MUSIC_TITLE, true);
		Assert.Equal("music_title", sound.audio_music.clip.name);
		Assert.Equal(0f, sound.audio_music.volume);
	}

	[Fact]
	public void A_loop_plays_on_the_loop_source_until_Stop_Loop()
	{
		Program.Boot();
		cm_sound sound = BaseGame.sound;
		sound.Play_Loop(CM_SOUND.SFX_BEAR2);
		Assert.Equal("sfx_bear2", sound.audio_loop.clip.name);
		Assert.True(sound.audio_loop.isPlaying && sound.audio_loop.loop);
		// an effect played meanwhile doesn't cut it off
		sound.Play_MultySound(CM_SOUND.sound_s1);
		Assert.True(sound.audio_loop.isPlaying);

		sound.Stop_Loop();
		Assert.False(sound.audio_loop.isPlaying);
		Assert.DoesNotContain(sound.audio_effect, s => s.isPlaying && s.loop);
	}

	[Fact]
	public void On_Android_the_platform_starts_with_the_device_language_billing_ads_and_analytics()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		try
		{
			// The culture and platform are set before Boot so the device language reads as jp. The
			// finally puts the culture back for the tests that follow.
			CultureInfo.CurrentCulture = new CultureInfo("ja-JP");
			Application.platform = RuntimePlatform.Android;
			Scene.Boot();
			Engine.RunFrames(5);
			Assert.Equal("jp", Utils.DeviceLanguage.GetCountry());
		}
		finally { CultureInfo.CurrentCulture = culture; }

		// The Android start sets language and country to jp, loads the text list, inits billing,
		// loads an interstitial and sends a GameStart event.
		Assert.Equal("jp", androidMng.Instance.Get_LangSetting());
		Assert.Equal("jp", androidMng.Instance.Get_StrCountryCode());
		Assert.NotEmpty(Textmanager.Instance.Textlist);
		Assert.Contains(Engine.Log, l => l.Contains("Billing init complete"));
		Assert.Contains("LoadInterstitialAd", SA_Singleton<AndroidAdMobController>.instance.Calls);
		Assert.Contains("SendEvent GameStart jp 1 1", SA_Singleton<AndroidGoogleAnalytics>.instance.Calls);
	}

	[Fact]
	public void A_scene_placed_ad_manager_gone_with_its_scene_is_made_anew()
	{
		// A manager placed in the scene becomes the singleton. Loading another level destroys it,
		// and Instance then makes a new one.
		AdmobManager placed = Scene.Add<AdmobManager>("AdmobManager");
		Assert.Same(placed, Singleton<AdmobManager>.Instance);
		Application.LoadLevel("Game");
		Assert.NotNull(Singleton<AdmobManager>.Instance);
		Assert.NotSame(placed, Singleton<AdmobManager>.Instance);
	}

	[Fact]
	public void A_message_of_many_blocks_decrypts_whole()
	{
		// 28 + 90 = 118 characters: at one byte each, that is eight 16-byte AES blocks, the last
		// one padded.
		string text = "BRICKS BREAKER WITH FRIENDS " + new string('a', 90);
		Assert.Equal(text, Utils.EnDecryption.AES_128DeCryptor(Utils.EnDecryption.AES_128EnCryptor(text)));
	}

	[Fact]
	public void An_interstitial_shows_after_a_round_above_level_5_once_three_rounds_were_played()
	{
		GameManager manager = Scene.LoggedIn();
		game_result result = Scene.Add<game_result>("205_Result_Panel");
		// Scene.Set wires the result panel's mGameController field to the manager, as the scene
		// would.
		Scene.Set(result, "mGameController", manager.gameObject);
		List<string> calls = SA_Singleton<AndroidAdMobController>.instance.Calls;
		// Level 5 with three rounds, and level 6 with two, show no ad. Only level 6 with three
		// rounds does.
		SaveLoad.instance.Set_Level(5);
		BaseGame.playCount = 3;
		result.SendMessage("DisAppear");
		Assert.DoesNotContain("ShowInterstitialAd", calls);

		SaveLoad.instance.Set_Level(6);
		BaseGame.playCount = 2;
		result.SendMessage("DisAppear");
		Assert.DoesNotContain("ShowInterstitialAd", calls);

		BaseGame.playCount = 3;
		result.SendMessage("DisAppear");
		Assert.Contains("ShowInterstitialAd", calls);
		// Two frames close the ad: playCount goes back to 0 and the next interstitial is loaded.
		Engine.RunFrames(2);
		// closed: the count starts again and the next ad loads
		Assert.Equal(0, BaseGame.playCount);
		Assert.Equal("LoadInterstitialAd", calls.Last());
	}

	[Fact]
	public void Google_Play_signs_in_shows_achievements_and_leaderboard_and_a_result_unlocks_and_submits()
	{
		Scene.LoggedIn();
		Scene.Prefab("prefabs/207_gpgs_panel", root => root.AddComponent<gpgsPanel>());
		ToMainMenu();
		GameObject main = GameObject.Find("002_Main_Panel(Clone)");
		// The first OpenGPGS only connects; the second opens the Google Play panel.
		main.SendMessage("OpenGPGS");
		Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.State);
		main.SendMessage("OpenGPGS");
		Engine.RunFrames(1);
		GameObject panel = GameObject.Find("207_gpgs_panel(Clone)");
		panel.SendMessage("Achievement");
		panel.SendMessage("Leaderboard");

		// With level 10, 3457 broken blocks and a best score of 1234, the check unlocks the two
		// achievements listed and submits 1234.
		SaveLoad.instance.Set_Level(10);
		SaveLoad.instance.Add_TotalBreakBlockNum(3457);
		SaveLoad.instance.Set_CurMaxScore(1234);
		Scene.Add<game_result>("205_Result_Panel").SendMessage("Check_GPGS");

		Assert.Equal(new[] { "ShowAchievementsUI", "ShowLeaderBoardsUI", "UnlockAchievementById <ACHIEVEMENT_ID_COUNT_10>",
			"UnlockAchievementById <ACHIEVEMENT_ID_SCORE_3000>", "SubmitScoreById <LEADERBOARD_ID> 1234" }, SA_Singleton<GooglePlayManager>.instance.Calls);
	}

	[Fact]
	public void The_rank_list_is_fetched_again_every_900_seconds()
	{
		Scene.LoggedIn();
		string me = RalrevikServer.Get_Account(ACCOUNT).m_AuthSeq;
		// Gives this account 999999 points on the server after the first fetch, so only a later
		// fetch can show them.
		RalrevikServer.Rank_Point(me, 1, 999999);
		Time.timeScale = 60f;

		// At 880 seconds the list has not been fetched again. By 910 it has, past 900 seconds, and
		// this account is first.
		Engine.RunSeconds(880);
		Assert.NotEqual(999999, UserRank.Instance.WorldrankData.Values.First(r => r.getAuthseq() == me).getPoint());
		Engine.RunSeconds(30);
		Assert.Equal(999999, UserRank.Instance.WorldrankData[1].getPoint());
		Assert.Equal(me, UserRank.Instance.WorldrankData[1].getAuthseq());
	}

	// the title's touch: the main menu and the top bar are made, Initialize has run and the
	// first notice is in
	static void ToMainMenu()
	{
		// The prefabs must be registered before Start_Login instantiates them; four frames let the
		// menus and the first notice come in.
		MainMenu();
		GameObject.Find("001_Title_Panel(Clone)").SendMessage("Start_Login");
		Engine.RunFrames(4);
	}

	// the main menu's button: the option panel under the main panel
	static GameObject OpenOptions()
	{
		// Fields are wired as the inspector would. The six language cursors, the version text and
		// the exit button are only named children.
		Scene.Prefab("prefabs/007_Option_Panel", root =>
		{
			menu_option option = root.AddComponent<menu_option>();
			option.option_music = Scene.Add<tk2dSprite>("option_music", root);
			option.option_effect = Scene.Add<tk2dSprite>("option_effect", root);
			option.option_speed = Scene.Add<tk2dSprite>("option_speed", root);
			option.option_push = Scene.Add<tk2dSprite>("option_push", root);
			foreach (string lang in new[] { "kr", "jp", "us", "du", "fr", "ru" }) Scene.Add<tk2dButton>("08_lang_" + lang + "_cursor", root);
			Scene.Add<tk2dTextMesh>("09_option_app_version", root);
			Scene.Add<tk2dButton>("30_option_exit", root);
		});
		// The main panel's option button instantiates the prefab; one frame lets it appear.
		GameObject.Find("002_Main_Panel(Clone)").SendMessage("OptionButtonClick");
		Engine.RunFrames(1);
		return GameObject.Find("007_Option_Panel(Clone)");
	}

	// the top bar, the main panel, the how-to popup and the notice panel
	static void MainMenu()
	{
		Scene.Prefab("prefabs/100_Top_Panel", root => Scene.TopBar(root));
		Scene.Prefab("Prefabs/002_Main_Panel", root =>
		{
			root.tag = "GAME_MAIN";
			menu_main main = root.AddComponent<menu_main>();
			UIAtlas atlas = Scene.Add<UIAtlas>("atlas", root);
			main._treasure_text = Scene.Add<tk2dTextMesh>("treasure_text", root);
			main._treasure_slider = Scene.Add<UISprite>("treasure_slider", root);
			main.treasure_count = Scene.Add<UILabel>("treasure_count", root);
			main.rankReset_time = Scene.Add<UILabel>("rankReset_time", root);
			main.paddle_time = Scene.Add<UILabel>("paddle_time", root);
			main.paddle_count = Scene.Add<UILabel>("paddle_count", root);
			main.paddle = Scene.Add<UISprite>("paddle", root);
			main.hero = Scene.Add<UISprite>("hero", root);
			main.pet = Scene.Add<tk2dSprite>("pet", root);
			main.btn_herotext = Scene.Add<UISprite>("btn_herotext", root);
			main.btn_pettext = Scene.Add<UISprite>("btn_pettext", root);
			main.btn_starttext = Scene.Add<UISprite>("btn_starttext", root);
			main.btn_herotext.atlas = main.btn_pettext.atlas = main.btn_starttext.atlas = atlas;
			main.friendsship_Obj = Scene.Obj("friendsship", root);
			main.friendsship_icon = Scene.Add<UISprite>("friendsship_icon", main.friendsship_Obj);
			main.newImg = Scene.Obj("newImg", root);
		});
		Scene.Prefab("prefabs/001_TutorialHowto", root =>
		{
			menu_Howto howto = root.AddComponent<menu_Howto>();
			howto.controlText = Scene.Add<tk2dSprite>("controlText", root);
			howto.helpImg = Scene.Add<tk2dSprite>("helpImg", root);
			howto.nextbuttonText = Scene.Add<tk2dSprite>("nextbuttonText", root);
			// Starts off screen at x 5000 until it is shown.
			root.transform.localPosition = new Vector3(5000, 0, 0);
		});
		Scene.Prefab("prefabs/220_Notice_panel", root =>
		{
			notice panel = root.AddComponent<notice>();
			panel.main = Scene.Obj("main", root);
			panel.notice_image = Scene.Add<UITexture>("notice_image", panel.main);
		});
	}

	static void ExitPanel()
	{
		// The tests find this panel as 211_ExitPanel.
		Scene.Prefab("prefabs/211_ExitPanel", root => root.AddComponent<popup_exit>());
	}

	static T Find<T>() where T : Object
	{
		// Returns null when no object of the type exists, which the Assert.Null checks rely on.
		return Object.FindObjectOfType(typeof(T)) as T;
	}

	[Fact]
	public void The_weekly_panels_share_captures_the_screen_and_reaches_the_share_sheet()
	{
		Scene.LoggedIn();
		string capture = System.IO.Path.Combine(Application.temporaryCachePath, "screen_720x1280.jpg");
		// The capture is deleted first, so its existence afterwards proves that this share wrote
		// it.
		System.IO.File.Delete(capture);
		Scene.Add<popup_weekly>("210_WeeklyPanel").SendMessage("Set_Shared");
		Assert.True(System.IO.File.Exists(capture));
		// The share intent joins the title, the share link and the capture path with " | ".
		Assert.Contains("StartShareIntent BRICKS BREAKER WITH FRIENDS | " + SaveLoad.instance.shareLink + " | " + capture, AndroidSocialGate.Calls);
	}
}
