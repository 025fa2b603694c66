/*
 * Runs the pre-game skill and item shop panel. Show_GameItem resets the selection and highlights
 * the hunter skill. Each tap on a skill or shop item rewrites the shared detail area (level label,
 * name and description sprites, price, and one main action button) and moves a highlight frame
 * onto the tapped icon. The main button's UIButtonMessage target is switched between
 * Set_UpgradeSkill, Set_BuyItem and the empty finished, so one button serves upgrading, buying and
 * a done state. Spending goes through SaveLoad.Use_Gold and then a server request, whose callback
 * (SkillUpgrade or BuyItemResult) refreshes the panel and the top item table. Starting a run
 * spends a paddle and confirms it with the server through PaddleUse; Init must run before any path
 * that messages mGameController.
 */
using UnityEngine;
using System;

/// <summary>
/// The inspector-set icons below are the parents that the highlight frame is moved under. The rest
/// of the UI is looked up by scene object name or tag on every use, so renaming those objects
/// breaks the lookups.
/// </summary>
public class menu_item : MonoBehaviour
{
	/// <summary>
	/// Skill icons. The hunter icon is wide, so Update_Select_Icon stretches and shifts the
	/// highlight when it is placed there.
	/// </summary>
	public GameObject hunter_Icon;
	public GameObject stamina_Icon;
	public GameObject life_Icon;
	public GameObject block_Icon;
	public GameObject skill_Icon;

	/// <summary>
	/// One icon per SHOP_ITEM value; Update_Select_Icon parents the highlight under the one that
	/// matches m_selectItem.
	/// </summary>
	public GameObject itemheart_Icon;
	public GameObject itemfire_Icon;
	public GameObject itemstar_Icon;
	public GameObject iteminchworm_Icon;
	public GameObject itemmystery_Icon;
	public GameObject itemshowtime_Icon;
	public GameObject itemrevival_Icon;
	public GameObject itemangryhunter_Icon;

	/// <summary>
	/// select_Icon is the moving highlight frame. The MenuItem_Icon on selected_Icon's parent
	/// mirrors the highlighted icon's type, level and item, and MainSelected_Icon shows the helper
	/// won from a mystery box.
	/// </summary>
	public GameObject select_Icon;
	public GameObject selected_Icon;
	public GameObject MainSelected_Icon;



	/// <summary>
	/// The price label and coin image are hidden when a skill is at its cap and shown again when an
	/// uncapped skill or any item is selected.
	/// </summary>
	public UILabel _itempricetext;
	public UISprite item_coin_img;


	/// <summary>
	/// Set only by Init and null until then, so Set_Mainmenu, Set_GameItem and PaddleCallBack need
	/// Init to have run first.
	/// </summary>
	private GameObject mGameController;

	/// <summary>
	/// Set_GameSkill clears the item and Set_SelectItem clears the skill, so after either call at
	/// most one of these two is non-NULL. That decides which icon Update_Select_Icon targets and
	/// whether the main button upgrades or buys.
	/// </summary>
	private Definition_DataType.MENU_SKILL m_selectSkill;
	private Definition_DataType.SHOP_ITEM m_selectItem = Definition_DataType.SHOP_ITEM.ITEM_NULL;


	/// <summary>
	/// Loading indicator shown around server calls. It is passed to the request helpers and hidden
	/// again in PaddleCallBack and onSaveData.
	/// </summary>
	private GameObject m_ObjloadingIcon;
	/// <summary>
	/// Reset to true on each Set_UpgradeSkill call and cleared there when the selected skill is
	/// already at its cap.
	/// </summary>
	private bool _buyflag = true;
	/// <summary>
	/// Starts at -1, so the first Init_GameItem sees a different character for any non-negative
	/// selectchr and clears the selection.
	/// </summary>
	private int prev_selectchar = -1;
	void Start()
	{
		// Found by tag, so an active object tagged LOADING_ICON must exist when the panel starts.
		m_ObjloadingIcon = GameObject.FindGameObjectWithTag ("LOADING_ICON");

		// Resets the fireball count and restores normal time speed in case an earlier screen
		// paused the game; Init repeats both resets.
		BaseGame.SetFireball_count(0);
		
		Time.timeScale = 1f;
	}

	void CloseButtonClick()
	{
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);

		// Leaves the shop, then unregisters the back-key handler that Show_GameItem added.
		// Set_Mainmenu destroys this object, but Unity defers Destroy to the end of the frame, so
		// this line still runs.
		Set_Mainmenu ();
		androidMng.Instance.Delete_ProcCancel ();

	}
	private void Set_Mainmenu()
	{
		// The mode is switched to title/main menu before Go_MainMenu is sent. The panel is then
		// slid out and this GameObject destroyed, so nothing on this component should be used
		// afterwards.
		mGameController.SendMessage ("ChangeMode", new ChangeModeOption (ChangeModeOption.MAIN_MODE.MODE_TITLE, ChangeModeOption.SUB_MODE.SUBMODE_MAINMENU));
		mGameController.SendMessage ("Go_MainMenu");
		Util_Game.Move_Panel (this.gameObject, false);
		Destroy (this.gameObject);

	}

	private void Set_GameItem()
	{
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);

		// Use_Paddle(1) spends one paddle locally and reports whether one was available. With
		// none, the controller shows its no-paddle notice and no server call is made.
		if( SaveLoad.instance.Use_Paddle(1) == true )
		{
			SetStartGame();
		}
		else
		{			
			mGameController.SendMessage("Show_NoPaddle");
		}

	}

	private void SetStartGame()
	{

		Utils.Log.t ("SetStartGame");
		
		// The play count rises as soon as the request is sent, before the server answers.
		BaseGame.playCount += 1;

		// The loading icon stays up until PaddleCallBack hides it, on success or failure.
		Util_Game.Move_Panel (m_ObjloadingIcon, true);

		JalreTia.RalrevikPacket.Instance.PaddleUse (this.PaddleCallBack);
	}

	private void PaddleCallBack(int Code)
	{
		Utils.Log.t ("PaddleCallBack Code = " + Code);

		Util_Game.Move_Panel (m_ObjloadingIcon, false);

		// Only the success code starts the run. The block-break count and both show-time counters
		// are zeroed for the new game, the controller is asked for the loading panel, and this
		// panel slides away.
		if (Code == (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR) {
			SaveLoad.instance.Set_BreakBlockNum (0);
			
			BaseGame.iShowTimeCount = 0;
			BaseGame.iUseShowTimeItemCount = 0;
			
			BaseGame.sound.Play_OneShot(CM_SOUND.SFX_STARTBUTTON);
			mGameController.SendMessage ("ShowLoadingPannel");

			// When the selected pet is number 18, that pet's stat at its current level (pet_level
			// indexed by the same number) is added to treasure, truncated to int.
			if( 18 == SaveLoad.instance.selectpet)
			{
				SaveLoad.instance.Plus_Treasure( (int)DataManager.instance.Get_PetStat(18, SaveLoad.instance.pet_level[18]) );
			}
			
			Util_Game.Move_Panel (this.gameObject, false);

			// All back-key handlers are cleared because the shop is left for gameplay.
			androidMng.Instance.DeleteAll_ProcCancel ();
		} else {
			// Any other code leaves the panel open and shows the raw code.
			popup.Popmessage.Popup (null, "Paddle Error : " + Code.ToString ());
		}
	}

	public void Init ()
	{
		// Caches the controller that every mode change and notice is sent to.
		mGameController = GameObject.FindGameObjectWithTag("GameController");

		
		
		BaseGame.SetFireball_count(0);

		Time.timeScale = 1f;
	}
	public void Show_GameItem ()
	{
		// Order matters here. The selection and hunter highlight are set up first, then the panel
		// is shown. The helper slot is locked last, so a helper already won (helper_number
		// non-zero) stays locked when the panel reopens.
		Init_GameItem ();

		Init_MenuItem();

		Util_Game.Move_Panel (this.name, true);

		if (BaseGame.helper_number != 0) {
			Set_RandomBox ();
		
		}

		// While the panel is open, the Android back key is routed to Set_Mainmenu.
		// CloseButtonClick and a successful PaddleCallBack remove that route.
		androidMng.Instance.Insert_ProcCancel (this.gameObject, "Set_Mainmenu");

	}

	private void Hide_GameItem ()
	{
		Util_Game.Move_Panel (this.name, false);

	}

	private void Init_MenuItem()
	{
		// Registers four menu item indices in this fixed order each time the panel is shown.
		Util_Game.Add_MenuItemIdex (Definition_DataType.MENU_ITEM.MULTY);
		Util_Game.Add_MenuItemIdex (Definition_DataType.MENU_ITEM.FIRE);
		Util_Game.Add_MenuItemIdex (Definition_DataType.MENU_ITEM.GUNE);
		Util_Game.Add_MenuItemIdex (Definition_DataType.MENU_ITEM.MAGNETIC);
	}

	private void setStartButtonLangTxt ()
	{
		// The start label sprite is named from the language code, for example but_txt_start_ plus
		// the code. If the atlas lacks that sprite, the English one is used, and MakePixelPerfect
		// then resizes the label to the chosen sprite.
		UISprite button_txt = GameObject.Find("11_main_start_txt").GetComponent<UISprite>(); 

		button_txt.spriteName = "but_txt_start_" + SaveLoad.instance.Get_LangName();
		UIAtlas.Sprite sprtie = button_txt.atlas.GetSprite(button_txt.spriteName);
		if(sprtie == null){
			button_txt.spriteName = "but_txt_start_en";
		}
		
		button_txt.MakePixelPerfect();


	}


	private void setUpgradeButtonMessage(string functionName)
	{
		// Changes which method the main button calls by name. Set_GameSkill and Set_SelectItem
		// point it at Set_UpgradeSkill, Set_BuyItem or the empty finished.
		UIButtonMessage btn = GameObject.Find("0_main_item_button").GetComponent<UIButtonMessage>(); 
		btn.functionName = functionName;
	
	}


	/// <summary>
	/// State 0 shows the upgrade label, 1 shows the done label and disables the UIButton, and 2
	/// shows the buy label. Each falls back to the English sprite when the language sprite is
	/// missing, and any other state changes nothing.
	/// </summary>
	private void setUpgradeButtonLangTxt (int state) 
	{
		UISprite button_txt = GameObject.Find("0_main_item_button_txt").GetComponent<UISprite>();
		
		UIButton btn = GameObject.Find("0_main_item_button").GetComponent<UIButton>(); 
		
		if(state == 0)
		{	

			button_txt.spriteName = "but_txt_upgrade_" + SaveLoad.instance.Get_LangName();
			UIAtlas.Sprite sprtie = button_txt.atlas.GetSprite(button_txt.spriteName);
			if(sprtie == null){
				button_txt.spriteName = "but_txt_upgrade_en";
			}

			button_txt.MakePixelPerfect();
		}
		else if(state == 1)
		{
			btn.enabled = false;
			button_txt.spriteName = "but_txt_done_" + SaveLoad.instance.Get_LangName();
			UIAtlas.Sprite sprtie = button_txt.atlas.GetSprite(button_txt.spriteName);
			if(sprtie == null){
				button_txt.spriteName = "but_txt_done_en";
			}
			
			button_txt.MakePixelPerfect();

		}
		else if(state == 2)
		{	

			// Buy sprite names carry a _1 suffix, for example but_txt_buy_en_1 for the fallback.
			button_txt.spriteName = "but_txt_buy_" + SaveLoad.instance.Get_LangName() + "_1";
			UIAtlas.Sprite sprtie = button_txt.atlas.GetSprite(button_txt.spriteName);
			if(sprtie == null){
				button_txt.spriteName = "but_txt_buy_en_1";
			}
			
			button_txt.MakePixelPerfect();
		}

	}

	private void Init_GameItem ()
	{
		// The hero skill slot and its level depend on selectchr, so the selection is cleared when
		// the character differs from prev_selectchar. Set_GameSkill then selects HUNTER in either
		// case.
		if (prev_selectchar != SaveLoad.instance.selectchr) {
			m_selectSkill = Definition_DataType.MENU_SKILL.NULL;
			m_selectItem = Definition_DataType.SHOP_ITEM.ITEM_NULL;
		}
		Set_GameSkill (Definition_DataType.MENU_SKILL.HUNTER);

		setStartButtonLangTxt();
	}

	/// <summary>
	/// Tap handler: plays the select sound and shows one skill. It is private and takes no
	/// arguments, the same shape as the main button's targets that are called by name.
	/// </summary>
	private void Shop_Skill1 ()
	{
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_ITEMSELECT);

		Set_GameSkill (Definition_DataType.MENU_SKILL.STRENGTH);
	}

	private void Shop_Skill2 ()
	{
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_ITEMSELECT);

		Set_GameSkill (Definition_DataType.MENU_SKILL.STAMINA);
	}

	private void Shop_Skill3 ()
	{

		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_ITEMSELECT);

		Set_GameSkill (Definition_DataType.MENU_SKILL.HUNTER);
	}
	
	private void Shop_Skill4 ()
	{

		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_ITEMSELECT);

		// The fourth skill slot depends on the selected character. Characters 0 to 7 each map to
		// one hero skill, and any other index falls back to ADDBONUS, the same as character 5.
		switch (SaveLoad.instance.selectchr) {
		case 0:
			Set_GameSkill (Definition_DataType.MENU_SKILL.LUCKY);
			break;
		case 1:
			Set_GameSkill (Definition_DataType.MENU_SKILL.EXP);
			break;
		case 2:
			Set_GameSkill (Definition_DataType.MENU_SKILL.MAGNETIC);
			break;
		case 3:
			Set_GameSkill (Definition_DataType.MENU_SKILL.COIN);
			break;
		case 4:
			Set_GameSkill (Definition_DataType.MENU_SKILL.REVIVAL);
			break;
		case 5:
			Set_GameSkill (Definition_DataType.MENU_SKILL.ADDBONUS);
			break;

		case 6:
			Set_GameSkill (Definition_DataType.MENU_SKILL.LAZER);
			break;
		case 7:
			Set_GameSkill (Definition_DataType.MENU_SKILL.LEVELBONUS);
			break;
		default:
			Set_GameSkill (Definition_DataType.MENU_SKILL.ADDBONUS);
			break;
		}
	}

	private void Shop_Skill5 ()
	{

		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_ITEMSELECT);

		Set_GameSkill (Definition_DataType.MENU_SKILL.BLOCK);
	}

	/// <summary>
	/// The item tap handlers map slots 1 to 8 to heart, inchworm, star, fire, mystery, showtime,
	/// revival and angry hunter. This is not the order of the SHOP_ITEM values.
	/// </summary>
	private void Shop_Item1 ()
	{

		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_ITEMSELECT);

		Set_SelectItem (Definition_DataType.SHOP_ITEM.ITEM_HEART);
	}

	private void Shop_Item2 ()
	{

		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_ITEMSELECT);

		Set_SelectItem (Definition_DataType.SHOP_ITEM.ITEM_INCHWORM);
	}

	private void Shop_Item3 ()
	{

		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_ITEMSELECT);

		Set_SelectItem (Definition_DataType.SHOP_ITEM.ITEM_STAR);
	}

	private void Shop_Item4 ()
	{

		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_ITEMSELECT);

		Set_SelectItem (Definition_DataType.SHOP_ITEM.ITEM_FIRE);
	}

	private void Shop_Item5 ()
	{

		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_ITEMSELECT);

		Set_SelectItem (Definition_DataType.SHOP_ITEM.ITEM_MYSTERY);
	}

	private void Shop_Item6 ()
	{

		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_ITEMSELECT);

		Set_SelectItem (Definition_DataType.SHOP_ITEM.ITEM_SHOWTIME);
	}

	private void Shop_Item7 ()
	{

		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_ITEMSELECT);

		Set_SelectItem (Definition_DataType.SHOP_ITEM.ITEM_REVIVAL);
	}

	private void Shop_Item8 ()
	{

		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_ITEMSELECT);

		Set_SelectItem (Definition_DataType.SHOP_ITEM.ITEM_ANGRYHUNTER);
	}

	/// <summary>
	/// Maps a MENU_SKILL value to a resource name at index value minus one, so value 1 gives
	/// item_life_ and value 11 gives hero_skill_8_2. Values outside 1 to 11 throw
	/// IndexOutOfRangeException.
	/// </summary>
	private string Get_ShopSkillName (Definition_DataType.MENU_SKILL _skill)
	{
		int _idx = (int)_skill;
		string[] _RessName = new string[] {
			"item_life_",
			"item_stamina_",
			"hunter",
			"hero_skill_1_2",
			"hero_skill_2_2",
			"hero_skill_3_2",
			"hero_skill_4_2",
			"hero_skill_5_2",
			"hero_skill_6_2",
			"hero_skill_7_2",
			"hero_skill_8_2"};

		return _RessName [_idx - 1];
	}

	private int Get_ShopSkillPrice (int _level)
	{
		// The price table id comes from m_selectSkill, not from an argument: 3 for HUNTER, 5 for
		// BLOCK, 4 for every hero skill, and 0 for anything else, including STRENGTH and STAMINA.
		// For example, HUNTER at level 4 looks up table 3 at level 4.
		int _Id = 0;

		if (m_selectSkill == Definition_DataType.MENU_SKILL.HUNTER) {
			_Id = 3;
		} else if (m_selectSkill == Definition_DataType.MENU_SKILL.BLOCK) {
			_Id = 5;
		} else if (m_selectSkill == Definition_DataType.MENU_SKILL.LUCKY || m_selectSkill == Definition_DataType.MENU_SKILL.EXP || m_selectSkill == Definition_DataType.MENU_SKILL.MAGNETIC
		           || m_selectSkill == Definition_DataType.MENU_SKILL.COIN || m_selectSkill == Definition_DataType.MENU_SKILL.REVIVAL || m_selectSkill == Definition_DataType.MENU_SKILL.ADDBONUS
		           || m_selectSkill == Definition_DataType.MENU_SKILL.LAZER || m_selectSkill == Definition_DataType.MENU_SKILL.LEVELBONUS) {
			_Id = 4;
		}
		
		return DataManager.instance.Get_skillPrice (_Id, _level);
	}

	private int Get_ShopItemPrice (Definition_DataType.SHOP_ITEM _item)
	{
		// Looks up the price by the integer value of the SHOP_ITEM.
		return DataManager.instance.Get_ItemPrice ((int)_item);
	}

	private void Set_GameSkill (Definition_DataType.MENU_SKILL _skill)
	{

		// Rebuilds the shared detail area for a skill. The upgrade label set here is set again, or
		// replaced by done, in the branch below.
		setUpgradeButtonLangTxt(0);

		// Selecting a skill clears the item, so Update_Select_Icon and the main button act on the
		// skill.
		m_selectSkill = _skill;
		m_selectItem = Definition_DataType.SHOP_ITEM.ITEM_NULL;
		
		UILabel skilllevel = GameObject.Find ("0_main_item_level").GetComponent<UILabel> ();
		tk2dSprite skillname_img = GameObject.Find ("0_main_item_skill_img").GetComponent<tk2dSprite> ();
		UILabel skillinfo_num = GameObject.Find ("0_main_item_text_num").GetComponent<UILabel> ();
		tk2dSprite skillinfo_img = GameObject.Find ("0_main_item_text_img").GetComponent<tk2dSprite> ();
		
		skilllevel.enabled = true;
		
		// Stays 0 for a skill that matches no branch, such as NULL. In that case the level label,
		// price and button keep their previous values.
		int _upgradeLevel = 0;
		
		// 스킬 Level
		if (_skill == Definition_DataType.MENU_SKILL.STRENGTH) {
			// Below the cap, the label shows the level to be bought (stored level + 1) with its
			// price, and the button targets Set_UpgradeSkill. At the cap, the label shows the
			// stored level, the button shows done and targets finished, and the price is hidden.
			// For example, chr_skill1_level 2 under a cap of 5 shows 3.
			_upgradeLevel = SaveLoad.instance.chr_skill1_level;
			if (_upgradeLevel < SaveLoad.instance.maxStranthLevel) {
				skilllevel.text = "" + (_upgradeLevel + 1);
				this._itempricetext.text = String.Format ("{0:###,###,###,##0}", Get_ShopSkillPrice(_upgradeLevel));
				setUpgradeButtonLangTxt(0);
				setUpgradeButtonMessage("Set_UpgradeSkill");
				item_coin_img.gameObject.SetActive(true);
				_itempricetext.gameObject.SetActive(true);
			} else {
				skilllevel.text = "" + _upgradeLevel;
				this._itempricetext.text = String.Format ("{0:###,###,###,##0}", Get_ShopSkillPrice(_upgradeLevel));
				setUpgradeButtonLangTxt(1);
				setUpgradeButtonMessage("finished");
				item_coin_img.gameObject.SetActive(false);
				_itempricetext.gameObject.SetActive(false);
			}
		} else if (_skill == Definition_DataType.MENU_SKILL.STAMINA) {
			_upgradeLevel = SaveLoad.instance.chr_skill2_level;
			if (_upgradeLevel < SaveLoad.instance.maxSteminaLevel) {
				skilllevel.text = "" + (_upgradeLevel + 1);
				this._itempricetext.text = String.Format ("{0:###,###,###,##0}", Get_ShopSkillPrice(_upgradeLevel));
				setUpgradeButtonLangTxt(0);
				setUpgradeButtonMessage("Set_UpgradeSkill");
				item_coin_img.gameObject.SetActive(true);
				_itempricetext.gameObject.SetActive(true);
			} else {
				skilllevel.text = "" + _upgradeLevel;
				this._itempricetext.text = String.Format ("{0:###,###,###,##0}", Get_ShopSkillPrice(_upgradeLevel));
				setUpgradeButtonLangTxt(1);
				setUpgradeButtonMessage("finished");
				item_coin_img.gameObject.SetActive(false);
				_itempricetext.gameObject.SetActive(false);
			}
		} else if (_skill == Definition_DataType.MENU_SKILL.HUNTER) {
			_upgradeLevel = SaveLoad.instance.chr_skill3_level;
			// HUNTER's cap is fixed at 10 rather than read from SaveLoad, so a level of 10 shows
			// 10 and done.
			if (_upgradeLevel < 10) {
				skilllevel.text = "" + (_upgradeLevel + 1);
				this._itempricetext.text = String.Format ("{0:###,###,###,##0}", Get_ShopSkillPrice(_upgradeLevel));
				setUpgradeButtonLangTxt(0);
				setUpgradeButtonMessage("Set_UpgradeSkill");
				item_coin_img.gameObject.SetActive(true);
				_itempricetext.gameObject.SetActive(true);
			} else {
				skilllevel.text = "" + _upgradeLevel;
				this._itempricetext.text = String.Format ("{0:###,###,###,##0}", Get_ShopSkillPrice(_upgradeLevel));
				setUpgradeButtonLangTxt(1);
				setUpgradeButtonMessage("finished");
				item_coin_img.gameObject.SetActive(false);
				_itempricetext.gameObject.SetActive(false);
			}
		} else if (_skill == Definition_DataType.MENU_SKILL.BLOCK) {
			_upgradeLevel = SaveLoad.instance.chr_skill5_level;
			if (_upgradeLevel < SaveLoad.instance.maxBlockLevel) {
				skilllevel.text = "" + (_upgradeLevel + 1);
				this._itempricetext.text = String.Format ("{0:###,###,###,##0}", Get_ShopSkillPrice(_upgradeLevel));
				setUpgradeButtonLangTxt(0);
				setUpgradeButtonMessage("Set_UpgradeSkill");
				item_coin_img.gameObject.SetActive(true);
				_itempricetext.gameObject.SetActive(true);
			} else {
				// At the cap, BLOCK shows maxBlockLevel itself instead of the stored level.
				skilllevel.text = SaveLoad.instance.maxBlockLevel.ToString();
				this._itempricetext.text = String.Format ("{0:###,###,###,##0}", Get_ShopSkillPrice(_upgradeLevel));
				setUpgradeButtonLangTxt(1);
				setUpgradeButtonMessage("finished");
				item_coin_img.gameObject.SetActive(false);
				_itempricetext.gameObject.SetActive(false);
			}
		} else if (_skill == Definition_DataType.MENU_SKILL.LUCKY || _skill == Definition_DataType.MENU_SKILL.EXP || _skill == Definition_DataType.MENU_SKILL.MAGNETIC
		           || _skill == Definition_DataType.MENU_SKILL.COIN || _skill == Definition_DataType.MENU_SKILL.REVIVAL || _skill == Definition_DataType.MENU_SKILL.ADDBONUS
		           || _skill == Definition_DataType.MENU_SKILL.LAZER || _skill == Definition_DataType.MENU_SKILL.LEVELBONUS) {
			// Hero skills store one level per character, indexed by selectchr, with a fixed cap of
			// 20.
			_upgradeLevel = SaveLoad.instance.chr_skill4_level [SaveLoad.instance.selectchr];
			if (_upgradeLevel < 20) {
				skilllevel.text = "" + (_upgradeLevel + 1);
				this._itempricetext.text = String.Format ("{0:###,###,###,##0}", Get_ShopSkillPrice(_upgradeLevel));
				setUpgradeButtonLangTxt(0);
				setUpgradeButtonMessage("Set_UpgradeSkill");
				item_coin_img.gameObject.SetActive(true);
				_itempricetext.gameObject.SetActive(true);
			} else {
				skilllevel.text = "" + _upgradeLevel;
				this._itempricetext.text = String.Format ("{0:###,###,###,##0}", Get_ShopSkillPrice(_upgradeLevel));
				setUpgradeButtonLangTxt(1);
				setUpgradeButtonMessage("finished");
				item_coin_img.gameObject.SetActive(false);
				_itempricetext.gameObject.SetActive(false);
			}
		}
		
		// 스킬 텍스트 변경 부분
		if (!skillname_img.SetSprite ("txt_skill_itemname_" + (int)_skill + "_" + SaveLoad.instance.Get_LangName())) {
			skillname_img.SetSprite ("txt_skill_itemname_" + (int)_skill + "_en");
		}
		
		if (!skillinfo_img.SetSprite ("txt_skill_itemexp_" + (int)_skill + "_" + SaveLoad.instance.Get_LangName())) {
			skillinfo_img.SetSprite ("txt_skill_itemexp_" + (int)_skill + "_en");
		}

		if (_skill == Definition_DataType.MENU_SKILL.HUNTER) {
			// The effect line reads different levels: HUNTER and STAMINA use the stored level,
			// STRENGTH and BLOCK the next one. The first test checks _skill and the rest check
			// m_selectSkill, which hold the same value here.
			skillinfo_num.text = "" + DataManager.instance.get_SubSkill3_value (_upgradeLevel) + " Brick(s)";
		} else if (m_selectSkill == Definition_DataType.MENU_SKILL.STRENGTH) {
			skillinfo_num.text = "+" + DataManager.instance.get_SubSkill1_value (_upgradeLevel + 1) + " Health";
		} else if (m_selectSkill == Definition_DataType.MENU_SKILL.STAMINA) {
			skillinfo_num.text = "-" + DataManager.instance.get_SubSkill2_value (_upgradeLevel) + " Damage";
		} else if (m_selectSkill == Definition_DataType.MENU_SKILL.BLOCK) {
			skillinfo_num.text = "+" + DataManager.instance.get_SubSkill5_value (_upgradeLevel+1) + " Score";
		} else {
			// Hero skill effect formats are picked by selectchr, one suffix for each index 0 to 7.
			// get_SubSkill4_value supplies the number; for example, character 1 with a value of 15
			// shows +15%.
			string[] _number = new string[] { "+{0} Coin(s)", 
				"+{0}%", 
				"+{0} Sec",
				"+{0}%",
				"+{0}",
				"+{0}",
				"-{0} Damage",
				"+{0}%"};
			skillinfo_num.text = String.Format (_number [SaveLoad.instance.selectchr],
			                                   DataManager.instance.get_SubSkill4_value (SaveLoad.instance.selectchr,_upgradeLevel));
		}
		
	
		// Moves the highlight, then bounces it. A tween is added only when no TweenScale is
		// already attached: a 0.2 s BounceIn from 1.2 times the current scale down to it, for
		// example 190.8 to 159 for the standard frame. The tween destroys itself when finished, so
		// the next tap can add a fresh one.
		UnityEngine.GameObject ret = Update_Select_Icon ();
		if(ret.GetComponent<TweenScale>() == null)
		{
		TweenScale ts = ret.AddComponent<TweenScale>();
		ts.from = ret.transform.localScale * 1.2f;
		ts.to = ret.transform.localScale;
		ts.duration = 0.2f;
		ts.method = UITweener.Method.BounceIn;
		ts.onFinished = (UITweener tween) => {
			Destroy(tween);
		};
		}
		// selected_Icon gets the same bounce, with the same guard, so repeated taps during a
		// running tween do not stack TweenScale components.
		if(selected_Icon.GetComponent<TweenScale>() == null)
		{
		TweenScale ts1 = selected_Icon.AddComponent<TweenScale>();

		ts1.from = selected_Icon.transform.localScale * 1.2f;
		ts1.to = selected_Icon.transform.localScale;
		ts1.duration = 0.2f;
		ts1.method = UITweener.Method.BounceIn;
		ts1.onFinished = (UITweener tween) => {
			Destroy(tween);
		};
	}
		

	}
	
	/// <summary>
	/// Empty target for the main button at a cap or after a helper is won, so tapping the button
	/// then does nothing.
	/// </summary>
	void finished()
	{
	
	}
	
	
	/// <summary>
	/// Re-checks the cap for m_selectSkill with the same limits Set_GameSkill uses. At the cap, the
	/// method does nothing.
	/// </summary>
	private void Set_UpgradeSkill ()
	{
		
		int _upgradeLevel = 0;
		
		_buyflag = true;
		
		if (m_selectSkill == Definition_DataType.MENU_SKILL.STRENGTH) {
			_upgradeLevel = SaveLoad.instance.chr_skill1_level;
			if (_upgradeLevel >= SaveLoad.instance.maxStranthLevel) {
				_buyflag = false;
			}
		} else if (m_selectSkill == Definition_DataType.MENU_SKILL.STAMINA) {
			_upgradeLevel = SaveLoad.instance.chr_skill2_level;
			if (_upgradeLevel >= SaveLoad.instance.maxSteminaLevel) {
				_buyflag = false;
			}
		} else if (m_selectSkill == Definition_DataType.MENU_SKILL.HUNTER) {
			_upgradeLevel = SaveLoad.instance.chr_skill3_level;
			if (_upgradeLevel >= 10) {
				_buyflag = false;
			}
		} else if (m_selectSkill == Definition_DataType.MENU_SKILL.BLOCK) {
			_upgradeLevel = SaveLoad.instance.chr_skill5_level;
			if (_upgradeLevel >= SaveLoad.instance.maxBlockLevel) {
				_buyflag = false;
			}
		} else if (m_selectSkill == Definition_DataType.MENU_SKILL.LUCKY || m_selectSkill == Definition_DataType.MENU_SKILL.EXP || m_selectSkill == Definition_DataType.MENU_SKILL.MAGNETIC
		           || m_selectSkill == Definition_DataType.MENU_SKILL.COIN || m_selectSkill == Definition_DataType.MENU_SKILL.REVIVAL || m_selectSkill == Definition_DataType.MENU_SKILL.ADDBONUS
		           || m_selectSkill == Definition_DataType.MENU_SKILL.LAZER || m_selectSkill == Definition_DataType.MENU_SKILL.LEVELBONUS) {
			_upgradeLevel = SaveLoad.instance.chr_skill4_level [SaveLoad.instance.selectchr];
			if (_upgradeLevel >= 20) {
				_buyflag = false;
			}
		}
		
		if (_buyflag) {

			// Gold is deducted locally through Use_Gold. When that succeeds, the level is
			// incremented in SaveLoad before the request, which carries the price, a per-skill key
			// and the new level.
			int _price = Get_ShopSkillPrice(_upgradeLevel);

			if (SaveLoad.instance.Use_Gold (Get_ShopSkillPrice(_upgradeLevel))) {
			
				GameUserData gameUserData = new GameUserData();

				if (m_selectSkill == Definition_DataType.MENU_SKILL.STRENGTH) {
					SaveLoad.instance.chr_skill1_level++;
					gameUserData.UserSkillUpdateSend(this.SkillUpgrade, m_ObjloadingIcon, _price, "HP_lv", SaveLoad.instance.chr_skill1_level);
				} else if (m_selectSkill == Definition_DataType.MENU_SKILL.STAMINA) {
					SaveLoad.instance.chr_skill2_level++;

					gameUserData.UserSkillUpdateSend(this.SkillUpgrade, m_ObjloadingIcon, _price, "ST_lv", SaveLoad.instance.chr_skill2_level);
				} else if (m_selectSkill == Definition_DataType.MENU_SKILL.HUNTER) {
					SaveLoad.instance.chr_skill3_level++;
					gameUserData.UserSkillUpdateSend(this.SkillUpgrade, m_ObjloadingIcon, _price, "Hunter_lv", SaveLoad.instance.chr_skill3_level);
				} else if (m_selectSkill == Definition_DataType.MENU_SKILL.BLOCK) {
					SaveLoad.instance.chr_skill5_level++;
					gameUserData.UserSkillUpdateSend(this.SkillUpgrade, m_ObjloadingIcon, _price, "Block_lv", SaveLoad.instance.chr_skill5_level);
				} else if (m_selectSkill == Definition_DataType.MENU_SKILL.LUCKY || m_selectSkill == Definition_DataType.MENU_SKILL.EXP || m_selectSkill == Definition_DataType.MENU_SKILL.MAGNETIC
				           || m_selectSkill == Definition_DataType.MENU_SKILL.COIN || m_selectSkill == Definition_DataType.MENU_SKILL.REVIVAL || m_selectSkill == Definition_DataType.MENU_SKILL.ADDBONUS
				           || m_selectSkill == Definition_DataType.MENU_SKILL.LAZER || m_selectSkill == Definition_DataType.MENU_SKILL.LEVELBONUS) {
					
					HeroData heroData = new HeroData();

					SaveLoad.instance.chr_skill4_level[SaveLoad.instance.selectchr]++;
					// Hero skill requests name the hero by a one-based, three-digit character
					// number; for example, selectchr 2 sends Hero_003.
					heroData.HeroSkillUpdateSend(this.SkillUpgrade, m_ObjloadingIcon, _price, String.Format("Hero_{0:000}", SaveLoad.instance.selectchr + 1), "skill_lv",SaveLoad.instance.chr_skill4_level[SaveLoad.instance.selectchr] );
				}

			} else {
				// Not enough gold: the info popup shows its empty-gold message and no level
				// changes.
				GameObject popInfo = GameObject.FindGameObjectWithTag("POPUP_INFO");
				popInfo.SendMessage("Show_Popup", POPUP_TYPE.EMPTY_GOLD);
			}
		}
		
	}

	private void SkillUpgrade(int resultcode)
	{
		// On success, the detail area is rebuilt from the already incremented level, the top item
		// table is refreshed, the loading icon is hidden and the data is saved. On failure, only
		// the code is shown.
		if (resultcode == (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR) {
			
			UpdateSkill();
			
			GameObject itemtable = GameObject.FindGameObjectWithTag("ITEM_TABLE");
			itemtable.SendMessage("Init_SetTop");

			BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_ITEMBUY);

			this.onBuyItem ();
		}
		else
		{
			popup.Popmessage.Popup (null, "skillupgrade Error : " +resultcode.ToString());
		}
	}

	private void onSaveData()
	{
		Util_Game.Move_Panel (m_ObjloadingIcon, false);
	}
	
	/// <summary>
	/// Hides the loading icon, then saves SaveLoad; reached after a successful skill upgrade.
	/// </summary>
	private void onBuyItem ()
	{
		

			this.onSaveData();

			SaveLoad.instance.Save_Data ();
	}
	
	private void UpdateSkill ()
	{
		
		
		// Re-running Set_GameSkill with the current skill reads the new level, moves the highlight
		// and replays the bounce. Both highlighted parents then get SetIcon(0).
		Set_GameSkill (m_selectSkill);
		
		select_Icon.transform.parent.GetComponent<MenuItem_Icon> ().SetIcon (0);
		selected_Icon.transform.parent.GetComponent<MenuItem_Icon> ().SetIcon (0);
	}
	
	private void Set_SelectItem (Definition_DataType.SHOP_ITEM _item)
	{
		// Selecting an item clears the skill, hides the level label and empties the effect line.
		m_selectItem = _item;
		m_selectSkill = Definition_DataType.MENU_SKILL.NULL;

		UILabel skilllevel = GameObject.Find ("0_main_item_level").GetComponent<UILabel> ();
		tk2dSprite skillname_img = GameObject.Find ("0_main_item_skill_img").GetComponent<tk2dSprite> ();
		UILabel skillinfo_num = GameObject.Find ("0_main_item_text_num").GetComponent<UILabel> ();
		tk2dSprite skillinfo_img = GameObject.Find ("0_main_item_text_img").GetComponent<tk2dSprite> ();
		
		skilllevel.enabled = false;

		// 스킬 텍스트 변경 부분
		if (!skillname_img.SetSprite ("txt_itemname_" + ((int)_item + 9) + "_" + SaveLoad.instance.Get_LangName())) {
			skillname_img.SetSprite ("txt_itemname_" + ((int)_item + 9) + "_en");
		}
		
		if (!skillinfo_img.SetSprite ("txt_itemexp_" + ((int)_item + 9) + "_" + SaveLoad.instance.Get_LangName())) {
			skillinfo_img.SetSprite ("txt_itemexp_" + ((int)_item + 9) + "_en");
		}
		
		skillinfo_num.text = string.Empty;
		
		// No cap check is made for items, so the price and coin reappear after a capped skill hid
		// them, and the button becomes a buy button targeting Set_BuyItem.
		item_coin_img.gameObject.SetActive(true);
		_itempricetext.gameObject.SetActive(true);
		
		this._itempricetext.text = String.Format ("{0:###,###,###,##0}", Get_ShopItemPrice (_item));
		setUpgradeButtonLangTxt(2);
		setUpgradeButtonMessage("Set_BuyItem");
		
		// Same guarded bounce as in Set_GameSkill, for the highlight and for selected_Icon.
		UnityEngine.GameObject ret = Update_Select_Icon ();
		if (ret.GetComponent<TweenScale> () == null) {
			TweenScale ts = ret.AddComponent<TweenScale> ();
			ts.from = ret.transform.localScale * 1.2f;
			ts.to = ret.transform.localScale;
			ts.duration = 0.2f;
			ts.method = UITweener.Method.BounceIn;
			ts.onFinished = (UITweener tween) => {
				Destroy (tween);
			};
		}

		if (selected_Icon.GetComponent<TweenScale> () == null) {
			TweenScale ts1 = selected_Icon.AddComponent<TweenScale> ();
			ts1.from = selected_Icon.transform.localScale * 1.2f;
			ts1.to = selected_Icon.transform.localScale;
			ts1.duration = 0.2f;
			ts1.method = UITweener.Method.BounceIn;
			ts1.onFinished = (UITweener tween) => {
				Destroy (tween);
			};
		}

		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_ITEMSELECT);
	}

	// 미스터리박스구매 시 처리
	void Set_RandomBox()
	{
		// Locks the booster slot named 2_1 inside BoosterTab to the won helper. Its icon becomes
		// helper_<number>, and its BoxCollider is disabled so it no longer receives taps.
		Transform t = GameObject.Find ("BoosterTab").transform.FindChild ("2_1");
		MenuItem_Icon mi = t.GetComponent<MenuItem_Icon>();

		mi.SetIcon("helper_" + BaseGame.helper_number);

		t.GetComponent<BoxCollider>().enabled = false;

	}

	private void Set_BuyItem ()
	{

		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_ITEMBUY);

		// The buy sound plays before the gold check. On a shortage, the select sound follows along
		// with the empty-gold popup.
		if (SaveLoad.instance.Use_Gold (Get_ShopItemPrice (m_selectItem))) {
			JalreTia.Ralrevik_ItemID _id = JalreTia.Ralrevik_ItemID.NULL;
			JalreTia.Ralrevik_ItemType _itemtype = JalreTia.Ralrevik_ItemType.NULL;
			
			// The session type is 1 for every item except the mystery box, which sends 0.
			int _sessionType = 1;	
			
			// The cases follow the SHOP_ITEM values: 0 heart, 1 fire, 2 star, 3 inchworm, 4
			// mystery, 5 showtime, 6 revival, 7 angry hunter. Any other value is sent as NULL type
			// and id.
			switch(m_selectItem)
			{
			case Definition_DataType.SHOP_ITEM.ITEM_HEART://heart
				_itemtype = JalreTia.Ralrevik_ItemType._4_TREASURE_POINT;
				_id = JalreTia.Ralrevik_ItemID._5_ADD_HP;
				break;
			case Definition_DataType.SHOP_ITEM.ITEM_STAR://star
				_itemtype = JalreTia.Ralrevik_ItemType._4_TREASURE_POINT;
				
				_id = JalreTia.Ralrevik_ItemID._7_ADD_EXP;
				break;
			case Definition_DataType.SHOP_ITEM.ITEM_FIRE://fire
				_itemtype = JalreTia.Ralrevik_ItemType._4_TREASURE_POINT;
				
				_id = JalreTia.Ralrevik_ItemID._6_FIRE_BALL;
				break;
			case Definition_DataType.SHOP_ITEM.ITEM_INCHWORM://inchWorm
				_itemtype = JalreTia.Ralrevik_ItemType._4_TREASURE_POINT;
				
				_id = JalreTia.Ralrevik_ItemID._8_INCH_WORM;
				break;
			case Definition_DataType.SHOP_ITEM.ITEM_MYSTERY://mistery
				_itemtype = JalreTia.Ralrevik_ItemType._4_TREASURE_POINT;
				
				_id = JalreTia.Ralrevik_ItemID._9_SUPER_PET;
				_sessionType = 0;
				break;
			case Definition_DataType.SHOP_ITEM.ITEM_SHOWTIME://showTime
				_itemtype = JalreTia.Ralrevik_ItemType._4_TREASURE_POINT;
				
				_id = JalreTia.Ralrevik_ItemID._10_SHOWTIME;
				break;
			case Definition_DataType.SHOP_ITEM.ITEM_REVIVAL://revival
				_itemtype = JalreTia.Ralrevik_ItemType._4_TREASURE_POINT;
				
				_id = JalreTia.Ralrevik_ItemID._11_REVIVAL;
				break;
			case Definition_DataType.SHOP_ITEM.ITEM_ANGRYHUNTER://angry
				_itemtype = JalreTia.Ralrevik_ItemType._4_TREASURE_POINT;
				
				_id = JalreTia.Ralrevik_ItemID._12_ANGRY_HUNTER;
				break;
			}
			
			// The request pays in coins (the _1_COIN type and id) for the item's price, names the
			// bought item by _itemtype and _id, and passes the server's code to BuyItemResult.
			ItemMenu item = new ItemMenu ();
			item.Buy (this.BuyItemResult, m_ObjloadingIcon, JalreTia.Ralrevik_ItemType._1_COIN, JalreTia.Ralrevik_ItemID._1_COIN, Get_ShopItemPrice(m_selectItem), _itemtype,_id,_sessionType);

		} else {
			BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);

			GameObject popInfo = GameObject.FindGameObjectWithTag("POPUP_INFO");
			popInfo.SendMessage("Show_Popup", POPUP_TYPE.EMPTY_GOLD);
		}
	}

	private void BuyItemResult(int resultcode)
	{
		if (resultcode == (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR) {
			// A mystery box resolves a helper only while none has been won (helper_number 0). A
			// later successful purchase changes nothing on screen.
			if (m_selectItem == Definition_DataType.SHOP_ITEM.ITEM_MYSTERY) {
				// 구매이력이 없으면...
				if(BaseGame.helper_number == 0)
				{
					// Integer Random.Range excludes its upper bound, giving 1 to 4. Since 2 is
					// replaced by 3, the result is 1, 3 or 4, with chances of 1/4, 1/2 and 1/4.
					int _helpnum = UnityEngine.Random.Range (1, 5);
					if (_helpnum == 2) {//2번은 강제로 마그네틱
						_helpnum = 3;	
					}
					
					BaseGame.helper_number = _helpnum;
					
					Set_RandomBox ();
					
					
					// The main selected icon, the booster slot and the detail sprites all switch
					// to the won helper, keyed helper_<n> and txt_randomitemname_<n>. The button
					// is set to done with an empty price.
					MainSelected_Icon.GetComponent<MenuItem_Icon> ().SetIcon ("helper_" + BaseGame.helper_number);
	
					UILabel skilllevel = GameObject.Find ("0_main_item_level").GetComponent<UILabel> ();
					tk2dSprite skillname_img = GameObject.Find ("0_main_item_skill_img").GetComponent<tk2dSprite> ();
					tk2dSprite skillinfo_img = GameObject.Find ("0_main_item_text_img").GetComponent<tk2dSprite> ();
					
					skilllevel.enabled = false;
					// 스킬 텍스트 변경 부분
					if (!skillname_img.SetSprite ("txt_randomitemname_" + BaseGame.helper_number + "_" + SaveLoad.instance.Get_LangName())) {
						skillname_img.SetSprite ("txt_randomitemname_" + BaseGame.helper_number + "_en");
					}
					
					if (!skillinfo_img.SetSprite ("txt_randomitemexp_" + BaseGame.helper_number + "_" + SaveLoad.instance.Get_LangName())) {
						skillinfo_img.SetSprite ("txt_randomitemexp_" + BaseGame.helper_number + "_en");
					}
					
					this._itempricetext.text = string.Empty;
					setUpgradeButtonLangTxt(1);
					setUpgradeButtonMessage("finished");
					
					
					GameObject itemtable = GameObject.FindGameObjectWithTag("ITEM_TABLE");
					itemtable.SendMessage("Init_SetTop");
				}
			} else {
				// For other items, both highlighted parents get SetIcon(-1) before the item table
				// is refreshed.
				Update_MenuItem (m_selectItem);
				
				GameObject itemtable = GameObject.FindGameObjectWithTag("ITEM_TABLE");
				itemtable.SendMessage("Init_SetTop");
			}
		} else {
			// The failure text is the localized buy-error string followed by the raw code.
			popup.Popmessage.Popup (null, Textmanager.Instance.getText(Textmanager.TEXTINDEX._BUYITEM_ERROR) + resultcode.ToString());
		}
	}

	private void Update_MenuItem (Definition_DataType.SHOP_ITEM _item)
	{
		
		
		select_Icon.transform.parent.GetComponent<MenuItem_Icon> ().SetIcon (-1);
		selected_Icon.transform.parent.GetComponent<MenuItem_Icon> ().SetIcon (-1);
		
	}
	
	private GameObject Update_Select_Icon ()
	{

		// Reparents the highlight under the icon of the selected skill, then of the selected item.
		// After Set_GameSkill or Set_SelectItem one of the two is NULL, and NULL matches no case,
		// so only the other switch moves the frame. Each placement centers the frame on the icon
		// at a 159 by 159 scale and keeps the existing z of position and scale.
		switch (m_selectSkill) {
		case Definition_DataType.MENU_SKILL.STRENGTH: // 체력
			select_Icon.transform.parent = life_Icon.transform;

			select_Icon.transform.localPosition = new Vector3 (0, 0, select_Icon.transform.localPosition.z);
			select_Icon.transform.localScale = new Vector3 (159, 159, select_Icon.transform.localScale.z);

			break;
		case Definition_DataType.MENU_SKILL.STAMINA: // 지구력
			select_Icon.transform.parent = stamina_Icon.transform;
			
			select_Icon.transform.localPosition = new Vector3 (0, 0, select_Icon.transform.localPosition.z);
			select_Icon.transform.localScale = new Vector3 (159, 159, select_Icon.transform.localScale.z);

			break;
		case Definition_DataType.MENU_SKILL.HUNTER: // 헌터
			// The hunter icon is wide, so the frame is scaled to 595 by 159 and shifted 220 to the
			// left.
			select_Icon.transform.parent = hunter_Icon.transform;
			
			select_Icon.transform.localPosition = new Vector3 (-220, 0, select_Icon.transform.localPosition.z);
			select_Icon.transform.localScale = new Vector3 (595, 159, select_Icon.transform.localScale.z);


			break;
		case Definition_DataType.MENU_SKILL.BLOCK: // 벽돌
			select_Icon.transform.parent = block_Icon.transform;
			
			select_Icon.transform.localPosition = new Vector3 (0, 0, select_Icon.transform.localPosition.z);
			select_Icon.transform.localScale = new Vector3 (159, 159, select_Icon.transform.localScale.z);


			break;
		case Definition_DataType.MENU_SKILL.LUCKY: // 돈 획득량
		case Definition_DataType.MENU_SKILL.EXP: // 젬 획득량
		case Definition_DataType.MENU_SKILL.MAGNETIC: // 자석시간
		case Definition_DataType.MENU_SKILL.COIN: // 화폐 획득량
		case Definition_DataType.MENU_SKILL.REVIVAL: // 부활 시간
		case Definition_DataType.MENU_SKILL.ADDBONUS: // 히어로 스킬 강도
		case Definition_DataType.MENU_SKILL.LAZER: // 공격력
		case Definition_DataType.MENU_SKILL.LEVELBONUS: // 레벨 획득 강도

			select_Icon.transform.parent = skill_Icon.transform;

			select_Icon.transform.localPosition = new Vector3 (0, 0, select_Icon.transform.localPosition.z);
			select_Icon.transform.localScale = new Vector3 (159, 159, select_Icon.transform.localScale.z);
			break;
		}
		

		// 상점 아이템이...
		switch (m_selectItem) {
		case Definition_DataType.SHOP_ITEM.ITEM_ANGRYHUNTER: // 성난 헌터 증가 아이템
			select_Icon.transform.parent = itemangryhunter_Icon.transform;

				select_Icon.transform.localPosition = new Vector3 (0, 0, select_Icon.transform.localPosition.z);
				select_Icon.transform.localScale = new Vector3 (159, 159, select_Icon.transform.localScale.z);
			
			
			break;
		case Definition_DataType.SHOP_ITEM.ITEM_REVIVAL: // 부활 시간 연장 아이템
			select_Icon.transform.parent = itemrevival_Icon.transform;

				select_Icon.transform.localPosition = new Vector3 (0, 0, select_Icon.transform.localPosition.z);
				select_Icon.transform.localScale = new Vector3 (159, 159, select_Icon.transform.localScale.z);
				
			break;
		case Definition_DataType.SHOP_ITEM.ITEM_SHOWTIME: // 쇼타임 추가 아이템
			select_Icon.transform.parent = itemshowtime_Icon.transform;

				select_Icon.transform.localPosition = new Vector3 (0, 0, select_Icon.transform.localPosition.z);
				select_Icon.transform.localScale = new Vector3 (159, 159, select_Icon.transform.localScale.z);
			
			break;
		case Definition_DataType.SHOP_ITEM.ITEM_FIRE:
			select_Icon.transform.parent = itemfire_Icon.transform;
			
				select_Icon.transform.localPosition = new Vector3 (0, 0, select_Icon.transform.localPosition.z);
				select_Icon.transform.localScale = new Vector3 (159, 159, select_Icon.transform.localScale.z);
			
			break;
		case Definition_DataType.SHOP_ITEM.ITEM_HEART:
			select_Icon.transform.parent = itemheart_Icon.transform;
			
				select_Icon.transform.localPosition = new Vector3 (0, 0, select_Icon.transform.localPosition.z);
				select_Icon.transform.localScale = new Vector3 (159, 159, select_Icon.transform.localScale.z);
			
			break;
		case Definition_DataType.SHOP_ITEM.ITEM_INCHWORM:
			select_Icon.transform.parent = iteminchworm_Icon.transform;
			
				select_Icon.transform.localPosition = new Vector3 (0, 0, select_Icon.transform.localPosition.z);
				select_Icon.transform.localScale = new Vector3 (159, 159, select_Icon.transform.localScale.z);
			
			break;
		case Definition_DataType.SHOP_ITEM.ITEM_MYSTERY:
			select_Icon.transform.parent = itemmystery_Icon.transform;
				
				select_Icon.transform.localPosition = new Vector3 (0, 0, select_Icon.transform.localPosition.z);
				select_Icon.transform.localScale = new Vector3 (159, 159, select_Icon.transform.localScale.z);

			break;
		case Definition_DataType.SHOP_ITEM.ITEM_STAR:
			select_Icon.transform.parent = itemstar_Icon.transform;
			
				select_Icon.transform.localPosition = new Vector3 (0, 0, select_Icon.transform.localPosition.z);
				select_Icon.transform.localScale = new Vector3 (159, 159, select_Icon.transform.localScale.z);
			
			break;
		}

		// Copies the highlighted icon's MenuItem_Icon type, level and item into selected_Icon's
		// parent, in that order, through three SetIcon overloads. Returns select_Icon for the
		// callers to animate.
		selected_Icon.transform.parent.GetComponent<MenuItem_Icon> ().SetIcon (select_Icon.transform.parent.GetComponent<MenuItem_Icon> ().GetType_MenuIcon());
		selected_Icon.transform.parent.GetComponent<MenuItem_Icon> ().SetIcon (select_Icon.transform.parent.GetComponent<MenuItem_Icon> ().Getlevel_MenuIcon());
		selected_Icon.transform.parent.GetComponent<MenuItem_Icon> ().SetIcon (select_Icon.transform.parent.GetComponent<MenuItem_Icon> ().GetItem_MenuIcon());


		return select_Icon;
	}
}
