/*
 * Fills one mail row for the index GiftMail_panel passes, loads the sender's picture, and forwards
 * an accept request to the panel.
 */
using UnityEngine;
using System.Collections;
using Utils;
using Aunp.Base;
using Aunp.Packet;
using Aunp.Data;
using Aunp.Utils;
using JalreTia;

public class GiftMail_script : MonoBehaviour {

	public UISprite back;

	public GameObject m_PanelgameObject;	
	int m_nIndex;	
	
	public UILabel m_labelMessage;
	public UITexture m_Pic;

	Aunp.Data.Message m_Messageinfo;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void setMessage(int index)
	{
		m_nIndex = index;

		// Odd rows are tinted gray so that rows alternate.
		if(m_nIndex%2 == 1)
		{
			back.color = new Color(0.7f, 0.7f, 0.7f, 1);
		}
		
		m_Messageinfo = (Aunp.Data.Message)Message.Instance.MymessageDataList[m_nIndex];

		m_labelMessage.text = m_Messageinfo.getMessage();

		// Looks up the sender's profile unless "MANAGER" occurs in the sender id past its first
		// character.
		if(m_Messageinfo.getFromSeq().LastIndexOf ("MANAGER") <= 0)
		{
			RalrevikPacket.Instance.sendGameUserInfoPacket (GameUserInfo, m_Messageinfo.getFromSeq());			
		}
	}
	
	void GameUserInfo(BasePacket packet)
	{		
		// A failed or timed-out request hands a null packet.
		Aunp.Packet.UserInfoPacket pk = (Aunp.Packet.UserInfoPacket)packet;
		if(pk == null)
			return;
		
		Aunp.Data.UserInfo info = pk.getResult(0);

		if(info != null)
		{
			StartCoroutine (ImageReceive (info.getImgurl()));
		}

	}

	IEnumerator ImageReceive(string url)
	{
		WWW www = new WWW (url);

		yield return www;

		// On a download error the picture stays unchanged; the WWW is disposed either way.
		if (www.isDone && www.error == null)
		{
			m_Pic.mainTexture = www.texture;
		}
		
		www.Dispose ();
	}

	//패킷으로 쪽지받기 요청 
	void ReceiveBtnClick()
	{	
		// m_PanelgameObject is assigned by GiftMail_panel when the cell is made.
		m_PanelgameObject.SendMessage ("ReceiveData",m_Messageinfo.getAuthkey() );
	}
	
	
}
