using JalreTia;
using UnityEngine;
using Xunit;

// revive or game over at the end of a round, and the result
public class ResultTests
{
	const string ACCOUNT = "tester@mail.example";

	public ResultTests() { Scene.Reset(); }

	static RalrevikServer.Account Account() { return RalrevikServer.Get_Account(ACCOUNT); }

	static float X(string name) { return GameObject.Find(name).transform.localPosition.x; }

	[Fact]
	public void Yes_on_the_revival_popup_buys_the_revival_for_7_rubies_and_continues_after_the_countdown()
	{
		Scene.Round();
		long rubies = Account().Get_Item(1, 2);
		GameControl control = BaseGame.gamecontrol;

		End();
		Assert.Equal(0f, X("16_1up_popup_panel"));

		GameObject.Find("16_1up_popup_panel").SendMessage("OK");
		Scene.Until(() => Time.timeScale == 0);
		Assert.Equal(rubies - 7, Account().Get_Item(1, 2));
		Assert.Equal(rubies - 7, SaveLoad.instance.Load_Ruby());
		Assert.Equal(Definition_DataType.GAME_STATE.GAME, BaseGame.game_state);
		Assert.InRange(control.elapsedTime, BaseGame.GetPlayTime() / 2f, BaseGame.GetPlayTime() / 2f + 0.1f);
		Assert.Equal(5000f, X("16_1up_popup_panel"));

		// the countdown counts 90 frames with time stopped, then the round goes on
		Engine.RunFrames(88);
		Assert.Equal(0f, Time.timeScale);
		Engine.RunFrames(1);
		Assert.Equal(1f, Time.timeScale);

		// the popup is out: the back key only pauses the round
		Scene.Back();
		Assert.True(BaseGame.isPause);
		Assert.NotEqual("music_gameover", BaseGame.sound.audio_music.clip.name);
		Assert.Empty(Scene.Exceptions());
	}

	[Fact]
	public void A_1UP_item_revives_without_the_popup()
	{
		Scene.Round();
		long rubies = Account().Get_Item(1, 2);
		SaveLoad.instance.shopitem_buy[6] = 1;
		GameControl control = BaseGame.gamecontrol;

		End();
		Assert.Equal(0, SaveLoad.instance.shopitem_buy[6]);
		Scene.Until(() => BaseGame.game_state == Definition_DataType.GAME_STATE.GAME);

		Assert.InRange(control.elapsedTime, BaseGame.GetPlayTime() / 2f, BaseGame.GetPlayTime() / 2f + 0.1f);
		Assert.Equal(5000f, X("16_1up_popup_panel"));
		Assert.Equal(rubies, Account().Get_Item(1, 2));
		Assert.Empty(Scene.Exceptions());
	}

	[Fact]
	public void Yes_without_7_rubies_shows_the_not_enough_popup()
	{
		Scene.Round();

		// too few on the device
		SaveLoad.instance.Save_Ruby(6);
		Account().m_Items[(1, 2)] = 6;
		End();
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
		Scene.Round();
		MainMenuRank();
		BaseGame.SetPlayScore(500);

		End();
		// the back key, as No
		Scene.Back();
		Scene.Until(() => BaseGame.game_state == Definition_DataType.GAME_STATE.GAMERESULT);

		Assert.Equal(0f, X("205_Result_Panel(Clone)"));
		Assert.Equal("505", Scene.Text("03_result_score"));
		Assert.Equal(0f, GameObject.Find("100_Top_Panel(Clone)").transform.localPosition.y);
		Assert.Empty(Scene.Exceptions());
	}

	[Fact]
	public void The_result_shows_and_saves_score_exp_and_gold_sends_them_and_registers_a_new_best()
	{
		Scene.Round();
		MainMenuRank();
		long gold = Account().Get_Item(1, 1);
		BaseGame.SetPlayScore(1000);
		BaseGame.SetPlayGold(120);
		BaseGame.SetPlayBlockBreak(30);

		Result();

		// level 1 adds 1% to the score; exp is the blocks broken plus one
		Assert.Equal("1,010", Scene.Text("03_result_score"));
		Assert.Equal("1,010", Scene.Text("05_result_best_score"));
		Assert.True(GameObject.Find("10_result_best_text").GetComponent<UISprite>().enabled);
		Assert.Equal("31", Scene.Text("05_result_get_level"));
		Assert.Equal("120", Scene.Text("05_result_get_coin"));
		Assert.Equal("1", Scene.Text("level"));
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
		Scene.Round();
		MainMenuRank();
		Account().m_Items[(1, 3)] = 2;
		BaseGame.SetPlayBlockBreak(99);

		Result();

		Assert.Equal(2, SaveLoad.instance.Get_Level());
		Assert.Equal(0, SaveLoad.instance.level_value);
		Assert.Equal(0f, X("206_Levelup_Panel(Clone)"));
		Assert.Equal("2", Scene.Text("01_levelup_value"));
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
		Scene.Round();
		MainMenuRank();
		BaseGame.SetPlayScore(1000);

		Result();

		Assert.Equal("1,010", Scene.Text("03_result_score"));
		Assert.False(GameObject.Find("10_result_best_text").GetComponent<UISprite>().enabled);
		Assert.Equal(5000, RalrevikServer.Get_RankPoint(Account().m_AuthSeq, 1, true));
		Assert.Equal("1", Account().m_Objects["UserSaveData"].m_Data["exp"]);
	}

	[Fact]
	public void A_result_the_server_refuses_is_offered_again()
	{
		Scene.Round();
		MainMenuRank();
		BaseGame.SetPlayBlockBreak(9);

		RalrevikServer.Refuse = 6;
		End();
		GameObject.Find("16_1up_popup_panel").SendMessage("Exit");
		Scene.Until(() => Scene.PopupText() != null);
		Assert.Equal(Textmanager.Instance.getText(Textmanager.TEXTINDEX._SENDGAMERESULT_ERROR), Scene.PopupText());
		Assert.Equal("0", Account().m_Objects["UserSaveData"].m_Data["exp"]);

		GameObject.Find("popup_confirm(Clone)").SendMessage("ClickYes");
		Engine.RunFrames(5);
		Assert.Equal("10", Account().m_Objects["UserSaveData"].m_Data["exp"]);
	}

	// the main menu's own rank box, loaded
	static void MainMenuRank()
	{
		MyRank rank = Scene.MyRankBox();
		Scene.Until(() => !rank.LoadingBar.activeSelf);
	}

	// the clock runs out: the round ends
	static void End()
	{
		BaseGame.gamecontrol.elapsedTime = BaseGame.GetPlayTime();
		Scene.Until(() => BaseGame.game_state == Definition_DataType.GAME_STATE.GAMEEND);
	}

	// the round ends, No on the revival popup, and the result has counted up
	static void Result()
	{
		End();
		GameObject.Find("16_1up_popup_panel").SendMessage("Exit");
		Scene.Until(() => BaseGame.game_state == Definition_DataType.GAME_STATE.GAMERESULT);
		Engine.RunFrames(60);
	}
}
