using System.Linq;
using System.Reflection;
using JalreTia;
using UnityEngine;
using Xunit;

// heroes (shop_chr, HeroInfo, Hero_Detail_Info, HeroData) and skills and items before a
// round (menu_item, ItemMenu, menu_loading, menu_nopaddle)
public class HeroTests
{
	/// <summary>
	/// The account that logging in creates; every test reads its server-side items and objects by
	/// this key.
	/// </summary>
	const string ACCOUNT = "tester@mail.example";

	/// <summary>
	/// xUnit makes a new instance for each test, so every test starts from a reset scene and
	/// server; the assembly runs tests one at a time because this state is shared.
	/// </summary>
	public HeroTests() { Scene.Reset(); }

	[Fact]
	public void A_hero_is_bought_upgraded_and_selected_through_the_hero_panel()
	{
		HeroPanel();
		RalrevikServer.Account account = RalrevikServer.Get_Account(ACCOUNT);
		// Give sets 5000 gold and 100 rubies, which the asserts below read back from both SaveLoad
		// and the account.
		Scene.Give(account, 5000, 100);

		// buying selects the hero and pays 100 treasure points
		Row(3).SendMessage("HeroBuy");
		// Row(3) is the fourth hero: the row is found as hero_4, and the server keeps it as
		// Hero_004. HeroBuy on the row is followed by the panel's Set_BuyChar_Yes, which answers
		// the purchase confirmation that HeroBuy raises.
		Panel().SendMessage("Set_BuyChar_Yes");
		Scene.Until(() => SaveLoad.instance.chr_buy[3] == 1 && SaveLoad.instance.selectchr == 3);
		int ruby = 100 - DataManager.instance.Get_CharPrice(3);
		Assert.Equal(ruby, SaveLoad.instance.Load_Ruby());
		Assert.Equal(ruby, account.Get_Item(1, 2));
		// A bought hero also grants one treasure chance, so the count goes from 0 to 1.
		Assert.Equal(1, SaveLoad.instance.treasure_count);
		Assert.Equal("1", account.m_Objects["Hero_004"].m_Data["_get"]);
		Assert.Equal("Hero_004", account.m_Objects["UserSaveData"].m_Data["_hero"]);

		Row(3).SendMessage("levelbtnClick");
		// levelbtnClick on the row opens the detail object 20_chr_levelup, and its LevelUp spends
		// gold. Worked example: the level goes from 1 to 2, and gold falls from 5000 by
		// Get_CharLevelUpPrice(3) on both sides.
		GameObject.Find("20_chr_levelup").SendMessage("LevelUp");
		Scene.Until(() => SaveLoad.instance.chr_level[3] == 2);
		int gold = 5000 - DataManager.instance.Get_CharLevelUpPrice(3);
		Assert.Equal(gold, SaveLoad.instance.Load_Gold());
		Assert.Equal(gold, account.Get_Item(1, 1));
		Assert.Equal("2", account.m_Objects["Hero_004"].m_Data["hero_lv"]);

		Row(0).SendMessage("SelectbtnClick");
		Scene.Until(() => SaveLoad.instance.selectchr == 0);
		// SaveLoad changes first; the server's _hero is read only after two more frames.
		Engine.RunFrames(2);
		Assert.Equal("Hero_001", account.m_Objects["UserSaveData"].m_Data["_hero"]);
		Assert.Empty(Scene.Exceptions());
	}

	[Fact]
	public void The_hero_level_stops_at_8()
	{
		HeroPanel();
		RalrevikServer.Account account = RalrevikServer.Get_Account(ACCOUNT);
		// Level 7 is set on both sides so they start in step; one LevelUp then reaches the cap of
		// 8.
		SaveLoad.instance.chr_level[0] = 7;
		account.m_Objects["Hero_001"].m_Data["hero_lv"] = "7";

		Row(0).SendMessage("levelbtnClick");
		Hero_Detail_Info detail = GameObject.Find("20_chr_levelup").GetComponent<Hero_Detail_Info>();
		// Below the cap the level-up button shows.
		Assert.True(detail._levelupButton.activeSelf);
		// the first hero has no next-level skill line
		Assert.False(detail._levelupNextSKILL.activeSelf);
		detail.SendMessage("LevelUp");
		Scene.Until(() => SaveLoad.instance.chr_level[0] == 8);
		Engine.RunFrames(2);

		Assert.Equal("8", account.m_Objects["Hero_001"].m_Data["hero_lv"]);
		// At 8 the detail hides the level-up button and shows the done mark instead.
		Assert.False(detail._levelupButton.activeSelf);
		Assert.True(detail._levelupDone.activeSelf);
	}

	[Fact]
	public void Too_little_currency_shows_the_not_enough_popup_and_changes_nothing()
	{
		HeroPanel();
		RalrevikServer.Account account = RalrevikServer.Get_Account(ACCOUNT);
		Scene.Give(account, 100, 10);
		menu_popup popup = GameObject.FindWithTag("POPUP_INFO").GetComponent<menu_popup>();

		// Hero 1 costs more than the 10 rubies given, so the buy shows the ruby popup with its
		// not-enough text sprite.
		Row(1).SendMessage("HeroBuy");
		Panel().SendMessage("Set_BuyChar_Yes");
		Engine.RunFrames(3);
		Assert.True(popup._ruby.activeSelf);
		Assert.Equal("txt_popup_notenough_en", popup._txt_notenough.spriteName);

		// The level up with 100 gold is short too, and it shows the coin popup instead.
		Row(0).SendMessage("levelbtnClick");
		GameObject.Find("20_chr_levelup").SendMessage("LevelUp");
		Engine.RunFrames(3);
		Assert.True(popup._coin.activeSelf);

		// Nothing moved on either side: hero 1 is not owned, hero 0 is still level 1, and both
		// currencies are as given.
		Assert.Equal(0, SaveLoad.instance.chr_buy[1]);
		Assert.Equal(1, SaveLoad.instance.chr_level[0]);
		Assert.Equal(10, SaveLoad.instance.Load_Ruby());
		Assert.Equal(100, SaveLoad.instance.Load_Gold());
		Assert.Equal(10, account.Get_Item(1, 2));
		Assert.Equal(100, account.Get_Item(1, 1));
		Assert.Equal("0", account.m_Objects["Hero_002"].m_Data["_get"]);
	}

	[Fact]
	public void A_server_error_shows_its_text_and_gives_no_hero()
	{
		HeroPanel();
		RalrevikServer.Account account = RalrevikServer.Get_Account(ACCOUNT);
		Scene.Give(account, 0, 100);
		// Hero 1 is made owned on both sides, so selecting it goes as far as the server request.
		SaveLoad.instance.chr_buy[1] = 1;
		account.m_Objects["Hero_002"].m_Data["_get"] = "1";

		// With Refuse at 6 the change is turned down. The popup shows the hero-change error text
		// followed by 10004, and the selection stays on hero 0 in SaveLoad and on the server.
		RalrevikServer.Refuse = 6;
		Row(1).SendMessage("SelectbtnClick");
		Scene.Until(() => Scene.PopupText() != null);
		Assert.Equal(Textmanager.Instance.getText(Textmanager.TEXTINDEX._HEROCHANGE_ERROR) + "10004", Scene.PopupText());
		Assert.Equal(0, SaveLoad.instance.selectchr);
		Assert.Equal("Hero_001", account.m_Objects["UserSaveData"].m_Data["_hero"]);
		// ClickNo closes the confirm popup, and one frame lets it go before the buy.
		GameObject.Find("popup_confirm(Clone)").SendMessage("ClickNo");
		Engine.RunFrames(1);

		// Refuse is set to 6 again for the buy; its failure leaves hero 2 unowned and the 100
		// rubies unspent.
		RalrevikServer.Refuse = 6;
		Row(2).SendMessage("HeroBuy");
		Panel().SendMessage("Set_BuyChar_Yes");
		Scene.Until(() => Scene.PopupText() != null);
		Assert.Equal(Textmanager.Instance.getText(Textmanager.TEXTINDEX._BUYHERO_ERROR) + "10004", Scene.PopupText());
		Assert.Equal(0, SaveLoad.instance.chr_buy[2]);
		Assert.Equal(100, account.Get_Item(1, 2));
		Assert.Equal("0", account.m_Objects["Hero_003"].m_Data["_get"]);
	}

	[Fact]
	public void A_skill_and_an_item_are_bought_and_the_start_button_starts_the_round()
	{
		GameManager manager = ItemPanel();
		RalrevikServer.Account account = RalrevikServer.Get_Account(ACCOUNT);
		Scene.Give(account, 5000, 10);
		// The item panel's single action button. What it does follows the last choice sent to
		// menu_item, such as Shop_Item4 or Shop_Skill3.
		UIButtonMessage button = GameObject.Find("0_main_item_button").GetComponent<UIButtonMessage>();

		// the hunter is shown first
		button.OnClick();
		// The wait is on the server's Hunter_lv. The hunter skill, level 3 in SaveLoad, goes from
		// 1 to 2 and costs Get_skillPrice(3, 1).
		Scene.Until(() => account.m_Objects["UserSaveData"].m_Data["Hunter_lv"] == "2");
		int gold = 5000 - DataManager.instance.Get_skillPrice(3, 1);
		Assert.Equal(2, SaveLoad.instance.chr_skill3_level);
		Assert.Equal(gold, SaveLoad.instance.Load_Gold());
		Assert.Equal(gold, account.Get_Item(1, 1));

		// the fire ball
		ItemMenu().SendMessage("Shop_Item4");
		button.OnClick();
		Scene.Until(() => account.Get_Item(2, (int)Ralrevik_ItemID._6_FIRE_BALL) == 1);
		// One more frame after the server holds the fire ball, before SaveLoad and gold are read.
		Engine.RunFrames(1);
		gold -= DataManager.instance.Get_ItemPrice((int)Definition_DataType.SHOP_ITEM.ITEM_FIRE);
		Assert.Equal(1, SaveLoad.instance.shopitem_buy[(int)Definition_DataType.SHOP_ITEM.ITEM_FIRE]);
		Assert.Equal(gold, SaveLoad.instance.Load_Gold());
		Assert.Equal(gold, account.Get_Item(1, 1));

		// Starting the round spends one paddle on both sides and uses the fire ball, whose server
		// count falls back to 0.
		int paddles = SaveLoad.instance.Get_Paddle();
		ItemMenu().SendMessage("Set_GameItem");
		Scene.Until(() => manager.GetCurMainMode() == ChangeModeOption.MAIN_MODE.MODE_GAME);
		Assert.Equal(paddles - 1, SaveLoad.instance.Get_Paddle());
		Assert.Equal(paddles - 1, account.Get_Item(1, 3));
		Assert.Equal(0, account.Get_Item(2, (int)Ralrevik_ItemID._6_FIRE_BALL));
	}

	[Fact]
	public void With_no_paddles_the_start_button_opens_the_no_paddle_panel()
	{
		GameManager manager = ItemPanel();
		RalrevikServer.Account account = RalrevikServer.Get_Account(ACCOUNT);
		// Paddles are zeroed in both SaveLoad and the server's slot (1, 3).
		SaveLoad.instance.Set_Paddle(0, true);
		account.m_Items[(1, 3)] = 0;

		ItemMenu().SendMessage("Set_GameItem");
		// In 120 frames the no-paddle panel moves from x 5000, set in ItemPanel, to 0, and the
		// mode stays at the title.
		Engine.RunFrames(120);

		Assert.Equal(0f, GameObject.FindWithTag("NO_PADDLE_PANEL").transform.localPosition.x);
		Assert.Equal(ChangeModeOption.MAIN_MODE.MODE_TITLE, manager.GetCurMainMode());
		Assert.Equal(0, account.Get_Item(1, 3));
	}

	// the hero skill goes through HeroData to the hero's object; a skill at its cap is done
	[Fact]
	public void The_hero_skill_is_raised_on_the_selected_hero_and_a_capped_skill_is_done()
	{
		ItemPanel();
		RalrevikServer.Account account = RalrevikServer.Get_Account(ACCOUNT);
		Scene.Give(account, 5000, 10);
		UIButtonMessage button = GameObject.Find("0_main_item_button").GetComponent<UIButtonMessage>();

		// Shop_Skill4 is the hero skill. With hero 0 selected, it is stored in chr_skill4_level[0]
		// and in Hero_001's skill_lv.
		ItemMenu().SendMessage("Shop_Skill4");
		button.OnClick();
		Scene.Until(() => account.m_Objects["Hero_001"].m_Data["skill_lv"] == "2");
		int gold = 5000 - DataManager.instance.Get_skillPrice(4, 1);
		Assert.Equal(2, SaveLoad.instance.chr_skill4_level[0]);
		Assert.Equal(gold, SaveLoad.instance.Load_Gold());
		Assert.Equal(gold, account.Get_Item(1, 1));

		// Only SaveLoad is set to 10. At that level Shop_Skill3 points the button at finished, and
		// a click then spends nothing.
		SaveLoad.instance.chr_skill3_level = 10;
		ItemMenu().SendMessage("Shop_Skill3");
		Assert.Equal("finished", button.functionName);
		button.OnClick();
		Engine.RunFrames(3);
		Assert.Equal(10, SaveLoad.instance.chr_skill3_level);
		Assert.Equal(gold, SaveLoad.instance.Load_Gold());
	}

	[Fact]
	public void Too_little_gold_buys_no_skill_and_no_item()
	{
		ItemPanel();
		RalrevikServer.Account account = RalrevikServer.Get_Account(ACCOUNT);
		Scene.Give(account, 100, 10);
		menu_popup popup = GameObject.FindWithTag("POPUP_INFO").GetComponent<menu_popup>();
		UIButtonMessage button = GameObject.Find("0_main_item_button").GetComponent<UIButtonMessage>();

		// With the hunter shown first and 100 gold, the skill click only opens the coin popup.
		button.OnClick();
		Engine.RunFrames(3);
		Assert.True(popup._coin.activeSelf);
		Assert.Equal(1, SaveLoad.instance.chr_skill3_level);

		// The coin popup is hidden again, so the next assert sees it reopened by the item click
		// rather than left over from the skill click.
		popup._coin.SetActive(false);
		ItemMenu().SendMessage("Shop_Item1");
		button.OnClick();
		Engine.RunFrames(3);
		Assert.True(popup._coin.activeSelf);
		Assert.Equal(0, SaveLoad.instance.shopitem_buy[(int)Definition_DataType.SHOP_ITEM.ITEM_HEART]);

		Assert.Equal(100, SaveLoad.instance.Load_Gold());
		Assert.Equal(100, account.Get_Item(1, 1));
		Assert.Equal("1", account.m_Objects["UserSaveData"].m_Data["Hunter_lv"]);
	}

	// the scene at the title, with the top bar and the main panel that shop_chr tells of its
	// changes, then the hero panel opened as the main menu's button opens it
	static void HeroPanel()
	{
		GameManager manager = Scene.LoggedIn();
		// The top bar gets its widgets and the ITEM_TABLE tag that the tests and shop_chr find it
		// by.
		Widgets(Scene.Add<menu_top>("100_Top_Panel")).gameObject.tag = "ITEM_TABLE";
		Scene.Obj("002_Main_Panel", null, "GAME_MAIN");
		Scene.PopupPanel();
		// The row prefab carries HeroInfo on a child named panel, which Row looks up. Hero_List
		// gets the prefab as hero_prefabs.
		GameObject row = Scene.Prefab("prefabs/hero_row", root => Widgets(Scene.Add<HeroInfo>("panel", root)));
		Scene.Prefab("prefabs/004_Charcter_Panel", root =>
		{
			root.tag = "GAME_HERO_PANEL";
			Widgets(root.AddComponent<shop_chr>());
			Scene.Add<Hero_List>("hero_list", root).hero_prefabs = row;
			Widgets(Scene.Add<Hero_Detail_Info>("20_chr_levelup", root));
			Popup_basic popup = Scene.Add<Popup_basic>("30_chr_popup_panel", root);
			popup.Setting = 1;
			Scene.Obj("02_popup_chr_buy", popup.gameObject);
			Scene.Obj("02_popup_chr_levelup", popup.gameObject);
			Widget<UISprite>("02_popup_chr_leveluptext", popup.gameObject);
		});
		// Set_Chracter opens the panel as the main menu's button would, and three frames let it
		// build.
		manager.Set_Chracter();
		Engine.RunFrames(3);
	}

	// the item panel opened as the main menu's start button opens it, with the loading and the
	// no-paddle panels that the mode machine makes beside it
	static GameManager ItemPanel()
	{
		GameManager manager = Scene.LoggedIn();
		Widgets(Scene.Add<menu_top>("100_Top_Panel")).gameObject.tag = "ITEM_TABLE";
		Scene.PopupPanel();
		Scene.Prefab("prefabs/009_Loading_Panel", root => Widgets(root.AddComponent<menu_loading>()));
		Scene.Prefab("prefabs/013_NoPaddle_Panel", root =>
		{
			root.tag = "NO_PADDLE_PANEL";
			root.AddComponent<menu_nopaddle>();
			// The no-paddle panel starts at x 5000, and the no-paddle test expects it to move to
			// 0.
			root.transform.localPosition = new Vector3(5000, 0, 0);
		});
		Scene.Prefab("prefabs/018_Item_Panel", root =>
		{
			// Widgets must run first: it creates the icon objects. The loop then gives each _Icon
			// field, except select_Icon and selected_Icon, a MenuItem_Icon; a field still null
			// would fail at AddComponent.
			menu_item item = Widgets(root.AddComponent<menu_item>());
			foreach (FieldInfo f in typeof(menu_item).GetFields().Where(f => f.Name.EndsWith("_Icon") && !f.Name.StartsWith("select")))
				Widgets(((GameObject)f.GetValue(item)).AddComponent<MenuItem_Icon>());
			// The two select markers are placed under the hunter icon and the main selected icon.
			item.select_Icon.transform.parent = item.hunter_Icon.transform;
			item.selected_Icon.transform.parent = item.MainSelected_Icon.transform;
			Widget<UILabel>("0_main_item_level", root);
			Widget<tk2dSprite>("0_main_item_skill_img", root);
			Widget<UILabel>("0_main_item_text_num", root);
			Widget<tk2dSprite>("0_main_item_text_img", root);
			Widget<UISprite>("11_main_start_txt", root);
			Widget<UISprite>("0_main_item_button_txt", root);
			GameObject button = Widget<UIButton>("0_main_item_button", root).gameObject;
			// UIButtonMessage targets the panel root, so each click sends the button's current
			// functionName to menu_item.
			button.AddComponent<UIButtonMessage>().target = root;
		});
		// Set_GameItem opens the item panel as the main menu's start button would.
		manager.Set_GameItem();
		Engine.RunFrames(3);
		return manager;
	}

	static GameObject Panel() { return GameObject.FindWithTag("GAME_HERO_PANEL"); }

	static GameObject ItemMenu() { return GameObject.Find("018_Item_Panel(Clone)"); }

	// the hero list's row of that hero
	static GameObject Row(int hero) { return GameObject.Find("hero_" + (hero + 1)).transform.Find("panel").gameObject; }

	// a child for each widget or object field that the inspector would fill, named for the field
	static T Widgets<T>(T script) where T : Component
	{
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.GetValue(script) == null))
		{
			if (f.FieldType == typeof(GameObject)) f.SetValue(script, Scene.Obj(f.Name, script.gameObject));
			else if (typeof(UIWidget).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(tk2dTextMesh) || f.FieldType == typeof(tk2dSprite) || f.FieldType == typeof(UIButton))
				f.SetValue(script, Widget(f.FieldType, f.Name, script.gameObject));
		}
		return script;
	}

	static T Widget<T>(string name, GameObject parent) where T : Component { return (T)Widget(typeof(T), name, parent); }

	static Component Widget(System.Type type, string name, GameObject parent)
	{
		// UISprite children come from Scene.Sprite; any other type is added to a new plain child.
		if (type == typeof(UISprite)) return Scene.Sprite(name, parent);
		return Scene.Obj(name, parent).AddComponent(type);
	}
}
