/*
 * Shows one row of the pet list for the pet type in m_type. Each frame, Update checks for a
 * changed type, a changed saved level or a changed selected pet. It handles at most one of these
 * per frame and calls SetInfo. SetInfo redraws the level, bar, sprites, name, current and next
 * stat, and the use or select button with a localized label. The select button sends Set_SelectPet
 * to the pet panel. The level button opens Pet_Detail_Info for this pet.
 */
using UnityEngine;

using Definition_DataType;

public class pet_list_info : MonoBehaviour
{

    public UISprite m_background;
    public UISprite m_pet;
    public UISprite m_petgrade;
    public UISprite m_petskill_icon;

    public UILabel m_level;
    public UILabel m_Cur_skillValue;
    public UILabel m_Next_skillValue;

    public UISprite m_levelslider;

    public UISprite m_petName;

    public GameObject nextSkill;
    public GameObject btn_Selected;
    public GameObject btn_Used;

    public UISprite m_LabelSelected;
    public UISprite m_LabelUsed;


    public UISprite _skillicon;

    /// <summary>
    /// Cached saved level of this row's pet, used by both Update and SetInfo.
    /// </summary>
    private int prelevel;

    /// <summary>
    /// The previous type, level and selected index let Update redraw only when something changed.
    /// </summary>
    public SHOP_PET m_pretype = SHOP_PET.MAX;
    public SHOP_PET m_type = SHOP_PET.MAX;

    private int preselected_index = -1;

    // Use this for initialization
    void Start ( )
    {
    }

    // Update is called once per frame
    void Update ( )
    {
        // The checks are exclusive, so a type change and a level change in the same frame take two
        // frames to settle.
        if ( m_pretype != m_type )
        {
            m_pretype = m_type;
            SetInfo();
        }
        else if ( prelevel != SaveLoad.instance.pet_level[ ( int )m_type ] )
        {
            prelevel = SaveLoad.instance.pet_level[ ( int )m_type ];
            SetInfo();
        }
        else if ( preselected_index != SaveLoad.instance.selectpet )
        {

            preselected_index = SaveLoad.instance.selectpet;
            SetInfo();
        }
    }
    
	/// <summary>
	/// m_pretype still differs after this call, so the next Update redraws once more.
	/// </summary>
	public void SetInfo ( SHOP_PET pettype )
	{
        m_type = pettype;
        prelevel = SaveLoad.instance.pet_level[ ( int )m_type ];
        SetInfo();
    }

    public void SetInfo ( )
    {
        m_level.text = prelevel.ToString();
        // Each level is a tenth of the bar, so level 10 fills it.
        m_levelslider.fillAmount = 0.1f * prelevel;

        // Levels above 9 hide the next-skill row.
        if ( prelevel > 9 )
        {
            nextSkill.SetActive( false );
        }

        m_pet.spriteName = "pet_" + ( (int)m_type + 1);
        m_pet.MakePixelPerfect();
        m_petgrade.spriteName = "grade_sm_" + DataManager.instance.Get_Pet_grade( (int)m_type);
        m_petgrade.MakePixelPerfect();

        m_petskill_icon.spriteName = "txt_pet_mainskill_" + ((int)m_type + 1) + "_kr";
        m_petskill_icon.MakePixelPerfect();

        // 펫 이름 스프라이트
        m_petName.spriteName = "txt_pet_" + ( (int)m_type + 1 ) + "_" + SaveLoad.instance.Get_LangName();

        // Falls back to the English name sprite when the atlas has none for the current language.
        UIAtlas.Sprite _spriteItem = m_petName.atlas.GetSprite( m_petName.spriteName );

        if ( null == _spriteItem )
        {
            m_petName.spriteName = "txt_pet_" + ( (int)m_type + 1 ) + "_en";
        }

        m_petName.MakePixelPerfect();

		float Pet_Stat = DataManager.instance.Get_PetStat( (int)m_type, prelevel );
        float NextPet_Stat = DataManager.instance.Get_PetStat( (int)m_type, prelevel + 1 );

        // The magnet shows its level numbers instead of table stats, so level 4 shows "4" and "5".
        if (m_type == Definition_DataType.SHOP_PET.PET_MAGNET)
        {
            Pet_Stat = prelevel;
            NextPet_Stat = Pet_Stat + 1;
        } 

        _skillicon.spriteName = DataManager.instance.Get_petSkillicon( (int)m_type );
        _skillicon.MakePixelPerfect();
        m_Cur_skillValue.text = Pet_Stat.ToString();
        m_Next_skillValue.text = NextPet_Stat.ToString();

        // The selected pet is stored as the same integer as the type, so the two are compared
        // directly.
        if ( (int)m_type == SaveLoad.instance.selectpet )
        {
            // 사용중
            btn_Selected.SetActive( false );
            btn_Used.SetActive( true );


            // Both button labels try the language sprite first and use the "_en" sprite when the
            // atlas lacks it.
            _spriteItem = m_LabelUsed.atlas.GetSprite( "but_text_use_" + SaveLoad.instance.Get_LangName() );

            if ( null == _spriteItem )
            {
                m_LabelUsed.spriteName = "but_text_use_en";
            }
            else
            {
                m_LabelUsed.spriteName = "but_text_use_" + SaveLoad.instance.Get_LangName();
            }

            m_LabelUsed.MakePixelPerfect();
        }
        else
        {
            // 사용안함
            btn_Selected.SetActive( true );
            btn_Used.SetActive( false );

            _spriteItem = m_LabelSelected.atlas.GetSprite( "but_txt_select_" + SaveLoad.instance.Get_LangName() );

            if ( null == _spriteItem )
            {
                m_LabelSelected.spriteName = "but_txt_select_en";
            }
            else
            {
                m_LabelSelected.spriteName = "but_txt_select_" + SaveLoad.instance.Get_LangName();
            }

            m_LabelSelected.MakePixelPerfect();
        }

        // Updating this cache keeps Update's selection check from redrawing again.
        preselected_index = SaveLoad.instance.selectpet;
    }

    void ItemBoxClick ( )
    {
    }

    void DetailbtnClick ( GameObject btn )
    {

    }

    void SelectbtnClick ( GameObject btn )
    {
        BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_ITEMSELECT );
        // If the selection change lands later, Update's check of selectpet redraws the row.
        GameObject.FindGameObjectWithTag("GAME_PET_PANEL").SendMessage( "Set_SelectPet", (int)m_type );
        SetInfo();
    }

    void levelbtnClick ( GameObject btn )
    {
        BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT );

        // GameObject.Find returns only active objects, so "40_pet_levelup" must be active in the
        // scene.
        GameObject.Find( "40_pet_levelup" ).GetComponent< Pet_Detail_Info >().Show( (int)m_type );
    }

}
