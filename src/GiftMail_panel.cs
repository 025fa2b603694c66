/*
 * Shows received mail as a scrolling list of prefab cells. init measures a cell, records where the
 * scroll view starts and requests the mail list. callBackMyMessage sets the row count, and Update
 * then builds cells lazily: first up to ten, one per frame, and later only those near the scroll
 * position. Cells call back into ReceiveData to accept a mail, which reloads the list through the
 * same callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Utils;
using Aunp.Base;
using Aunp.Packet;
using Aunp.Data;
using Aunp.Utils;
using JalreTia;

public class GiftMail_panel : MonoBehaviour {

	private int m_total = 0;
	private int m_index = 0;
	private int m_TotalObject = 0;

	private Vector3 position;
	private Vector3 startposition;
	private Vector2 cellSize;	
	private float m_cellHeight;
	
	public GameObject ObjBody;
	public GameObject gift_prefabs;
	public GameObject loading;
	public GameObject noMail;
	public UIDraggablePanel mPanel;
	public UIGrid mGrid;
	
	private Dictionary<int, GameObject> m_ObjCell = new Dictionary<int, GameObject>();
	
	
	void initData()
	{
		Util_Game.Move_Panel(this.gameObject, true);
		noMail.SetActive(false);
		// Registers closeMail as the handler androidMng invokes on cancel; Close calls
		// Delete_ProcCancel to undo it.
		androidMng.Instance.Insert_ProcCancel (this.gameObject, "closeMail");
		init ();
	}
	
	void init()
	{
		cellSize = gift_prefabs.GetComponent<BoxCollider> ().size;
		m_cellHeight = cellSize.y;
		
		// startposition is the reference GetIndex measures scroll distance from; position is the
		// last offset Update compared against.
		startposition = position = mPanel.transform.localPosition;
		mPanel.ResetPosition ();
		
		DeleteObjCells ();
		
		Message.Instance.GetAllMyMessage (callBackMyMessage, loading);
		
	}
	
	void Close()
	{
		Util_Game.Move_Panel(this.gameObject, false);
		androidMng.Instance.Delete_ProcCancel ();
		Destroy(this.gameObject);
	}
	
	void closeMail()
	{
		Close ();
	}
	
	//팝업창이 닫힐때 호출
	void CloseButtonClick()
	{
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);
		closeMail ();
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
		if (m_TotalObject == 0)
		{
			return;
		}
		else
		{
			// First phase: one cell per frame until the first m_TotalObject rows (at most ten)
			// exist. Then, only when the panel has moved, rows within ten of the top visible index
			// are made or reactivated, clipped to m_total; GetIndex 15 with 30 mails covers rows 5
			// to 24.
			if (m_TotalObject > m_index)
			{
				if ((m_index >= 0) && (!m_ObjCell.ContainsKey (m_index)))
				{
					MakeCellObject (m_index);
				}
				m_index++;
			}
			else
			{
				
				if (position != mPanel.transform.localPosition)
				{
					int startindex = ((GetIndex () - 10) < 0) ? 0 : GetIndex () - 10;					
					int lastindex = (((GetIndex() + 10)) > m_total) ? m_total : GetIndex() + 10;					
					
					for (int i = startindex; i < lastindex; i++)					
					{						
						if (m_ObjCell.ContainsKey (i))						
						{							
							GameObject go = m_ObjCell[i];
							go.SetActive (true);
						}						
						else						
						{							
							MakeCellObject (i);						
						}					
					}
					
					position = mPanel.transform.localPosition;
				}
			}
		} 
	}
	
	void callBackMyMessage(int resultcode)
	{
		//받은 쪽지가 비었는지 확인 
		Debug.Log (" callBackMyMessage resultcode = " + resultcode);
		
		if (resultcode != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR)
		{
			noMail.SetActive (true);
			return;
		}
		//받은쪽지에서 받기를 눌렀을 경우 자원들이 변경됨 
		GameObject.FindGameObjectWithTag ("ITEM_TABLE").SendMessage ("Init_SetTop");	
		GameObject.FindGameObjectWithTag ("GAME_MAIN").SendMessage ("Update_TreasurePoint");
		
		DeleteObjCells ();
		
		m_total = Message.Instance.MymessageDataList.Count;
		
		Debug.Log ("message total = " + m_total);		
		
		Log.t ("m_total = " + m_total);
		
		m_index = 0;
		m_TotalObject = (10 > m_total) ? m_total : 10;		
		
		if (m_total == 0)
		{
			noMail.SetActive (true);
		}
	}
	
	void MakeCellObject(int index)
	{
		GameObject cell = Instantiate (gift_prefabs) as GameObject;
		
		cell.transform.parent = mGrid.transform;
		cell.GetComponent<GiftMail_script> ().m_PanelgameObject = this.gameObject;
		cell.SendMessage ("setMessage", index);
		
		Vector3 pos = cell.transform.localPosition;
		pos.x = 0.0f;
		// Rows stack downward by one cell height from an offset of three cells minus 9; with a
		// height of 100, row 0 sits at 291 and row 1 at 191.
		pos.y = (-cellSize.y * index) + (cellSize.y * 3) - 9;		
		pos.z = 0.0f;		
		
		cell.transform.localPosition = pos;
		cell.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		m_ObjCell.Add (index, cell);
		
		// With fewer than nine mails the draggable scale is zeroed so the list cannot be dragged;
		// otherwise only vertical dragging is allowed.
		if ((m_total < 9))
		{
			mPanel.GetComponent<UIDraggablePanel>().scale = new Vector3(0.0f, 0.0f, 0.0f);
		}
		else
		{
			mPanel.GetComponent<UIDraggablePanel>().scale = new Vector3(0.0f, 1.0f, 0.0f);
		}
	}
	
	public void RemoveCell(int index_key)
	{
		m_ObjCell.Remove(index_key);
	}
	
	public int GetIndex ()	
	{		
		// Counts whole rows scrolled from the start, truncated; moving 250 units with 100-unit
		// cells gives 2.
		int index = (int)(System.Math.Abs (mPanel.transform.localPosition.y - startposition.y) / m_cellHeight);				
		return index;	
	}

	public void DeleteObjCells ()	
	{		
		IEnumerator<int> it = m_ObjCell.Keys.GetEnumerator ();		
		it.Reset ();		
		
		while (it.MoveNext ())
		{			
			GameObject go = m_ObjCell[it.Current];			
			Destroy (go);		
		}		
		m_ObjCell.Clear ();			
		m_index = 0;	
	}	

	private void ReceiveData(string authKey)
	{
		Log.t ("GiftMail_panel ReceiveData ");		

		// Passes callBackMyMessage so a successful accept refreshes resources and rebuilds the
		// list the same way the first load does.
		Message.Instance.GetAcceptMessage (callBackMyMessage, loading, authKey);
	}
	
	
}
