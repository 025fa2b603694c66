/*
 * Opens a Google Play Games panel: Start shows the loading icon, begins sign-in and registers
 * CloseGPGS on the Escape cancel stack. Each button plays the select sound, then signs out and
 * closes, shows leaderboards or achievements, or just closes.
 */
using UnityEngine;

public class gpgsPanel : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		Util_Game.Move_Panel(GameObject.FindGameObjectWithTag("LOADING_ICON"), true);
		androidMng.Instance.GPGS_SignIn();
		androidMng.Instance.Insert_ProcCancel(this.gameObject, "CloseGPGS");
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void CloseButtonClick()
	{
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);
		CloseGPGS();
	}

	void CloseGPGS()
	{
		DestroyObject(this.gameObject);
	}

	void SignOut()
	{
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);
		androidMng.Instance.GPGS_SignOut();
		CloseGPGS();
	}

	void Leaderboard()
	{
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);
		androidMng.Instance.GPGS_Leaderboard();
	}

	void Achievement()
	{
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);
		androidMng.Instance.GPGS_Achievement();
	}
}
