/*
 * Confirmation dialog. SetText shows the message, picks the buttons and registers ClickNo for the
 * back key. ClickYes runs onYesClick, and ClickNo, also used by the back key, runs onOKClick. Both
 * then close the dialog by destroying it, so each instance is used once and the callbacks must be
 * set before a click.
 */
using UnityEngine;

public class popup_confirm : MonoBehaviour
{
	public GameObject 	ObjBody;
	public tk2dTextMesh context;
	public delegate void onConfirmCallback();
	public onConfirmCallback onYesClick;
	public onConfirmCallback onOKClick;
	
	public GameObject ButtonYes;
	public GameObject ButtonNo;
	public GameObject ButtonOK;
	
	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	private void SetText(string text)
	{
		Debug.Log ("SetText = " + text);
		context.text = text;
		context.Commit();
		
		// Text with a "?" anywhere gets Yes and No, for example "Buy this?". Any other text gets
		// only OK.
		if(context.text.LastIndexOf("?") < 0)
		{
			ButtonOK.SetActive(true);
			ButtonNo.SetActive (false);
			ButtonYes.SetActive (false);
		}else
		{
			ButtonOK.SetActive(false);
			ButtonNo.SetActive (true);
			ButtonYes.SetActive (true);
		}
		
		Util_Game.Move_Panel (gameObject, true);
		
		androidMng.Instance.Insert_ProcCancel (gameObject, "ClickNo");
	}
	
	private void ClickYes()
	{
		BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_SELECT);
		
		if(onYesClick != null)
		{
			onYesClick();
		}
		
		ExitAni();
	}
	
	private void ClickNo()
	{
		BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_SELECT);
		
		// The back key also lands here, so it runs onOKClick as well.
		if(onOKClick != null)
		{
			onOKClick();
		}
		
		ExitAni();
	}
	
	private void ExitAni()
	{
		Close ();
	}
	
	private void Close()
	{		
		Util_Game.Move_Panel (gameObject, false);
		
		androidMng.Instance.Delete_ProcCancel ();
		
		GameObject.Destroy (this.gameObject);
	}
}
