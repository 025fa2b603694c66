/*
 * Runs ruby in-app purchases. Five buttons pick indices 0 to 4, and Set_BuyRuby_Yes maps the index
 * to a store SKU, shows the loading icon and starts a NativeManager purchase. BuyRuby_Success
 * sends the order id and the stored SKU to server verification through MarketPurchase, and a
 * result of 0 leads to BuyRuby_Complete. BuyRuby_Complete, BuyRuby_Failed and BuyRuby_Cancel each
 * hide the loading icon and show the matching popup.
 */
using UnityEngine;
using JalreTia;

public class shop_ruby : MonoBehaviour {

	private GameObject mGameController;
	private int m_selectruby;
	public UISprite textSprite;

	/// <summary>
	/// Carries the last requested SKU from Set_BuyRuby_Yes to BuyRuby_Success.
	/// </summary>
	private string skuCode = string.Empty;

	// Use this for initialization
	void Start ()
	{
	        
	}

	/* 
	 * 밀린 정산 다시 하기.
	 */
	void reloadStore () 
	{
		// Passed as the popup callback when the store isn't initialised.
		Singleton<NativeManager>.Instance.loadStore();
	}

	/* 
	 * RUBY 구입 패킷
	 */

	void Set_BuyRuby1 ()
	{
		BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_SELECT); 

		Set_BuyRuby (0);
	}

	void Set_BuyRuby2 ()
	{
		BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_SELECT); 

		Set_BuyRuby (1);
	}

	void Set_BuyRuby3 ()
	{
		BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_SELECT); 

		Set_BuyRuby (2);
	}

	void Set_BuyRuby4 ()
	{
		BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_SELECT); 

		Set_BuyRuby (3);
	}

	void Set_BuyRuby5 ()
	{
		BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_SELECT); 

		Set_BuyRuby (4);
	}

	// 루비 구입
	void Set_BuyRuby(int _index)
	{
		// The chosen index goes straight to purchase; no confirmation step runs in between.
		m_selectruby   	= _index;
		
		// YES
		Set_BuyRuby_Yes();
	}
	
	void Set_BuyRuby_Yes ()
	{
		// Without store initialisation, a popup offers reloadStore and the method returns before
		// the loading icon is shown.
		if( !Singleton<NativeManager>.Instance._isInited )
		{
			popup.Popmessage.Popup(reloadStore, "not initalize.\n are you initalize in app purchase?");
			return;
		}

		GameObject _loading_icon = GameObject.FindGameObjectWithTag ("LOADING_ICON");
		Util_Game.Move_Panel (_loading_icon, true);

		// "ruby_30" is the default, so any index outside 0 to 4 buys that SKU.
		string skuCode = "ruby_30";
		switch(m_selectruby) 
		{
			case 0:
				skuCode = "ruby_30";
				break;
			case 1:
				skuCode = "ruby_105";
				break;			
			case 2:
				skuCode = "ruby_330";
				break;
			case 3:
				skuCode = "ruby_575";
				break;
			case 4:
				skuCode = "ruby_1300";
				break;
		}

		// The local variable hides the field, so the field must be assigned explicitly for
		// BuyRuby_Success to read it.
		this.skuCode = skuCode;

		// Passes this object to the native manager together with the SKU.
		Singleton<NativeManager>.Instance.buyRuby(skuCode, gameObject);
	}

	public void BuyRuby_Success(string orderId)
	{
		MarketPurchase mp = new MarketPurchase();
		// The loading icon stays visible through server verification; MarketPurchase hides it once
		// callBackVerify has run, whatever the result.
		mp.MarketPurchaseSend(callBackVerify, GameObject.FindGameObjectWithTag("LOADING_ICON"), skuCode, orderId);
	}

	void callBackVerify(int result) 
	{
		// 0 means the server verified the purchase; any other value shows that error's text.
		if(result == 0) 
		{
			BuyRuby_Complete();
		}
		else
		{

			popup.Popmessage.Popup(null, Textmanager.Instance.getRalrevikErrorText(result) );
		}
	} 

	public void BuyRuby_Complete()
	{
		Debug.Log("BuyRuby_Complete");
		
		GameObject _loading_icon = GameObject.FindGameObjectWithTag ("LOADING_ICON");
		Util_Game.Move_Panel (_loading_icon, false);
		
		GameObject.FindGameObjectWithTag ("POPUP_INFO").SendMessage ("Show_Popup", (object)POPUP_TYPE.SUCCESS_RUBY);
		
	    BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_ITEMBUY);
		
		GameObject.FindGameObjectWithTag ("ITEM_TABLE").SendMessage ("Init_SetTop");
		GameObject.FindGameObjectWithTag ("GAME_MAIN").SendMessage ("Update_TreasurePoint");
	}

	public void BuyRuby_Failed()
	{
		Debug.Log("BuyRuby_Failed");

		GameObject _loading_icon = GameObject.FindGameObjectWithTag ("LOADING_ICON");
		Util_Game.Move_Panel (_loading_icon, false);
		
		GameObject.FindGameObjectWithTag ("POPUP_INFO").SendMessage ("Show_Popup", (object)POPUP_TYPE.FAILED_RUBY);
		
		BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_ITEMBUY);

	}

	public void BuyRuby_Cancel()
	{
		Debug.Log("BuyRuby_Cancel");
		
		GameObject _loading_icon = GameObject.FindGameObjectWithTag ("LOADING_ICON");
		Util_Game.Move_Panel (_loading_icon, false);
		
		GameObject.FindGameObjectWithTag ("POPUP_INFO").SendMessage ("Show_Popup", (object)POPUP_TYPE.CANCEL_RUBY);
		
		BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_ITEMBUY);
		
	}
	
	void Set_BuyRuby_No ()
	{
		BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_SELECT); 
	}
}
