using JalreTia;
using UnityEngine;
using Xunit;

// the pet panel (shop_pet): hatching an egg, equipping a pet, levelling one up
public class PetTests
{
	const string ACCOUNT = "tester@mail.example";

	// where a panel waits off the screen until it is shown
	static readonly Vector3 Hidden = new Vector3(5000, 0, 0);

	public PetTests() { Scene.Reset(); }

	static RalrevikServer.Account Account() { return RalrevikServer.Get_Account(ACCOUNT); }

	static string Pet(int index) { return string.Format("Pet_{0:000}", index + 1); }

	static GameObject Rendered(string name, GameObject parent)
	{
		GameObject go = Scene.Obj(name, parent);
		go.AddComponent<MeshRenderer>();
		return go;
	}

	static GameObject Animator(string name, GameObject parent)
	{
		GameObject go = Rendered(name, parent);
		go.AddComponent<tk2dSpriteAnimator>();
		return go;
	}

	// a row of the owned pets' list
	static GameObject RowPrefab()
	{
		return Scene.Prefab("tests/pet_row", root =>
		{
			GameObject panel = Scene.Obj("panel", root);
			pet_list_info row = panel.AddComponent<pet_list_info>();
			row.m_background = Scene.Sprite("background", panel);
			row.m_pet = Scene.Sprite("pet", panel);
			row.m_petgrade = Scene.Sprite("grade", panel);
			row.m_petskill_icon = Scene.Sprite("skill", panel);
			row.m_level = Scene.Add<UILabel>("level", panel);
			row.m_Cur_skillValue = Scene.Add<UILabel>("cur", panel);
			row.m_Next_skillValue = Scene.Add<UILabel>("next", panel);
			row.m_levelslider = Scene.Sprite("slider", panel);
			row.m_petName = Scene.Sprite("name", panel);
			row.nextSkill = Scene.Obj("nextSkill", panel);
			row.btn_Selected = Scene.Obj("btn_Selected", panel);
			row.btn_Used = Scene.Obj("btn_Used", panel);
			row.m_LabelSelected = Scene.Sprite("label_selected", row.btn_Selected);
			row.m_LabelUsed = Scene.Sprite("label_used", row.btn_Used);
			row._skillicon = Scene.Sprite("skillicon", panel);
		});
	}

	// the pet panel's prefab: the tabs, the owned pets' list, the eggs with their prices, the egg,
	// its lights and the prize, and the level-up panel; the popup panel; the top bar and the main
	// panel that stay behind it
	static void Panels()
	{
		GameObject row = RowPrefab();
		Scene.Prefab("prefabs/014_Pet_Panel", root =>
		{
			root.tag = "GAME_PET_PANEL";
			shop_pet shop = root.AddComponent<shop_pet>();
			shop.tab_pet = Scene.Obj("tab_pet", root);
			shop.tab_hatch = Scene.Obj("tab_hatch", root);
			shop.tab_guide = Scene.Obj("tab_guide", root);
			Scene.Sprite("0_petitem_hatch_txt", shop.tab_pet);
			GameObject list = Scene.Obj("pet_list", shop.tab_pet);
			list.AddComponent<UIDraggablePanel>();
			GameObject grid = Scene.Obj("grid", list);
			grid.AddComponent<UIGrid>();
			grid.AddComponent<pet_MyList>().pet_prefabs = row;

			shop.pet_hatch = Scene.Obj("pet_hatch", shop.tab_hatch);
			shop.hatch_ruby_price = new System.Collections.Generic.List<UILabel>();
			for (int i = 0; i < 4; i++)
			{
				Scene.Sprite(i + "_pet_hatch_txt", shop.pet_hatch);
				shop.hatch_ruby_price.Add(Scene.Add<UILabel>(i + "_pet_hatch_price", shop.pet_hatch));
			}
			shop._egg = Animator("10_pet_egg", shop.pet_hatch);
			Animator("10_pet_egg_crack", shop.pet_hatch);
			Animator("10_pet_egg_light", shop.pet_hatch);
			Rendered("00_pet_hatch_side_light_1", shop.pet_hatch);
			Rendered("00_pet_hatch_side_light_2", shop.pet_hatch);
			Popup_basic result = Scene.Add<Popup_basic>("30_pet_hatch_result", shop.pet_hatch);
			result.Setting = 1;
			result.transform.localPosition = Hidden;

			Pet_Hatch_result prize = Scene.Add<Pet_Hatch_result>("10_pet_prize", shop.pet_hatch);
			prize.transform.localPosition = Hidden;
			prize.pet = Scene.Obj("pet", prize.gameObject);
			prize.gold = Scene.Obj("gold", prize.gameObject);
			prize._petsprite = Scene.Sprite("pet_sprite", prize.pet);
			prize._gradesprite = Scene.Sprite("grade", prize.pet);
			Rendered("04_text_new", prize.pet);
			Rendered("04_text_upgrade", prize.pet);
			prize._gold = Scene.Add<tk2dSprite>("gold_sprite", prize.gold);

			Pet_Detail_Info detail = Scene.Add<Pet_Detail_Info>("40_pet_levelup", root);
			GameObject d = detail.gameObject;
			detail._petsprite = Scene.Sprite("pet", d);
			detail._petMainSkill_Icon = Scene.Sprite("mainskill", d);
			detail._gradesprite = Scene.Sprite("grade", d);
			detail._nameTxtSpr = Scene.Sprite("name", d);
			detail._levelslider = Scene.Sprite("slider", d);
			detail._friends_hero = Scene.Sprite("friend", d);
			detail._friends_Qmark = Scene.Obj("qmark", d);
			detail._skillicon1 = Scene.Sprite("skill1", d);
			detail._skillicon2 = Scene.Sprite("skill2", d);
			detail._leveltext = Scene.Add<tk2dTextMesh>("level", d);
			detail._skillvalue1text = Scene.Add<tk2dTextMesh>("value1", d);
			detail._skillvalue2text = Scene.Add<tk2dTextMesh>("value2", d);
			detail._price = Scene.Add<UILabel>("price", d);
			detail._levelupButton = Scene.Obj("levelup_button", d);
			detail._levelupDone = Scene.Obj("levelup_done", d);
			detail._levelupNextValue = Scene.Obj("levelup_next", d);
		});
		Scene.PopupPanel();

		Scene.MainPanel();
	}

	// logs in and opens the pet panel as the main menu's pet button does; a player who owns more
	// pets (index, level) comes back to the game with them
	static shop_pet Open(params (int index, int level)[] owned)
	{
		if (owned.Length > 0)
		{
			Scene.LogIn(Scene.Boot());
			foreach (var pet in owned)
			{
				Account().m_Objects[Pet(pet.index)].m_Data["_get"] = "1";
				Account().m_Objects[Pet(pet.index)].m_Data["pet_lv"] = pet.level.ToString();
			}
			Scene.Restart();
		}
		GameManager manager = Scene.LoggedIn();
		Panels();
		manager.SendMessage("ChangeMode", new ChangeModeOption(ChangeModeOption.MAIN_MODE.MODE_TITLE, ChangeModeOption.SUB_MODE.SUBMODE_PET_PANNEL));
		Scene.Until(() => manager.GetCurSubMode() == ChangeModeOption.SUB_MODE.SUBMODE_PET_PANNEL);
		Engine.RunFrame();
		return GameObject.FindGameObjectWithTag("GAME_PET_PANEL").GetComponent<shop_pet>();
	}

	static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	static pet_list_info Row(int index) { return GameObject.Find("pet_" + (index + 1)).transform.Find("panel").GetComponent<pet_list_info>(); }

	static bool Shown(string name) { return GameObject.Find(name).transform.localPosition.x == 0; }

	// the hybrid egg costs the 40 rubies its label shows and hatches a pet the player hasn't got
	[Fact]
	public void Hatching_an_egg_takes_its_rubies_and_adds_and_equips_a_new_pet()
	{
		shop_pet shop = Open();
		Scene.Give(Account(), 0, 50);
		shop.SendMessage("HatchTabClick");
		Assert.Equal("40", shop.hatch_ruby_price[0].text);

		shop.SendMessage("Set_PetHatch1");
		Scene.Until(() => Shown("10_pet_prize"));

		string drawn = Account().m_Objects["UserSaveData"].m_Data["_pet"];
		int index = int.Parse(drawn.Substring(4)) - 1;
		Assert.InRange(index, 17, 20);
		Assert.Equal("1", Account().m_Objects[drawn].m_Data["_get"]);
		Assert.Equal(10, Account().Get_Item(1, 2));
		Assert.Equal(10, SaveLoad.instance.Load_Ruby());
		Assert.Equal(1, SaveLoad.instance.pet_level[index]);
		Assert.Equal(index, SaveLoad.instance.selectpet);
		Assert.Equal("pet_" + (index + 1), Find<Pet_Hatch_result>("10_pet_prize")._petsprite.spriteName);
		Assert.True(Find<MeshRenderer>("04_text_new").enabled);
		Assert.Equal("10", Find<UILabel>("ruby").text);
		Assert.Equal(1, SaveLoad.instance.treasure_count);
		Engine.RunFrames(1);
		Assert.Equal("1", Row(index).m_level.text);
		Assert.Empty(Scene.Exceptions());
	}

	// a pet drawn again goes up a level while below 10, and pays coins at 10
	[Fact]
	public void A_pet_drawn_again_goes_up_a_level_below_10_and_pays_coins_at_10()
	{
		shop_pet shop = Open((0, 9));
		Scene.Give(Account(), 0, 40);

		// the random egg, 30 rubies; this seed draws pet 1
		UnityEngine.Random.seed = 14;
		shop.SendMessage("Set_PetHatch4");
		Scene.Until(() => Shown("10_pet_prize") && SaveLoad.instance.pet_level[0] == 10);
		Assert.Equal("10", Account().m_Objects[Pet(0)].m_Data["pet_lv"]);
		Assert.Equal(10, Account().Get_Item(1, 2));
		Assert.Equal(10, SaveLoad.instance.Load_Ruby());
		Assert.True(Find<MeshRenderer>("04_text_upgrade").enabled);
		Assert.False(Find<MeshRenderer>("04_text_new").enabled);
		// the level-up that follows an upgrade selects the pet again
		Engine.RunFrames(30);

		// the normal egg, 10 rubies, draws pet 1 again
		UnityEngine.Random.seed = 14;
		shop.SendMessage("Set_PetHatch3");
		Pet_Hatch_result prize = Find<Pet_Hatch_result>("10_pet_prize");
		Scene.Until(() => prize.gold.activeSelf);
		Assert.Equal(1000, Account().Get_Item(1, 1));
		Assert.Equal(1000, SaveLoad.instance.Load_Gold());
		Assert.Equal("1,000", Find<UILabel>("gold").text);
		Assert.Equal(0, Account().Get_Item(1, 2));
		Assert.Equal("10", Account().m_Objects[Pet(0)].m_Data["pet_lv"]);
		Assert.False(prize.pet.activeSelf);
		Assert.Equal("box_price_4", prize._gold.spriteName);
		Assert.Equal(1, SaveLoad.instance.GetCountPet());
		Assert.Empty(Scene.Exceptions());
	}

	// the select button of a pet's row equips it
	[Fact]
	public void Selecting_a_pet_equips_it_on_both_sides()
	{
		Open((4, 3));

		Row(4).SendMessage("SelectbtnClick");
		Scene.Until(() => SaveLoad.instance.selectpet == 4);
		Engine.RunFrames(1);

		Assert.Equal(Pet(4), Account().m_Objects["UserSaveData"].m_Data["_pet"]);
		Assert.True(Row(4).btn_Used.activeSelf);
		Assert.True(Row(0).btn_Selected.activeSelf);
		Assert.False(Row(0).btn_Used.activeSelf);
	}

	// the level-up panel opened from a pet's row raises its level for the gold it shows
	[Fact]
	public void Levelling_up_a_pet_takes_its_gold_and_raises_its_level()
	{
		Open();
		Scene.Give(Account(), 1000, 0);
		Row(0).SendMessage("levelbtnClick");
		Pet_Detail_Info detail = Find<Pet_Detail_Info>("40_pet_levelup");
		Assert.Equal("300", detail._price.text);

		detail.SendMessage("Set_LevelUp");
		Scene.Until(() => SaveLoad.instance.pet_level[0] == 2);
		Engine.RunFrames(1);

		Assert.Equal("2", Account().m_Objects[Pet(0)].m_Data["pet_lv"]);
		Assert.Equal(700, Account().Get_Item(1, 1));
		Assert.Equal(700, SaveLoad.instance.Load_Gold());
		Assert.Equal("2", detail._leveltext.text);
		Assert.Equal("2", Row(0).m_level.text);
		Assert.Equal("700", Find<UILabel>("gold").text);
		Assert.Empty(Scene.Exceptions());
	}

	// an egg or a level that costs more than the player has shows the shortage and sends nothing
	[Fact]
	public void Too_little_currency_changes_nothing()
	{
		shop_pet shop = Open();
		Scene.Give(Account(), 299, 39);
		menu_popup popup = GameObject.FindGameObjectWithTag("POPUP_INFO").GetComponent<menu_popup>();

		shop.SendMessage("Set_PetHatch1");
		Engine.RunFrames(5);
		Assert.True(Shown("011_Popup_Panel(Clone)"));
		Assert.True(popup._ruby.activeSelf);

		Row(0).SendMessage("levelbtnClick");
		GameObject.Find("40_pet_levelup").SendMessage("Set_LevelUp");
		Engine.RunFrames(5);
		Assert.True(popup._coin.activeSelf);

		Assert.Equal(39, Account().Get_Item(1, 2));
		Assert.Equal(299, Account().Get_Item(1, 1));
		Assert.Equal(39, SaveLoad.instance.Load_Ruby());
		Assert.Equal(299, SaveLoad.instance.Load_Gold());
		Assert.Equal(1, SaveLoad.instance.GetCountPet());
		Assert.Equal(1, SaveLoad.instance.pet_level[0]);
		Assert.Equal("1", Account().m_Objects[Pet(0)].m_Data["pet_lv"]);
	}

	// the server's refusals are retried; the sixth is shown and the hatch ends without a pet
	[Fact]
	public void A_hatch_the_server_refuses_shows_its_error()
	{
		shop_pet shop = Open();
		Scene.Give(Account(), 0, 50);
		RalrevikServer.Refuse = 6;

		shop.SendMessage("Set_PetHatch1");
		Scene.Until(() => Scene.PopupText() != null);

		Assert.Equal("ERROR = " + (int)Ralrevik_Error.E_NO_ACCOUNT, Scene.PopupText());
		Assert.Equal(50, Account().Get_Item(1, 2));
		Assert.Equal(1, SaveLoad.instance.GetCountPet());
		Assert.False(Shown("10_pet_prize"));
	}
}
