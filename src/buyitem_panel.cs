/*
 * Shows a panel that hides itself 0.75 seconds after Show; each Show restarts that timer, and
 * Start hides it first.
 */
using UnityEngine;

public class buyitem_panel : MonoBehaviour
{	
	private float	time;
	private	bool	bShow;
	
	void Start()
	{
		Hide();
	}
	
	void Update()
	{
		if	(bShow)
		{
			if ( Time.time - time >= 0.75f)
				Hide();
		}
	}
	
	public	void	Hide()
	{
		bShow	=	false;
		Util_Game.Move_Panel(gameObject, bShow);
	}
	public	void	Show()
	{
		bShow	=	true;
		time		= Time.time;
		Util_Game.Move_Panel(gameObject, bShow);
	}
}
