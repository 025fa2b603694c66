/*
 * Runs the ruby purchase panel. InSide shows the panel and loading icon and registers OutSide as
 * the cancel handler. A buy button maps its index to a SKU and asks NativeManager to buy it. On
 * success, the order id and the stored SKU are sent to MarketPurchase for verification. A result
 * of 0 completes the purchase with a popup, a table refresh and a panel close, while any other
 * result shows an error text. Failed and cancelled purchases hide the panel and loading icon and
 * show their own popup.
 */
using UnityEngine;

public class Gameruby : MonoBehaviour
{
	public GameObject confirmWindow;
	int m_selectruby = 0;
	
	GameObject mPopupInfo = null;
	GameObject m_ObjloadingIcon = null;
	/// <summary>
	/// Kept so BuyRuby_Success can send the same SKU that was bought together with the order id.
	/// </summary>
	string skuCode = string.Empty;

	void Start() { 
		m_ObjloadingIcon = GameObject.FindGameObjectWithTag( "LOADING_ICON" );
	}
	
	void reloadStore()
	{
		Singleton<NativeManager>.Instance.loadStore();
	}
	public void InSide()
	{
		//팝업 띄우기
		if( mPopupInfo == null )
		{
			// The popup is created once and reused on later calls.
			mPopupInfo =  (GameObject)Instantiate(Resources.Load("prefabs/011_Popup_Panel"));// 팝업 프리팹 불러오기
		}
		mPopupInfo.transform.localPosition = new Vector3( mPopupInfo.transform.localPosition.x, mPopupInfo.transform.localPosition.y, -200.0f );
		Util_Game.Move_Panel(this.gameObject ,true );
		// Registered so the cancel path runs OutSide, which removes the registration again.
		androidMng.Instance.Insert_ProcCancel( this.gameObject, "OutSide" );
		Util_Game.Move_Panel(m_ObjloadingIcon , true );
	}
	
	void OutSide()
	{
		Util_Game.Move_Panel(this.gameObject ,false );	
		androidMng.Instance.Delete_ProcCancel( this.gameObject );
		// Closing this panel reopens the revival popup.
		GameObject temp = GameObject.Find("16_1up_popup_panel");
		revival_popup temp2 = temp.GetComponent<revival_popup>();
		temp2.InSide();

	}
	
	void Set_BuyRuby1()
	{
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT );
		Set_BuyRuby( 0 );
	}
	
	void Set_BuyRuby2()
	{
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT );
		Set_BuyRuby( 1 );
	}
	
	void Set_BuyRuby3()
	{
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT );
		Set_BuyRuby( 2 );
	}
	
	void Set_BuyRuby4()
	{
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT );
		Set_BuyRuby( 3 );
	}
	
	void Set_BuyRuby5()
	{
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT );
		Set_BuyRuby( 4 );
	}
	
	
	/// <summary>
	/// The wrappers play the select sound first, so a purchase plays two sounds before starting.
	/// </summary>
	void Set_BuyRuby( int _index)
	{
		m_selectruby = _index;
		
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_ITEMSELECT ); 
		Set_BuyRuby_Yes();
	}
	
	void Set_BuyRuby_Yes()
	{
		// Without store initialisation, a message offers reloadStore as its callback and the
		// method returns before the loading icon is shown.
		if(!Singleton<NativeManager>.Instance._isInited)
		{
			popup.Popmessage.Popup(reloadStore,"not initalize.\n are you initalize in app purchase?");
			return;
		}
		
		Util_Game.Move_Panel(GameObject.FindGameObjectWithTag( "LOADING_ICON" ), true );
		
		// Indices outside 0 to 4 fall back to this first SKU.
		string skuCode = "ruby_30";
		
		switch (m_selectruby) {
			case 0 :
				skuCode = "ruby_30";
				break;
			case 1 :
				skuCode = "ruby_105";
				break;
			case 2 :
				skuCode = "ruby_330";
				break;
			case 3 :
				skuCode = "ruby_575";
				break;
			case 4 :
				skuCode = "ruby_1300";
				break; }
		
		// The local shadows the field, so the field is updated explicitly here.
		this.skuCode = skuCode ;
		Singleton<NativeManager>.Instance.buyRuby( skuCode , this.gameObject );	
	}
	
	public void BuyRuby_Success( string orderId )
	{
		
		MarketPurchase marketpurchase = new MarketPurchase();
		marketpurchase.MarketPurchaseSend(callBackVerify,GameObject.FindGameObjectWithTag( "LOADING_ICON" ),skuCode,orderId);

	
	}
	
	void callBackVerify(int result)
	{
		Utils.Log.t("callBackVerify result = " + result);
		// Only a result of 0 counts as verified.
		if(result == 0){
			BuyRuby_Complete();
		}else{
			//서버전송중 실패
			popup.Popmessage.Popup(null,Textmanager.Instance.getRalrevikErrorText(result));
		}
	}
	
	public void BuyRuby_Complete()
	{
		//구매결과 화면 팝업
		Util_Game.Move_Panel(GameObject.FindGameObjectWithTag( "LOADING_ICON" ),false);
		
		GameObject.FindGameObjectWithTag( "POPUP_INFO" ).SendMessage( "Show_Popup", POPUP_TYPE.SUCCESS_RUBY );
		
		
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_ITEMBUY );
		GameObject.FindGameObjectWithTag( "ITEM_TABLE" ).SendMessage( "Init_SetTop" );
		GameObject.FindGameObjectWithTag( "GAME_MAIN" ).SendMessage( "Update_TreasurePoint" );
		OutSide();
	}
	
	public void BuyRuby_Failed()
	{
		// Failed and Cancel differ only in the popup type they show.
		Util_Game.Move_Panel( "100_buyruby_panel" , false );
		Util_Game.Move_Panel( GameObject.FindGameObjectWithTag( "LOADING_ICON" ) , false );
		confirmWindow.SetActive( true );
		GameObject.FindGameObjectWithTag( "ITEM_TABLE" ).SendMessage( "Init_SetTop" );
		GameObject.FindGameObjectWithTag( "POPUP_INFO" ).SendMessage( "Show_Popup", POPUP_TYPE.FAILED_RUBY );
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_ITEMBUY );
	}
	
	public void BuyRuby_Cancel()
	{
		Util_Game.Move_Panel( "100_buyruby_panel" , false );
		Util_Game.Move_Panel( GameObject.FindGameObjectWithTag( "LOADING_ICON" ) , false );
		confirmWindow.SetActive( true );
		GameObject.FindGameObjectWithTag( "ITEM_TABLE" ).SendMessage( "Init_SetTop" );
		GameObject.FindGameObjectWithTag( "POPUP_INFO" ).SendMessage( "Show_Popup", POPUP_TYPE.CANCEL_RUBY );
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_ITEMBUY );
	}
}
