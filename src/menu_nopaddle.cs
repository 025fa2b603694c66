/*
 * Shows and hides this panel. Showing marks it active, moves it in, registers Hide_NoPaddle with
 * Insert_ProcCancel and enables it; hiding reverses each of these steps.
 */
using UnityEngine;

public class menu_nopaddle : MonoBehaviour {

    bool					m_isActive = false;
    tk2dTextMesh			m_timetext;

    public void Init()
    {
    }
    void Show_NoPaddle()
    {
        m_isActive  = true;
		
		Util_Game.Move_Panel( gameObject.name , true );
		androidMng.Instance.Insert_ProcCancel( this.gameObject , "Hide_NoPaddle" );
		gameObject.SetActive( true );
		
		Set_NoPaddle();
    }
    void Hide_NoPaddle()
    {
        m_isActive = false;
		
		Util_Game.Move_Panel( gameObject.name , false );
		gameObject.SetActive( false );
		androidMng.Instance.Delete_ProcCancel( this.gameObject ); 	
		
		if(m_timetext != null){
			m_timetext = null;
		}
    }
    void Update()
    {
        if(m_isActive == false) return;
    }

    void Set_NoPaddle()
    {
    }

    void Set_NoPaddle_Ok()
    {
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);
		// Hides first, which removes the cancel entry, then asks the game controller to open the
		// paddle panel with Show_Pad.
		Hide_NoPaddle();
		GameObject.FindGameObjectWithTag("GameController").SendMessage("Show_Pad");
    }
}
