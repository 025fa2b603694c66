/*
 * Gold shop. Five buttons choose package index 0 to 4. Set_BuyGold opens the shared buy panel,
 * points its Yes and No buttons at this object and registers Set_BuyGold_No as the cancel action.
 * Set_BuyGold_Yes spends ruby and asks PointShop to buy, and onSaveData refreshes the item table
 * top and treasure points on success. m_selectgold carries the choice from the panel to the
 * confirm.
 */
using UnityEngine;

public class shop_gold : MonoBehaviour {
	
	public UISprite textSprite;
	GameObject mLoadingIcon;
	int m_selectgold;
	
	/// <summary>
	/// Ruby cost per gold package, indexed by m_selectgold; package 3 costs 400 ruby.
	/// </summary>
	int[] _priceruby = {10, 55, 120, 400, 750};
	
	// Use this for initialization
	void Start () {
		mLoadingIcon = GameObject.FindGameObjectWithTag("LOADING_ICON");
	}

	void Set_BuGold1()
	{
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT);	
		
		Set_BuyGold(0);
	}
	
	void Set_BuGold2()
	{
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT);	
		
		Set_BuyGold(1);
	}
	
	void Set_BuGold3()
	{
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT);	
		
		Set_BuyGold(2);
	}
	
	void Set_BuGold4()
	{
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT);	
		
		Set_BuyGold(3);
	}
	
	void Set_BuGold5()
	{
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT);	
		
		Set_BuyGold(4);
	}
	
	void Set_BuyGold(int _index)
	{
		m_selectgold = _index;
		
		GameObject panel = GameObject.Find("100_buy_panel");
		
		Util_Game.Move_Panel(panel, true);
		
		// The buy panel's buttons are shared with other shops, so their targets and handler names
		// are set every time it opens.
		GameObject popup = GameObject.Find("100_buy_panel").transform.FindChild("05_popup_buy").gameObject;
		
		popup.transform.FindChild("ButtonNo").GetComponent<UIButtonMessage>().target 		= this.gameObject;
		popup.transform.FindChild("ButtonNo").GetComponent<UIButtonMessage>().functionName 	= "Set_BuyGold_No";
		popup.transform.FindChild("ButtonYes").GetComponent<UIButtonMessage>().target 			= this.gameObject;
		popup.transform.FindChild("ButtonYes").GetComponent<UIButtonMessage>().functionName 	= "Set_BuyGold_Yes";

		textSprite.spriteName = "txt_popup_willbuy_"+ SaveLoad.instance.Get_LangName();
		UIAtlas.Sprite pSprite = null;
		pSprite = textSprite.atlas.GetSprite(textSprite.spriteName);
		if( pSprite == null )
			textSprite.spriteName = "txt_popup_willbuy_en";
		textSprite.MakePixelPerfect();

		androidMng.Instance.Insert_ProcCancel(this.gameObject, "Set_BuyGold_No");
	}
	
	void Set_BuyGold_Yes()
	{
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT);
		
		// The panel closes and the cancel entry is removed before the purchase is attempted.
		Hide_BuyPanel();
		
		if(SaveLoad.instance.Use_Ruby(_priceruby[m_selectgold]))
		{
			PointShop shop = new PointShop();
			// Gold product ids are one-based, so index 0 is sent as 1 and index 4 as 5.
			shop.Buy( new Base.onCallBackBaseResult(onSaveData), mLoadingIcon , m_selectgold+1 );
			SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent( "BuyGold", "gold_" + m_selectgold, androidMng.Instance.GetCountryCode(), 1 );
		}
		else
		{
			GameObject.FindGameObjectWithTag("POPUP_INFO").SendMessage("Show_Popup", POPUP_TYPE.EMPTY_RUBY);
		}
	}
	
	void onSaveData( int resultcode )
	{
		// Zero counts as success. Any other code shows an error popup and skips the refresh.
		if( resultcode != 0 )
		{
			popup.Popmessage.Popup( null, "BuyGold Error : " + resultcode );
			return;
		}
		
		GameObject.FindGameObjectWithTag("ITEM_TABLE").SendMessage("Init_SetTop");
		GameObject.FindGameObjectWithTag("POPUP_INFO").SendMessage("Show_Popup", POPUP_TYPE.SUCCESS_GOLD);
		
		GameObject.FindGameObjectWithTag("GAME_MAIN").SendMessage("Update_TreasurePoint");
        
		
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_ITEMBUY );
	}
	
	void Set_BuyGold_No()
	{
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT);	
		
		Hide_BuyPanel();
	}
	
	void Hide_BuyPanel()
	{
		GameObject panel = GameObject.Find("100_buy_panel");
		
		Util_Game.Move_Panel(panel, false);
		
		androidMng.Instance.Delete_ProcCancel(this.gameObject);
	}
}
