/*
 * Keeps one persistent manager for device and platform services. Start reads the device locale
 * into a lowercase country string and a game-language string (fixed defaults off Android), takes a
 * UUID, and starts billing, the store, analytics and a ranking refresh every 900 seconds. It wraps
 * Google Play Games sign-in, achievements and leaderboards, and packs two-letter codes into
 * integers. Panels register a GameObject and a message name on a cancel stack; Escape sends the
 * newest message to its object, or opens the exit panel when the stack is empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

using Definition_DataType;
using Utils;

public class androidMng : MonoBehaviour
{
	private int m_iCountryCode;
	private int m_iLanguageCode;

	private string m_strCountryCode = string.Empty;
	private string m_strLangSetting = string.Empty;
	private string m_strC2DM = string.Empty;
	private string m_strNick = string.Empty;
	private static string m_strUUID;

    /// <summary>
    /// Parallel lists for the cancel stack: the object at an index pairs with the message at the
    /// same index, and index 0 is the newest entry.
    /// </summary>
    ArrayList arrObjProcCancelObj;
    ArrayList arrObjProcCancelMsg;

	public const string RUBY_30_MODE  = "ruby_30";
	public const string RUBY_100_MODE = "ruby_105";
	public const string RUBY_300_MODE = "ruby_330";
	public const string RUBY_500_MODE = "ruby_575";
	public const string RUBY_1000_MODE = "ruby_1300";

    public static androidMng shared = null;
    private static androidMng _instance;

	
    /// <summary>
    /// On Android the account name stays empty until ReceiveAccount fills it; elsewhere a fixed
    /// test address is used so Get_Account yields an id.
    /// </summary>
    private void Awake()
    {
        if (Application.platform == RuntimePlatform.Android)
		{
			m_strNick = string.Empty;
		}
		else
		{
			m_strNick = "tester@mail.example";
		}
        Singleton<AdmobManager>.Instance.init();
    }

    /// <summary>
    /// Reloads the "Game" scene after a two-second delay.
    /// </summary>
    public void restart()
    {
        this.Invoke("reload", 2.0f);
    }
    private void reload()
    {
        Application.LoadLevel("Game");
    }
	
    /// <summary>
    /// Returns the instance found in the scene, or creates a GameObject named "androidMng" with the
    /// component; only such a created instance is marked DontDestroyOnLoad.
    /// </summary>
    public static androidMng Instance
	{
		get 
		{
	    	if (!_instance)
			{
				_instance = FindObjectOfType(typeof(androidMng)) as androidMng;
				if (!_instance)
				{
					GameObject obj = new GameObject();
					obj.name = "androidMng";
					_instance = (androidMng) obj.AddComponent(typeof(androidMng));
					DontDestroyOnLoad(_instance);
				}
			}
			return _instance;
		}
	}
	
	void Start() 
	{
		
		// Both lookups read java.util.Locale.getDefault(): getCountry lowercased gives e.g. "kr",
		// and getLanguage is mapped through DeviceLanguage and then GameLanguage.
		if (Application.platform == RuntimePlatform.Android)
		{
			//안드로이드일때
			string countryCode = "jp";
			
			using (AndroidJavaClass jclass = new AndroidJavaClass("java.util.Locale"))
			{
				using (AndroidJavaObject jobject = jclass.CallStatic<AndroidJavaObject>("getDefault"))
				{
					countryCode = jobject.Call<string>("getCountry").ToLower();
				}
			}
			m_strCountryCode = countryCode;

			string LangSetting = "kr";

			using (AndroidJavaClass jclass = new AndroidJavaClass("java.util.Locale"))
			{
				using (AndroidJavaObject jobject = jclass.CallStatic<AndroidJavaObject>("getDefault"))
				{
					LangSetting = DeviceLanguage.GetLanguageCode(jobject.Call<string>("getLanguage"));
				}
			}
			m_strLangSetting = GameLanguage.GetLanguage(LangSetting);
            m_strUUID = DeviceUniqueID.UUID();
		}
		else
		{
			// Off Android the country is "jp" and the language is derived from "kr".
			m_strLangSetting = GameLanguage.GetLanguage("kr");
            m_strUUID = DeviceUniqueID.UUID();
			m_strCountryCode = "jp";
		}

        Instance.Read_CountryCode();
		Instance.Read_Account();
		Instance.Read_C2DM();

        Singleton<NativeManager>.Instance.billingInit();
        Singleton<NativeManager>.Instance.loadStore();

		// The cancel lists exist only from here on; Insert_ProcCancel calls made earlier are
		// silently ignored.
		Init_ProcCancel();
		StartCoroutine(GetRank());
        // Tracking is started before setAnalitics sets the tracker id and sends the GameStart
        // event with the country code.
        SA_Singleton<AndroidGoogleAnalytics>.instance.StartTracking();
        setAnalitics();
	}

    void setAnalitics()
    {
        
        SA_Singleton<AndroidGoogleAnalytics>.instance.SetTrackerID("<GA_TRACKER_ID>");
        SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("GameStart", m_strCountryCode, "1", 1);
    }
    void Init_ProcCancel()
    {
        arrObjProcCancelObj = new ArrayList();
        arrObjProcCancelMsg = new ArrayList();
    }
    /// <summary>
    /// Inserts at the front of both lists so the newest registration answers the next Escape.
    /// </summary>
    public void Insert_ProcCancel(GameObject obj, string msg)
    {
        if (arrObjProcCancelObj != null)
        {
            arrObjProcCancelObj.Insert(0, obj);
            arrObjProcCancelMsg.Insert(0, msg);
        }
    }
    /// <summary>
    /// Returns the first index holding obj, or -1 when it is absent or the list is empty.
    /// </summary>
    public int Get_ProcCancelObj(GameObject obj)
    {
        if (arrObjProcCancelObj != null && arrObjProcCancelObj.Count > 0)
        {
            for (int i = 0; i < arrObjProcCancelObj.Count; i++)
            {
                if (obj.Equals((GameObject)arrObjProcCancelObj[i]))
                {
                    return i;
                }
            }
        }
        return -1;
    }
    /// <summary>
    /// Returns null only when the list is empty; the default index picks the newest entry.
    /// </summary>
    public GameObject Get_ProcCancelObj(int index = 0)
    {
        if (arrObjProcCancelObj != null && arrObjProcCancelObj.Count > 0)
        {
            return (GameObject)arrObjProcCancelObj[index];
        }
        return null;
    }
    public string Get_ProcCancelMsg(int index = 0)
    {
        if (arrObjProcCancelMsg != null && arrObjProcCancelMsg.Count > 0)
        {
            return (string)arrObjProcCancelMsg[index];
        }
        return null;
    }
    /// <summary>
    /// Removes obj's first entry together with its message; an unregistered obj changes nothing.
    /// </summary>
    public void Delete_ProcCancel(GameObject obj)
    {
        if (arrObjProcCancelObj != null)
        {
            int index = Get_ProcCancelObj(obj);

            if (index < 0)
            {
                return;
            }

            arrObjProcCancelObj.RemoveAt(index);
            arrObjProcCancelMsg.RemoveAt(index);
        }
    }
    /// <summary>
    /// Drops the newest entry; on an empty list RemoveAt(0) throws ArgumentOutOfRangeException.
    /// </summary>
    public void Delete_ProcCancel()
    {
        if (arrObjProcCancelObj != null)
        {
            arrObjProcCancelObj.RemoveAt(0);
            arrObjProcCancelMsg.RemoveAt(0);
        }
    }
    public void DeleteAll_ProcCancel()
    {
        if (arrObjProcCancelObj != null)
        {
            arrObjProcCancelObj.RemoveRange(0, arrObjProcCancelObj.Count);
            arrObjProcCancelMsg.RemoveRange(0, arrObjProcCancelMsg.Count);
        }
    }
    public int Get_ProcCancelObjCount()
    {
        return arrObjProcCancelObj.Count;
    }
    /// <summary>
    /// Clears both lists whatever obj is passed.
    /// </summary>
    void Reset_ProcCancel(GameObject obj)
    {
        if (arrObjProcCancelObj != null)
        {
            arrObjProcCancelObj.Clear();
            arrObjProcCancelMsg.Clear();
        }
    }
    /// <summary>
    /// Writes each UTF-16 little-endian byte of str as 8 bits and reads the whole bit string as one
    /// base-2 integer. For "en" the bytes 65 00 6E 00 give 0x65006E00, which is 1694526976. Only
    /// strings of up to two characters fit in 32 bits; longer ones make Convert.ToInt32 throw
    /// OverflowException.
    /// </summary>
    public int get2StringTo10Int(string str)
    {
        byte[] bytes = System.Text.Encoding.Unicode.GetBytes(str);

        string str_result = "";
        foreach (byte b in bytes)
        {
            str_result += System.Convert.ToString(b, 2).PadLeft(8, '0');
        }

        int value_int = Convert.ToInt32(str_result, 2);
        string value_str = System.Convert.ToString(value_int, 10);

        int iresult = System.Convert.ToInt32(value_str, 10);

        return iresult;
    }
    /// <summary>
    /// Reverses get2StringTo10Int: the binary form is padded to at least 8 bits, given a leading 0
    /// when its length is odd, cut into whole bytes and decoded as UTF-16 little endian. 1694526976
    /// has 31 bits, becomes 32 with the extra 0 and yields bytes 65 00 6E 00, which is "en". Bits
    /// after the last full byte are dropped.
    /// </summary>
    public string get10IntTo2String(int num)
    {
        string str = System.Convert.ToString(num, 2).PadLeft(8, '0');
        if (str.Length % 2 == 1)
        {
            str = "0" + str;
        }
        int length = str.Length / 8;
        byte[] bytes = new byte[length];
        for (int n = 0; n < length; n++)
        {
            string bits = str.Substring(n * 8, 8);
            bytes[n] = (byte)System.Convert.ToInt32(bits, 2);
        }
        return System.Text.Encoding.Unicode.GetString(bytes, 0, bytes.Length);
    }

	public string Get_StrCountryCode()
	{
		return m_strCountryCode;
	}

	public string Get_LangSetting()
	{
		return m_strLangSetting;
	}

	/// <summary>
	/// A country string shorter than two characters is replaced by "en" and stored before packing.
	/// </summary>
	public int Get_CountryCode()
	{
		if (m_strCountryCode.Length < 2)
		{
			m_strCountryCode = "en";
		}
		m_iCountryCode = get2StringTo10Int(m_strCountryCode);
		return m_iCountryCode;
	}
	
	/// <summary>
	/// The language string gets the same two-character rule before packing.
	/// </summary>
	public int Get_LanguageCode()
	{
		if (m_strLangSetting.Length < 2)
		{
			m_strLangSetting = "en";
		}
		m_iLanguageCode = get2StringTo10Int(m_strLangSetting);
		return m_iLanguageCode;
	}


	void Destroy()
	{
	}

	public void GPGS_Init()
	{
	}

	/// <summary>
	/// True only while GooglePlayConnection reports STATE_CONNECTED.
	/// </summary>
	public bool GPGS_SignIn_Check()
	{
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {

            return true;
        }
        else
            return false;
	}

    public void GPGS_Connect()
    {
        SA_Singleton<GooglePlayConnection>.Instance.Connect();
    }

	/// <summary>
	/// When already connected only the loading icon is hidden; otherwise a connection is started
	/// and the icon stays.
	/// </summary>
	public void GPGS_SignIn()
	{
		if (GPGS_SignIn_Check())
		{
			Util_Game.Move_Panel(GameObject.FindGameObjectWithTag("LOADING_ICON"), false);
		}
		else
		{
			GPGS_Connect();
		}
	}

	public void GPGS_SignOut()
	{
		SA_Singleton<GooglePlayConnection>.Instance.Disconnect();
	}

	/// <summary>
	/// The UI opens only when already connected; otherwise this call just starts the connection and
	/// the user has to ask again. GPGS_Leaderboard works the same way.
	/// </summary>
	public void GPGS_Achievement()
	{
		if (GPGS_SignIn_Check())
		{
			SA_Singleton<GooglePlayManager>.Instance.ShowAchievementsUI();
		}
		else
		{
			GPGS_Connect();
		}
	}

	public void GPGS_Leaderboard()
	{
		if (GPGS_SignIn_Check())
		{
			SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoardsUI();
		}
		else
		{
			GPGS_Connect();
		}
	}

	/// <summary>
	/// ntype 0 picks an achievement by score threshold and ntype 1 by count threshold; other ntype
	/// values unlock nothing.
	/// </summary>
	public void GPGS_Achievement_Unlock(int ntype, int nvar)
	{
		string sAchievementsId = string.Empty;
		
		if (ntype == 0)
		{
			switch (nvar)
			{
			case 1000:
				sAchievementsId = "<ACHIEVEMENT_ID_SCORE_1000>";
				break;
			case 3000:
				sAchievementsId = "<ACHIEVEMENT_ID_SCORE_3000>";
				break;
			case 10000:
				sAchievementsId = "<ACHIEVEMENT_ID_SCORE_10000>";
				break;
			case 30000:
				sAchievementsId = "<ACHIEVEMENT_ID_SCORE_30000>";
				break;
			case 50000:
				sAchievementsId = "<ACHIEVEMENT_ID_SCORE_50000>";
				break;
			}

			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(sAchievementsId);
		}
		if (ntype == 1)
		{
			switch (nvar)
			{
			case 5:
				sAchievementsId = "<ACHIEVEMENT_ID_COUNT_5>";
				break;
			case 10:
				sAchievementsId = "<ACHIEVEMENT_ID_COUNT_10>";
				break;
			case 15:
				sAchievementsId = "<ACHIEVEMENT_ID_COUNT_15>";
				break;
			case 30:
				sAchievementsId = "<ACHIEVEMENT_ID_COUNT_30>";
				break;
			case 50:
				sAchievementsId = "<ACHIEVEMENT_ID_COUNT_50>";
				break;
			}
			
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(sAchievementsId);
		}
	}

	/// <summary>
	/// Scores are sent only while connected and are dropped otherwise.
	/// </summary>
	public void GPGS_Leaderboard_Submit(int nScore)
	{
		     string sLeaderboardsId = "<LEADERBOARD_ID>";

		
		if (GPGS_SignIn_Check()) 
		{
			SA_Singleton<GooglePlayManager>.Instance.SubmitScoreById(sLeaderboardsId, nScore);
		}
	}

	public void Read_CountryCode()
	{
	}

    /// <summary>
    /// Values shorter than two characters are ignored, keeping the current code.
    /// </summary>
    void ReceiveCountryCode(string strCountry)
	{
		if (strCountry.Length >= 2)
		{
			m_strCountryCode = strCountry;
		}
	}
	
	public string GetCountryCode()
	{
		return m_strCountryCode;
	}

	/// <summary>
	/// On Android, creates the Java activity object, calls its static checkAudio method and
	/// releases the Java reference.
	/// </summary>
	public void Read_Account()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaObject jo = new AndroidJavaObject("com.ring.test.MainActivity");
			jo.CallStatic("checkAudio", "qqq");
			jo.Dispose();
		}
	}
	
	void ReceiveAccount(string strAccount)
	{
		Debug.Log("----------------------------------------");
		Debug.Log("----------------------------------------");
		Debug.Log("----------------------------------------");
		Debug.Log(SystemInfo.operatingSystem);
		// A null account leaves the current name unchanged.
		if (strAccount != null)
		{
			m_strNick = strAccount;
			Debug.Log("nick : " + m_strNick);
		}
		else
		{
			Debug.Log("nick : null");
		}
	}

	public string Get_GamilAccount()
	{
		return m_strNick;
	}

	/// <summary>
	/// Returns the part before the first '@', the whole string when there is none, and an empty
	/// string when no account is known.
	/// </summary>
	public string Get_Account()
	{
		string[] strarr = m_strNick.Split('@');

		return strarr[0];	// id
	}

	public void Read_UUID()
	{
	}
	
	void ReceiveUUID(string strUUID)
	{
		// A null UUID keeps the previous value; ReceiveC2DM follows the same rule.
		if (strUUID != null)
		{
			m_strUUID = strUUID;
		}
	}

	public string Get_UUID()
	{
		return m_strUUID;
	}

	public void Read_C2DM()
	{
	}
	
	void ReceiveC2DM(string strC2DM)
	{
		if (strC2DM != null)
		{
			m_strC2DM = strC2DM;
		}
	}

	public string Get_C2DM()
	{
		return m_strC2DM;
	}

	public void QuitApplication()
	{
		SystemExit();
	}

	public void SystemExit()
	{
		Application.Quit();
	}

	/// <summary>
	/// Escape is handled only while BaseGame.game_state is NULL; it first goes to the cancel stack
	/// and opens the exit panel only when nothing is registered there.
	/// </summary>
	void Update()
	{
		if (BaseGame.game_state == GAME_STATE.NULL)
		{
			if (Input.GetKeyUp(KeyCode.Escape) == true)
			{
				if (SendCancelKey_ProcCancel() == false) 
				{
					GameObject exitPanel = (GameObject)Instantiate(Resources.Load("prefabs/211_ExitPanel"));
					exitPanel.gameObject.name = "211_ExitPanel";
				}
			}
		}
	}

	/// <summary>
	/// Sends the newest registered message name to its object with SendMessage, then removes that
	/// object's entry; returns false when the stack is empty.
	/// </summary>
	bool SendCancelKey_ProcCancel()
	{
		GameObject ObjCancel = null;
		string strCancelMsg = string.Empty;
		
		ObjCancel = Get_ProcCancelObj();
		strCancelMsg = Get_ProcCancelMsg();

		if (ObjCancel != null) 
		{
            UnityEngine.Debug.Log(ObjCancel.name + "   " + strCancelMsg);
			ObjCancel.SendMessage(strCancelMsg);
			Delete_ProcCancel(ObjCancel);
			return true;
		}

		return false;
	}
    
    /// <summary>
    /// Records the start time, waits 900 seconds, fetches all ranks and starts a fresh copy of
    /// itself, so the refresh repeats for as long as this object lives.
    /// </summary>
    IEnumerator GetRank()
    {
        UserRank.Instance.time = DateTime.Now;
        yield return new WaitForSeconds(900f);
        UserRank.Instance.GetAllRank(null, null);
        StartCoroutine(GetRank());
    }
}
