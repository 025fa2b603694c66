/*
 * Shows a sprite as a brief warning that fades out over one second: setting Show true places it at
 * x=0 with alpha 100/255 and records the time, and Update then fades it and moves it away.
 */
using UnityEngine;

public class WarningWall : MonoBehaviour {

	tk2dSprite mSpr;
	bool mbShow = false;
	float mTime = 0;

	// Use this for initialization
	void Start () {
		BaseGame.warningwall = this;
		mSpr = GetComponent<tk2dSprite>();
		mbShow = false;
	}

	public bool Show
	{
		get { return mbShow; }
		set { 
			mbShow = value;
			if(mbShow)
			{
				mSpr.renderer.enabled = true;
				Vector3 v = transform.position;
				v.x = 0;
				transform.position = v;
				
				Color c = mSpr.color;
				c.a = 0;
				gameObject.renderer.material.color = c;
				
				c.a = 100f/255f;
				mSpr.color = c;
				
				mTime = Time.time;
			}
			else
			{
				Vector3 v = transform.position;
				v.x = 1000;
				transform.position = v;
			}
		}
	}

	public void SetView(bool flag)
	{
		mSpr.renderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(mbShow)
		{
			float t = Time.time;
			Color c = mSpr.color;
			
			if((t - mTime) < 1)
			{
				// Linear fade, e.g. 0.5s in gives (100-40)/255 = 60/255, and near 1s gives about
				// 20/255.
				c.a = (100 - ((t - mTime) * 1 * 80)) / 255;
				mSpr.color = c;
			}
			else
			{
				// After one second alpha drops to 0 and Show=false moves the sprite to x=1000.
				c.a = 0;
				mSpr.color = c;
				Show = false;
			}
		}
	}
}
