/*
 * Turns input into paddle movement, pause toggling and ball launches for the transform taken from
 * bar_script.obj_player. Press, release and drag callbacks feed Local_OnMouseDown, Local_OnMouseUp
 * and Local_OnMouseDrag. In drag mode the paddle follows the finger's offset from the press point,
 * scaled to a 1080-wide reference and clamped to ±m_maxPosition. In button mode a press picks a
 * side, and FixedUpdate steps the paddle that way each physics tick. Releasing during play
 * launches linked balls. Back, Home, Menu and application pause toggle the game's pause state.
 */
using UnityEngine;


public class touch_script : MonoBehaviour
{

	const float	FLOAT_DragDetection = 7.0f;

	// 터치or이동
	private float m_maxPosition = 270.0f;

	// 터치방향
	private TOUCH_DIRECT m_direct;

	// 터치 중심 X
	private float 	m_centerX = Screen.width / 2;

	// 벽감지
	private Transform 			bar_transform;
	/// <summary>
	/// Static and found by object name in Start; Update_Touch checks it for null before moving it.
	/// </summary>
	public	static Transform 	bar_ui_transform;

	// 드래그
	private Vector3 basechr_pos;
	/// <summary>
	/// While true, further presses are ignored until a release or exit clears it.
	/// </summary>
	private bool mouseDown;
	private Vector2 pressPoint;
	/// <summary>
	/// The previous drag point; comparing the new point with it decides which way the paddle faces.
	/// </summary>
	private Vector2 backupPoint;
	private Vector2 currentPoint;

	private float posY;
	/// <summary>
	/// Vertical offset added to the paddle height on each drag, set through bar_head_coll.
	/// </summary>
	private float headDownPix;

	void Awake()
	{
	}

	void Start()
	{
		bar_transform = bar_script.obj_player;
		bar_ui_transform = GameObject.Find ("01_touch_btn_img").GetComponent<Transform>();
		// A screenSize above 16 gives -468, exactly 16 gives -460, and anything else gives -450.
		if (BaseGame.screenSize > 16) 
			posY = -468;
		else if (BaseGame.screenSize == 16) 
			posY = -460;
		else 
			posY = -450;

		bar_ui_transform.localPosition = new Vector3 (-450, posY, 0);
	}

	void Update()
	{
		// 뒤로가기 버튼.
		if (Input.GetKeyUp (KeyCode.Escape) || Input.GetKeyUp (KeyCode.Home) || Input.GetKeyUp (KeyCode.Menu)) 
		{
			// Any of these keys toggles between pause and continue.
			if((BaseGame.isPause == true)) 
			{
				BaseGame.gamecontrol.Set_Continue();
			} else 
			{
				BaseGame.gamecontrol.Set_Pause();
			}
		}

	}

	// Unity passes true when the app is suspended and false when it comes back.
	void OnApplicationPause(bool paused)
	{
		if (paused) {
			BaseGame.gamecontrol.Set_Pause();
		} else {
			BaseGame.gamecontrol.Set_Continue();
		}
	}


	// 가로속도
	private float Get_ClicSpeed()
	{
		// With touch_speed 1, each step is 22 units, applied every FixedUpdate while a side is
		// held.
		return (float)(touch_speed * 2 + 20);
	}

	// 터치개체
	private int touch_speed;
	// 조종타입
	private OPTION_CONTRL touch_control;
	
	// 터치초기화
	public void Init_Touch()
	{
		touch_speed = 1;
		// With control set to TOUCH here, the touch panel is shown and the button panel hidden.
		touch_control = OPTION_CONTRL.TOUCH;
		m_direct = TOUCH_DIRECT.NULL;
		if (touch_control == OPTION_CONTRL.BUTTON)
		{
			Util_Game.Move_Panel ("60_button_img", true);
			Util_Game.Move_Panel ("61_touch_img", false);
		} else {
			Util_Game.Move_Panel ("60_button_img", false);
			Util_Game.Move_Panel ("61_touch_img", true);
		}

		// On screens of size 13 or less, the limit grows from 270 to 310.
		if (BaseGame.screenSize <= 13)
			m_maxPosition += 40;
	}

	// 버튼조종 왼쪽 화살표
	private void Click_LeftArrow()
	{
		bar_transform.position = new Vector3 (bar_transform.position.x - Get_ClicSpeed(), bar_transform.position.y, bar_transform.position.z);
		
		// Clamps after moving, so the paddle stops exactly at the left limit.
		if ((bar_transform.position.x) < -m_maxPosition) 
		{
			bar_transform.position = new Vector3 (-m_maxPosition, bar_transform.position.y, bar_transform.position.z);
		}
		
		if (bar_transform.localRotation.y != 0.0f) 
		{
			bar_transform.localRotation = Quaternion.Euler (0.0f, 0.0f, 0.0f);
			bar_script.obj_player_other.localPosition = new Vector3 (0.0f, 0.0f, 1.0f);

		}
	}

	// 버튼조종 오른쪽 화살표
	private void Click_RightArrow()
	{
		bar_transform.position = new Vector3 (bar_transform.position.x + Get_ClicSpeed(), bar_transform.position.y, bar_transform.position.z);
		
		if((bar_transform.position.x) > m_maxPosition)
		{
			bar_transform.position = new Vector3(m_maxPosition, bar_transform.position.y, bar_transform.position.z);
		}
		
		if (bar_transform.localRotation.y != 180.0f) 
		{
			bar_transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
			bar_script.obj_player_other.localPosition = new Vector3(0.0f, 0.0f, -0.4f);
		}
	}

	// 컨트롤러 갱신
	private void Update_Touch()
	{
		if (touch_control == OPTION_CONTRL.BUTTON) {
			if (m_direct == TOUCH_DIRECT.RIGHT) {
				Click_RightArrow ();
			} else if (m_direct == TOUCH_DIRECT.LEFT) {
				Click_LeftArrow ();
			}
		} else {
			// Relies on GAME_STATE ordering: every state from READY through GAMERESULT keeps the touch
			// image under the paddle.
			if (BaseGame.game_state >= Definition_DataType.GAME_STATE.READY && BaseGame.game_state <= Definition_DataType.GAME_STATE.GAMERESULT) {
				if(bar_ui_transform != null)
					bar_ui_transform.localPosition = new Vector3 (bar_transform.localPosition.x, posY, 0);
			}
		}
	}

	private void Check_TouchDirect(float _posx)
	{
		// A touch exactly at the center counts as right.
		if (_posx >= m_centerX) 
		{
			m_direct = TOUCH_DIRECT.RIGHT;
		} 
		else 
		{
			m_direct = TOUCH_DIRECT.LEFT;
		}
	}
	
	void FixedUpdate()
	{
		Update_Touch();
	}

	// 터치 해제
	private void Local_OnMouseUp(Vector2 _currentPoint)
	{
		// Release does nothing outside the GAME state.
		if (BaseGame.game_state != Definition_DataType.GAME_STATE.GAME)
			return;

		if (mouseDown)
		{
			mouseDown = false;
			if (BaseGame.game_state == Definition_DataType.GAME_STATE.READY)
			{
				BaseGame.gamecontrol.Change_GameState(Definition_DataType.GAME_STATE.GAME);
				BaseGame.boardcontrol.ballList[0].GetComponent<ball_script>().Start_Ball();
			}
			else if (BaseGame.game_state == Definition_DataType.GAME_STATE.GAME)
			{
				// During a bonus event, releasing launches no ball.
				if (BaseGame.boardcontrol.bisBonusEvent)
					return;

				// Every ball with an active link is launched, and play time is switched on.
				foreach (GameObject ball in BaseGame.boardcontrol.ballList)
				{
					if (ball.GetComponent<ball_script>().Get_ActiveLink())
					{
						ball.GetComponent<ball_script>().Start_Ball();
						BaseGame.SetISplay_time(true);
					}
				}
			}

			if (touch_control == OPTION_CONTRL.BUTTON)
			{
				m_direct = TOUCH_DIRECT.NULL;
			}
		}
	}

	// 터치 시작
	private void Local_OnMouseDown(Vector2 _currentPoint)
	{
		if (BaseGame.game_state != Definition_DataType.GAME_STATE.GAME)
			return;

		if (mouseDown)
			return;

		// Button mode only picks a side; drag mode records the paddle position and touch point
		// that later drags measure from.
		if (touch_control == OPTION_CONTRL.BUTTON)
		{
			Check_TouchDirect(_currentPoint.x);
		}
		else
		{
			basechr_pos = bar_transform.position;
			pressPoint = _currentPoint;
		}
		mouseDown = true;
	}

	// 터치 영역 벗어남
	private void Local_OnMouseExit()
	{
		mouseDown = false;
		if (touch_control == OPTION_CONTRL.BUTTON)
		{
			m_direct = TOUCH_DIRECT.NULL;
		}
	}

	// 드래그 이동
	private void Local_OnMouseDrag(Vector2 _currentPoint)
	{
		if (BaseGame.game_state != Definition_DataType.GAME_STATE.GAME || !mouseDown)
			return;

		if (touch_control == OPTION_CONTRL.BUTTON)
		{
			Check_TouchDirect(_currentPoint.x);
		}
		else
		{
			if (BaseGame.isPause)
				return;

			backupPoint = currentPoint;
			currentPoint = _currentPoint;
			Vector2 delta = currentPoint - pressPoint;
			// For example, on a 540-pixel-wide screen the ratio is 2, so a 30-pixel drag moves the
			// paddle 60 units.
			float ratio = 1080.0f / Screen.width;
			// While time is stopped, the paddle holds still but facing and clamping still run.
			if (Time.timeScale != 0.0f)
			{
				bar_transform.position = new Vector3(basechr_pos.x + delta.x * ratio, basechr_pos.y + headDownPix, basechr_pos.z);
			}

			// Equal x values leave the facing unchanged.
			if (backupPoint.x < _currentPoint.x)
			{
				if (bar_transform.localRotation.y != 0.0f)
				{
					bar_transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
					bar_script.obj_player_other.localPosition = new Vector3(0.0f, 0.0f, 1.0f);
				}
			}
			else if (backupPoint.x > _currentPoint.x)
			{
				if (bar_transform.localRotation.y != 180.0f)
				{
					bar_transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
				}
			}

			if (bar_transform.position.x > m_maxPosition || bar_transform.position.x < -m_maxPosition)
			{
				float clampX = bar_transform.position.x;
				clampX = Mathf.Max(clampX, -m_maxPosition);
				clampX = Mathf.Min(clampX, m_maxPosition);
				bar_transform.position = new Vector3(clampX, basechr_pos.y + headDownPix, basechr_pos.z);
				// After clamping, the drag restarts from the edge so reversing direction moves the
				// paddle at once instead of first paying back the overshoot. The base keeps its
				// height without the head-down offset, as the drag adds it.
				pressPoint = _currentPoint;
				basechr_pos.x = clampX;
			}
		}
	}

	private void bar_head_coll(float pos)
	{
		headDownPix = pos;
	}

	/// <summary>
	/// A release runs both the up and exit handlers, so mouseDown and the button direction clear
	/// even when the up handler returns early.
	/// </summary>
	void OnPress(bool pressed)
	{
		if (pressed)
		{
			Local_OnMouseDown(Input.mousePosition);
		}
		else
		{
			Local_OnMouseUp(Input.mousePosition);
			Local_OnMouseExit();
		}
	}

	void OnDrag(Vector2 delta)
	{
		// The drag delta is ignored; the absolute pointer position is measured against pressPoint
		// instead.
		Local_OnMouseDrag(Input.mousePosition);
	}
}
