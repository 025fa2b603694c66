using UnityEngine;

using Definition_DataType;






/// <summary>
/// Hatch result popup. It shows either the hatched pet or a gold grant.
/// </summary>
public class Pet_Hatch_result : MonoBehaviour
{
    /// <summary>
    /// On close, TargetFunctionName is sent to Target, so it must name a receiver there.
    /// </summary>
    public GameObject Target;
    public string TargetFunctionName;

    public GameObject pet;
    public GameObject gold;

    public UISprite _petsprite;
    public UISprite _gradesprite;
    public tk2dBaseSprite _gold;


    // Use this for initialization
    void Start ( )
    {

    }

    // Update is called once per frame
    void Update ( )
    {

    }

    // This is linked to the close button's OnClick event (Respond to the OnClick event
    void CloseButtonClick ( )
    {
        BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT );

        Close();
    }

    // Causes stack to collapse
    void Close ( )
    {
        Util_Game.Move_Panel( gameObject, false );

        // Linked to the OnClick event but otherwise respond
        Target.SendMessage( TargetFunctionName );
    }

    public void Set_result ( HATCH_TYPE type, int pet_index, bool IsLevelUp )
    {
        // A pet_index of -1 means the hatch gave gold instead of a pet.
        if ( pet_index != -1 )
        {
            // 펫
            pet.SetActive( true );
            gold.SetActive( false );

            _petsprite.spriteName = "pet_" + ( pet_index + 1 );
            _petsprite.MakePixelPerfect();
            _gradesprite.spriteName = "grade_sm_" + DataManager.instance.Get_Pet_grade( pet_index );
            _gradesprite.MakePixelPerfect();

            // GameObject.Find only returns active objects, so both text objects must be active in
            // the scene.
            GameObject.Find( "04_text_new" ).renderer.enabled = !IsLevelUp;
            GameObject.Find( "04_text_upgrade" ).renderer.enabled = IsLevelUp;
        }
        else
        {
            // 골드
            pet.SetActive( false );
            gold.SetActive( true );

            // The server has paid the coins (PetData) and they are already brought in; the sprite
            // is chosen by type.
            if ( HATCH_TYPE.PET_NR == type )
            {
                _gold.SetSprite( "box_price_4" );
            }
            else if ( HATCH_TYPE.PET_RS == type )
            {
                _gold.SetSprite( "box_price_5" );
            }
            else if ( HATCH_TYPE.PET_SSP == type )
            {
                _gold.SetSprite( "box_price_6" );
            }
            else if ( HATCH_TYPE.PET_RANDOM == type )
            {
                _gold.SetSprite( "box_price_5" );
            }

            // Saved, then the top bar is refreshed to show the new gold.
            SaveLoad.instance.Save_Data();

            GameObject.FindGameObjectWithTag( "ITEM_TABLE" ).SendMessage( "Init_SetTop" );
        }
    }
}
