using System;
using System.IO;
using System.Linq;
using JalreTia;
using UnityEngine;
using Xunit;

// gift mail, treasure lottery, account deletion
public class MailTests
{
	const string ACCOUNT = "tester@mail.example";

	/// <summary>
	/// A fresh scene and server for each test.
	/// </summary>
	public MailTests() { Scene.Reset(); }

	[Fact]
	public void The_mailbox_lists_the_messages_with_their_senders_and_accepting_one_adds_its_goods_and_removes_it()
	{
		Scene.LoggedIn();
		RalrevikServer.Account account = RalrevikServer.Get_Account(ACCOUNT);
		// Single needs exactly one message from a sender whose seq lacks MANAGER. That sender is
		// given a picture from the notice folder beside the test binaries, as a file URI.
		RalrevikServer.Mail rival = account.m_Mailbox.Single(m => !m.m_FromSeq.Contains("MANAGER"));
		RalrevikServer.Get_AccountBySeq(rival.m_FromSeq).m_Imgurl = new Uri(Path.Combine(AppContext.BaseDirectory, "notice", "notice_1.png")).AbsoluteUri;
		menu_main main = Scene.MainPanel();
		MailPanel();

		main.SendMessage("MailButtonClick");
		// Wait for three rows with text, then two frames before the pictures are checked.
		Scene.Until(() => Rows().Length == 3 && Rows().All(r => r.m_labelMessage.text != ""));
		Engine.RunFrames(2);

		Assert.Equal(account.m_Mailbox.Select(m => m.m_Text), Rows().Select(r => r.m_labelMessage.text));
		// Only the third row shows a picture; the rows list the messages in mailbox order.
		Assert.Equal(new[] { false, false, true }, Rows().Select(r => r.m_Pic.mainTexture != null));

		RalrevikServer.Mail ruby = account.m_Mailbox[0];
		long rubies = account.Get_Item(1, 2);
		// Accepting the first message raises the account's rubies by its m_Count and removes it
		// from the mailbox; SaveLoad and the top bar's label follow.
		Rows()[0].SendMessage("ReceiveBtnClick");
		Scene.Until(() => Rows().Length == 2);

		Assert.Equal(rubies + ruby.m_Count, account.Get_Item(1, 2));
		Assert.DoesNotContain(ruby, account.m_Mailbox);
		Assert.Equal(account.Get_Item(1, 2), SaveLoad.instance.Load_Ruby());
		Assert.Equal(SaveLoad.instance.Load_Ruby().ToString(), TopBar().ruby_Label.text);
		Assert.Equal(account.m_Mailbox.Select(m => m.m_Text), Rows().Select(r => r.m_labelMessage.text));
		Assert.Empty(Scene.Exceptions());
	}

	[Fact]
	public void The_empty_mail_notice_shows_for_an_empty_mailbox_and_after_an_accept_refused_six_times()
	{
		Scene.LoggedIn();
		RalrevikServer.Account account = RalrevikServer.Get_Account(ACCOUNT);
		menu_main main = Scene.MainPanel();
		MailPanel();

		// five refusals are retried: the message is received
		main.SendMessage("MailButtonClick");
		Scene.Until(() => Rows().Length == 3);
		// The panel is kept to watch noMail as the rows change.
		GiftMail_panel panel = UnityEngine.Object.FindObjectOfType(typeof(GiftMail_panel)) as GiftMail_panel;
		RalrevikServer.Refuse = 5;
		Rows()[0].SendMessage("ReceiveBtnClick");
		Scene.Until(() => Rows().Length == 2);
		Assert.False(panel.noMail.activeSelf);

		// the sixth is not: the notice shows and the message stays
		RalrevikServer.Refuse = 6;
		Rows()[0].SendMessage("ReceiveBtnClick");
		Scene.Until(() => panel.noMail.activeSelf);
		// After the sixth refusal both messages stay on the server, yet the notice shows.
		Assert.Equal(2, account.m_Mailbox.Count);

		// With the server's mailbox emptied, closing and reopening lists no rows and shows the
		// notice.
		account.m_Mailbox.Clear();
		panel.SendMessage("CloseButtonClick");
		Engine.RunFrames(1);
		main.SendMessage("MailButtonClick");
		Scene.Until(() => (UnityEngine.Object.FindObjectOfType(typeof(GiftMail_panel)) as GiftMail_panel).noMail.activeSelf);
		Assert.Empty(Rows());
	}

	[Fact]
	public void A_lottery_spends_one_chance_and_the_chosen_box_pays_the_servers_prize_into_SaveLoad_and_the_top_bar()
	{
		// points come as a hero bought gives them (shop_chr)
		GameObject panel = OpenTreasure(250);
		RalrevikServer.Account account = RalrevikServer.Get_Account(ACCOUNT);
		// As the asserts here read it, 250 points are two chances, shown as +2. A draw takes 100
		// from the server's item (2, 4), going from 250 to 150, and SaveLoad keeps the 50 left
		// over.
		Assert.Equal("+2", panel.GetComponent<menu_treasure>().treasure_map_count.text);
		long[] before = { account.Get_Item(1, 1), account.Get_Item(1, 2), account.Get_Item(1, 3) };

		panel.SendMessage("Set_Treasure_Lottery");
		// The lottery takes the chance as soon as it opens, before any box is chosen: the count
		// goes from 2 to 1.
		Assert.Equal(1, SaveLoad.instance.treasure_count);
		// a second box in the same lottery opens nothing
		panel.SendMessage("Set_Treasure_Box2");
		panel.SendMessage("Set_Treasure_Box3");
		Scene.Until(() => GameObject.Find("10_treasure_prize").transform.localPosition.x == 0);

		// the prize shown is the server's draw: coins, rubies, paddles, rubies
		int prize = int.Parse(GameObject.Find("04_tresaure_prize_item").GetComponent<tk2dSprite>().spriteName.Split('_')[2]);
		(int slot, long count) goods = new[] { (0, 1000L), (1, 5L), (2, 3L), (1, 30L) }[prize - 1];
		long[] after = { account.Get_Item(1, 1), account.Get_Item(1, 2), account.Get_Item(1, 3) };
		for (int i = 0; i < 3; i++) Assert.Equal(before[i] + (i == goods.slot ? goods.count : 0), after[i]);
		Assert.Equal(150, account.Get_Item(2, 4));
		Assert.Equal((1, 50), (SaveLoad.instance.treasure_count, SaveLoad.instance.treasure_point));
		// SaveLoad and the top bar's labels, with group separators, match the server after the
		// prize.
		Assert.Equal(after, new long[] { SaveLoad.instance.Load_Gold(), SaveLoad.instance.Load_Ruby(), SaveLoad.instance.Get_Paddle() });
		Assert.Equal(string.Format("{0:###,###,###,##0}", after[0]), TopBar().gold_Label.text);
		Assert.Equal(string.Format("{0:###,###,###,##0}", after[1]), TopBar().ruby_Label.text);

		// the prize's button closes it: the map count and the main menu show the chance left
		GameObject.Find("10_treasure_prize").SendMessage("CloseButtonClick");
		Assert.Equal("+1", panel.GetComponent<menu_treasure>().treasure_map_count.text);
		Assert.Equal("+1", GameObject.FindGameObjectWithTag("GAME_MAIN").GetComponent<menu_main>().treasure_count.text);
		Assert.Empty(Scene.Exceptions());
	}

	[Fact]
	public void With_no_treasure_chance_the_lottery_does_not_open()
	{
		// 50 points make no chance: after 60 frames the lottery is still at x 5000, and nothing is
		// spent on either side.
		OpenTreasure(50).SendMessage("Set_Treasure_Lottery");
		Engine.RunFrames(60);

		Assert.Equal(5000, GameObject.Find("03_treasure_lottery").transform.localPosition.x);
		Assert.Equal((0, 50), (SaveLoad.instance.treasure_count, SaveLoad.instance.treasure_point));
		Assert.Equal(50, RalrevikServer.Get_Account(ACCOUNT).Get_Item(2, 4));
	}

	// a refused draw gives the chance back, closes the lottery and stops the box; the chance draws again
	[Fact]
	public void A_refused_draw_gives_the_chance_back_and_the_lottery_opens_again()
	{
		GameObject panel = OpenTreasure(150);
		RalrevikServer.Account account = RalrevikServer.Get_Account(ACCOUNT);
		GameObject lottery = GameObject.Find("03_treasure_lottery");

		// The lottery opens at x 0; after the sixth refusal of the draw it closes back to 5000.
		RalrevikServer.Refuse = 6;
		panel.SendMessage("Set_Treasure_Lottery");
		Assert.Equal(0, lottery.transform.localPosition.x);
		panel.SendMessage("Set_Treasure_Box1");
		Scene.Until(() => lottery.transform.localPosition.x == 5000);
		Engine.RunFrames(30);
		// Thirty frames later the chosen box carries no TweenRotation.
		Assert.Null(GameObject.Find("1_treasure_box_btn").GetComponent<TweenRotation>());
		// The chance taken when the lottery opened is given back: the count is 1, the map shows
		// +1, and the server still holds 150 points.
		Assert.Equal(1, SaveLoad.instance.treasure_count);
		Assert.Equal("+1", panel.GetComponent<menu_treasure>().treasure_map_count.text);
		Assert.Equal(150, account.Get_Item(2, 4));

		// The same chance draws again and succeeds, taking the server from 150 to 50.
		panel.SendMessage("Set_Treasure_Lottery");
		panel.SendMessage("Set_Treasure_Box1");
		Scene.Until(() => GameObject.Find("10_treasure_prize").transform.localPosition.x == 0);
		Assert.Equal(50, account.Get_Item(2, 4));
		Assert.Empty(Scene.Exceptions());
	}

	[Fact]
	public void DropOut_makes_the_server_forget_the_account()
	{
		Scene.LoggedIn();
		string seq = RalrevikPacket.Instance.AUTHSEQ;
		// A loose object stands for the loading icon. DropOut moves it to x 0 while working and
		// back to 5000 when it answers.
		GameObject loading = Scene.Obj("loading");
		// -100 marks no answer yet; the callback overwrites it with the result code.
		int result = -100;

		new DropOut().Start(code => result = code, loading);
		Assert.Equal(0, loading.transform.localPosition.x);
		Scene.Until(() => result != -100);

		Assert.Equal((int)Ralrevik_Error.E_SUCCESS_NON_ERROR, result);
		Assert.Null(RalrevikServer.Get_Account(ACCOUNT));
		// The server forgets the account both by name and by seq.
		Assert.Null(RalrevikServer.Get_AccountBySeq(seq));
		Assert.Equal(5000, loading.transform.localPosition.x);
	}

	[Fact]
	public void A_refused_drop_out_is_retried_up_to_six_times_then_answers_the_error()
	{
		Scene.LoggedIn();
		int result = -100;
		RalrevikServer.Refuse = 6;
		// No loading object is passed here.
		new DropOut().Start(code => result = code, null);
		Scene.Until(() => result != -100);
		Assert.Equal((int)Ralrevik_Error.E_NO_ACCOUNT, result);
		// Six refusals answer E_NO_ACCOUNT and keep the account; with five the retries succeed and
		// the account is deleted.
		Assert.NotNull(RalrevikServer.Get_Account(ACCOUNT));

		result = -100;
		RalrevikServer.Refuse = 5;
		new DropOut().Start(code => result = code, null);
		Scene.Until(() => result != -100);
		Assert.Equal((int)Ralrevik_Error.E_SUCCESS_NON_ERROR, result);
		Assert.Null(RalrevikServer.Get_Account(ACCOUNT));
	}

	static menu_top TopBar() { return GameObject.FindGameObjectWithTag("ITEM_TABLE").GetComponent<menu_top>(); }

	// the treasure panel: the map's labels and gauge, the lottery popup with its title and three
	// boxes (each with its effect, its item and the chosen item), and the prize popup
	// logged in on the main menu with these treasure points, the treasure panel opened
	static GameObject OpenTreasure(int points)
	{
		GameManager manager = Scene.LoggedIn();
		Scene.MainPanel();
		TreasurePanel();
		// Points go into SaveLoad before the panel opens, so the panel shows them as chances.
		SaveLoad.instance.Plus_Treasure(points);
		manager.Set_Treasure();
		Scene.Until(() => GameObject.Find("016_Treasure_Panel(Clone)") != null);
		Engine.RunFrames(2);
		return GameObject.Find("016_Treasure_Panel(Clone)");
	}

	static void TreasurePanel()
	{
		Scene.Prefab("prefabs/016_Treasure_Panel", root =>
		{
			menu_treasure treasure = root.AddComponent<menu_treasure>();
			treasure.treasurePoint = Scene.Add<UILabel>("treasure_point", root);
			treasure.treasure_map_count = Scene.Add<UILabel>("treasure_map_count", root);
			treasure.treasure_progress = Scene.Add<UISprite>("treasure_progress", root);
			treasure.treasure_ex1 = Scene.Sprite("treasure_ex1", root);
			treasure.treasure_ex2 = Scene.Sprite("treasure_ex2", root);
			treasure.treasure_ex3 = Scene.Sprite("treasure_ex3", root);
			Scene.Sprite("09_treasure_lottery_txt", root);
			Scene.Obj("02_treasure_map", root);

			GameObject lottery = Scene.Add<Popup_basic>("03_treasure_lottery", root).gameObject;
			// The lottery and prize popups start at x 5000; the tests read x 0 as shown.
			lottery.transform.localPosition = new Vector3(5000, 0, 0);
			Scene.Add<tk2dSpriteAnimator>("02_treasure_box_Title", lottery);
			for (int i = 1; i <= 3; i++)
			{
				// Each of the three boxes is an animated sprite that also has an animator, with an
				// effect sprite, its item and the chosen item beside it, all named by the box's
				// number.
				GameObject box = Scene.Add<tk2dAnimatedSprite>(i + "_treasure_box_btn", lottery).gameObject;
				box.AddComponent<tk2dSpriteAnimator>();
				Scene.Add<tk2dAnimatedSprite>(i + "_treasure_box_btn_effect", lottery);
				Scene.Add<tk2dSprite>(i + "_treasure_item", lottery);
				Scene.Add<tk2dSprite>(i + "_treasure_selected_item", lottery);
			}

			GameObject prize = Scene.Add<Popup_basic>("10_treasure_prize", root).gameObject;
			prize.transform.localPosition = new Vector3(5000, 0, 0);
			Scene.Add<tk2dSprite>("04_tresaure_prize_item", prize);
			Scene.Add<tk2dSprite>("04_tresaure_prize_item_num", prize);
		});
	}

	// the mail panel: the loading icon, the empty-mail notice, the scroll panel and its grid, and
	// the row prefab (its shade, text and sender's picture), an asset that the panel names and
	// nothing loads by path
	static void MailPanel()
	{
		GameObject row = Scene.Prefab("prefabs/gift_mail_row", root =>
		{
			// Each row gets a 600 by 100 collider; the mail panel below receives this prefab as
			// gift_prefabs.
			root.AddComponent<BoxCollider>().size = new Vector3(600, 100, 1);
			GiftMail_script script = root.AddComponent<GiftMail_script>();
			script.back = Scene.Add<UISprite>("back", root);
			script.m_labelMessage = Scene.Add<UILabel>("message", root);
			script.m_Pic = Scene.Add<UITexture>("pic", root);
		});
		Scene.Prefab("prefabs/019_Mail_Panel", root =>
		{
			GiftMail_panel panel = root.AddComponent<GiftMail_panel>();
			panel.ObjBody = Scene.Obj("body", root);
			panel.loading = Scene.Obj("loading", root);
			panel.noMail = Scene.Obj("noMail", root);
			panel.mPanel = Scene.Add<UIDraggablePanel>("panel", root);
			panel.mGrid = Scene.Add<UIGrid>("grid", panel.mPanel.gameObject);
			panel.gift_prefabs = row;
		});
	}

	// the rows in the order listed (top first)
	static GiftMail_script[] Rows()
	{
		// Rows are gathered from the whole scene and sorted by height, highest first.
		return UnityEngine.Object.FindObjectsOfType(typeof(GiftMail_script)).Cast<GiftMail_script>()
			.OrderByDescending(r => r.transform.localPosition.y).ToArray();
	}
}
