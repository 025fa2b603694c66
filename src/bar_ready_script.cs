/*
 * Plays a character-specific intro before play. The character index read in Awake picks one of
 * eight scripted sequences that move this sprite, the bar and pet objects and a shadow, then hide
 * the sprite. Init_Bar does one-time lookups and enters INIT. From there Set_ReadyState advances
 * the stage in one of three ways: at once, from a tween's onFinished callback, or from the tk2d
 * animator's completion callback. So ready_state is shared by all three routes and by Update.
 * Set_CommonAction does the per-stage work shared across characters, such as playing clips and, at
 * COMPLETE, restoring the bar and hiding this sprite.
 */
using UnityEngine;

public class bar_ready_script : MonoBehaviour
{
	// READY_STATE 상태.
	Definition_DataType.READY_STATE	ready_state ;

	/// <summary>
	/// The big and small shadow renderers are toggled as a pair by Set_ShadowEnable, while
	/// ready_shadow is the transform that gets moved; all three are found by scene name in
	/// Init_Bar.
	/// </summary>
	Renderer	ready_shadow_big;
	Renderer	ready_shadow_small;
	Transform	ready_shadow;

	public GameObject		path_jump_parent ;
	/// <summary>
	/// World positions of path_jump_parent's descendants with z replaced by this object's z, filled
	/// once in Init_Bar and walked only by character 4.
	/// </summary>
	Vector3[]				jump_path ;

	tk2dSpriteAnimator		bar_readyanim ;

	int	m_chr;

 
	/// <summary>
	/// Index into jump_path of the point the current character-4 tween heads for; reset to 0 at
	/// INIT.
	/// </summary>
	int				_jump_index ;

	void Awake()
	{
		// Fixed for the component's lifetime and branched on by every switch below; a value
		// outside 0 to 7 matches no case in Set_ReadyState, so no intro runs.
		m_chr = SaveLoad.instance.selectchr;	
	}
	void Start()
	{
	}
	
	void Update()
	{
		// Runs every frame so the shadow can follow characters 1 and 4 while they move.
		Update_MoveShadow() ;
	}
	 

	// 초기화 함수.
	public void Init_Bar()
	{
 
		// 라이브러리 가져오기.
		if( bar_readyanim == null)
		{
			// Only the first call does the lookups and hooks the callbacks; later calls skip
			// straight to restarting from INIT.
			bar_readyanim = GetComponent<tk2dSpriteAnimator>() ;
			bar_readyanim.AnimationCompleted = readyAni_CompleteDelegate ;
			bar_readyanim.AnimationEventTriggered = readyAni_EventDelegate ;

			// The parent is placed before its children are read because Get_PassData1 takes their
			// world positions, which depend on this placement.
			path_jump_parent.transform.localPosition = new Vector3( 6.12f, -60.0f, 0) ;

			jump_path = Get_PassData1( path_jump_parent ) ;

			// 그림자 가져오기.
			ready_shadow = GameObject.Find("01_ready_shdow").GetComponent<Transform>() ;
			// The scene must contain objects with exactly these names, since GameObject.Find
			// returns null otherwise and the GetComponent call then throws.
			ready_shadow_big = GameObject.Find("ready_shadow_big").GetComponent<Renderer>() ;
			ready_shadow_small = GameObject.Find("ready_shadow_small").GetComponent<Renderer>() ;
		}

		// 레디 상태로 표시 설정.
		Set_ReadyState( Definition_DataType.READY_STATE.INIT ) ;
	}

	// 배 위치 패스로 설정된 정보 가져오기.
	Vector3[] Get_PassData1( GameObject _obj )
	{
		int				cnt = 0 ;
		// GetComponentsInChildren returns _obj itself plus all active descendants, not just direct
		// children. The name check skips _obj, so the array is sized one smaller. Example: a
		// parent with four children gives five transforms and a four-point path.
		Transform[]		 child	= _obj.GetComponentsInChildren<Transform>() ;
		int				child_cnt = child.Length ;
		Vector3		point ;
		Vector3[]		path = new Vector3[child_cnt - 1] ;



		foreach( Transform _child in child)
		{
			if( _child.name == _obj.name)
				continue ;

			point = _child.position ;
			// Z comes from this object so every path point sits at its depth.
			point.z = transform.position.z ;
			path[cnt] = point ;
			++cnt ;
		}

		return path ;
	}
	// 레디 상황에 따른 상태 에니이름 가져오기.
	string Get_ReadyAniName( Definition_DataType.BAR_STATE State )
	{
		// Rows are character indices 0 to 7 and columns are the BAR_STATE value cast to int, so
		// the state must map to 0, 1 or 2. Example: m_chr 5 with a state of value 2 gives
		// chr6_ready_3, while m_chr 0 gives suffix 1 for every state.
		string[,] clipNumbers = new string[,]{ {"1", "1", "1"}, {"1", "1", "1"}, {"1", "1", "1"}, {"1", "1", "1"}, 
												{"1", "1", "1"}, {"1", "2", "3"}, {"1", "1", "2"}, {"1", "1", "1"}} ;
		return "chr" + (m_chr + 1) + "_ready_" + clipNumbers[m_chr, (int)State ] ;
	}
	// 레디 상태 만들기.
	void Set_ReadyState( Definition_DataType.READY_STATE _state)
	{	
		// Stored before the switch because nested calls and the tween and animation callbacks read
		// ready_state to choose the next stage.
		ready_state = _state ;

		// Each character case handles only the stages it uses; a stage without a case does
		// nothing.
		switch( m_chr)
		{
			case 0 :
				switch(ready_state)
				{
					case Definition_DataType.READY_STATE.INIT :
						// Every character's INIT moves the bar and pet to these same x offsets;
						// COMPLETE moves the bar back to 0 for all characters except 0.
						Move_LocalPosX( BaseGame.barscript.transform, -450.0f ) ;
						Move_LocalPosX( BaseGame.petMove.transform, -390.0f ) ;
						Set_ShadowEnable( false, false) ;
						Set_CommonAction( ready_state) ;
						// INIT flows straight into MOVE1 in the same call, so the idle clip and
						// the first tween start together.
						Set_ReadyState( Definition_DataType.READY_STATE.MOVE1 ) ;
						break ;

					case Definition_DataType.READY_STATE.MOVE1 :
						// Each tween is a new component on this object that destroys itself when
						// done, and its finish callback drives the next stage. Here the z rotation
						// swings from 90 to -90 degrees over 3 seconds, replacing the 85-degree
						// pose set at INIT.
						TweenRotation		_move1 = gameObject.AddComponent<TweenRotation>() ;
						_move1.from = new Vector3( 0.0f, 0.0f, 90.0f) ;
						_move1.to = new Vector3( 0.0f, 0.0f, -90.0f) ;
						_move1.duration = 3.0f ;
						_move1.delay = 0.0f ;
						_move1.method = UITweener.Method.EaseIn ;
						_move1.onFinished = delegate(UITweener tween) {
							Set_ReadyState( Definition_DataType.READY_STATE.MOVE2 ) ;
							GameObject.Destroy( tween) ;
						} ;		
						break ;

					case Definition_DataType.READY_STATE.MOVE2 :
						TweenPosition		_move2 = gameObject.AddComponent<TweenPosition>() ;
						_move2.from = gameObject.transform.localPosition ;
						// Slides only x to 0, keeping y and z, with bounce easing over 1 second.
						_move2.to = new Vector3( 0.0f, _move2.from.y, _move2.from.z) ;
						_move2.duration = 1.0f ;
						_move2.delay = 0.0f ;
						_move2.method = UITweener.Method.BounceIn ;
						_move2.onFinished = delegate(UITweener tween) {
							Set_ReadyState( Definition_DataType.READY_STATE.COMPLETE ) ;
							GameObject.Destroy( tween) ;
						} ;
						break ;

					case Definition_DataType.READY_STATE.COMPLETE :
						Set_CommonAction( ready_state) ;
						break ;
				}
				break ;

			case 1 :
				switch(ready_state)
				{
					case Definition_DataType.READY_STATE.INIT :
						Move_LocalPosX( BaseGame.barscript.transform, -450.0f ) ;
						Move_LocalPosX( BaseGame.petMove.transform, -390.0f ) ;
						// Character 1 starts at x 450 with the big shadow and slides to x 0 over 3
						// seconds while Update_MoveShadow keeps the shadow under it.
						Move_LocalPosXY( transform, 450.0f, -352.0f ) ;
						Set_ShadowEnable( true, false) ;
						Set_CommonAction( ready_state) ;
						Set_ReadyState( Definition_DataType.READY_STATE.MOVE1 ) ;
						break ;
					
					case Definition_DataType.READY_STATE.MOVE1 :
						TweenPosition		_move1 = gameObject.AddComponent<TweenPosition>() ;
						_move1.from = gameObject.transform.localPosition ;
						_move1.to = new Vector3( 0.0f, _move1.from.y, _move1.from.z) ;
						_move1.duration = 3.0f ;
						_move1.delay = 0.0f ;
						_move1.method = UITweener.Method.Linear ;
						_move1.onFinished = delegate(UITweener tween) {
							Set_ReadyState( Definition_DataType.READY_STATE.COMPLETE ) ;
							GameObject.Destroy( tween) ;
						} ;
						break ;

					case Definition_DataType.READY_STATE.COMPLETE :
						Set_CommonAction( ready_state) ;
						break ;
				}
				break ;

			case 2 : 
			case 3 : 
				// 펭귄 배위에서 처리하는 y 위치 처리.
				float		_boat_pic_adjust = 0.0f ;

				// With _boat_pic_adjust at 0, both branches put the shadow at world y -417.67.
				// Characters 2 and 3 have no move stages; COMPLETE comes from
				// readyAni_CompleteDelegate when the clip started at INIT finishes.
				switch(ready_state)
				{
					case Definition_DataType.READY_STATE.INIT :
						Move_LocalPosX( BaseGame.barscript.transform, -450.0f ) ;
						Move_LocalPosX( BaseGame.petMove.transform, -390.0f ) ;
						if( m_chr == 2)
						{
							Move_LocalPosXY( transform, -26.2f, -336.0f) ;
							Set_ShadowPos( 0.0f,-417.67f + _boat_pic_adjust, ready_shadow.position.z ) ;
						}
						else 
						{
							Move_LocalPosXY( transform, -5.0f, -296.0f) ;
							Set_ShadowPos( 0.0f,-417.67f + _boat_pic_adjust, ready_shadow.position.z ) ;
						}
						Set_ShadowEnable( true, false) ;
						Set_CommonAction( ready_state) ;
						break ;


 
					case Definition_DataType.READY_STATE.COMPLETE :
						Set_CommonAction( ready_state) ;
						break ;
				}
				break ;

			case 4 :
				switch(ready_state)
				{
					case Definition_DataType.READY_STATE.INIT :
						Move_LocalPosX( BaseGame.barscript.transform, -450.0f ) ;
						Move_LocalPosX( BaseGame.petMove.transform, -390.0f ) ;
						// The character starts on the first path point, and the MOVE1 loop then
						// tweens to each point in turn, from the first again on each intro.
						Move_LocalPosXY( transform, jump_path[0].x, jump_path[0].y ) ;
						_jump_index = 0 ;
						Set_CommonAction( ready_state) ;
						Set_ShadowEnable( false, true) ;
						Set_ReadyState( Definition_DataType.READY_STATE.MOVE1 ) ;
						break ;
					
					case Definition_DataType.READY_STATE.MOVE1 :
						TweenPosition		_move1 = gameObject.AddComponent<TweenPosition>() ;
						_move1.from = gameObject.transform.localPosition ;
						_move1.to = jump_path[_jump_index] ;
						// The 2.5 seconds are split evenly across the points. Example: a 5-point
						// path gives 0.5 seconds per tween.
						_move1.duration = 2.5f / jump_path.Length ;
						_move1.delay = 0.0f ;
						_move1.method = UITweener.Method.Linear ;
						_move1.onFinished = delegate(UITweener tween) {
							// The index is advanced before the bounds check. After the last point
							// it equals jump_path.Length, and the sequence completes instead of
							// indexing past the end.
							if( ++_jump_index < jump_path.Length)
								Set_ReadyState( Definition_DataType.READY_STATE.MOVE1 ) ;
							else
								Set_ReadyState( Definition_DataType.READY_STATE.COMPLETE ) ;
							GameObject.Destroy( tween) ;
						} ;
						break ;

					case Definition_DataType.READY_STATE.COMPLETE :
						Set_CommonAction( ready_state) ;
						break ;
				}
				break ;

			case 5 :
				switch(ready_state)
				{
					case Definition_DataType.READY_STATE.INIT :
						Move_LocalPosX( BaseGame.barscript.transform, -450.0f ) ;
						Move_LocalPosX( BaseGame.petMove.transform, -390.0f ) ;
					// Character 5 is stepped between fixed positions rather than tweened, and each
					// stage change waits for the animator to report a finished clip.
					Move_LocalPosXY( transform, -320f, -422f ) ;
						transform.localScale = new Vector3( 0.8f, 0.8f, 1.0f) ;
						// FlipX is toggled here and again at MOVE1, so the sprite ends with its
						// starting facing, as the scale returns from 0.8 to 1.
						transform.gameObject.GetComponent<tk2dSprite>().FlipX = !transform.gameObject.GetComponent<tk2dSprite>().FlipX;
						Set_ShadowEnable( false, true) ;

						Set_CommonAction( ready_state) ;
						break ;

					case Definition_DataType.READY_STATE.MOVE1 :
					Move_LocalPosXY( transform, 320f, -422f ) ;
						transform.localScale = new Vector3( 1f, 1f, 1.0f) ;
						transform.gameObject.GetComponent<tk2dSprite>().FlipX = !transform.gameObject.GetComponent<tk2dSprite>().FlipX;
						Set_ShadowEnable( false, true) ;

						Set_CommonAction( ready_state) ;
						break ;

					case Definition_DataType.READY_STATE.MOVE2 :
						Move_LocalPosXY( transform, 55f, -422f ) ; 
						Set_ShadowEnable( false, true) ;

						Set_CommonAction( ready_state) ;
						break ;

					case Definition_DataType.READY_STATE.COMPLETE :
						Set_CommonAction( ready_state) ;
						break ;
				}
				break ;

			case 6 :
				switch(ready_state)
				{
					case Definition_DataType.READY_STATE.INIT :
						Move_LocalPosX( BaseGame.barscript.transform, -450.0f ) ;
						Move_LocalPosX( BaseGame.petMove.transform, -390.0f ) ;
						Move_LocalPosXY( transform, 450.0f, -430.0f ) ;
						// The shadow starts at x 450 with the character and is tweened back to 0
						// at MOVE1.
						Move_LocalPosXY( ready_shadow, 450.0f, ready_shadow.position.y ) ;
						Set_ShadowEnable( true, false) ;
						Set_CommonAction( ready_state) ;
						break ;
					
					case Definition_DataType.READY_STATE.MOVE1 :
						// MOVE1 runs three 1.5-second tweens at once: the shadow to x 0, the
						// character to x -3, and the rotation from 320 to 0 degrees. Only the
						// character's position tween advances the stage, to ANI; the other two
						// just remove themselves.
						TweenPosition		_move3 = ready_shadow.gameObject.AddComponent<TweenPosition>() ;
						_move3.from = ready_shadow.gameObject.transform.localPosition ;
						_move3.to = new Vector3( 0.0f, _move3.from.y, _move3.from.z) ;
						_move3.duration = 1.5f ;
						_move3.delay = 0.0f ;
						_move3.method = UITweener.Method.EaseIn ;
						_move3.onFinished = delegate(UITweener tween) {
							GameObject.Destroy( tween) ;
						} ;

						TweenPosition		_move1 = gameObject.AddComponent<TweenPosition>() ;
						_move1.from = gameObject.transform.localPosition ;
						_move1.to = new Vector3( -3f , _move1.from.y, _move1.from.z) ;
						_move1.duration = 1.5f ;
						_move1.delay = 0.0f ;
						_move1.method = UITweener.Method.EaseIn ;
						_move1.onFinished = delegate(UITweener tween) {
							Set_ReadyState( Definition_DataType.READY_STATE.ANI ) ;
							GameObject.Destroy( tween) ;
						} ;		

						
						TweenRotation		_move2 = gameObject.AddComponent<TweenRotation>() ;
						_move2.from = new Vector3( 0.0f, 0.0f, 320.0f) ;
						_move2.to = new Vector3( 0.0f, 0.0f, 0.0f) ;
						_move2.duration = 1.5f ;
						_move2.delay = 0.0f ;
						_move2.method = UITweener.Method.EaseIn ;
						_move2.onFinished = delegate(UITweener tween) {
							GameObject.Destroy( tween) ;
						} ;		
						break ;

					case Definition_DataType.READY_STATE.ANI :
						Set_CommonAction( ready_state) ;
						break ;

					case Definition_DataType.READY_STATE.COMPLETE :
						Set_CommonAction( ready_state) ;
						break ;
				}
				break ;

			case 7 :
				switch(ready_state)
				{
					case Definition_DataType.READY_STATE.INIT :
						Move_LocalPosX( BaseGame.barscript.transform, -450.0f ) ;
						Move_LocalPosX( BaseGame.petMove.transform, -390.0f ) ;
						Move_LocalPosXY( transform, -1.0f, -422.0f) ;
						// Character 7 stays in place, with the shadow at world (0, -417.67), and
						// ends when its clip completes.
						Set_ShadowPos( 0.0f,-417.67f, ready_shadow.position.z ) ;
						Set_CommonAction( ready_state) ;
						break ;
					
					case Definition_DataType.READY_STATE.COMPLETE :
						Set_CommonAction( ready_state) ;
						break ;
				}
				break ;
		}
	}

	void Set_CommonAction( Definition_DataType.READY_STATE _state)
	{
		switch( _state)
		{
			case Definition_DataType.READY_STATE.INIT :
				// Character 0 starts tilted 85 degrees about z, and all others start upright.
				if( m_chr == 0)
					this.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, 85.0f) ;
				else 
					this.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, 0.0f) ;
				
				// 에니 시작.
				bar_readyanim.Play(Get_ReadyAniName(Definition_DataType.BAR_STATE.IDLE) ) ;
				// The sprite is shown at INIT and hidden at COMPLETE, so it is visible only during
				// the intro.
				gameObject.renderer.enabled = true;
				break ;

			case Definition_DataType.READY_STATE.MOVE1 :
				// Only character 5 changes clip on MOVE1 and MOVE2; the others keep the clip
				// started at INIT.
				if (m_chr == 5)
					bar_readyanim.Play( Get_ReadyAniName( Definition_DataType.BAR_STATE.HIT) ) ;
				break ;

			case Definition_DataType.READY_STATE.MOVE2 :
				if (m_chr == 5) 
					bar_readyanim.Play( Get_ReadyAniName( Definition_DataType.BAR_STATE.MOVE) ) ;
				break ;

			case Definition_DataType.READY_STATE.ANI :
				// The clip name is fixed here rather than built by Get_ReadyAniName.
				if( m_chr == 6)	
					bar_readyanim.Play( "chr7_ready_2") ;
				break ;

			case Definition_DataType.READY_STATE.COMPLETE :
				// 각 캐릭터에 따른 위치 설정.
				if( m_chr != 0)
				{
					// For every character but 0, the bar returns to x 0 and this object and its
					// shadow move to x 450. Character 0 stays where its last tween left it.
					Move_LocalPosX( BaseGame.barscript.transform, 0) ;
					Move_LocalPosX( this.transform, 450.0f) ;
					Move_LocalPosX( ready_shadow, 450.0f) ;
				}

				// 에니 정시.
				bar_readyanim.Stop() ;

				gameObject.renderer.enabled = false;
				break ;
		}
	}

	// localPositon Setting.
	void Move_LocalPosX( Transform _transform, float _posx)
	{
		// Vector3 is a struct, so the position is copied, edited and assigned back; assigning to
		// localPosition.x directly would not compile.
		Vector3	tmp = _transform.localPosition ;
		tmp.x = _posx ;
		_transform.localPosition = tmp ;
	}
	void Move_LocalPosXY( Transform _transform, float _posx, float _posy)
	{
		Vector3	tmp = _transform.localPosition ;
		tmp.x = _posx ;
		tmp.y = _posy ;
		_transform.localPosition = tmp ;
	}

	void Move_LocalRotateZ( Transform _transform, float _roz)
	{
		// Writes _roz into the raw quaternion z component, not an Euler angle, then logs the
		// result.
		Quaternion	tmp = _transform.localRotation ;
		tmp.z = _roz ;
		_transform.localRotation = tmp ;

		Debug.Log("_transform.localRotation.x = " + _transform.localRotation.x) ;
		Debug.Log("_transform.localRotation.y = " + _transform.localRotation.y) ;
		Debug.Log("_transform.localRotation.z = " + _transform.localRotation.z) ;
	}


	// 캐릭터별 레디 에니메이션이 종료 했을때 일어나는 부분.
	void Complete_MoveRadyAni()
	{
		// Makes the same single-step transitions that the tween callbacks make for characters 0, 1
		// and 6, advancing only from the stage currently held in ready_state.
		switch( m_chr)
		{
			case 0: 
				if( ready_state == Definition_DataType.READY_STATE.MOVE1) 
				{
					Debug.Log("gameObject.transform.localRotation = " + gameObject.transform.localRotation) ;
					Set_ReadyState( Definition_DataType.READY_STATE.MOVE2 ) ;
				}
				else if( ready_state == Definition_DataType.READY_STATE.MOVE2) 
					Set_ReadyState( Definition_DataType.READY_STATE.COMPLETE ) ;
				break ;

			case 1 : 
				if( ready_state == Definition_DataType.READY_STATE.MOVE1) 
					Set_ReadyState( Definition_DataType.READY_STATE.COMPLETE ) ;
				break ;

			case 6 : 
				if( ready_state == Definition_DataType.READY_STATE.MOVE1) 
					Set_ReadyState( Definition_DataType.READY_STATE.ANI ) ;
				break ;
		}
	}

	/// <summary>
	/// Called by the animator when a clip completes. Characters 2, 3, 4 and 7 go straight to
	/// COMPLETE, while 5 and 6 advance one stage based on ready_state. Characters 0 and 1 have no
	/// case here because their stages are tween-driven.
	/// </summary>
	void readyAni_CompleteDelegate( tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip )
	{
		switch( m_chr)
		{
 
			case 2 : 
			case 3 :
				Set_ReadyState( Definition_DataType.READY_STATE.COMPLETE ) ;
				break ;

			case 4 :
				Set_ReadyState( Definition_DataType.READY_STATE.COMPLETE ) ;
				break ;

			case 5 :
				// Each finished clip moves character 5 one step through INIT, MOVE1, MOVE2 and
				// COMPLETE; a completion at COMPLETE does nothing.
				if( ready_state == Definition_DataType.READY_STATE.INIT) 
					Set_ReadyState( Definition_DataType.READY_STATE.MOVE1 ) ;
				else if( ready_state == Definition_DataType.READY_STATE.MOVE1)
					Set_ReadyState( Definition_DataType.READY_STATE.MOVE2 ) ;
				else if( ready_state == Definition_DataType.READY_STATE.MOVE2)
					Set_ReadyState( Definition_DataType.READY_STATE.COMPLETE ) ;
				break ;

			case 6 :
				// For character 6, the INIT clip finishing starts MOVE1 and the ANI clip finishing
				// ends the intro. Completions during MOVE1 are ignored, since the tween drives
				// that stage.
				if( ready_state == Definition_DataType.READY_STATE.INIT) 
					Set_ReadyState( Definition_DataType.READY_STATE.MOVE1 ) ;
				else if( ready_state == Definition_DataType.READY_STATE.ANI)
					Set_ReadyState( Definition_DataType.READY_STATE.COMPLETE ) ;
				break ;

			case 7 :
				Set_ReadyState( Definition_DataType.READY_STATE.COMPLETE ) ;
				break ;
		}
	}

	void readyAni_EventDelegate( tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip, int frameNum )
	{
		// Reads the event string attached to the triggering frame. A frame tagged shadow shows the
		// big shadow and hides the small one; other tags are ignored.
		switch( clip.GetFrame(frameNum).eventInfo)
		{
			case "shadow" :
				Set_ShadowEnable( true, false) ;
				break ;
		}
	}

	// 그림자 위치 이동.
	void Update_MoveShadow()
	{
		// Only characters 1 and 4 are moved by position tweens whose x the shadow must track, and
		// only during MOVE1.
		if( m_chr == 1 || m_chr == 4)
		{
			if( ready_state == Definition_DataType.READY_STATE.MOVE1) 
				Set_ShadowPos( transform.position.x, ready_shadow.position.y, ready_shadow.position.z) ;
		}
	}
	void Set_ShadowPos( float _x, float _y, float _z)
	{
		// Sets the world position, unlike the local-position helpers also used on this shadow.
		ready_shadow.position = new Vector3( _x, _y, _z) ;
	}

	// Shadow 보이게 하기.
	void Set_ShadowEnable( bool _isbig, bool _issmall)
	{
		// Each flag drives one renderer, so passing false for both hides both shadows.
		ready_shadow_big.enabled = _isbig ;
		ready_shadow_small.enabled = _issmall ;
	}
}
