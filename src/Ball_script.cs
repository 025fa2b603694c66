/*
 * Drives one ball's rigidbody. The ball stays linked beside the player bar until Start_Ball
 * releases it. After that, each physics step clamps its speed into a per-layer band raised by the
 * board's ball speed, and pushes near-axis travel away from flat angles. Init_Ball places a fresh
 * ball above the bar with a random launch direction. Add_Ball spawns a ball with a velocity
 * mirrored from a given one and launches it at once. Hitting wall_bottom reports the loss to the
 * board and destroys the object.
 */
using UnityEngine;
using System;

public class ball_script : MonoBehaviour {

	private Vector3 start_vector;
	
	/// <summary>
	/// Zero makes Start_Ball fall back to the start_vector force, and Set_Active(false) resets it
	/// to zero.
	/// </summary>
	Vector3 start_velocity = Vector3.zero;	
	// show variable
	public float 				curSpeed;
	Transform 					balltransform;
	public Definition_DataType.BALL_STATE 		state;
	tk2dSprite ballsprite;
	
	public GameObject particle;
	
	float baseSpeed = 430.0f;
	public float minSpeed = 430.0f;
	public float maxSpeed = 430.0f;
	public bool isActive = true;
	bool islinkball = true;
	
	// Use this for initialization
	void Awake () 
	{	
		balltransform = transform;
		ballsprite = GetComponent< tk2dSprite >();
	}
	
	/// <summary>
	/// Mirrors the given velocity by quadrant and flag; for example (100,200) with flag true
	/// becomes (300,0), and with flag false becomes (-100,200). A velocity with a zero component
	/// matches no branch and is kept as is.
	/// </summary>
	public void Add_Ball(Vector3 _pos, Vector3 _velocity, bool flag ) 
	{
		balltransform.position = new Vector3( _pos.x, _pos.y, balltransform.position.z);
		
		if(_velocity.x < 0 && _velocity.y < 0)
		{
			if(flag)
			{
				_velocity.y =  -_velocity.y;
			}
			else
			{
				_velocity.x = -_velocity.x;
				_velocity.y =  -_velocity.y;
			}
		}
		else if(_velocity.x > 0 && _velocity.y > 0)
		{
			if(flag)
			{
				_velocity.x = Mathf.Abs( _velocity.x ) + Mathf.Abs( _velocity.y );
				_velocity.y = 0;
			}
			else
			{
				_velocity.x = -_velocity.x;
			}
		}
		else if(_velocity.x > 0 && _velocity.y < 0)
		{	
			if(flag)
			{
				_velocity.x = Mathf.Abs( _velocity.x ) + Mathf.Abs( _velocity.y );
				_velocity.y = -_velocity.y;
			}
			else
			{
				_velocity.x = -_velocity.x;
				_velocity.y = -_velocity.y;
			}
		}
		else if(_velocity.x < 0 && _velocity.y > 0)
		{
			if(flag)
			{
				_velocity.x = -_velocity.x;
			}
			else
			{
				_velocity.x = Mathf.Abs( _velocity.x ) + Mathf.Abs( _velocity.y );
				_velocity.y = 0;
			}
		}
		
		
		start_velocity = _velocity;
		
		Set_Active( true );
		Start_Ball();
		
		//튜토리얼 아이템볼 충돌 방지
		this.gameObject.tag = "ball_obj";
	}
	
	public void Start_Ball()
	{
		tk2dButton itembutton = GameObject.Find("20_item_button").GetComponent<tk2dButton>();
		itembutton.enabled = true;
		
		// Clearing the link stops FixedUpdate from pinning the ball beside the bar, so the speed
		// clamp takes over.
		islinkball = false;
		rigidbody.velocity = Vector3.zero;
		// A zero start_velocity means the Init_Ball path, which launches with the random
		// start_vector as a relative force.
		if( start_velocity == Vector3.zero )
		{
			rigidbody.AddRelativeForce( start_vector );
		}
		else
		{
			rigidbody.velocity = start_velocity;
		}
	}
	
	public void Init_Ball(int _layer ) 
	{
		Init_Speed( _layer );
		ResetBall(_layer);
		Set_Active( true );
		
		//튜토리얼 아이템볼 충돌 방지
		this.gameObject.tag = "ball_obj";
	}
	
	public void Init_Speed(int _layer )
	{
		// For example, layer 3 gives minSpeed 490 and maxSpeed 500.
		minSpeed = baseSpeed + _layer * 20.0f;
		maxSpeed = minSpeed + 10.0f;
	}
	
	public Vector3 Get_Velocity()
	{
		return rigidbody.velocity;
	}
	
	public void Stop_Ball()
	{
		
		rigidbody.velocity = Vector3.zero;
	}
	
	float Get_PlayMaxSpeed()
	{
		// The board's m_ballSpeed adds 2.5 per unit to both bounds, so a value of 4 raises each
		// bound by 10.
		return maxSpeed + (BaseGame.boardcontrol.m_ballSpeed * 2.5f ) ;
	}
	
	float Get_PlayMinSpeed()
	{
		return minSpeed + (BaseGame.boardcontrol.m_ballSpeed * 2.5f ) ;
	}
	
	
	void FixedUpdate(){
		
		if( BaseGame.game_state != Definition_DataType.GAME_STATE.GAME || isActive == false )
				return;
		
		// 처음에 ball 위치값 조절하기 위한 조건문
		if( islinkball)
		{	
			// While linked, the ball sits 25 units to the side that matches the sign of its launch
			// direction.
			if(start_vector.x > 0)
			{
				balltransform.position = new Vector3( bar_script.obj_player.position.x + 25, balltransform.position.y , balltransform.position.z );
			}
			else
			{
				balltransform.position = new Vector3( bar_script.obj_player.position.x - 25, balltransform.position.y , balltransform.position.z );
			}
			
			if( this.gameObject.name == "ball_5")
			{
				Debug.Log( this.gameObject.name + " rigidbody.velocity = "  + rigidbody.velocity + " curSpeed = " + curSpeed + " islinkball = " + islinkball);
			}
		}
		else
		{
			curSpeed = Vector3.Magnitude (  rigidbody.velocity );
		
			if( this.gameObject.name == "ball_5")
			{
				Debug.Log( this.gameObject.name + " rigidbody.velocity = "  + rigidbody.velocity + " curSpeed = " + curSpeed + " islinkball = " + islinkball);
			}
			
			// Dividing by curSpeed/min sets the magnitude exactly to the play minimum, even when
			// the ball was over the maximum. For example, a speed of 600 with a minimum of 490 is
			// divided by about 1.224, giving 490.
			if( curSpeed > Get_PlayMaxSpeed() )
			{
				rigidbody.velocity /= ( curSpeed / Get_PlayMinSpeed() );
				
				if( this.gameObject.name == "ball_5")
				{
					rigidbody.velocity /= 1.1f;
				}
				
			}
			else if( curSpeed < Get_PlayMinSpeed() && curSpeed > 0.00001f )
			{
				rigidbody.velocity /= ( curSpeed / Get_PlayMinSpeed() );
				if( this.gameObject.name == "ball_5")
				{
					rigidbody.velocity /= 0.5f;
				}
			}
			else if( curSpeed == 0.0f )
			{
				// A stopped ball is given a unit upward velocity, and the low-speed branch
				// rescales it on the next step.
				rigidbody.velocity = Vector3.up;
			}
			if( rigidbody.velocity != Vector3.zero)
			{
				// A vertical component between -70 and 70 is multiplied by 5 (20 becomes 100), or
				// is set to a small random value if it is exactly 0. This keeps the ball off flat
				// horizontal paths, and the next step's clamp corrects the changed magnitude.
				if( rigidbody.velocity.y < 70f )
				{
					if( rigidbody.velocity.y > -70f )
					{
						
						if(rigidbody.velocity.y == 0.0f)
						{
							rigidbody.velocity = new Vector3( rigidbody.velocity.x, UnityEngine.Random.Range( -4.0f , 4.0f ), rigidbody.velocity.z );
						}else
							rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y * 5 , rigidbody.velocity.z);
							
					}
				}
			}
			
			if( rigidbody.velocity != Vector3.zero)
			{
				// The same rule applies to the horizontal component with a ±45 band.
				if( rigidbody.velocity.x < 45f )
				{
					if( rigidbody.velocity.x > -45f )
					{
						
						if(rigidbody.velocity.x == 0.0f)
						{
							
							rigidbody.velocity = new Vector3( UnityEngine.Random.Range( -4.0f , 4.0f ), rigidbody.velocity.y, rigidbody.velocity.z );
						}
						else
							rigidbody.velocity = new Vector3(rigidbody.velocity.x * 5, rigidbody.velocity.y , rigidbody.velocity.z);		
					}
				}
			}
		}
		// Depth comes from the ball's index in the board list: index 0 gives z 170 and index 2
		// gives 90. A ball not in the list gets index -1, which gives 210.
		float zpos = 170 - BaseGame.boardcontrol.ballList.FindIndex( FindGameObject ) * 40;
					
		if(balltransform.position.z != zpos)
		{
			balltransform.position = new Vector3( balltransform.position.x, balltransform.position.y, zpos  );
		}
		
		
	}
	
	/// <summary>
	/// Match predicate for FindIndex, true only for this ball's own GameObject.
	/// </summary>
	bool FindGameObject( GameObject obj ){
		if( obj == this.gameObject )
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Switches the sprite and particle size, emission and texture for the new state, loading the
	/// texture from Resources on every call. Other states only record the value.
	/// </summary>
	public void Set_State(Definition_DataType.BALL_STATE _state)
	{
		state = _state;
		
		switch( state )
		{
		case Definition_DataType.BALL_STATE.NORMAL :
		{
			ballsprite.SetSprite( "ball1" );
			ParticleEmitter tempparticle = particle.GetComponent< ParticleEmitter >();
			
			tempparticle.minSize	 = 30.0f;
			tempparticle.maxSize	 = 35.0f;
			tempparticle.minEmission = 10.0f;
			tempparticle.maxEmission = 50.0f;
			
			Texture2D particletex = Resources.Load( "Star02" ) as Texture2D;
			
			particle.renderer.material.mainTexture = particletex;	
		}
			break;
		case Definition_DataType.BALL_STATE.FIRE :
		{
			ballsprite.SetSprite( "ball2" );
			ParticleEmitter tempparticle = particle.GetComponent< ParticleEmitter >();
			
			tempparticle.minSize	 = 25.0f;
			tempparticle.maxSize	 = 35.0f;
						
			tempparticle.minEmission = 5.0f;
			tempparticle.maxEmission = 500.0f;
			
			
			Texture2D particletex = Resources.Load( "fire4" ) as Texture2D;
			
			particle.renderer.material.mainTexture = particletex;	
		}
			break;
		}
	}
	
	public bool Get_ActiveLink()
	{
		// True only while the ball is active and still held beside the bar.
		return isActive && islinkball;
	}
	
	public bool Get_Active()
	{
		return isActive;
	}
	public void Set_Link()
	{
		
	}
	public void hideParticle()
	{
		particle.SetActive( false );
	}
	public void showParticle()
	{
		particle.SetActive( true);
	}
	
	/// <summary>
	/// The link flag follows the active flag, so activating a ball re-links it to the bar until
	/// Start_Ball.
	/// </summary>
	void Set_Active( bool _isactive )
	{
		isActive = _isactive;
		islinkball = isActive;
		
		if(isActive == true)
		{	
		 	ballsprite.renderer.enabled = isActive;
			ballsprite.transform.collider.enabled = true;
			particle.SetActive( true );
		}
		else
		{
			start_velocity = Vector3.zero;
			
			ballsprite.renderer.enabled = isActive;
			ballsprite.transform.collider.enabled = false;
			particle.SetActive( false );
		}
		
	}
	
	/// <summary>
	/// The board is told of the loss before the object is destroyed, while the reference can still
	/// be matched in its list.
	/// </summary>
	public void MissedBall()
	{
		BaseGame.boardcontrol.Lost_MyBall( this.gameObject );
		Destroy( this.gameObject );
	}
	
	void ResetBall(int _layer)
	{
		// 처음에 ball 위치값 조절하기 위한 조건문

		if( bar_script.obj_player != null )
		{
			// Places the ball 38 above the bar, with depth stepping 22 per layer; layer 1 gives
			// the bar z plus 12.
			balltransform.position = new Vector3(  bar_script.obj_player.position.x ,  bar_script.obj_player.position.y + 38 , bar_script.obj_player.position.z + 34 - _layer * 22 );
		}

		
		float[ ] launchX = new float[]{ -0.8f, 0.8f };
		start_vector = Vector3.zero;
		// The integer Range excludes its upper bound, so index 0 or 1 picks an x of -0.8 or 0.8.
		start_vector.x = launchX[ UnityEngine.Random.Range( 0,2 ) ];
		start_vector.y = 1.5f;
		
		
		rigidbody.velocity = Vector3.zero;
		
		Set_State( Definition_DataType.BALL_STATE.NORMAL );
	}
	
	void OnCollisionEnter( Collision other )
	{
		if( other.gameObject.name == "wall_bottom" )
		{
			MissedBall();
		}
	}
}
