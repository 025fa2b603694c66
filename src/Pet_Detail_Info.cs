/*
 * Shows the detail and level-up panel for one pet, chosen by a zero-based index. Show(int) stores
 * the index, reads that pet's saved level from SaveLoad.pet_level and fills every widget through
 * Init_Levelup. It then calls Move_Panel with true and registers the object with androidMng under
 * "Close". Update compares the cached level with the saved one each frame and rebuilds when they
 * differ. A level-up sent by Set_LevelUp therefore appears without a direct refresh. Close
 * reverses Show and sends "Hide_LevelUp" to the parent.
 */
using UnityEngine;

public class Pet_Detail_Info : MonoBehaviour
{
    public UISprite _petsprite;
    public UISprite _petMainSkill_Icon;
    
    public UISprite _gradesprite;

    public UISprite _nameTxtSpr;

    public UISprite _levelslider;
    public UISprite _friends_hero;
    public GameObject _friends_Qmark;
    public UISprite _skillicon1;
    public UISprite _skillicon2;
    public tk2dTextMesh _leveltext;
    public tk2dTextMesh _skillvalue1text;
    public tk2dTextMesh _skillvalue2text;
    public UILabel _price;
    public GameObject _levelupButton;
    public GameObject _levelupDone;
    public GameObject _levelupNextValue;
    

    /// <summary>
    /// -1 means no pet has been shown yet, so Update skips its level check until Show(int) sets a
    /// real index.
    /// </summary>
    private int Pet_index = -1;
    /// <summary>
    /// Copied from Pet_Index at the end of each Init_Levelup; Set_LevelUp sends this copy, not
    /// Pet_index.
    /// </summary>
    private int prePet_index = -1;
    /// <summary>
    /// Cached level that Update compares against the saved value.
    /// </summary>
    private int Pet_level = -1;

    // Use this for initialization
    void Start ( )
    {

    }

    // Update is called once per frame
    void Update ( )
    {
        if ( Pet_index > -1 )
        {
            // For example, a cached level of 3 and a saved level of 4 cause one rebuild, after
            // which both hold 4.
            if ( Pet_level != SaveLoad.instance.pet_level[ Pet_index ] )
            {
                Pet_level = SaveLoad.instance.pet_level[ Pet_index ];
                Init_Levelup();
            }
        }
    }


    public void Show ( )
    {
        Util_Game.Move_Panel( gameObject, true );

        // The same gameObject is removed again in Close through Delete_ProcCancel, so Show and
        // Close are meant to be paired.
        androidMng.Instance.Insert_ProcCancel( gameObject, "Close" );
    }

    public void Show ( int petintex )
    {
        Pet_index = petintex;
        // The level is cached before Init_Levelup because that method reads Pet_level; this also
        // stops Update from rebuilding on the next frame.
        Pet_level = SaveLoad.instance.pet_level[ Pet_index ];
        Init_Levelup();

        Show();
    }

    // This is linked to the close button's OnClick event (Respond to the OnClick event
    void CloseButtonClick ( )
    {
        BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT );

        Close();
    }

    // Causes stack to collapse
    public void Close ( )
    {
        Util_Game.Move_Panel( gameObject, false );

        androidMng.Instance.Delete_ProcCancel( gameObject );

        // Linked to the OnClick event but otherwise respond
        gameObject.transform.parent.SendMessage( "Hide_LevelUp" );
    }

    void Init_Levelup ( )
    {
        // Sprite names are one-based, so index 0 uses "pet_1".
        _petsprite.spriteName = "pet_" + ( Pet_index + 1 );
        _petsprite.MakePixelPerfect();
        _petMainSkill_Icon.spriteName = "txt_pet_mainskill_" + ( Pet_index + 1 ) + "_kr";
        _petMainSkill_Icon.MakePixelPerfect();
        _gradesprite.spriteName = "grade_sm_" + DataManager.instance.Get_Pet_grade( Pet_index );
        _gradesprite.MakePixelPerfect();

        // A negative partner index and an index at or past maxHeroCount both show the question
        // mark; only an index in between shows the hero sprite "hero_" + (index + 1).
        if ( DataManager.instance.petDetail_partnerHero[ Pet_index ] < 0 )
        {
            // 커플없음
            _friends_Qmark.SetActive( true );
            _friends_hero.gameObject.SetActive( false );
        }
        else if ( DataManager.instance.petDetail_partnerHero[ Pet_index ] >= SaveLoad.instance.maxHeroCount )
        {
            // 콜라보 기간이 끝났을 때
            _friends_Qmark.SetActive( true );
            _friends_hero.gameObject.SetActive( false );
        }
        else 
        {
            _friends_Qmark.SetActive( false );
            _friends_hero.gameObject.SetActive( true );
            _friends_hero.spriteName = "hero_" + ( DataManager.instance.petDetail_partnerHero[ Pet_index ] + 1 );
            _friends_hero.MakePixelPerfect();
        }

        #region 펫 이름 스프라이트
        // Uses the current language's name sprite and falls back to the "_en" sprite when the
        // atlas has no sprite by that name.
        _nameTxtSpr.spriteName = "txt_pet_" + ( Pet_index + 1 ) + "_" + SaveLoad.instance.Get_LangName();

        UIAtlas.Sprite _spriteItem = _nameTxtSpr.atlas.GetSprite( _nameTxtSpr.spriteName );
        
        if ( null == _spriteItem )
        {
            _nameTxtSpr.spriteName = "txt_pet_" + ( Pet_index + 1 ) + "_en";
        }

        _nameTxtSpr.MakePixelPerfect();
        #endregion



        _leveltext.text = Pet_level + string.Empty;
        _leveltext.Commit();
        // Each level fills a tenth of the bar: level 5 gives 0.5 and level 10 fills it.
        _levelslider.fillAmount = 0.1f * Pet_level;

        float Pet_Stat = DataManager.instance.Get_PetStat( Pet_index, Pet_level );
        float NextPet_Stat = DataManager.instance.Get_PetStat( Pet_index, Pet_level + 1 );

        _skillicon1.spriteName = DataManager.instance.Get_petSkillicon( Pet_index );
        _skillicon1.MakePixelPerfect();
        _skillicon2.spriteName = DataManager.instance.Get_petSkillicon( Pet_index );
        _skillicon2.MakePixelPerfect();

        _skillvalue1text.text = Pet_Stat.ToString();
        _skillvalue2text.text = NextPet_Stat.ToString();
        _skillvalue1text.Commit();
        _skillvalue2text.Commit();

        int UpPrice = DataManager.instance.Get_Pet_Up_Price( Pet_index, Pet_level );

        // The "#,#" format groups thousands, so 1500 prints as "1,500" and 0 prints as an empty
        // string.
        _price.text = UpPrice.ToString("#,#");

        // Levels 10 and above count as maximum: the done marker is shown and the button and
        // next-value row are hidden.
        if ( Pet_level > 9 )
        {
            _levelupDone.SetActive( true );
            _levelupButton.SetActive( false );
            _levelupNextValue.SetActive( false );
        }
        else
        {
            _levelupDone.SetActive( false );
            _levelupButton.SetActive( true );
            _levelupNextValue.SetActive( true );
        }


        prePet_index = Pet_index;
    }

    void Set_LevelUp ( )
    {
        BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT );
        // The new level is not applied here; it shows up once Update sees the saved level change.
        GameObject.FindGameObjectWithTag( "GAME_PET_PANEL" ).SendMessage( "Set_LevelUp", prePet_index );
    }
}
