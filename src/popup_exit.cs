/*
 * Exit confirmation popup. Start shows the ad banner, hides the loading icon and registers Close
 * as the cancel action. On_Yes hides the banner and asks androidMng to exit the system. On_No and
 * Close both hide the banner and destroy the popup.
 */
using UnityEngine;

public class popup_exit : MonoBehaviour 
{

	void Start() 
	{
		Singleton<AdmobManager>.Instance.bannerShow();
		Util_Game.Move_Panel(GameObject.FindGameObjectWithTag("LOADING_ICON"), false );
		
		androidMng.Instance.Insert_ProcCancel(this.gameObject, "Close");
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void On_Yes()
	{
		
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT );	
		Singleton<AdmobManager>.Instance.bannerHide();
		androidMng.Instance.SystemExit();
		Destroy(this.gameObject);
	}

	void On_No()
	{
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT );	
		Close();
	}


	void Close()
	{
		androidMng.Instance.Delete_ProcCancel();
		Singleton<AdmobManager>.Instance.bannerHide();
		Destroy(this.gameObject);
	}

}
