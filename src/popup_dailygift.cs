/*
 * Claims a daily event reward. Start registers Close with androidMng as the cancel action. On_Ok
 * sends the request and closes the popup without waiting, so the result is handled later in
 * callBackEventResult.
 */
using UnityEngine;

public class popup_dailygift : MonoBehaviour 
{
	void Start () 
	{
		this.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -150.0f);
		
		androidMng.Instance.Insert_ProcCancel(this.gameObject, "Close");
	
	}
	
	void Update () 
	{
	}
	void On_Ok()
	{
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);
		EventData.Instance.GetDailyEventIndemnity( new Base.onCallBackBaseResult( callBackEventResult ), GameObject.FindGameObjectWithTag("LOADING_ICON") );
		Close();
	}

	void callBackEventResult( int code )
	{
		// Only the success code clears the daily check and refreshes the item table top and
		// treasure points. Any other code shows the code in an error popup whose OK runs Close.
		if( code != (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR )
		{
			popup_confirm.onConfirmCallback onOK = Close;
			popup.Popmessage.Popup( onOK, "Error : " + code );
			return; 
		}
		SaveLoad.instance.SetCheckDay( false );
		GameObject.FindGameObjectWithTag("ITEM_TABLE").SendMessage("Init_SetTop");
		GameObject.FindGameObjectWithTag("GAME_MAIN").SendMessage("Update_TreasurePoint");
	}

	void Close()
	{
		androidMng.Instance.Delete_ProcCancel(this.gameObject);
		Object.Destroy( this.gameObject );
	}
		
}
