/*
 * Runs the title screen: it picks a day or night look from the local hour and scales the
 * background to the screen. It shows the localized title logo and drops it in with a few shrinking
 * bounces, and it switches from the opening music to the looping title music. Start uses
 * GameManager.isInit to tell a first launch from a return, and on a return it hides the clouds and
 * the touch prompt. Start_Login moves to the main menu through ChangeMode on the GameController
 * object, and the cloud helpers turn off the five cloud objects.
 */
using System;
using System.Collections;
using UnityEngine;

public class title_script : MonoBehaviour
{
    private GameObject mGameController;
    public GameObject day_blackBg;
    public GameObject lormelinLogo;
    private TITLE_STATE title_state;
    private BG_TYPE bg_type;
    private tk2dSprite title_sprite;
    public GameObject objTitleName;
    /// <summary>
    /// Bounce state for the title logo: the angle advances each frame and decides which bounce
    /// runs, and the height is used for the first drop.
    /// </summary>
    private float objTitleBounceDegree;
    private float objTitleBounceHeight;
    private tk2dButton title_button;
    private tk2dSprite survey_btn;
    public GameObject[] cloud_;
    private tk2dTextMesh login_status;
    private MeshRenderer login_render;
    private string m_kakaoUid;

    private void Awake()
    {
    }

    private void Start()
    {
        day_blackBg.SetActive(true);
        lormelinLogo.SetActive(false);

        // Hours 6 through 17 use the day look, and any other hour uses night.
        if (DateTime.Now.Hour >= 6 && DateTime.Now.Hour < 18) // 06 ~ 17시
        {
            bg_type = BG_TYPE.DAY;
        }
        else
        {
            bg_type = BG_TYPE.NIGHT;
        }

        this.mGameController = GameObject.FindGameObjectWithTag("GameController");


        // Five clouds are read by index, so cloud_ needs at least five entries; each one receives
        // the day or night type as an int.
        for (int i = 0; i < 5; i++)
        {
            this.cloud_[i].SetActive(true);
            this.cloud_[i].GetComponent<cloud>().bg_type = (int)bg_type;
        }

        title_sprite = GameObject.Find("00_title_back").GetComponent<tk2dSprite>();
        title_button = title_sprite.GetComponent<tk2dButton>();
        if (bg_type == BG_TYPE.DAY)
        {
            title_sprite.SetSprite("title_day");
            title_button.buttonDownSprite = "title_day";
            title_button.buttonPressedSprite = "title_day";
            title_button.buttonUpSprite = "title_day";

            GameObject.Find("01_night_obj").SetActive(false);
        }
        else
        {
            title_sprite.SetSprite("title_night");
            title_button.buttonDownSprite = "title_night";
            title_button.buttonPressedSprite = "title_night";
            title_button.buttonUpSprite = "title_night";

            GameObject.Find("01_night_obj").SetActive(true);
        }

        // The background's height scale depends on screenSize: above 16 gives 1.185, exactly 16
        // gives 1.105, and anything else gives 1. A screenSize of 13 or less then overrides this
        // with a 1.12 width scale and normal height.
        if (BaseGame.screenSize > 16) GameObject.Find("00_title_back").transform.localScale = new Vector3(1f, 1.185f, 1f);
        else if (BaseGame.screenSize == 16) GameObject.Find("00_title_back").transform.localScale = new Vector3(1f, 1.105f, 1f);
        else GameObject.Find("00_title_back").transform.localScale = new Vector3(1f, 1f, 1f);

        if (BaseGame.screenSize <= 13) GameObject.Find("00_title_back").transform.localScale = new Vector3(1.12f, 1f, 1f);

        // 타이틀 이미지 처리
        tk2dSprite objTitleSprite = GameObject.Find("00_title_name").GetComponent<tk2dSprite>();
        // SetSprite returns false when the collection has no sprite for the language, and the
        // English title is used instead.
        bool success = objTitleSprite.SetSprite("image_title_" + SaveLoad.instance.Get_LangName());
        if (success == false) objTitleSprite.SetSprite("image_title_en");
        objTitleName = objTitleSprite.gameObject;
        // The logo starts at height 1000, and a start angle of 90 with a height of 720 makes the
        // first frame draw it near the top of its drop.
        objTitleName.transform.localPosition = new Vector3(0f, 1000f, -1f);
        objTitleBounceDegree = 90f;
        objTitleBounceHeight = 720f;

        // ui 버튼 처리
        if (mGameController.GetComponent<GameManager>().isInit == true)
        {
            // A set isInit means the title was shown before, so the clouds and the touch prompt
            // are hidden.
            this.hideCloud();
            this.initContinue();
            GameObject.Find("00_touch_start").SetActive(false);
        }
        else
        {
            // On a first launch, isInit is set and time runs at normal speed.
            this.mGameController.GetComponent<GameManager>().isInit = true;
            Time.timeScale = 1f;
            this.initContinue();
        }
    }

    public void Change_TitleImage2CountryCode()
    {
        // 타이틀 이미지 처리
        tk2dSprite objTitleSprite = GameObject.Find("00_title_name").GetComponent<tk2dSprite>();
        bool success = objTitleSprite.SetSprite("image_title_" + SaveLoad.instance.Get_LangName());
        if (success == false) objTitleSprite.SetSprite("image_title_en");
    }

    public void initContinue()
    {

        this.title_state = TITLE_STATE.TITLE_START;

        // initCheck is sent only while isInit is false; otherwise the saved BaseGame.timeScale is
        // restored.
        if (mGameController.GetComponent<GameManager>().isInit == false)
        {
            mGameController.SendMessage("initCheck");
        }
        else
        {
            Time.timeScale = BaseGame.timeScale;
        }

    }

    public void Init()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // 타이틀 배경음 처리
        if (title_state == TITLE_STATE.TITLE_START && !BaseGame.sound.Play_MusicIsPlaying(CM_SOUND.MUSIC_TITLE_START))
        {
            // Changing the state makes the looping title music start only once, after the opening
            // track has stopped.
            title_state = TITLE_STATE.TITLE_MUSIC;
            BaseGame.sound.Play_Music(CM_SOUND.MUSIC_TITLE, true);
        }

        // 타이틀 글자 처리
        int _bounce = (int)(objTitleBounceDegree / 180f) + 1;
        if (_bounce < 4)
        {
            float _height;
            if (_bounce == 1)
                _height = objTitleBounceHeight;
            else
                _height = 200f / (_bounce * 4);
            // Degrees are turned into radians using 3.14 for pi, and the absolute sine keeps the
            // logo at or above 285.
            objTitleName.transform.localPosition = new Vector3(0f, Mathf.Abs(Mathf.Sin(objTitleBounceDegree / 180f * 3.14f)) * _height + 285f, -1f);

            objTitleBounceDegree += _bounce * 2 * 3f;
        }
        else if (_bounce == 4)
        {
            objTitleName.transform.localPosition = new Vector3(0f, 285f, -1f);
            // A degree of 1000 gives a _bounce of 6, so neither branch runs again and the logo
            // stays at rest.
            objTitleBounceDegree = 1000f;
        }
    }

    public void Finish_CloundAnimation()
    {
        if (cloud_ != null)
        {
            for (int i = 0; i < 5; i++)
                cloud_[i].SetActive(false);
        }
    }

    private IEnumerator Start_GPGS()
    {
        yield return new WaitForSeconds(3f);

        androidMng.Instance.GPGS_Init();
    }

    private void Start_Login()
    {
        Util_Game.Move_Panel(GameObject.FindGameObjectWithTag("LOADING_ICON"), true);

        day_blackBg.SetActive(true);

        Finish_CloundAnimation();

        // GameObject.Find returns null once the prompt is inactive, so this check skips SetActive
        // when the prompt is already hidden.
        if (GameObject.Find("00_touch_start")) GameObject.Find("00_touch_start").SetActive(false);

        mGameController.SendMessage("ChangeMode", new ChangeModeOption(ChangeModeOption.MAIN_MODE.MODE_TITLE, ChangeModeOption.SUB_MODE.SUBMODE_MAINMENU));

        androidMng.Instance.GPGS_Init();
    }

    private void hideCloud()
    {
        // Only the day look turns the black background on here; at night it is left as it is.
        if (bg_type == BG_TYPE.DAY)
        {
            day_blackBg.SetActive(true);
        }

        Finish_CloundAnimation();
    }
}
