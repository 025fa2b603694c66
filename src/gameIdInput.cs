/*
 * Drives a nickname entry popup. Start creates an on-screen keyboard from a Resources prefab and
 * mirrors its text into the input label as it changes. On completion it passes the text to
 * onInputOk, then destroys both the keyboard and this popup. Set_Text localizes the title and
 * duplicate-ID sprites and clears the label, so callers can reopen the popup with the duplicate
 * warning shown.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/Input (Basic)")]
public class gameIdInput : MonoBehaviour
{
	public delegate void delegateOnInpuOk( string nick );
	
	private	GameObject	    m_objKeyboard = null;
	private engKeyboard     m_csKeyboard = null;
    public UILabel      inputid;
    public UILabel      titleLabel;
    public UISprite     sameID;
    public bool         m_bValidInput = false;

    public delegateOnInpuOk      onInputOk;
	
	// id 입력창의 언어 처리
	public void Set_Text(bool bDuplicate)
	{
		string cur_lang = androidMng.Instance.Get_LangSetting();
        UISprite titleSprite;
        titleSprite = GameObject.Find("TitleText").GetComponent<UISprite>();
        // Sprite names end with the language code from androidMng; when the atlas lacks that
        // sprite, the English one is used instead.
        titleSprite.spriteName = "txt_newid_" + cur_lang;
        UIAtlas.Sprite spriteInfo = titleSprite.atlas.GetSprite(titleSprite.spriteName);
        if (spriteInfo == null)
            titleSprite.spriteName = "txt_newid_en";
        titleSprite.MakePixelPerfect();

        sameID.gameObject.SetActive(bDuplicate);
        sameID.spriteName = "txt_sameid_" + cur_lang;
        spriteInfo = sameID.atlas.GetSprite(sameID.spriteName);
        if (spriteInfo == null)
            sameID.spriteName = "txt_sameid_en";
        sameID.MakePixelPerfect();

        if (inputid != null)
            inputid.text = string.Empty;
    }

    void Start()
    {
        inputid = GameObject.Find("InputLabel").GetComponent<UILabel>();
        m_objKeyboard = (GameObject)Instantiate(	(GameObject)Resources.Load("prefabs/209_engKeyboard")	);
        m_csKeyboard = m_objKeyboard.GetComponent<engKeyboard>();
        m_csKeyboard.onDoneInput = new engKeyboard.delegateDone(onDoneInput);
        m_csKeyboard.onUpdateInput = new engKeyboard.delegateUpdateInput(onUpdateInput);
		
		Set_Text(false);
        m_bValidInput = false;
		// Registers Exit as the cancel handler for this object; Exit removes it again before
		// destroying anything.
		androidMng.Instance.Insert_ProcCancel(this.gameObject, "Exit");
    }
	
	void	Exit()
	{
		androidMng.Instance.Delete_ProcCancel(this.gameObject);
		Destroy(m_objKeyboard);
		Destroy(this.gameObject);
	}
	
	void onDoneInput(string str)
	{
		if (inputid != null)
			inputid.text = m_csKeyboard.GetInputString();
		
		// The callback gets the keyboard's final string, and Exit then tears the popup down, so
		// the callback must not rely on this object afterwards.
		if (onInputOk != null)
			onInputOk(inputid.text);
		
		Exit();
	}
	
	void onUpdateInput ( string str )
	{
		if (inputid != null)
			inputid.text = m_csKeyboard.GetInputString();
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
}
