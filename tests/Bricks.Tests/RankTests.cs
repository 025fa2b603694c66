using System;
using System.Linq;
using JalreTia;
using UnityEngine;
using Xunit;

public class RankTests
{
	const string ACCOUNT = "tester@mail.example";

	public RankTests() { Scene.Reset(); }

	// the server's eight rivals and the player, who sets 50,000 with hero 2, pet 4, level 7
	[Fact]
	public void The_world_list_shows_the_servers_ranks_in_order_and_my_rank_shows_mine()
	{
		Scene.LoggedIn();
		SaveLoad.instance.SetCheckDay(false);
		UserRank.Instance.StartSetRank(null, null, 50000, "Hero_002", "Pet_004", 7);
		UserRank.Instance.GetAllRank(null, null);
		Engine.RunFrames(3);
		Engine.Log.Clear();

		RankPanel();
		Scene.Until(() => GameObject.Find("rankList0008") != null);
		Rank_script[] rows = Enumerable.Range(0, 9).Select(i => GameObject.Find(string.Format("rankList{0:0000}", i)).GetComponent<Rank_script>()).ToArray();
		Assert.Equal(new[] { "Moonbeam", "Kitebird", "Ironpaw", "Marlow", "tester", "Pebble", "Tamsin", "Quill", "Brisk" }, rows.Select(r => r.username.text));
		Assert.Equal(new[] { "184,500", "152,300", "98,700", "64,200", "50,000", "35,800", "18,400", "7,600", "2,100" }, rows.Select(r => r.userscore.text));
		// level, hero, pet and country come from each player's "country,level,hero,pet"
		Assert.Equal(new[] { "24", "hero_6", "pet_13" }, new[] { rows[0].userlevel.text, rows[0].userchar.spriteName, rows[0].userpet.spriteName });
		Assert.Equal(new[] { "3", "hero_1", "pet_1" }, new[] { rows[8].userlevel.text, rows[8].userchar.spriteName, rows[8].userpet.spriteName });
		Assert.Equal(new[] { "us", "kr", "jp", "fr", "jp", "de", "ru", "us", "kr" }, Engine.Log
			.Where(l => l.Contains("no asset at flag/") && !l.Contains("default")).Select(l => l.Substring(l.Length - 5, 2)));
		Assert.Equal("ranking_text_1", rows[0].userrank.spriteName);
		Assert.Equal("5", rows[4].userRanking.text);
		Assert.Equal(new Color(1f, 1f, 0f, 1f), rows[4].back.color);

		MyRank mine = Scene.MyRankBox();
		Engine.RunFrames(3);
		Assert.Equal(new[] { "tester", "50,000", "5", "7", "hero_2", "pet_4" },
			new[] { mine.username.text, mine.userscore.text, mine.userRanking.text, mine.userlevel.text, mine.userchar.spriteName, mine.userpet.spriteName });
		Assert.Empty(Scene.Exceptions());
	}

	// the play score climbs past the rivals (Brisk 2,100, Quill 7,600, ..., Kitebird 152,300)
	[Fact]
	public void The_next_target_is_the_nearest_score_above_the_play_score()
	{
		Scene.LoggedIn();
		nextTarget_script next = Scene.Add<nextTarget_script>("nextTarget");
		next.targetText = Label("targetText", next.gameObject);
		next.username = Label("username", next.gameObject);
		next.userscore = Label("userscore", next.gameObject);
		next.textureImg = Scene.Add<UITexture>("textureImg", next.gameObject);

		Engine.RunFrames(2);
		Assert.Equal("8. Brisk", next.username.text);
		Assert.Equal("2,100", next.userscore.text);

		BaseGame.SetPlayScore(5000);
		Engine.RunFrames(2);
		Assert.Equal("7. Quill", next.username.text);

		BaseGame.SetPlayScore(100000);
		Engine.RunFrames(2);
		Assert.Equal("2. Kitebird", next.username.text);
		Assert.Equal("152,300", next.userscore.text);
	}

	// login asks for the time to the weekly reset; the main menu shows it every frame
	[Fact]
	public void The_reset_timer_counts_down_in_days_then_in_time()
	{
		RalrevikServer.ClockOffset = WeekEnd() - TimeSpan.FromHours(51) - DateTime.Now;
		// a caller may show the time in the fetch's own callback
		string shown = null;
		UserRank.Instance.RankRemainTime(code => shown = UserRank.Instance.RemainTimeUpdate(), null);
		Engine.RunFrame();
		Assert.Equal("2 Day", shown);
		Scene.LoggedIn();
		Assert.Equal("2 Day", UserRank.Instance.RemainTimeUpdate());

		Scene.Reset();
		RalrevikServer.ClockOffset = WeekEnd() - TimeSpan.FromSeconds(60) - DateTime.Now;
		Scene.LoggedIn();
		double left = TimeSpan.Parse(UserRank.Instance.RemainTimeUpdate()).TotalSeconds;
		Assert.InRange(left, 50, 60);
		Engine.RunSeconds(30);
		Assert.InRange(TimeSpan.Parse(UserRank.Instance.RemainTimeUpdate()).TotalSeconds, left - 31, left - 29);
	}

	// the player set 130,000 last week, third behind Moonbeam and Kitebird
	[Fact]
	public void The_weekly_popup_shows_last_weeks_top_3_and_pays_my_rank_then_opens_the_daily_gift()
	{
		RalrevikServer.Account me = NewWeek(130000, 1);
		long rubies = me.Get_Item(1, 2);

		RankPanel();
		Scene.Until(() => me.Get_Item(1, 2) != rubies);
		Engine.RunFrames(3);
		RewardRank[] top = Enumerable.Range(1, 3).Select(i => GameObject.Find("rank" + i).GetComponent<RewardRank>()).ToArray();
		Assert.Equal(new[] { "Moonbeam", "Kitebird", "tester" }, top.Select(r => r._Name.text));
		Assert.Equal(new[] { "184,500", "152,300", "130,000" }, top.Select(r => r._Score.text));
		Assert.Equal(new[] { "24", "hero_6", "pet_13" }, new[] { top[0]._Level.text, top[0]._Hero.spriteName, top[0]._Pet.spriteName });

		RewardMyRank mine = GameObject.Find("myrank").GetComponent<RewardMyRank>();
		Assert.Equal("ranking_text_3", mine._ImageRank.spriteName);
		Assert.Equal("30", mine._Reward_num.text);
		Assert.Equal(rubies + 30, me.Get_Item(1, 2));
		Assert.Equal(rubies + 30, SaveLoad.instance.Load_Ruby());

		GameObject.Find("210_WeeklyPanel").SendMessage("On_Ok");
		Engine.RunFrames(2);
		Assert.Equal((rubies + 30).ToString(), GameObject.Find("ruby").GetComponent<UILabel>().text);
		Assert.Null(GameObject.Find("210_WeeklyPanel"));
		Assert.NotNull(GameObject.Find("208_DailyPanel"));
	}

	// 50,000 is rank 5 last week, or rank 55 behind 50 more players, or nothing when set two
	// weeks ago; the main menu opened again the same week shows no weekly popup and pays no more
	[Theory]
	[InlineData(1, 0, 10000)]
	[InlineData(1, 50, 0)]
	[InlineData(2, 0, 0)]
	public void Last_weeks_rank_pays_coins_for_4_to_50_nothing_below_or_unranked_and_only_once(int weeksLater, int playersAbove, long coins)
	{
		for (int i = 0; i < playersAbove; i++)
		{
			string seq;
			RalrevikServer.Login("player" + i + "@mail.example", out seq);
			RalrevikServer.Rank_Point(seq, 1, 60000 + i);
		}
		RalrevikServer.Account me = NewWeek(50000, weeksLater);
		long had = me.Get_Item(1, 1), rubies = me.Get_Item(1, 2);

		RankPanel();
		Engine.RunFrames(30);
		Assert.Equal(had + coins, me.Get_Item(1, 1));
		Assert.Equal(rubies, me.Get_Item(1, 2));

		GameObject.Find("210_WeeklyPanel").SendMessage("On_Ok");
		Engine.RunFrames(2);
		GameObject.Find("208_DailyPanel").SendMessage("Close");
		RankPanel();
		Engine.RunFrames(30);
		Assert.Null(GameObject.Find("210_WeeklyPanel"));
		Assert.Equal(had + coins, me.Get_Item(1, 1));
	}

	// a new player's gift is due today
	[Fact]
	public void The_daily_gift_pays_event_7_once_a_day()
	{
		Scene.LoggedIn();
		menu_top top = TopAndMain();
		DailyPopup();
		RalrevikServer.Account me = RalrevikServer.Get_Account(ACCOUNT);
		long coins = me.Get_Item(1, 1);

		RankPanel();
		Engine.RunFrames(2);
		GameObject.Find("208_DailyPanel").SendMessage("On_Ok");
		Scene.Until(() => me.Get_Item(1, 1) != coins);
		Engine.RunFrames(3);
		Assert.Equal(coins + 1000, me.Get_Item(1, 1));
		Assert.Equal(coins + 1000, SaveLoad.instance.Load_Gold());
		Assert.Equal(string.Format("{0:#,0}", coins + 1000), top.gold_Label.text);

		// the main menu again the same day: no gift
		RankPanel();
		Engine.RunFrames(2);
		Assert.Null(GameObject.Find("208_DailyPanel"));

		// the next day
		RalrevikServer.ClockOffset = TimeSpan.FromDays(1);
		Scene.Set(SaveLoad.instance, "m_checkDate", DateTime.Now.AddDays(-1).ToString("yyyyMMdd"));
		RankPanel();
		Engine.RunFrames(2);
		GameObject.Find("208_DailyPanel").SendMessage("On_Ok");
		Scene.Until(() => me.Get_Item(1, 1) != coins + 1000);
		Assert.Equal(coins + 2000, me.Get_Item(1, 1));
	}

	// the device thinks the gift is due but the server paid it today already
	[Fact]
	public void A_daily_gift_the_server_refuses_shows_its_error_and_pays_nothing()
	{
		Scene.LoggedIn();
		TopAndMain();
		DailyPopup();
		RalrevikServer.Account me = RalrevikServer.Get_Account(ACCOUNT);
		RalrevikServer.Event_Result(me.m_AuthSeq, 7);
		long coins = me.Get_Item(1, 1);

		RankPanel();
		Engine.RunFrames(2);
		GameObject.Find("208_DailyPanel").SendMessage("On_Ok");
		Scene.Until(() => Scene.PopupText() != null);
		Assert.Equal("Error : " + (int)Ralrevik_Error.E_EVENT_NOT_AVAILABLE, Scene.PopupText());
		Assert.Equal(coins, me.Get_Item(1, 1));
		Assert.True(SaveLoad.instance.CheckDay());
	}

	// EventData's invite reward: the tenth invite sets its flag and pays event 140 (10 rubies),
	// though the server refuses the flag's first edit
	[Fact]
	public void The_tenth_invite_pays_its_reward_when_its_flag_is_set_on_a_retry()
	{
		Scene.LoggedIn();
		RalrevikServer.Account me = RalrevikServer.Get_Account(ACCOUNT);
		System.Collections.Generic.Dictionary<string, string> data = me.m_Objects["UserSaveData"].m_Data;
		data["invite_num"] = "9";
		RalrevikPacket.Instance.sendUserObjectInfo(null, RalrevikPacket.Instance.AUTHSEQ);
		Engine.RunFrame();
		long rubies = me.Get_Item(1, 2);

		int result = -100;
		EventData.Instance.GetInvitePerEventIndemnity(code => result = code, null);
		// the count's edit is answered and the objects are asked; the flag's edit follows
		Engine.RunFrame();
		RalrevikServer.Refuse = 1;
		Scene.Until(() => result != -100);
		Assert.Equal(0, result);
		Assert.Equal(new[] { "10", "1" }, new[] { data["invite_num"], data["invite_10"] });
		Assert.Equal(rubies + 10, me.Get_Item(1, 2));
	}

	// a top-3 row whose player info the server refuses keeps its name and score
	[Fact]
	public void A_weekly_row_whose_player_info_is_refused_keeps_its_name_and_score()
	{
		UserPreWeekRank.Instance.GetPreWeekRank(null, null);
		Engine.RunFrame();
		RewardRank row = RewardRow("rank1", Scene.Obj("weekly")).GetComponent<RewardRank>();
		RalrevikServer.Refuse = 1;
		row.SendMessage("SetRank", 1);
		Engine.RunFrames(3);
		Assert.Equal(new[] { "Moonbeam", "176,200" }, new[] { row._Name.text, row._Score.text });
		Assert.Empty(Scene.Exceptions());
	}

	// my rank did not load (its requests were refused): the name typed is sent all the same,
	// with the public info built from the saved data
	[Fact]
	public void A_nickname_is_sent_when_my_rank_did_not_load()
	{
		Scene.LoggedIn();
		NicknamePanels();
		RalrevikServer.Account me = RalrevikServer.Get_Account(ACCOUNT);
		string info = me.m_Imgurl;
		RalrevikServer.Refuse = 6;
		MyRank mine = Scene.MyRankBox();
		Engine.RunFrames(8);
		Assert.Null(RalrevikPacket.Instance.m_MyRank);

		mine.gameObject.SendMessage("OnBoxClick");
		GameObject.Find("020_RankInfo_Panel(Clone)").SendMessage("EditNameClick");
		Engine.RunFrames(2);
		Type("ace7");
		Keyboard().SendMessage("Input_done");
		Engine.RunFrames(4);
		Assert.Equal(new[] { "ace7", info }, new[] { me.m_Nickname, me.m_Imgurl });
		Assert.Empty(Scene.Exceptions());
	}

	// my rank's detail, its name button, the keyboard
	[Fact]
	public void A_nickname_typed_on_the_keyboard_becomes_the_servers_nickname()
	{
		MyRank mine = OpenNameInput();
		Type("#a#ce7");
		Keyboard().SendMessage("Input_done");
		Engine.RunFrames(4);

		Assert.Equal("Ace7", RalrevikServer.Get_Account(ACCOUNT).m_Nickname);
		Assert.Equal("Ace7", GameObject.Find("020_RankInfo_Panel(Clone)").GetComponent<RankDetailInfo>()._userNickName.text);
		Assert.Equal("Ace7", mine.username.text);
		Assert.Null(Keyboard());
		Assert.Null(GameObject.Find("00_inputId_Panel(Clone)"));
	}

	// done does nothing under 3 characters; keys past 12 are dropped
	[Fact]
	public void The_keyboard_refuses_fewer_than_3_characters_and_keeps_12_at_most()
	{
		OpenNameInput();
		Type("ab");
		Keyboard().SendMessage("Input_done");
		Engine.RunFrames(4);
		Assert.Equal("tester", RalrevikServer.Get_Account(ACCOUNT).m_Nickname);
		Assert.NotNull(Keyboard());

		Type("cdefghijklmn");
		Assert.Equal("abcdefghijkl", GameObject.Find("InputLabel").GetComponent<UILabel>().text);
		Keyboard().SendMessage("Input_done");
		Engine.RunFrames(4);
		Assert.Equal("abcdefghijkl", RalrevikServer.Get_Account(ACCOUNT).m_Nickname);
	}

	// logged in, my rank on the main panel, its detail open and its name button pressed
	static MyRank OpenNameInput()
	{
		Scene.LoggedIn();
		NicknamePanels();
		MyRank mine = Scene.MyRankBox();
		Engine.RunFrames(2);
		mine.gameObject.SendMessage("OnBoxClick");
		GameObject.Find("020_RankInfo_Panel(Clone)").SendMessage("EditNameClick");
		Engine.RunFrames(2);
		return mine;
	}

	// the player's points this week, then the clock moved on weeksLater weeks; the device last
	// saw the week before; the weekly and daily popups and the top bar and main panel they update
	static RalrevikServer.Account NewWeek(long points, int weeksLater)
	{
		Scene.LoggedIn();
		TopAndMain();
		WeeklyPopup();
		DailyPopup();
		RalrevikServer.Account me = RalrevikServer.Get_Account(ACCOUNT);
		RalrevikServer.Rank_Point(me.m_AuthSeq, 1, points);
		RalrevikServer.ClockOffset = TimeSpan.FromDays(7 * weeksLater);
		SaveLoad.instance.Set_PreWeek(Utils.Util.CalcWeek(SaveLoad.instance.LoginTime) - 1);
		return me;
	}

	// the next Monday 00:00, when the server's week ends
	static DateTime WeekEnd()
	{
		DateTime now = DateTime.Now;
		return now.Date.AddDays(7 - ((int)now.DayOfWeek + 6) % 7);
	}

	// the top bar (coins, rubies, level, exp) and the main panel
	static menu_top TopAndMain()
	{
		menu_top top = Scene.TopBar(Scene.Obj("top"));
		Scene.Obj("main", null, "GAME_MAIN");
		return top;
	}

	static GameObject Keyboard() { return GameObject.Find("209_engKeyboard(Clone)"); }

	// presses the keyboard's keys; '#' is the shift key
	static void Type(string keys)
	{
		foreach (char c in keys) Keyboard().SendMessage(c == '#' ? "Input_shift" : "Input_" + c);
	}

	static UILabel Label(string name, GameObject parent)
	{
		UILabel label = Scene.Add<UILabel>(name, parent);
		label.gameObject.AddComponent<MeshRenderer>();
		return label;
	}

	// the rank list of the main panel: the row prefab, the grid and its draggable panel
	static Rank_panel RankPanel()
	{
		GameObject row = Scene.Prefab("test/rank_row", root =>
		{
			root.AddComponent<BoxCollider>().size = new Vector3(600, 80, 0);
			Rank_script r = root.AddComponent<Rank_script>();
			r.back = Scene.Add<UISprite>("back", root);
			r.userrank = Scene.Add<UISprite>("userrank", root);
			r.userRanking = Scene.Add<UILabel>("userRanking", root);
			r.userchar = Scene.Add<UISprite>("userchar", root);
			r.userpet = Scene.Add<UISprite>("userpet", root);
			r.userlevel = Scene.Add<UILabel>("userlevel", root);
			r.username = Scene.Add<UILabel>("username", root);
			r.userscore = Scene.Add<UILabel>("userscore", root);
			r.textureImg = Scene.Add<UITexture>("textureImg", root);
			r.ObjectRank = Scene.Obj("ObjectRank", root);
			r.ObjectLevel = Scene.Obj("ObjectLevel", root);
			r.ObjectHero = Scene.Obj("ObjectHero", root);
			r.ObjectPet = Scene.Obj("ObjectPet", root);
			r.ObjectScore = Scene.Obj("ObjectScore", root);
			r.ObjectNoData = Scene.Obj("ObjectNoData", root);
			r.ObjectLoading = Scene.Obj("ObjectLoading", root);
		});
		Rank_panel panel = Scene.Add<Rank_panel>("Rank_panel");
		panel.rank_prefabs = row;
		panel.loading = Scene.Obj("loading", panel.gameObject);
		panel.mPanel = Scene.Add<UIDraggablePanel>("mPanel", panel.gameObject);
		panel.mGrid = Scene.Add<UIGrid>("mGrid", panel.mPanel.gameObject);
		return panel;
	}

	// the weekly popup: last week's top 3 rows and my last week's rank
	static void WeeklyPopup()
	{
		Scene.Prefab("prefabs/210_WeeklyPanel", root =>
		{
			popup_weekly weekly = root.AddComponent<popup_weekly>();
			weekly.rank1 = RewardRow("rank1", root);
			weekly.rank2 = RewardRow("rank2", root);
			weekly.rank3 = RewardRow("rank3", root);
			RewardMyRank mine = Scene.Add<RewardMyRank>("myrank", root);
			GameObject m = mine.gameObject;
			mine._Hero = Scene.Add<UISprite>("_Hero", m);
			mine._Pet = Scene.Add<UISprite>("_Pet", m);
			mine._Level = Scene.Add<UILabel>("_Level", m);
			mine._ImageRank = Scene.Add<UISprite>("_ImageRank", m);
			mine._Rank = Scene.Add<UILabel>("_Rank", m);
			mine._Reward_icon_ruby = Scene.Add<UISprite>("_Reward_icon_ruby", m);
			mine._Reward_icon_coin = Scene.Add<UISprite>("_Reward_icon_coin", m);
			mine._Reward_num = Scene.Add<UILabel>("_Reward_num", m);
		});
	}

	static GameObject RewardRow(string name, GameObject parent)
	{
		RewardRank row = Scene.Add<RewardRank>(name, parent);
		GameObject r = row.gameObject;
		row._Hero = Scene.Add<UISprite>("_Hero", r);
		row._Pet = Scene.Add<UISprite>("_Pet", r);
		row._Level = Scene.Add<UILabel>("_Level", r);
		row.textureImg = Scene.Add<UITexture>("textureImg", r);
		row._Score = Scene.Add<UILabel>("_Score", r);
		row._Name = Scene.Add<UILabel>("_Name", r);
		return r;
	}

	static void DailyPopup()
	{
		Scene.Prefab("prefabs/208_DailyPanel", root => root.AddComponent<popup_dailygift>());
	}

	// the rank detail popup, the name input panel and the keyboard it opens
	static void NicknamePanels()
	{
		Scene.Prefab("prefabs/020_RankInfo_Panel", root =>
		{
			RankDetailInfo info = root.AddComponent<RankDetailInfo>();
			info._texFlag = Scene.Add<UITexture>("_texFlag", root);
			info._userLevel = Scene.Add<UILabel>("_userLevel", root);
			info._userBestScore = Scene.Add<UILabel>("_userBestScore", root);
			info._userNickName = Scene.Add<UILabel>("_userNickName", root);
			info._userHero = Scene.Add<UISprite>("_userHero", root);
			info._userPet = Scene.Add<UISprite>("_userPet", root);
			info._shareBtn = Scene.Obj("_shareBtn", root);
			info._FBshareBtn = Scene.Obj("_FBshareBtn", root);
			info._NameEditBtn = Scene.Obj("_NameEditBtn", root);
		});
		Scene.Prefab("prefabs/00_inputId_Panel", root =>
		{
			gameIdInput input = root.AddComponent<gameIdInput>();
			Scene.Add<UILabel>("InputLabel", root);
			Scene.Add<UISprite>("TitleText", root).atlas = Scene.Add<UIAtlas>("atlas", root);
			input.sameID = Scene.Add<UISprite>("sameID", root);
			input.sameID.atlas = Scene.Add<UIAtlas>("atlas", root);
		});
		Scene.Prefab("prefabs/209_engKeyboard", root =>
		{
			root.AddComponent<engKeyboard>();
			for (char c = 'a'; c <= 'z'; c++) Scene.Add<tk2dSprite>("key_" + c, root);
			Scene.Add<tk2dSprite>("key_shift", root);
		});
	}
}
