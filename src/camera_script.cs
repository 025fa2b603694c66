/*
 * Runs one menu transition at a time. Set_NextStep records the step and start time unless one is
 * already pending. Once more than 0.7 seconds have passed, Update shows or hides panels through
 * Util_Game.Move_Panel, then clears the step.
 */
using UnityEngine;
using Definition_DataType;

public class camera_script : MonoBehaviour {

	private MENU_STEP nextstep;
	private float nextDelayTime = 0.7f;
	private float startTime;

	// Use this for initialization
	void Start () {
	}

	void Init_Value() {
		nextstep = MENU_STEP.NULL;
	}
	
	/// <summary>
	/// Requests made while a step is pending are ignored, not queued.
	/// </summary>
	public void Set_NextStep(MENU_STEP _step) {
		if(nextstep == MENU_STEP.NULL) {
			nextstep = _step;
			startTime = Time.time;
			
			fadein();
		}
	}

	// Update is called once per frame
	void Update () {
		if(nextstep != MENU_STEP.NULL) {
			if(Time.time - startTime > nextDelayTime) {
				fadeout();
				
				Process_NextStep();
			}
		}
	}
	
	/// <summary>
	/// STAGE_GAME also switches the game state. Init_Value afterwards returns to NULL, so the next
	/// request is accepted.
	/// </summary>
	void Process_NextStep() {
		switch(nextstep) {
			case MENU_STEP.TITLE_MODE:
				Util_Game.Move_Panel("002_Mode_Panel", true);
				break;

			case MENU_STEP.TITLE_HELP:
				Util_Game.Move_Panel("100_Help_Panel", true);
				break;

			case MENU_STEP.MODE_TITLE:
				Util_Game.Move_Panel("002_Mode_Panel", false);
				break;

			case MENU_STEP.MODE_STAGE:
				Util_Game.Move_Panel("003_Stage_Panel", true);
				break;

			case MENU_STEP.HELP_TITLE:
				Util_Game.Move_Panel("100_Help_Panel", false);
				break;
					
			case MENU_STEP.STAGE_GAME:
				Util_Game.Move_Panel("200_Game_Panel", true);
				BaseGame.gamecontrol.Change_GameState(GAME_STATE.SET_STAGE);
				break;

			case MENU_STEP.STAGE_MODE:
				Util_Game.Move_Panel("003_Stage_Panel", false);
				break;

			case MENU_STEP.GAME_TITLE:
				Util_Game.Move_Panel("200_Game_Panel", false);
				Util_Game.Move_Panel("003_Stage_Panel", false);
				Util_Game.Move_Panel("002_Mode_Panel", false);
				break;
		}
		
		Init_Value();
	}

	void fadein() {
	}

	void fadeout() {
	}
}
