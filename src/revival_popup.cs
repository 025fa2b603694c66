/*
 * Popup offering revival. InSide moves it in and enables both the Escape key and the cancel
 * handler. OK and Exit both move it out, then send the yes or the cancel method name to target.
 */
using UnityEngine;

public class revival_popup : MonoBehaviour
{
	public GameObject target;
	public string sendMethodName;
	public string sendMethodNameYes;
	public UISprite hero;
	bool mbInside = false;	// back acts only while the popup is in
	
	void	Start()
	{
		// Hero sprites are numbered from 1, so selectchr 0 shows hero_1.
		hero.spriteName	="hero_" + (SaveLoad.instance.selectchr+1);
		hero.MakePixelPerfect();
	}
	
	void	Update()
	{
		if	(mbInside && Input.GetKeyUp(KeyCode.Escape)	)
		{
			Exit();
		}
	}

	void    OK()
	{
		OutSide();
		target.SendMessage(sendMethodNameYes);
	}

	void	Exit()
	{
		OutSide();
		target.SendMessage(sendMethodName);
	}

	public void	 InSide()
	{
		Debug.Log ("Revival Exit");
		Util_Game.Move_Panel(this.gameObject, true);
		mbInside = true;
		androidMng.Instance.Insert_ProcCancel(this.gameObject, "Exit");
	}

	public void OutSide()
	{
		Util_Game.Move_Panel(this.gameObject, false);
		mbInside = false;
		androidMng.Instance.Delete_ProcCancel(this.gameObject);
	}
}
