/*
 * Slides this window and the hero list panel in or out together.
 */
using UnityEngine;

public class HeroWindow : MonoBehaviour {
	public GameObject herolist;
	
	void Start () {
	}
	
	void Update () {
	}

	public void Show(bool visible)
	{
		Util_Game.Move_Panel(this.gameObject, visible);
		Util_Game.Move_Panel(herolist, visible);
	}	
}
