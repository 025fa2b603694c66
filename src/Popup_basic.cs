using UnityEngine;

/// <summary>
/// Generic popup. Closing notifies the optional target. Setting 0 destroys the popup; any other
/// value keeps it and resets ObjBody's scale.
/// </summary>
public class Popup_basic : MonoBehaviour
{
    public int Setting;

    public GameObject TargetObject;
    public string      TargetFunctionName;

    public GameObject ObjBody;
    
    // Use this for initialization
    void Start ( ) 
    {
    }

    // Update is called once per frame
    void Update ( ) 
    {
    }

    public void Show ( )
    {
        // The loading icon is hidden before the popup appears.
        Util_Game.Move_Panel( GameObject.FindGameObjectWithTag( "LOADING_ICON" ), false );

        Util_Game.Move_Panel( gameObject, true );

        androidMng.Instance.Insert_ProcCancel( gameObject, "Close" );
    }

    // Causes stack to collapse
    public void Close ( )
    {
        Destroy();
    }


	// This is linked to the close button's OnClick event (Respond to the OnClick event
	void CloseButtonClick ( )
	{
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT );

        Close();
	}

    void Destroy ( )
    {
        Util_Game.Move_Panel( gameObject, false );

        androidMng.Instance.Delete_ProcCancel( gameObject );

        // TargetObject is optional. When set, TargetFunctionName must name a receiver on it.
        if ( null != TargetObject )
        {
            TargetObject.SendMessage( TargetFunctionName );
        }

        if ( Setting == 0 )
        {
            Destroy( gameObject );
        }
        else if ( null != ObjBody )
        {
            ObjBody.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
        }
    }
}
