/*
 * Moves a pooled bullet straight up from beside the player on each unpaused frame, and parks it
 * when it hits a block.
 */
using UnityEngine;

public class bullet_script : MonoBehaviour
{
	private float bullet_speed = 18.0f;
	private bool isMove;
	private bool isActive;
	private Transform myTransform;
	private Vector3 myPosition;

	// Use this for initialization
	void Start ()
	{
	}

	void Update ()
	{
		if (!BaseGame.isPause) { 
			if (isMove) {
				// Advances 18 units per frame from the cached position; the step is not scaled by
				// frame time.
				myPosition.y += bullet_speed;
				myTransform.position = myPosition;
			}
		}
	}

	/// <summary>
	/// Must run before Set_Active or Update, since it caches the transform both use.
	/// </summary>
	public void Set_Create ()
	{
		myTransform = transform;
		Set_Active (false, false);
	}

	public void Set_Active (bool _isset, bool _isleft)
	{
		isActive = _isset;
		isMove = _isset;
		
		if (_isset) {
			// Spawns 18 units left or right of the player, 12 above and 2 further along z; an
			// inactive bullet parks at a fixed spot.
			myTransform.position = new Vector3 (bar_script.obj_player.position.x + (_isleft ? -18f : 18f), bar_script.obj_player.position.y + 12f, bar_script.obj_player.position.z + 2f);
		} else {
			myTransform.position = new Vector3 (0, 40, 300);
		}
		myPosition = myTransform.position;
	}

	public bool Get_Active ()
	{
		return isActive;
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == "block_obj") {
			Set_Active (false, false);
		}
	}
}
