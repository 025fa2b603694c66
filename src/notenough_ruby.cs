/*
 * Runs a popup panel. InSide moves it in and registers OutSide with androidMng as its cancel
 * handler. OutSide moves it out and opens the revival popup. Set_Popup_Ok moves it out and starts
 * the death animation and game-over music.
 */
using UnityEngine;

public class notenough_ruby : MonoBehaviour 
{
	void Start () 
	{
	
	}
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void Set_Popup_Ok()
	{
		Util_Game.Move_Panel(gameObject,false);
		androidMng.Instance.Delete_ProcCancel(gameObject);
		
		Util_Game.Move_Panel(gameObject,false);
		androidMng.Instance.Delete_ProcCancel(gameObject);
		
		BaseGame.barscript.Set_Dieani(true);
		BaseGame.sound.Play_Music(CM_SOUND.MUSIC_GAMEOVER,false);
	}
	
	public void InSide()
	{
		Util_Game.Move_Panel(gameObject,true);
		androidMng.Instance.Insert_ProcCancel(gameObject,"OutSide");
	}
	
	public void OutSide()
	{
		Util_Game.Move_Panel(gameObject,false);
		androidMng.Instance.Delete_ProcCancel(gameObject);
		
		revival_popup revival = GameObject.Find("16_1up_popup_panel").GetComponent<revival_popup>();
		revival.InSide();
	}
}
