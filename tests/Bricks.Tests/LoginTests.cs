using JalreTia;
using UnityEngine;
using Xunit;

public class LoginTests
{
	const string ACCOUNT = "tester@mail.example";

	public LoginTests() { Scene.Reset(); }

	[Fact]
	public void A_new_player_logs_in_and_reaches_the_title()
	{
		GameManager manager = Scene.Boot();
		Scene.LogIn(manager);

		RalrevikServer.Account account = RalrevikServer.Get_Account(ACCOUNT);
		Assert.NotNull(account);
		// The packet keeps the AUTHSEQ that the server gave this account.
		Assert.Equal(account.m_AuthSeq, RalrevikPacket.Instance.AUTHSEQ);
		Assert.Equal("tester", account.m_Nickname);
		Assert.Equal(account.Get_Item(1, 1), SaveLoad.instance.Load_Gold());
		Assert.Equal(account.Get_Item(1, 2), SaveLoad.instance.Load_Ruby());
		Assert.Equal(account.Get_Item(1, 3), SaveLoad.instance.Get_Paddle());
		// A new player owns and selects both hero 0 and pet 0.
		Assert.Equal(0, SaveLoad.instance.selectchr);
		Assert.Equal(1, SaveLoad.instance.chr_buy[0]);
		Assert.Equal(0, SaveLoad.instance.selectpet);
		Assert.Equal(1, SaveLoad.instance.pet_buy[0]);
	}

	[Fact]
	public void A_returning_player_logs_in_without_the_first_login_steps()
	{
		Scene.LogIn(Scene.Boot());
		RalrevikServer.Account account = RalrevikServer.Get_Account(ACCOUNT);
		// Gold and the nickname are changed on the server only, and then the game restarts. The
		// second login must read the gold back and leave the nickname alone.
		account.m_Items[(1, 1)] = 1234;
		account.m_Nickname = "renamed";

		Scene.Restart();
		Scene.LogIn(Scene.Boot());

		Assert.False(RalrevikPacket.Instance.m_bFirstLogin);
		Assert.Equal(1234, SaveLoad.instance.Load_Gold());
		Assert.Equal("renamed", account.m_Nickname);
	}

	[Fact]
	public void A_server_error_is_retried_up_to_six_times_then_shown()
	{
		RalrevikServer.Refuse = 5;
		Scene.LogIn(Scene.Boot());
		// Five refusals are retried, and the login ends with no popup.
		Assert.Null(Scene.PopupText());

		Scene.Reset();
		RalrevikServer.Refuse = 6;
		GameManager manager = Scene.Boot();
		// Boot alone, with no LogIn, goes far enough for the sixth refusal to show; the mode stays
		// at login.
		Scene.Until(() => Scene.PopupText() != null);
		Assert.Equal(Textmanager.Instance.getRalrevikErrorText((int)Ralrevik_Error.E_NO_ACCOUNT), Scene.PopupText());
		Assert.Equal(ChangeModeOption.MAIN_MODE.MODE_LOGIN, manager.GetCurMainMode());
		// its OK closes the game
		GameObject.Find("popup_confirm(Clone)").SendMessage("ClickNo");
		Assert.True(Engine.QuitRequested);
	}

	// the first login's nickname, or the egg list after it, refused six times: the error shows
	// in place of the loading icon and its OK closes the game
	[Fact]
	public void A_refused_nickname_or_egg_list_on_the_first_login_shows_the_error()
	{
		GameManager manager = Scene.Boot();
		// the rank is registered just before the nickname is sent
		Scene.Until(() => RalrevikServer.Get_Account(ACCOUNT) != null && RalrevikServer.Get_RankPoint(RalrevikServer.Get_Account(ACCOUNT).m_AuthSeq, 1, true) >= 0);
		RalrevikServer.Refuse = 6;
		Refused(manager);
		Assert.Equal("", RalrevikServer.Get_Account(ACCOUNT).m_Nickname);

		Scene.Reset();
		manager = Scene.Boot();
		// the nickname's answer came and my info is asked; then the reset time, the notices, the eggs
		Scene.Until(() => RalrevikPacket.Instance.m_MyUserInfo != null && RalrevikPacket.Instance.m_MyUserInfo.getNickname() == "tester");
		RalrevikServer.Refuse = 6;
		Refused(manager);
	}

	static void Refused(GameManager manager)
	{
		Scene.Until(() => Scene.PopupText() != null);
		Assert.Equal(Textmanager.Instance.getRalrevikErrorText((int)Ralrevik_Error.E_NO_ACCOUNT), Scene.PopupText());
		// While the error shows, the loading icon is back at x 5000. ClickNo then asks to quit,
		// and the mode never leaves login.
		Assert.Equal(5000, GameObject.FindGameObjectWithTag("LOADING_ICON").transform.localPosition.x);
		GameObject.Find("popup_confirm(Clone)").SendMessage("ClickNo");
		Assert.True(Engine.QuitRequested);
		Assert.Equal(ChangeModeOption.MAIN_MODE.MODE_LOGIN, manager.GetCurMainMode());
	}

	[Fact]
	public void No_account_within_20_seconds_offers_a_retry_then_only_an_exit()
	{
		// The platform is set before Boot. At 19 seconds there is no popup yet, and by 21 the
		// error text for 10014 shows.
		Application.platform = RuntimePlatform.Android;
		Scene.Boot();
		Engine.RunSeconds(19);
		Assert.Null(Scene.PopupText());

		Engine.RunSeconds(2);
		Assert.Equal(Textmanager.Instance.getRalrevikErrorText(10014), Scene.PopupText());

		// OK asks for the account again; another 20 s without it leaves only the exit
		GameObject.Find("popup_confirm(Clone)").SendMessage("ClickNo");
		// After OK, another 21 seconds without an account bring the text for 10001.
		Engine.RunSeconds(21);
		Assert.Equal(Textmanager.Instance.getRalrevikErrorText(10001), Scene.PopupText());
	}

	// a sub mode is committed once its panels are made and Initialize has run
	[Fact]
	public void ChangeMode_commits_the_main_mode_at_once_and_the_sub_mode_after_Initialize()
	{
		GameManager manager = Scene.Boot();
		Scene.Title();
		Scene.LogIn(manager);
		// Empty prefabs give the mode machine the panels that it instantiates.
		Scene.Prefab("prefabs/011_Popup_Panel", root => { });
		Scene.Prefab("prefabs/017_Invite_Panel", root => { });

		manager.SendMessage("ChangeMode", new ChangeModeOption(ChangeModeOption.MAIN_MODE.MODE_TITLE, ChangeModeOption.SUB_MODE.SUBMODE_INVITE_PANNEL));
		// After one frame the invite panel exists, but the sub mode is still NULL; the second
		// frame commits it.
		Engine.RunFrame();
		Assert.Equal(ChangeModeOption.SUB_MODE.NULL, manager.GetCurSubMode());
		Assert.NotNull(GameObject.Find("017_Invite_Panel(Clone)"));

		Engine.RunFrame();
		Assert.Equal(ChangeModeOption.MAIN_MODE.MODE_TITLE, manager.GetCurMainMode());
		Assert.Equal(ChangeModeOption.SUB_MODE.SUBMODE_INVITE_PANNEL, manager.GetCurSubMode());
	}

	[Fact]
	public void ReloadMainMenu_asks_for_the_main_menu_again()
	{
		GameManager manager = Scene.Boot();
		Scene.Title();
		Scene.Prefab("prefabs/100_Top_Panel", root => { });
		Scene.LogIn(manager);
		// The log is cleared so only lines after ReloadMainMenu count. The main panel has no
		// prefab here, so its no-asset line shows that it was asked for.
		Engine.Log.Clear();

		manager.ReloadMainMenu();
		Engine.RunFrame();

		Assert.Contains(Engine.Log, l => l.Contains("no asset at Prefabs/002_Main_Panel"));
	}

	[Fact]
	public void The_title_shows_the_art_of_the_hour_and_its_touch_asks_for_the_main_menu()
	{
		GameManager manager = Scene.Boot();
		Scene.Title();
		Scene.Prefab("prefabs/100_Top_Panel", root => { });
		Scene.LogIn(manager);

		// Day runs from 06:00 to 17:59 by the local clock and shows title_day with no
		// 01_night_obj; otherwise title_night shows with that object.
		bool day = System.DateTime.Now.Hour >= 6 && System.DateTime.Now.Hour < 18;
		Assert.Equal(day ? "title_day" : "title_night", GameObject.Find("00_title_back").GetComponent<tk2dSprite>().spriteName);
		Assert.Equal(!day, GameObject.Find("01_night_obj") != null);
		Assert.True(BaseGame.sound.audio_music.isPlaying);

		Engine.Log.Clear();
		GameObject.Find("001_Title_Panel(Clone)").SendMessage("Start_Login");
		Engine.RunFrame();
		Assert.Contains(Engine.Log, l => l.Contains("no asset at Prefabs/002_Main_Panel"));
	}
}
