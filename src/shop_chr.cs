/*
 * Character shop panel. Show_ShopChr opens it and registers Set_Mainmenu as the cancel action. A
 * purchase runs Set_PopupBuyHero, then Set_BuyChar_Yes, which spends currency and sends the server
 * Buy, then BuyComplete, UpdateHero and finally Set_BuyCharacter. Level-up runs Set_SelectLevelUp,
 * then HeroUpgrade, then Set_LevelUp. _buyindex and _levelup_index carry the chosen hero across
 * these callbacks. Init must run before DisAppear so that mGameController is set.
 */
using UnityEngine;

public class shop_chr : MonoBehaviour {
	public UISprite _TxtSpr;
	private GameObject mGameController;
	/// <summary>
	/// Loading icon handed to every HeroData request; it is looked up once in Start.
	/// </summary>
	private GameObject m_ObjloadingIcon;
	private int _itemindex;
	/// <summary>
	/// Hero index awaiting purchase. It is -1 when nothing is pending and is reset after a
	/// completed buy or a No.
	/// </summary>
	private int _buyindex = -1;
	
	private int _levelup_index = -1;
	// Use this for initialization
	void Start () 
	{
		m_ObjloadingIcon = GameObject.FindGameObjectWithTag("LOADING_ICON");
	}

	void CloseButtonClick()
	{
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT);
		Set_Mainmenu();
	}
	
	void Set_Mainmenu()
	{
		androidMng.Instance.Delete_ProcCancel();
		DisAppear();
	}
	
	void DisAppear()
	{
		Util_Game.Move_Panel(gameObject, false);
		// Returns the controller to title mode with the main menu submode.
		mGameController.SendMessage("ChangeMode", new ChangeModeOption(ChangeModeOption.MAIN_MODE.MODE_TITLE, ChangeModeOption.SUB_MODE.SUBMODE_MAINMENU));
	}
		
	public void Init()
	{
		mGameController = GameObject.FindGameObjectWithTag("GameController");
	}
	
	public void Show_ShopChr()
	{
		Util_Game.Move_Panel(gameObject.name, true);
		androidMng.Instance.Insert_ProcCancel(this.gameObject, "Set_Mainmenu");
	}
	
	public void Set_SelectCharecter(int _index)
	{
		_itemindex = _index;
		HeroData syncHero = new HeroData();
		// Server hero ids are one-based and zero-padded to three digits, so index 0 becomes
		// Hero_001 and index 11 becomes Hero_012.
		syncHero.Change( new Base.onCallBackBaseResult(HeroSelected), m_ObjloadingIcon, "Hero_" + string.Format("{0:000}", (_itemindex+1)) );
	}
	
	void HeroSelected(int resultcode)
	{
		// The local selection changes and is saved only after the server confirms. A failed change
		// leaves the previous hero selected.
		if( resultcode != (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR )
		{
			popup.Popmessage.Popup( null, Textmanager.Instance.getText(Textmanager.TEXTINDEX._HEROCHANGE_ERROR) + resultcode.ToString() );
			return;
		}
		SaveLoad.instance.selectchr = _itemindex;
		SaveLoad.instance.Save_Data();
		
		GameObject.FindGameObjectWithTag("GAME_MAIN").SendMessage("Set_MainChr");
		
	}
	
	/// <summary>
	/// Reached only after the server confirmed both the buy and the refresh. It selects the new
	/// hero, marks it owned, hides its lock object if one exists, sets HP from level-0 data, adds
	/// 100 treasure and saves.
	/// </summary>
	void Set_BuyCharacter(int _index)
	{
		Set_SelectCharecter(_index);
		
		
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT);
		
		SaveLoad.instance.chr_buy[_index] = 1;
		GameObject.FindGameObjectWithTag("ITEM_TABLE").SendMessage("Init_SetTop");
		GameObject.FindGameObjectWithTag("POPUP_INFO").SendMessage("Show_Popup", POPUP_TYPE.SUCCESS_CHAR);
		
		if ( GameObject.Find(_index+"_lock") ) GameObject.Find(_index+"_lock").SetActive(false);
		
		SaveLoad.instance.chr_hp[_index] = DataManager.instance.Get_CharHP(_index, 0);
	
		SaveLoad.instance.Plus_Treasure(100);
		
		onSaveData();
	}
	
	void onSaveData()
	{
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_ITEMBUY);
		
		SaveLoad.instance.Save_Data();
	}
	
	void Set_PopupBuyHero(int _index)
	{
		_buyindex = _index;	
		GameObject panel = GameObject.Find("30_chr_popup_panel");
		panel.GetComponent<Popup_basic>().Show();
		
		Util_Game.Move_Panel("02_popup_chr_buy", true);
		UIAtlas.Sprite p = _TxtSpr.atlas.GetSprite("txt_popup_willbuy_" + SaveLoad.instance.Get_LangName() );
		if( p == null )
		{
			_TxtSpr.spriteName = "txt_popup_willbuy_en";
		}
		else
		{
			_TxtSpr.spriteName = "txt_popup_willbuy_" + SaveLoad.instance.Get_LangName();
		}

	}
	void Hide_levelUpPopup()
	{
		Util_Game.Move_Panel("30_chr_popup_panel", false);
		Util_Game.Move_Panel("02_popup_chr_levelup", false);
	}
	
	
	void Set_BuyChar_Yes()
	{
		GameObject panel = GameObject.Find("30_chr_popup_panel");
		panel.GetComponent<Popup_basic>().Close();
		
		Utils.Log.t("Set_BuyChar_Yes _buyindex = " + _buyindex );
		bool bBuy = false;
		// Index 6 is priced in gold and every other index in ruby. The same split chooses which
		// empty-currency popup appears below.
		if ( _buyindex == 6 )
		{
			if ( SaveLoad.instance.Use_Gold(DataManager.instance.Get_CharPrice_gold(_buyindex)))
				bBuy = true;
		}
		else
		{
			if (SaveLoad.instance.Use_Ruby(DataManager.instance.Get_CharPrice(_buyindex)))	
				bBuy = true;			
		}

		// A false result from Use_Gold or Use_Ruby skips the server request.
		if (bBuy)
		{
			HeroData syncHero = new HeroData();
			// The server id is the index plus 10, so hero 6 is sent as 16.
			syncHero.Buy( new Base.onCallBackBaseResult(BuyComplete), m_ObjloadingIcon, 10 + _buyindex );
		}
		else
		{
			if ( _buyindex == 6)
			{
				GameObject.FindGameObjectWithTag("POPUP_INFO").SendMessage("Show_Popup", POPUP_TYPE.EMPTY_GOLD);
			}
			else
			{
				GameObject.FindGameObjectWithTag("POPUP_INFO").SendMessage("Show_Popup", POPUP_TYPE.EMPTY_RUBY);
			}
		}
	}
	
	void BuyComplete(int resultcode)
	{
		// A successful buy triggers a hero data refresh and sends the analytics event at once. The
		// purchase is applied locally only when UpdateHero also succeeds.
		if( resultcode == (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR )
		{
			HeroData syncHero = new HeroData();
			syncHero.UpDateHero( new Base.onCallBackBaseResult(UpdateHero), m_ObjloadingIcon );
			SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent( "BuyHero", "hero_" + _buyindex, androidMng.Instance.GetCountryCode(), 1 );
		}
		else
		{
			popup.Popmessage.Popup( null, Textmanager.Instance.getText(Textmanager.TEXTINDEX._BUYHERO_ERROR) + resultcode.ToString() );
		}
	}
	void UpdateHero( int resultcode )
	{
		if( resultcode == (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR )
		{
			Set_BuyCharacter(_buyindex);
			_buyindex = -1;
		}
		else
		{
			popup.Popmessage.Popup( null, Textmanager.Instance.getText(Textmanager.TEXTINDEX._BUYHERO_ERROR) + resultcode.ToString() );
		}
	}
	
	
	void Set_BuyChar_No()
	{
		_buyindex = -1;
		GameObject panel = GameObject.Find("30_chr_popup_panel");
		panel.GetComponent<Popup_basic>().Close();
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT);
	}
	
	void Set_PopupLevelUpCompleteHero()
	{
		Util_Game.Move_Panel("30_chr_popup_panel", true);
		Util_Game.Move_Panel("02_popup_chr_levelup", true);
		Util_Game.Move_Panel("02_popup_chr_buy", false);
		UISprite spriteText = GameObject.Find("02_popup_chr_leveluptext").GetComponent<UISprite>();
		spriteText.spriteName = "txt_popup_upgrade_" + SaveLoad.instance.Get_LangName();
		UIAtlas.Sprite p = spriteText.atlas.GetSprite( spriteText.spriteName  );
		if( p == null )
		{
			spriteText.spriteName = "txt_popup_upgrade_en";
		}
		spriteText.MakePixelPerfect();
		// Hides both level-up panels one second later.
		Invoke("Hide_levelUpPopup", 1.0f);
	}

	void Set_SelectLevelUp(int _index)
	{
		_levelup_index = _index;
		// The current level is read before the request and sent with it.
		int _level = SaveLoad.instance.chr_level[_levelup_index];
		Utils.Log.t("Set_SelectLevelUp _levelup_index = " + _levelup_index );
	
		if( SaveLoad.instance.Use_Gold(DataManager.instance.Get_CharLevelUpPrice(_levelup_index)) )
		{
			HeroData syncHero = new HeroData();
			syncHero.HeroUpgrade( new Base.onCallBackBaseResult(Set_LevelUp), m_ObjloadingIcon, _levelup_index, _level) ;
		}
		else
		{

			GameObject.FindGameObjectWithTag("POPUP_INFO").SendMessage("Show_Popup", POPUP_TYPE.EMPTY_GOLD);
		}
	}
	
	void Set_LevelUp( int resultcode )
	{
		if( resultcode != (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR )
		{
			popup.Popmessage.Popup( null, Textmanager.Instance.getText(Textmanager.TEXTINDEX._HEROUPGRADE_ERROR) + resultcode.ToString() );
			return;
		}
		
		int _level = SaveLoad.instance.chr_level[_levelup_index];
		// Levels stop at 8, so a successful reply at level 8 changes nothing locally. HP uses the
		// old level: going from 2 to 3 reads Get_CharHP(index, 2).
		if (_level < 8)
		{
			BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_LEVELUP);
			SaveLoad.instance.chr_level[_levelup_index] = _level + 1;
			SaveLoad.instance.chr_hp[_levelup_index] = DataManager.instance.Get_CharHP(_levelup_index , _level);
			GameObject.FindGameObjectWithTag("ITEM_TABLE").SendMessage("Init_SetTop");
			GameObject.FindGameObjectWithTag("GAME_MAIN").SendMessage("Update_TreasurePoint");
			// Also sends a hero change request, so the upgraded hero becomes the selected one once
			// the server accepts.
			Set_SelectCharecter(_levelup_index);
			SaveLoad.instance.Save_Data();
			
			
			Set_PopupLevelUpCompleteHero();
		}
	}
	
	void Update_Shopchr()
	{
		
	}
}
