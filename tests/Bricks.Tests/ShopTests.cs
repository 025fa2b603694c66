using System.Linq;
using JalreTia;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// gold and paddles for rubies, rubies for money, free rewards
public class ShopTests
{
	const string ACCOUNT = "tester@mail.example";

	public ShopTests() { Scene.Reset(); }

	// the top bar's gold button opens the shop on its gold tab; a pack bought there
	[Fact]
	public void A_gold_pack_takes_its_rubies_and_adds_its_gold_in_SaveLoad_and_on_the_server()
	{
		menu_top top = MainMenu();
		RalrevikServer.Account account = RalrevikServer.Get_Account(ACCOUNT);
		long gold = account.Get_Item(1, 1);

		top.SendMessage("Set_Gold");
		Engine.RunFrames(2);
		GameObject shop = GameObject.Find("window_shop(Clone)");
		Assert.Equal(0, shop.GetComponent<ShopWindow>().goldTab.transform.localPosition.x);
		Assert.Equal(5000, shop.GetComponent<ShopWindow>().rubyTab.transform.localPosition.x);

		// the first pack: 10 rubies, all the new player has
		shop.GetComponent<ShopWindow>().goldTab.SendMessage("Set_BuGold1");
		GameObject.Find("ButtonYes").GetComponent<UIButtonMessage>().OnClick();
		Scene.Until(() => SaveLoad.instance.Load_Gold() != gold);

		Assert.Equal(0, account.Get_Item(1, 2));
		Assert.Equal(gold + 10000, account.Get_Item(1, 1));
		Assert.Equal(0, SaveLoad.instance.Load_Ruby());
		Assert.Equal(gold + 10000, SaveLoad.instance.Load_Gold());
		Assert.Equal(string.Format("{0:###,###,###,##0}", gold + 10000), top.gold_Label.text);
		Assert.Equal("txt_popup_complete_en", GameObject.FindWithTag("POPUP_INFO").GetComponent<menu_popup>()._txt_success.spriteName);
		Assert.Empty(Scene.Exceptions());
	}

	// too few rubies for a gold or a paddle pack
	[Fact]
	public void Too_few_rubies_show_the_not_enough_popup_and_change_nothing()
	{
		MainMenu();
		RalrevikServer.Account account = RalrevikServer.Get_Account(ACCOUNT);
		GameManager manager = GameObject.Find("GameManager").GetComponent<GameManager>();
		manager.Show_Pad();
		Engine.RunFrames(2);
		ShopWindow shop = GameObject.Find("window_shop(Clone)").GetComponent<ShopWindow>();
		menu_popup popup = GameObject.FindWithTag("POPUP_INFO").GetComponent<menu_popup>();
		var before = account.m_Items.ToDictionary(p => p.Key, p => p.Value);
		int gold = SaveLoad.instance.Load_Gold(), paddles = SaveLoad.instance.Get_Paddle();

		foreach ((GameObject tab, string buy) in new[] { (shop.goldTab, "Set_BuGold2"), (shop.paddleTab, "Set_BuyPad2") })
		{
			Util_Game.Move_Panel(popup.gameObject, false);
			tab.SendMessage(buy);
			GameObject.Find("ButtonYes").GetComponent<UIButtonMessage>().OnClick();
			Engine.RunFrames(5);

			Assert.Equal(0, popup.transform.localPosition.x);
			Assert.Equal(0, GameObject.Find("02_popup_empty").transform.localPosition.x);
			Assert.True(popup._ruby.activeSelf);
			Assert.False(popup._coin.activeSelf);
		}
		Assert.Equal(before, account.m_Items);
		Assert.Equal(10, SaveLoad.instance.Load_Ruby());
		Assert.Equal(gold, SaveLoad.instance.Load_Gold());
		Assert.Equal(paddles, SaveLoad.instance.Get_Paddle());
	}

	// the billing stand-in as it is answers unpaid, in the shop window and in the round's shop
	[Fact]
	public void An_unpaid_ruby_pack_ends_in_the_failure_popup_and_adds_no_rubies()
	{
		MainMenu();
		RalrevikServer.Account account = RalrevikServer.Get_Account(ACCOUNT);
		GameObject.Find("GameManager").GetComponent<GameManager>().Set_Ruby();
		Engine.RunFrames(2);
		menu_popup popup = GameObject.FindWithTag("POPUP_INFO").GetComponent<menu_popup>();

		GameObject.Find("window_shop(Clone)").GetComponent<ShopWindow>().rubyTab.SendMessage("Set_BuyRuby3");
		Engine.RunFrames(5);
		Assert.Equal("txt_popup_cancel_en", popup._txt_success.spriteName);

		// the round's ruby shop (after a lost round) shows the same popup and its confirm window
		Gameruby roundShop = Scene.Add<Gameruby>("100_buyruby_panel");
		roundShop.confirmWindow = Scene.Obj("confirm", roundShop.gameObject);
		roundShop.confirmWindow.SetActive(false);
		popup._txt_success.spriteName = null;
		roundShop.SendMessage("Set_BuyRuby5");
		Engine.RunFrames(5);
		Assert.True(roundShop.confirmWindow.activeSelf);
		Assert.Equal("txt_popup_cancel_en", popup._txt_success.spriteName);

		Assert.Equal(10, account.Get_Item(1, 2));
		Assert.Equal(10, SaveLoad.instance.Load_Ruby());
		Assert.Empty(Scene.Exceptions());
	}

	// the test's own call sets the billing stand-in to paid
	[Fact]
	public void A_paid_ruby_pack_reaches_the_server_with_its_order_id_and_is_credited_once()
	{
		MainMenu();
		RalrevikServer.Account account = RalrevikServer.Get_Account(ACCOUNT);
		GameObject.Find("GameManager").GetComponent<GameManager>().Set_Ruby();
		Engine.RunFrames(2);
		GameObject rubyTab = GameObject.Find("window_shop(Clone)").GetComponent<ShopWindow>().rubyTab;

		AndroidInAppPurchaseManager.TestPaid = true;
		rubyTab.SendMessage("Set_BuyRuby2");
		Scene.Until(() => Engine.Log.Contains("BuyRuby_Complete"));

		Assert.Equal(10 + 105, account.Get_Item(1, 2));
		Assert.Equal(10 + 105, SaveLoad.instance.Load_Ruby());
		Assert.Equal("txt_popup_complete_en", GameObject.FindWithTag("POPUP_INFO").GetComponent<menu_popup>()._txt_success.spriteName);

		// the store hands the same order on again: the server knows it
		string orderId = Engine.Log.First(l => l.StartsWith("buyRubyComplete : ")).Substring("buyRubyComplete : ".Length);
		rubyTab.SendMessage("BuyRuby_Success", orderId);
		Engine.RunFrames(10);
		Assert.Equal(10 + 105, account.Get_Item(1, 2));
		Assert.Equal(10 + 105, SaveLoad.instance.Load_Ruby());
		Assert.Empty(Scene.Exceptions());
	}

	// the free-reward popup, for rubies and for coins
	[Fact]
	public void The_free_reward_popup_credits_what_it_offers()
	{
		GameManager manager = Scene.LoggedIn();
		menu_top top = Scene.TopBar(Scene.Obj("100_Top_Panel(Clone)"));
		Scene.Prefab("prefabs/00_Cpi_Panel", root =>
		{
			root.AddComponent<popup_cpi>();
			Scene.Add<tk2dTextMesh>("popup_cpi_text", root);
		});
		int rubies = SaveLoad.instance.Load_Ruby(), gold = SaveLoad.instance.Load_Gold();

		manager.getGift("ruby", 25);
		GameObject panel = GameObject.Find("Cpi_Panel_ruby");
		Assert.StartsWith("25 ", panel.transform.FindChild("popup_cpi_text").GetComponent<tk2dTextMesh>().text);
		panel.SendMessage("btn_yes");
		manager.getGift("coin", 700);
		GameObject.Find("Cpi_Panel_coin").SendMessage("btn_yes");
		Engine.RunFrame();

		Assert.Equal(rubies + 25, SaveLoad.instance.Load_Ruby());
		Assert.Equal(gold + 700, SaveLoad.instance.Load_Gold());
		Assert.Equal((rubies + 25).ToString(), top.ruby_Label.text);
		Assert.Equal(rubies + 25, PlayerPrefs.GetInt("save_ruby"));
		Assert.Null(GameObject.Find("Cpi_Panel_ruby"));
		Assert.Null(GameObject.Find("Cpi_Panel_coin"));
	}

	// the main menu's ad button; a finished ad pays event 14, a skipped one nothing
	[Fact]
	public void A_finished_rewarded_ad_pays_event_14_and_a_skipped_one_nothing()
	{
		Scene.LoggedIn();
		menu_main main = Scene.MainPanel();
		menu_top top = TopBar();
		main.adsBtn = Scene.Obj("ads_button", main.gameObject);
		UIButtonMessage adsButton = main.adsBtn.AddComponent<UIButtonMessage>();
		adsButton.target = main.gameObject;
		adsButton.functionName = "showUnityAds";
		RalrevikServer.Account account = RalrevikServer.Get_Account(ACCOUNT);

		adsButton.OnClick();
		Engine.RunFrames(5);
		Assert.Equal(10, account.Get_Item(1, 2));
		Assert.NotEqual(0, PlayerPrefs.GetInt("unityAdsTime"));

		Advertisement.TestResult = ShowResult.Finished;
		adsButton.OnClick();
		Scene.Until(() => SaveLoad.instance.Load_Ruby() != 10);
		Assert.Equal(12, account.Get_Item(1, 2));
		Assert.Equal(12, SaveLoad.instance.Load_Ruby());
		Assert.Equal("12", top.ruby_Label.text);
		Assert.Empty(Scene.Exceptions());
	}

	// a logged-in player at the title with the main menu's top bar and main panel, the shop window
	// and the popup panel ready to be made; the top bar
	static menu_top MainMenu()
	{
		Scene.LoggedIn();
		ShopPrefabs();
		Scene.MainPanel();
		return TopBar();
	}

	// the shop window (its three tabs with their scripts, the buy confirmation) and the popup panel
	static void ShopPrefabs()
	{
		Scene.Prefab("prefabs/NewUI/window_shop", root =>
		{
			ShopWindow shop = root.AddComponent<ShopWindow>();
			shop.rubyTab = Scene.Obj("ruby_tab", root);
			shop.rubyTab.AddComponent<shop_ruby>().textSprite = Scene.Sprite("text", shop.rubyTab);
			shop.goldTab = Scene.Obj("gold_tab", root);
			shop.goldTab.AddComponent<shop_gold>().textSprite = Scene.Sprite("text", shop.goldTab);
			shop.paddleTab = Scene.Obj("paddle_tab", root);
			shop.paddleTab.AddComponent<shop_pad>().textSprite = Scene.Sprite("text", shop.paddleTab);
			GameObject buy = Scene.Obj("05_popup_buy", Scene.Obj("100_buy_panel", root));
			Scene.Add<UIButtonMessage>("ButtonYes", buy);
			Scene.Add<UIButtonMessage>("ButtonNo", buy);
		});
		Scene.PopupPanel();
	}

	static menu_top TopBar() { return GameObject.FindGameObjectWithTag("ITEM_TABLE").GetComponent<menu_top>(); }
}
