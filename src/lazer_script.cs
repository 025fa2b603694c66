/*
 * Controls a laser attack on the mover_lazer sprite. Set_ActiveLazer(true) shows it and plays the
 * fire clip, and each lazer_shot frame event spawns a projectile. The end of the clip or any tile
 * movement turns it off again.
 */
using UnityEngine;

public class lazer_script : MonoBehaviour 
{

	private bool m_isActive;

	public GameObject lazer_prefabs;
	public GameObject lazer_parent;

	//Animation 
	private tk2dSpriteAnimator m_lazer;

	// Use this for initialization
	void Start () 
	{
		// Registers itself on BaseGame so other code can reach it. Set_ActiveLazer needs Start to
		// have run first, since m_lazer is assigned here.
		BaseGame.lazerscript = this.GetComponent<lazer_script>();

		m_lazer = GameObject.Find("mover_lazer").GetComponent<tk2dSpriteAnimator>();
		m_lazer.AnimationEventTriggered = Delegate_LazerEvent;
		m_lazer.AnimationCompleted = Delegate_LazerComplete;

	}

	void Update () 
	{
		if( m_isActive )
		{
			if( BaseGame.boardcontrol.tile_movestate != Definition_DataType.TILE_SPEED_STATE.STOP )
			{
				Set_ActiveLazer(false);
			}
		}
	}

	public void Set_ActiveLazer( bool _isActive )
	{
		m_isActive = _isActive;

		if( _isActive ) 
		{
			m_lazer.renderer.enabled = true;
			m_lazer.Play("chr7_head_fire");
		}
		else
		{
			m_lazer.Stop();
			m_lazer.renderer.enabled = false;
		}
	}


	void Delegate_LazerEvent(tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip, int frameNum)
	{
		switch(clip.GetFrame(frameNum).eventInfo)
		{
			case "lazer_shot":
				Lazer_shooting();
				BaseGame.sound.Play_MultySound(CM_SOUND.SFX_CHR7_LAZER);
			break;
		}

	}

	void Delegate_LazerComplete(tk2dSpriteAnimator ani,tk2dSpriteAnimationClip clip)
	{
		Set_ActiveLazer(false);
	}


	void Lazer_shooting()
	{
		GameObject shot =  Instantiate(lazer_prefabs) as GameObject;
		shot.transform.parent = lazer_parent.transform;

		// Set_Create must come first because it caches the transform that Set_Active positions.
		lazershot_script script = shot.GetComponent<lazershot_script>();
		script.Set_Create();
		script.Set_Active(true,true); // 활성화 

	}










}
