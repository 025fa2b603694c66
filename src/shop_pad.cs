/*
 * Paddle shop, built like the gold shop. Five buttons choose index 0 to 4. Set_BuyPad opens the
 * shared buy panel and points its buttons at this object. Set_BuyPad_Yes spends ruby and requests
 * the purchase through PointShop, and onSaveData refreshes the item table top and treasure points
 * on success. The cancel action here is Hide_BuyPanel itself, so cancelling plays no select sound.
 */
using UnityEngine;

public class shop_pad : MonoBehaviour {
	
	public UISprite textSprite;
	GameObject mLoadingIcon;
	int m_selectpad;
	
	/// <summary>
	/// Ruby cost per paddle package; index 2 costs 24.
	/// </summary>
	int[] _priceruby = {5, 11, 24, 65, 150};
	
	// Use this for initialization
	void Start () {
		mLoadingIcon = GameObject.FindGameObjectWithTag("LOADING_ICON");
	}

	void Set_BuyPad1()
	{
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT);	
		
		Set_BuyPad(0);
	}
	
	void Set_BuyPad2()
	{
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT);	
		
		Set_BuyPad(1);
	}
	
	void Set_BuyPad3()
	{
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT);	
		
		Set_BuyPad(2);
	}
	
	void Set_BuyPad4()
	{
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT);	
		
		Set_BuyPad(3);
	}
	
	void Set_BuyPad5()
	{
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT);	
		
		Set_BuyPad(4);
	}
	
	void Set_BuyPad(int _index)
	{
		m_selectpad = _index;
		
		GameObject panel = GameObject.Find("100_buy_panel");
		
		Util_Game.Move_Panel(panel, true);
		
		// Handler names are rewritten on every open because the panel's buttons are shared with
		// other shops.
		GameObject popup = GameObject.Find("100_buy_panel").transform.FindChild("05_popup_buy").gameObject;
		
		popup.transform.FindChild("ButtonNo").GetComponent<UIButtonMessage>().target 		= this.gameObject;
		popup.transform.FindChild("ButtonNo").GetComponent<UIButtonMessage>().functionName 	= "Set_BuyPad_No";
		popup.transform.FindChild("ButtonYes").GetComponent<UIButtonMessage>().target 			= this.gameObject;
		popup.transform.FindChild("ButtonYes").GetComponent<UIButtonMessage>().functionName 	= "Set_BuyPad_Yes";

		textSprite.spriteName = "txt_popup_willbuy_"+ SaveLoad.instance.Get_LangName();
		UIAtlas.Sprite pSprite = null;
		pSprite = textSprite.atlas.GetSprite(textSprite.spriteName);
		if( pSprite == null )
			textSprite.spriteName = "txt_popup_willbuy_en";
		textSprite.MakePixelPerfect();

		// Cancel closes the panel through Hide_BuyPanel directly instead of Set_BuyPad_No.
		androidMng.Instance.Insert_ProcCancel(this.gameObject, "Hide_BuyPanel");
	}
	
	void Set_BuyPad_Yes()
	{
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT);
		if(SaveLoad.instance.Use_Ruby(_priceruby[m_selectpad]))
		{
			PointShop shop = new PointShop();
			// Paddle product ids follow the gold ones, so index 0 is sent as 6 and index 4 as 10.
			shop.Buy( new Base.onCallBackBaseResult(onSaveData), mLoadingIcon, m_selectpad + 6 );
			SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent( "BuyPaddle", "paddle_" + m_selectpad, androidMng.Instance.GetCountryCode(), 1 );
		}
		else
		{
			GameObject.FindGameObjectWithTag("POPUP_INFO").SendMessage("Show_Popup", POPUP_TYPE.EMPTY_RUBY);
		}
		
		// The panel is hidden after the attempt, whether the ruby was spent or the empty-ruby
		// popup was shown.
		Hide_BuyPanel();
	}
	
	void onSaveData( int resultcode )
	{
		// Only zero counts as success. Other codes show an error popup and skip the refresh.
		if( resultcode != 0 )
		{
			popup.Popmessage.Popup( null, "BuyGold Error : " + resultcode );
			return;
		}
		
		GameObject.FindGameObjectWithTag("ITEM_TABLE").SendMessage("Init_SetTop");
		GameObject.FindGameObjectWithTag("POPUP_INFO").SendMessage("Show_Popup", POPUP_TYPE.SUCCESS_PAD);
		
		GameObject.FindGameObjectWithTag("GAME_MAIN").SendMessage("Update_TreasurePoint");
        
		
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_ITEMBUY );
	}
	
	void Set_BuyPad_No()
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
