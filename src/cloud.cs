/*
 * Moves one background cloud sprite across the screen in an endless loop, using the NGUI
 * TweenPosition on the same object. Start sets up the first pass from the cloud's current x
 * position. Each time the tween finishes it calls Set_CloundEnd by name, which picks a new random
 * path from the right side, a new sprite and new timing, then restarts the tween. _index sets the
 * row height and bg_type chooses between day and night sprites.
 */
using UnityEngine;

public class cloud : MonoBehaviour {
	
	// 0 : day 1 : night
	public int _index, bg_type;
	
	// Use this for initialization
	void Start () {
		
		Set_CloudMove(true);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	private void Set_CloudMove(bool _isFirst)
	{
		
		Vector3[] _pos = new Vector3[2];
		
		float start_x = UnityEngine.Random.Range(500, 600);
		float end_x = UnityEngine.Random.Range(-550, -500);
		
		// Each step of _index lowers the row by 90 units, plus integer jitter from -5 to 4. For
		// example, _index 1 gives a y between 35 and 44.
		float _y = (130 - (_index * 90)) + UnityEngine.Random.Range(-5, 5);
		
		Vector3 _curPos = transform.position;
		
		float _duration = UnityEngine.Random.Range(30f, 60f);
		
		float _delay = UnityEngine.Random.Range(0.1f, 1.0f);
		
		// The int Range excludes its upper bound, so the sprite suffix is 1 to 4.
		gameObject.GetComponent<tk2dSprite>().SetSprite(((bg_type == 0) ? "cloud_day_" : "cloud_night_") + UnityEngine.Random.Range(1, 5));
		
		if(_isFirst)
		{
			// The first pass starts from where the cloud already sits and has almost no delay.
			_delay = 0.1f;
			_pos[0] = new Vector3( _curPos.x, _y, _curPos.z);
			_pos[1] = new Vector3( end_x, _y, _curPos.z);
		}
		else
		{
			_pos[0] = new Vector3( start_x, _y, _curPos.z);
			_pos[1] = new Vector3( end_x, _y, _curPos.z);
		}
		
		transform.localPosition = _pos[0];
		
		gameObject.GetComponent<TweenPosition>().from = _pos[0];
		gameObject.GetComponent<TweenPosition>().to = _pos[1];
		gameObject.GetComponent<TweenPosition>().duration = _duration;
		gameObject.GetComponent<TweenPosition>().delay = _delay;
		// callWhenFinished names a method that is sent to eventReceiver, so renaming Set_CloundEnd
		// breaks the loop.
		gameObject.GetComponent<TweenPosition>().callWhenFinished = "Set_CloundEnd";
		gameObject.GetComponent<TweenPosition>().eventReceiver = gameObject;
	}
	
	
	private void Set_CloundEnd()
	{
		// A finished tween disables itself; Reset and enabled play it again with the new path.
		gameObject.GetComponent<TweenPosition>().Reset();
		Set_CloudMove(false);
		gameObject.GetComponent<TweenPosition>().enabled = true;
	}
	
}
