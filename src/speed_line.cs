/*
 * Stops tile movement when a block leaves the line_speedstop trigger while the highest tile sits
 * below this line. Both handlers do nothing outside GAME state or during pause.
 */
using UnityEngine;

public class speed_line : MonoBehaviour
{	
	private int		m_lowpos;		// Line 에서 가장낮은 Block 을 기억한다.
	
	void Update()
	{
		if(BaseGame.game_state != Definition_DataType.GAME_STATE.GAME) {    //0610
			return;
		}

		if	(BaseGame.isPause)	return;
		
		transform.position = new Vector3 (Time.deltaTime * Mathf.Sign(Time.time) ,transform.position.y, transform.position.z);
	}
	
	void OnTriggerExit(Collider other)			//1122
	{
		if(BaseGame.game_state != Definition_DataType.GAME_STATE.GAME) {    //0610
			return;
		}

		if	(BaseGame.isPause)	return;
		
		
		// Only the object named line_speedstop reacts; other speed lines ignore blocks leaving
		// them.
		if(other.gameObject.tag=="block_obj" && this.gameObject.name=="line_speedstop"){		//1122
			float tileY = Util_Game.Check_HighPos_TilePos().y;
			float lineY= transform.position.y;
			
			if(tileY<lineY)
				BaseGame.boardcontrol.Set_TileMoveState(Definition_DataType.TILE_SPEED_STATE.STOP);	//block_obj를 감지하면 state_stop을 실행시킨다.
		}
	}
	
}
