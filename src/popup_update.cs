/*
 * Update prompt. OK opens the store page on Android and then calls Close, which unregisters the
 * cancel action and quits, so both OK and cancel end the app.
 */
using UnityEngine;

public class popup_update : MonoBehaviour {


	void Start () 
	{
		
		androidMng.Instance.Insert_ProcCancel(this.gameObject, "Close");

	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void btn_ok()
	{
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);
		
		if(Application.platform == RuntimePlatform.Android)
		{
			Application.OpenURL("market://details?id=com.example.brickfree");
		}
		
		Close();
	}

	void Close()
	{
		androidMng.Instance.Delete_ProcCancel();
		Application.Quit();
	}
}
