/*
 * Fills one hero row of the hero list from SaveLoad and DataManager: portrait, grade, name and
 * skill sprites, level slider, HP and skill values, and either buy buttons or the select or in-use
 * state. Hero_List calls SetInfo(herotype) once per row. After that, Update polls the selected
 * hero, m_type and that hero's saved level each frame, and calls SetInfo() again when any of them
 * changes. The row's buttons forward to the object tagged GAME_HERO_PANEL or to the level-up
 * window. A badge marks RABBIT and PANDA the first time they are listed, and PlayerPrefs remembers
 * that they were shown.
 */
using UnityEngine;

public class HeroInfo : MonoBehaviour
{
    public GameObject buy_ruby_btn;
    public GameObject buy_gold_btn;
    public GameObject select_btn;
    public GameObject inuse;
    public UILabel gold, ruby;
    public GameObject obj;
    public GameObject myteryobj;
    public UISprite m_background;
    public UISprite m_hero;
    public UISprite m_herograde;
    public UISprite m_heroskill_icon;
    public UILabel m_level;
    public UILabel m_SkillValue;
    public UILabel m_HPValue;
    public UISprite m_levelslider;
    public UISprite m_heroName;
    public UISprite m_Mysteryhero;
    public UISprite m_LabelSelected;
    public UISprite m_LabelUsed;
    public UISprite _skillicon;

    /// <summary>
    /// m_pretype holds the m_type that Update last refreshed for, so a new m_type assigned from
    /// outside causes one refresh on the next frame.
    /// </summary>
    public Definition_DataType.CHR_KIND m_pretype = Definition_DataType.CHR_KIND.MAX;
    public Definition_DataType.CHR_KIND m_type = Definition_DataType.CHR_KIND.MAX;
    /// <summary>
    /// Last selected hero index seen by Update; starting at -1 makes the first frame refresh unless
    /// selectchr is also -1.
    /// </summary>
    int pre_hero = -1;

    /// <summary>
    /// Saved level of m_type that the labels are built from; SetInfo() reads this field rather than
    /// SaveLoad, so it must be set before that call.
    /// </summary>
    private int prelevel;

    public GameObject newImg;

    void Start()
    {
    }
    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a key never saved, so RABBIT and PANDA count as new until
    /// SetInfo(herotype) stores 1 under their key; every other hero is never new.
    /// </summary>
    private bool isNewHero()
    {
        int hero6_new = PlayerPrefs.GetInt("hero6_new");
        int hero8_new = PlayerPrefs.GetInt("hero8_new");

        if (hero6_new < 1 && m_type == Definition_DataType.CHR_KIND.RABBIT)
        {
            return true;
        }
        if (hero8_new < 1 && m_type == Definition_DataType.CHR_KIND.PANDA)
        {
            return true;
        }
        return false;
    }

    void Update()
    {
        // Each check returns after refreshing, so at most one refresh runs per frame and any other
        // pending change is caught on a later frame.
        if (pre_hero != SaveLoad.instance.selectchr)
        {
            pre_hero = SaveLoad.instance.selectchr;

            SetInfo();

            return;
        }

        if (m_pretype != m_type)
        {
            m_pretype = m_type;

            SetInfo();
            return;
        }

        if (prelevel != SaveLoad.instance.chr_level[(int)m_type])
        {
            prelevel = SaveLoad.instance.chr_level[(int)m_type];

            SetInfo();
            return;
        }
    }
    /// <summary>
    /// prelevel is loaded before SetInfo() because that method draws the level from it. Example: on
    /// RABBIT's first listing, hero6_new reads 0, so the badge shows and 1 is stored, and later
    /// listings hide it.
    /// </summary>
    public void SetInfo(Definition_DataType.CHR_KIND herotype)
    {
        m_type = herotype;
        prelevel = SaveLoad.instance.chr_level[(int)m_type];

        SetInfo();

        if (isNewHero())
        {
            newImg.SetActive(true);

            if (m_type == Definition_DataType.CHR_KIND.RABBIT)
            {
                PlayerPrefs.SetInt("hero6_new", 1);
            }

            if (m_type == Definition_DataType.CHR_KIND.PANDA)
            {
                PlayerPrefs.SetInt("hero8_new", 1);
            }
        }
        else
        {
            newImg.SetActive(false);
        }


    }
    public void SetInfo()
    {
        // Heroes at or past maxHeroCount, and ANDROID, show only the darkened mystery sprite and
        // return before any stats or buttons are set.
        if ((int)m_type >= SaveLoad.instance.maxHeroCount || m_type == Definition_DataType.CHR_KIND.ANDROID)
        {
            myteryobj.SetActive(true);

            // The index works out to the type's value plus one; for example, type 9 gives
            // buy_hero_10.
            m_Mysteryhero.spriteName = "buy_hero_" + ((int)m_type - 8 + 9);
            m_Mysteryhero.color = new Color(0f, 0f, 0f, 0.5f);
            obj.SetActive(false);

            return;
        }


        m_level.text = prelevel.ToString();
        // Levels 1 to 8 map to fixed fill fractions, with 8 full; any other level leaves the
        // slider at its previous fill.
        if (prelevel == 1)
            m_levelslider.fillAmount = 0.13f;
        else if (prelevel == 2)
            m_levelslider.fillAmount = 0.26f;
        else if (prelevel == 3)
            m_levelslider.fillAmount = 0.38f;
        else if (prelevel == 4)
            m_levelslider.fillAmount = 0.5f;
        else if (prelevel == 5)
            m_levelslider.fillAmount = 0.63f;
        else if (prelevel == 6)
            m_levelslider.fillAmount = 0.76f;
        else if (prelevel == 7)
            m_levelslider.fillAmount = 0.89f;
        else if (prelevel == 8)
            m_levelslider.fillAmount = 1f;

        // Sprite names use the type's value plus one, so type 0 uses buy_hero_1 and hero_1_1_en.
        m_hero.spriteName = "buy_hero_" + ((int)m_type + 1);              
        m_hero.MakePixelPerfect();
        m_herograde.spriteName = "grade_sm_" + DataManager.instance.Get_CharGrade((int)m_type);        
        m_herograde.MakePixelPerfect();
        m_heroskill_icon.spriteName = "txt_hero_skillexp_" + ((int)m_type + 1) + "_" + "kr";        
        m_heroskill_icon.MakePixelPerfect();
        m_heroName.spriteName = "hero_" + ((int)m_type + 1) + "_1_" + "en";
        m_heroName.MakePixelPerfect();
        _skillicon.spriteName = DataManager.instance.Get_heroSkillicon( (int)m_type);
        _skillicon.MakePixelPerfect();

        // Hero 0 shows a fixed skill value of 0, while other heroes read their main skill at the
        // current level.
        if ((int)m_type == 0)   // 해적선장
        {
            m_SkillValue.text = "0";
        }
        else
        {
            m_SkillValue.text = DataManager.instance.get_MainSkill((int)m_type, prelevel).ToString() + "";
        }
        m_HPValue.text = DataManager.instance.Get_CharHP((int)m_type, prelevel).ToString() + "";

        
        // State 0 shows purchase buttons and state 1 shows select or in-use; any other value
        // matches no case and leaves the buttons as they were.
        int state = SaveLoad.instance.chr_buy[(int)m_type];
        switch (state)
        {
            case 0:
                select_btn.SetActive(false);                
                inuse.SetActive(false);

                int price;

                if (m_type == Definition_DataType.CHR_KIND.ANDROID)
                {
                    price = DataManager.instance.Get_CharPrice_gold((int)m_type);
                    buy_ruby_btn.SetActive(false);
                    buy_gold_btn.SetActive(true);
                    // The #,# format groups thousands, so 12000 becomes 12,000, and a price of 0
                    // yields an empty label.
                    gold.text = string.Format("{0:#,#}", price);

                }
                else
                {
                    price = DataManager.instance.Get_CharPrice((int)m_type);
                    buy_ruby_btn.SetActive(true);
                    buy_gold_btn.SetActive(false);
                    ruby.text = string.Format("{0:#,#}", price);

                }
                break;
            case 1:
                buy_ruby_btn.SetActive(false);
                buy_gold_btn.SetActive(false);
                // The owned row that is currently selected shows the in-use mark, and every other
                // owned row offers the select button.
                if (SaveLoad.instance.selectchr == (int)m_type)
                {
                    inuse.SetActive(true);
                    select_btn.SetActive(false);
                    // When the atlas has no sprite for the current language, GetSprite returns
                    // null and the English label is used instead.
                    var spbg = m_LabelUsed.atlas.GetSprite("but_text_use_" + SaveLoad.instance.Get_LangName());
                    if (spbg == null) m_LabelUsed.spriteName = "but_text_use_" + "en";
                    else m_LabelUsed.spriteName = "but_text_use_" + SaveLoad.instance.Get_LangName();
                    m_LabelUsed.MakePixelPerfect();
                }
                else
                {
                    inuse.SetActive(false);
                    select_btn.SetActive(true);
                    var spbg = m_LabelSelected.atlas.GetSprite("but_txt_select_" + SaveLoad.instance.Get_LangName());
                    if (spbg == null) m_LabelSelected.spriteName = "but_txt_select_" + "en";
                    else m_LabelSelected.spriteName = "but_txt_select_" + SaveLoad.instance.Get_LangName();

                    m_LabelSelected.MakePixelPerfect();
                }
                break;
        }
    }
    void SelectbtnClick(GameObject btn)
    {
        BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_ITEMSELECT);

        // SendMessage runs the panel's handler before returning, so the SetInfo call that follows
        // sees any change the handler made to the save data.
        GameObject.FindGameObjectWithTag("GAME_HERO_PANEL").SendMessage("Set_SelectCharecter", (int)m_type);

        SetInfo();

        // The badge's key was saved when SetInfo(herotype) showed it, so a tap hides the badge
        // without asking isNewHero, which is false by now.
        newImg.SetActive(false);
    }

    void levelbtnClick(GameObject btn)
    {
        BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);

        // Finds the level-up window by its object name and opens it for this row's hero through
        // Show(int).
        GameObject.Find("20_chr_levelup").GetComponent<Hero_Detail_Info>().Show((int)m_type);

        newImg.SetActive(false);
    }

    void HeroBuy()
    {
        BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);

        // The purchase itself is left to the panel's Set_PopupBuyHero handler, which receives the
        // hero index.
        GameObject.FindGameObjectWithTag("GAME_HERO_PANEL").SendMessage("Set_PopupBuyHero", (int)m_type);
    }
}
