/*
 * Shop popup with ruby, gold and paddle tabs. Show(flag, type) selects the tab first and then
 * shows or hides the window. Showing registers "Exit" for Android cancel. Hiding clears that entry
 * and destroys the object, so a hidden window cannot be shown again. SetTab calls Move_Panel with
 * true for the tab matching m_type and with false for the other two.
 */
using UnityEngine;
using Definition_DataType;

public class ShopWindow : MonoBehaviour
{
    private bool m_bShown;
    /// <summary>
    /// Starts at _NONE, so the first SetType call with a real tab passes its equality check.
    /// </summary>
    private SHOPTAB_TYPE m_type = SHOPTAB_TYPE._NONE;

    public GameObject rubyTab;
    public GameObject goldTab;
    public GameObject paddleTab;

    // Use this for initialization
    void Start ( )
    {
    }

    // Update is called once per frame
    void Update ( )
    {
    }

    public void Show ( bool flag,SHOPTAB_TYPE type)
    {
        SetType(type);
        Show(flag);
    }

    public void Show ( bool flag )
    {
        // Repeating the current state does nothing, which also stops a second destroy.
        if(m_bShown == flag)
        {
            return;
        }
        Util_Game.Move_Panel( gameObject, flag );

        if ( flag )
        {
            // The cancel path runs Exit, which plays the sound and reaches Show(false) through
            // DisAppear.
            androidMng.Instance.Insert_ProcCancel( gameObject, "Exit" );
        }
        else
        {
            androidMng.Instance.Delete_ProcCancel();
            Destroy( gameObject );
        }

        m_bShown = flag;
    }

    // This is linked to the close button's OnClick event (Respond to the OnClick event
    void Exit ( )
    {
        BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT );

        DisAppear();
    }

    // Causes stack to collapse
    void DisAppear ( )
    {
        Show( false );
    }

    void RubyTabClick ( )
    {
        BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_ITEMSELECT );

       // Tab clicks set the type and redraw even when that tab is already selected; SetType skips
       // an unchanged type.
       m_type = SHOPTAB_TYPE._RUBY;
       SetTab();
        
    }
    void GoldTabClick ( )
    {
        BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_ITEMSELECT );

        m_type = SHOPTAB_TYPE._GOLD;
        SetTab();
    }


    void PaddleTabClick ( )
    {
        BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_ITEMSELECT );
        m_type = SHOPTAB_TYPE._PADDLE;
        SetTab();
    }

    public void SetType ( SHOPTAB_TYPE type )
    {
        if(type == m_type)
        {
            return;
        }

        m_type = type;
        SetTab();
    }

    private void SetTab ( )
    {
        
        // Any other value, such as _NONE, leaves all three tabs as they are.
        switch ( m_type )
        {
            case SHOPTAB_TYPE._RUBY:
            {
               Util_Game.Move_Panel( rubyTab, true);
               Util_Game.Move_Panel( goldTab ,false);
               Util_Game.Move_Panel( paddleTab, false );
            }
            break;

            case SHOPTAB_TYPE._GOLD:
            {
                Util_Game.Move_Panel( rubyTab, false );
                Util_Game.Move_Panel( goldTab, true );
                Util_Game.Move_Panel( paddleTab, false );
            }
            break;

            case SHOPTAB_TYPE._PADDLE:
            {
                Util_Game.Move_Panel( rubyTab, false );
                Util_Game.Move_Panel( goldTab, false );
                Util_Game.Move_Panel( paddleTab, true );
            }
            break;

        }
        
    }
}
