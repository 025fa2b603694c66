using JalreTia;
using UnityEngine;
using Xunit;

public class LoginTests
{
	const string ACCOUNT = "tester@mail.example";

	public LoginTests() { Scene.Reset(); }

	// the scene's GameManager and cm_sound, and the login panel's prefab with its few objects
	static GameManager Boot()
	{
		Scene.Prefab("prefabs/000_Login_Panel", root =>
		{
			Scene.Obj("loading_icon", root, "LOADING_ICON");
			Scene.Add<tk2dSprite>("00_titleback", root);
			login_script login = root.AddComponent<login_script>();
			login.day_blackBg = Scene.Obj("day_blackBg", root);
			login.lormelinLogo = Scene.Obj("lormelinLogo", root);
		});
		Scene.ConfirmPopup();
		return Program.Boot().GetComponent<GameManager>();
	}

	// logs in and lets the title's Initialize run
	static void LogIn(GameManager manager)
	{
		Scene.Until(() => manager.GetCurMainMode() == ChangeModeOption.MAIN_MODE.MODE_TITLE);
		Engine.RunFrames(2);
	}

	[Fact]
	public void A_new_player_logs_in_and_reaches_the_title()
	{
		GameManager manager = Boot();
		LogIn(manager);

		RalrevikServer.Account account = RalrevikServer.Get_Account(ACCOUNT);
		Assert.NotNull(account);
		Assert.Equal(account.m_AuthSeq, RalrevikPacket.Instance.AUTHSEQ);
		Assert.Equal("tester", account.m_Nickname);
		Assert.Equal(account.Get_Item(1, 1), SaveLoad.instance.Load_Gold());
		Assert.Equal(account.Get_Item(1, 2), SaveLoad.instance.Load_Ruby());
		Assert.Equal(account.Get_Item(1, 3), SaveLoad.instance.Get_Paddle());
		Assert.Equal(0, SaveLoad.instance.selectchr);
		Assert.Equal(1, SaveLoad.instance.chr_buy[0]);
		Assert.Equal(0, SaveLoad.instance.selectpet);
		Assert.Equal(1, SaveLoad.instance.pet_buy[0]);
	}

	[Fact]
	public void A_returning_player_logs_in_without_the_first_login_steps()
	{
		LogIn(Boot());
		RalrevikServer.Account account = RalrevikServer.Get_Account(ACCOUNT);
		account.m_Items[(1, 1)] = 1234;
		account.m_Nickname = "renamed";

		Scene.Restart();
		LogIn(Boot());

		Assert.False(RalrevikPacket.Instance.m_bFirstLogin);
		Assert.Equal(1234, SaveLoad.instance.Load_Gold());
		Assert.Equal("renamed", account.m_Nickname);
	}

	[Fact]
	public void A_server_error_is_retried_up_to_six_times_then_shown()
	{
		RalrevikServer.Refuse = 5;
		LogIn(Boot());
		Assert.Null(Scene.PopupText());

		Scene.Reset();
		RalrevikServer.Refuse = 6;
		GameManager manager = Boot();
		Scene.Until(() => Scene.PopupText() != null);
		Assert.Equal(Textmanager.Instance.getRalrevikErrorText((int)Ralrevik_Error.E_NO_ACCOUNT), Scene.PopupText());
		Assert.Equal(ChangeModeOption.MAIN_MODE.MODE_LOGIN, manager.GetCurMainMode());
	}

	[Fact]
	public void No_account_within_20_seconds_offers_a_retry_then_only_an_exit()
	{
		Application.platform = RuntimePlatform.Android;
		Boot();
		Engine.RunSeconds(19);
		Assert.Null(Scene.PopupText());

		Engine.RunSeconds(2);
		Assert.Equal(Textmanager.Instance.getRalrevikErrorText(10014), Scene.PopupText());

		// OK asks for the account again; another 20 s without it leaves only the exit
		GameObject.Find("popup_confirm(Clone)").SendMessage("ClickNo");
		Engine.RunSeconds(21);
		Assert.Equal(Textmanager.Instance.getRalrevikErrorText(10001), Scene.PopupText());
	}

	// J3: a sub mode is committed once its panels are made and Initialize has run
	[Fact]
	public void ChangeMode_commits_the_main_mode_at_once_and_the_sub_mode_after_Initialize()
	{
		GameManager manager = Boot();
		Title();
		LogIn(manager);
		Scene.Prefab("prefabs/011_Popup_Panel", root => { });
		Scene.Prefab("prefabs/017_Invite_Panel", root => { });

		manager.SendMessage("ChangeMode", new ChangeModeOption(ChangeModeOption.MAIN_MODE.MODE_TITLE, ChangeModeOption.SUB_MODE.SUBMODE_INVITE_PANNEL));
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
		GameManager manager = Boot();
		Title();
		Scene.Prefab("prefabs/100_Top_Panel", root => { });
		LogIn(manager);
		Engine.Log.Clear();

		manager.ReloadMainMenu();
		Engine.RunFrame();

		Assert.Contains(Engine.Log, l => l.Contains("no asset at Prefabs/002_Main_Panel"));
	}

	// the title panel's prefab: clouds, the background button, the night objects and the logo
	static void Title()
	{
		Scene.Prefab("prefabs/001_Title_Panel", root =>
		{
			root.tag = "TITLE_PANEL";
			title_script title = root.AddComponent<title_script>();
			title.day_blackBg = Scene.Obj("day_blackBg", root);
			title.lormelinLogo = Scene.Obj("lormelinLogo", root);
			title.cloud_ = new GameObject[5];
			for (int i = 0; i < 5; i++)
			{
				title.cloud_[i] = Scene.Obj("cloud_" + i, root);
				title.cloud_[i].AddComponent<tk2dSprite>();
				title.cloud_[i].AddComponent<TweenPosition>();
				title.cloud_[i].AddComponent<cloud>();
			}
			Scene.Add<tk2dButton>("00_title_back", root).gameObject.AddComponent<tk2dSprite>();
			Scene.Obj("01_night_obj", root);
			Scene.Add<tk2dSprite>("00_title_name", root);
			Scene.Obj("00_touch_start", root);
		});
	}

	// J4
	[Fact]
	public void The_title_shows_the_art_of_the_hour_and_its_touch_asks_for_the_main_menu()
	{
		GameManager manager = Boot();
		Title();
		Scene.Prefab("prefabs/100_Top_Panel", root => { });
		LogIn(manager);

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
