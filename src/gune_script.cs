/*
 * Drives the gune strike effect through a state machine. One of three entry calls caches the
 * animator and start position, picks a random targeting mode and enters a start state. Tween
 * callbacks move the START1 and START2 states forward. Animation callbacks then repeat the strike
 * state, each time aiming at a tile position from Util_Game and moving the shared collider object
 * there on an animation event. Normal mode stops after a count, fever mode when the board has no
 * tiles left, and Update forces END whenever play is interrupted.
 */
using UnityEngine;


public class gune_script : MonoBehaviour 
{
	// 건 스테이트
	private Definition_DataType.GUNE_STATE m_step;

	// 건 갯수
	private int m_count;

	/// <summary>
	/// Upper bound for m_count in the normal loop. The fever loop never reads it and checks the
	/// board's tile count instead.
	/// </summary>
	private int m_Maxcount;

	/// <summary>
	/// Tile position chosen for the current strike. The collider moves here only when the clip
	/// raises its animation event.
	/// </summary>
	private Vector3 m_nextmove;
	/// <summary>
	/// Sprite position at the first activation. The collider is parked here, and END tweens back to
	/// it.
	/// </summary>
	private Vector3 m_startpos;

	//Animation 
	private tk2dSpriteAnimator gune_animSprite;

	// 건 컬리더
	private GameObject m_gunecollider;

	/// <summary>
	/// Targeting mode from 0 to 3, picked once per activation. 3 selects zigzag positions, whose
	/// sequence is reset at init.
	/// </summary>
	private int mGuneType;


	public void Set_Action()
	{
		// Lazy setup runs once, so m_startpos is where the object stood the first time any entry
		// point was called.
		if( gune_animSprite == null )
		{
			gune_animSprite = this.GetComponent<tk2dSpriteAnimator>();
			m_startpos = gune_animSprite.transform.position;

			m_gunecollider = GameObject.Find("02_gune_collider");
			gune_animSprite.renderer.enabled = true;
		}

		Init_Gune();
	}

	public void Set_AutoAction()
	{
		if( gune_animSprite == null )
		{
			gune_animSprite = this.GetComponent<tk2dSpriteAnimator>();
			m_startpos = gune_animSprite.transform.position;
			
			m_gunecollider = GameObject.Find("02_gune_collider");
			gune_animSprite.renderer.enabled = true;
		}
		
		Init_GuneAuto();
	}
	
	public void Set_ActionFever( int max )
	{
		if( gune_animSprite == null )
		{
			gune_animSprite = this.GetComponent<tk2dSpriteAnimator>();
			m_startpos = gune_animSprite.transform.position;			
			m_gunecollider = GameObject.Find("02_gune_collider");
			gune_animSprite.renderer.enabled = true;
		}
		
		Init_GuneFever(max);
	}

	private void Init_GuneFever( int max )
	{
		m_step = Definition_DataType.GUNE_STATE.GUNE_FEVER;
		m_count = 0;

		m_Maxcount = max;

		mGuneType = Random.Range(0,4);

		if( mGuneType == 3 )
		{
			Util_Game.InitZigZagPos();
		}

		Change_State(m_step);
	}


	private void Set_MaxCount(int max)
	{
		m_Maxcount = max;
	}

	private void Init_Gune()
	{
		m_step = Definition_DataType.GUNE_STATE.START1;
		m_count = 0;
		m_Maxcount = 7;

		// Random.Range with ints excludes the upper bound, so this yields 0, 1, 2 or 3.
		mGuneType = Random.Range(0,4);

		if( mGuneType == 3 )
		{
			Util_Game.InitZigZagPos();
		}

		Change_State(m_step);
	}

	private void Init_GuneAuto()
	{
		m_step = Definition_DataType.GUNE_STATE.START1;
		m_count = 0;
		m_Maxcount = BaseGame.boardcontrol.autoGuneCount;
		mGuneType = Random.Range(0,4);
		
		if( mGuneType == 3 )
		{
			Util_Game.InitZigZagPos();
		}
		
		Change_State(m_step);
	}


	public Definition_DataType.GUNE_STATE Get_State()
	{
		return m_step;
	}

	private void Change_State( Definition_DataType.GUNE_STATE _state )
	{
		m_step = _state;

		switch( _state )
		{
			case Definition_DataType.GUNE_STATE.START1:
			{
				gune_animSprite.Play("gune_effect_1");
				gune_animSprite.transform.localRotation = Quaternion.Euler(0,0,0);

				gune_animSprite.transform.position = new Vector3(-480,-780,-105);

				m_gunecollider.transform.position = m_startpos;
				// Clearing the completion handler means the end of the START1 clip does nothing.
				// Only the tween's callback moves the state on.
				gune_animSprite.AnimationCompleted=null;

				Vector3 movepos;

				// Screen sizes above 16, at 16 and below 16 get different landing points.
				if( BaseGame.screenSize > 16 )
				{
					movepos= new Vector3(-240,-480,-105);	
				}
				else if( BaseGame.screenSize == 16 )
				{
					movepos= new Vector3(-240,-440,-105);	
				}
				else
				{
					movepos= new Vector3(-260,-380,-105);	
				}
				
				

				TweenPosition tween = gameObject.AddComponent<TweenPosition>();
				tween.from = gameObject.transform.localPosition;
				tween.to = movepos;
				tween.duration = 0.2f;
				tween.method = UITweener.Method.Linear;
				// A fresh tween component is added on each call and destroyed in its own callback,
				// so tweens do not pile up on the object.
				tween.onFinished = delegate (UITweener tween1) {
					Complete_GuneMove();
					Destroy(tween1);
				};
				BaseGame.sound.Play_MultySound(CM_SOUND.SFX_BEAR);
			}
			break;
			
			case Definition_DataType.GUNE_STATE.START2:
			{
				gune_animSprite.Play("gune_effect_2");
				Vector3 movepos= new Vector3(-480,-780,-105);

				TweenPosition tween = gameObject.AddComponent<TweenPosition>();
				tween.from = gameObject.transform.localPosition;
				tween.to = movepos;
				tween.duration = 0.2f;
				// The 0.4 second delay lets the second start clip play before the sprite moves
				// back to the entry point.
				tween.delay = 0.4f;
				tween.method = UITweener.Method.Linear;
				tween.onFinished = delegate (UITweener tween1) {
					Complete_GuneMove();
					Destroy(tween1);
				};			
			}
			break;
			
			case Definition_DataType.GUNE_STATE.GUNE:
			{
				gune_animSprite.Play("gune_effect_3");
				if( BaseGame.screenSize > 16 )
				{
					gune_animSprite.transform.position = new Vector3(0,-510,-105);					
				}
				else if( BaseGame.screenSize == 16 )
				{
					gune_animSprite.transform.position = new Vector3(0,-490,-105);
				}
				else
				{
					gune_animSprite.transform.position = new Vector3(0,-440,-105);
				}

				m_gunecollider.transform.position = m_startpos;

				switch(mGuneType)
				{
					case 0:
					{
						m_nextmove = Util_Game.Check_LowPos_TilePos();
					}
					break;
					
					case 1:
					{
						m_nextmove = Util_Game.Check_FarLowPos_TilePos();
					}
					break;
					
					case 2:
					{
						m_nextmove = Util_Game.Check_NearLowPos_TilePos();
					}
					break;

					default: //case 3 
					{
						m_nextmove = Util_Game.Check_ZigZagPos_TilePos();
					}
					break;
					
				}

				
				// Rotation is the target's x divided by -10 degrees. A target at x = 200 tilts the
				// sprite by -20 degrees, and x = 0 leaves it upright.
				gune_animSprite.transform.localRotation = Quaternion.Euler(0,0,m_nextmove.x*-1/10);

				// With these handlers, the end of the clip decides the next strike and the clip's
				// event places the collider.
				gune_animSprite.AnimationCompleted = CompleteDelegate_Animation;
				gune_animSprite.AnimationEventTriggered = Delegate_GuneAniEvent;
				// Counted on entry, so with the default maximum of 7 the check in
				// CompleteDelegate_Animation ends the loop only after the eighth strike, when
				// m_count is 8.
				m_count++;
				BaseGame.sound.Play_MultySound(CM_SOUND.SFX_BEARGUNE);
			}
			break;
			
			case Definition_DataType.GUNE_STATE.GUNE_FEVER:
			{
				gune_animSprite.Play("gune_effect_3_1");
				m_gunecollider.transform.position = m_startpos;
				switch(mGuneType)
				{
					case 0:
					{
						m_nextmove = Util_Game.Check_LowPos_TilePos();
					}
					break;
					
					case 1:
					{
						m_nextmove = Util_Game.Check_FarLowPos_TilePos();
					}
					break;
					
					case 2:
					{
						m_nextmove = Util_Game.Check_NearLowPos_TilePos();
					}
					break;
					
					default: //case 3 
					{
						m_nextmove = Util_Game.Check_ZigZagPos_TilePos();
					}
					break;
					
				}
				
				gune_animSprite.transform.localRotation = Quaternion.Euler(0,0,m_nextmove.x*-1/10);
				
				gune_animSprite.AnimationCompleted = CompleteDelegate_AnimationFever;
				gune_animSprite.AnimationEventTriggered = Delegate_GuneAniEventFever;
				m_count++;
				BaseGame.sound.Play_MultySound(CM_SOUND.SFX_BEARGUNE);
			}
			break;
			
			case Definition_DataType.GUNE_STATE.END:
			{
				gune_animSprite.Stop();

				TweenPosition tween = gameObject.AddComponent<TweenPosition>();
				tween.from = gameObject.transform.localPosition;
				tween.to = m_startpos;
				tween.duration = 0.2f;
				tween.delay = 0.4f;
				tween.method = UITweener.Method.Linear;
				tween.onFinished = delegate (UITweener tween1) {
					Destroy(tween1);
				};	

				// END is transient: the state becomes NULL at once while the return tween still
				// runs. Change_State has no NULL case, so that call only stores the state.
				Change_State(Definition_DataType.GUNE_STATE.NULL);
			}
			break;
		}
	}


	void Complete_GuneMove()
	{
		switch(m_step)
		{
			case Definition_DataType.GUNE_STATE.START1:
			case Definition_DataType.GUNE_STATE.START2:
				// Advances to the enum value right after the current one, so this depends on the
				// declaration order of GUNE_STATE.
				Change_State(m_step+1);
			break;
		}	
	}



	private void CompleteDelegate_Animation( tk2dSpriteAnimator ani,tk2dSpriteAnimationClip clip)
	{
		if( m_count > m_Maxcount )
		{
			Change_State(Definition_DataType.GUNE_STATE.END);
		}
		else
		{
			Change_State(Definition_DataType.GUNE_STATE.GUNE);
		}
	}

	private void Delegate_GuneAniEvent(tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip, int num)
	{
		// The state check stops an event from moving the collider once the state has left GUNE.
		if( m_step == Definition_DataType.GUNE_STATE.GUNE )
		{			
			m_gunecollider.transform.position = m_nextmove;
		}
	}


	private void CompleteDelegate_AnimationFever( tk2dSpriteAnimator ani,tk2dSpriteAnimationClip clip)
	{
		// Fever keeps striking while getTileCount reports any tile. A count of zero or less ends
		// it.
		if( 0 >= BaseGame.boardcontrol.getTileCount() )
		{
			Change_State(Definition_DataType.GUNE_STATE.END);
		}
		else
		{
			Change_State(Definition_DataType.GUNE_STATE.GUNE_FEVER);
		}
	}
	
	private void Delegate_GuneAniEventFever(tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip, int num)
	{
		if( m_step == Definition_DataType.GUNE_STATE.GUNE_FEVER )
		{			
			m_gunecollider.transform.position = m_nextmove;
		}
	}



	void Start () 
	{
	
	}


	void Update () 
	{
		// Checked only while active. Since END turns into NULL immediately, this forces END at
		// most once per interruption.
		if ( m_step != Definition_DataType.GUNE_STATE.NULL && m_step != Definition_DataType.GUNE_STATE.END ) 
		{
			// Any bonus effect, any tile movement or leaving the GAME state cuts the strike
			// sequence short.
			if( BaseGame.boardcontrol.isBonusEffect || BaseGame.boardcontrol.tile_movestate != Definition_DataType.TILE_SPEED_STATE.STOP || BaseGame.game_state != Definition_DataType.GAME_STATE.GAME )
			{
				Change_State(Definition_DataType.GUNE_STATE.END);
			}
		}
	}

}
