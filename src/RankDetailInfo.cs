/*
 * Shows a player's ranking details from strings and a flag texture passed to Show_panel. When
 * share is true, the panel offers a share button and a name-edit button. Editing the name opens an
 * input panel whose OK callback sends the nickname through GameUserData.NickNameSend. On success,
 * the panel requests the player's info packet, resending on failure up to a fixed count, and then
 * hides the loading icon. Close hides the panel, clears the Android cancel entry and destroys the
 * object.
 */
using UnityEngine;

public class RankDetailInfo : MonoBehaviour
{
    public UITexture _texFlag;
    public UILabel _userLevel;
    public UILabel _userBestScore;
    public UILabel _userNickName;
    public UISprite _userHero;
    public UISprite _userPet;
    public GameObject _shareBtn;
    public GameObject _FBshareBtn;
    public GameObject _NameEditBtn;


    /// <summary>
    /// Counts sendMyInfoPacket requests in the current chain; UserInfo resets it to 0 when the
    /// chain ends.
    /// </summary>
    private int Count;

    // Use this for initialization
    void Start ( )
    {
    }

    // Update is called once per frame
    void Update ( )
    {
    }

    public void Show_panel ( string nickname, string level, string score, string hero, string pet, Texture tex, bool share )
    {
        _userNickName.text = nickname;
        _userLevel.text = level;
        _userBestScore.text = score;
        _userHero.spriteName = hero;
        _userHero.MakePixelPerfect();
        _userPet.spriteName = pet;
        _userPet.MakePixelPerfect();
        _texFlag.mainTexture = tex;

        // The Facebook share button stays hidden in both branches; only the share and name-edit
        // buttons depend on the flag.
        if ( false == share )
        {
            _shareBtn.SetActive( false );
            _FBshareBtn.SetActive( false );
            _NameEditBtn.SetActive( false );
        }
        else
        {
            _shareBtn.SetActive( true );
            _FBshareBtn.SetActive( false );
            _NameEditBtn.SetActive( true );
        }

        Util_Game.Move_Panel( gameObject, true );

        // Close undoes this registration, although it calls Delete_ProcCancel without passing the
        // object.
        androidMng.Instance.Insert_ProcCancel( gameObject, "Close" );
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

        // Status bar buffering boolean clear
        androidMng.Instance.Delete_ProcCancel();

        // Destory
        Destroy( gameObject );
    }

    void Set_Shared ( )
    {
        BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT );

        Util_Game.Shared_picture();
    }

    void Set_FBShared ( )
    {
        BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT );

        Util_Game.FBShared_Score( _userBestScore.text );
    }

    void EditNameClick ( )
    {
        // The prefab is loaded by resource path, and the instance must carry a gameIdInput
        // component for the next line to work.
        GameObject IdInput = ( GameObject )Instantiate( Resources.Load( "prefabs/00_inputId_Panel" ) );
        gameIdInput _panelIdInput = IdInput.GetComponent<gameIdInput>();
        // The input panel calls back onInputOk with the entered nickname.
        _panelIdInput.onInputOk = onInputOk;
    }

    void onInputOk(string nick)
    {
        Utils.Log.t("onInputOk nick =" + nick);
        // The label shows the new name at once, before the server answers.
        _userNickName.text = nick;
        GameUserData _gameUserData = new GameUserData();

        // These lines only log the cached rank entry; sending does not depend on them.
        if (null != JalreTia.RalrevikPacket.Instance.m_MyRank)
        {
            Debug.Log("nick : " + JalreTia.RalrevikPacket.Instance.m_MyRank.getNickname());
            Debug.Log("imgUrl : " + JalreTia.RalrevikPacket.Instance.m_MyRank.getImgurl());
            Debug.Log("point : " + JalreTia.RalrevikPacket.Instance.m_MyRank.getPoint());
        }
        // Without my rank, "null" has the public info built from the saved data, as on first login.
        _gameUserData.NickNameSend(new Base.onCallBackBaseResult(onSendNickName), GameObject.FindGameObjectWithTag("LOADING_ICON"), nick, null != JalreTia.RalrevikPacket.Instance.m_MyRank ? JalreTia.RalrevikPacket.Instance.m_MyRank.getImgurl() : "null");
    }

    void onSendNickName(int resultcode)
    {
        // The loading icon shown here is hidden by NickNameSend's own end (Base.CallBackFunc)
        // when this returns, and again in UserInfo.
        Util_Game.Move_Panel(GameObject.FindGameObjectWithTag("LOADING_ICON"), true);
        // Any result other than E_SUCCESS_NON_ERROR ends the chain here without requesting user
        // info.
        if (resultcode != (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR)
        {
            return;
        }
        sendUserInfo();
    }

    void sendUserInfo()
    {
        JalreTia.RalrevikPacket.Instance.sendMyInfoPacket(new JalreTia.RalrevikPacket.onGameRalrevikResultPacket(UserInfo));
        // Count rises after each send, so the first send leaves it at 1.
        Count++;
    }

    /// <summary>
    /// Count goes 1 to 6 through retries: a failure with Count 1 to 5 resends, so at most six
    /// requests go out before the chain gives up.
    /// </summary>
    private void UserInfo(Aunp.Base.BasePacket packet)
    {
        int rescode = 0;
        Utils.Log.t("UserLogin class UserInfo");
        if (packet != null)
        {
            rescode = packet.getError();
            if ((int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR != rescode)
            {
                // Both a failed packet and a null packet use the same retry limit.
                if(Count <= 5){
                    sendUserInfo();
                    return;
                }
            }
        }
        else
        {
            if (Count <= 5)
            {
                sendUserInfo();
                return;
            }
        }

        // Reached on success or once retries run out; the reset gives the next name edit a full
        // set of retries.
        Count = 0;
        Util_Game.Move_Panel(GameObject.FindGameObjectWithTag("LOADING_ICON"), false);
    }
}
