/*
 * Moves one laser projectile straight up from the player by a fixed step each frame while the game
 * is not paused.
 */
using UnityEngine;

public class lazershot_script : MonoBehaviour 
{
	private bool isMove;
	private bool isActive;
	
	//공 하나의 MyTransform과 MyPosition;
	private Transform myTransform;
	private Vector3 myPosition;
	
	//공 스피드
	private float bullet_speed = 18f;

	private void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( !BaseGame.isPause && isMove )
		{	
			// The step is per frame, not scaled by time. myPosition accumulates, and the transform
			// is rewritten from it each frame.
			myPosition.y += bullet_speed ;
			myTransform.position = myPosition ;	
		}
	}
	
	public void Set_Create()
	{
		myTransform = this.transform;
		Set_Active(false,false);
		
	}
	
	
	public void Set_Active( bool _isset, bool _isleft )
	{
		isActive = _isset;
		isMove = _isset;
		
		if( _isset )
		{
			myTransform.position = new Vector3(bar_script.obj_player.position.x, bar_script.obj_player.position.y+12f, bar_script.obj_player.position.z+2f);
		}
		else
		{
			myTransform.position = new Vector3(0,40,100);
		}
		
		myPosition = myTransform.position;
	}
	
	public bool Get_Active()
	{
		return isActive;
	}
	
	
}
