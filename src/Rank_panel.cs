/*
 * Shows the world ranking as a scrolling list of prefab cells and, on opening, chooses between the
 * weekly and daily reward popups. Start sets up the scroll geometry and registers itself as
 * BaseGame.rank_panel. Update waits until UserRank.WorldrankData holds entries, then builds cells
 * lazily: up to ten, one per frame, and afterwards only those within ten rows of the scroll
 * position. Check_WeeklyGift shows the weekly popup once per new week and chains the daily popup
 * behind its close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;	//딕셔너리 사용을 위해
using Utils;
using Aunp.Packet;
using Aunp.Data;
using Aunp.Base;
using JalreTia;

public class Rank_panel : MonoBehaviour {
	
	private int m_total = 0;
	private int m_index = 0;
	private int m_TotalObject = 0;
	
	private Vector3 position        ;
	private Vector3 startposition    ;
	
	private Vector2 cellSize       ;
	
	private float m_cellHeight    ;
	
	public GameObject rank_prefabs;
	public GameObject loading;
	
	public bool isLoaded;
	public UIDraggablePanel mPanel;
	public UIGrid mGrid;
	
	private Dictionary<int, GameObject> m_ObjCell = new Dictionary<int, GameObject>();
	
	bool rankLoaded=false;
	
	// Use this for initialization
	void Start () {
		loading.SetActive (true);
		
		cellSize = rank_prefabs.GetComponent<BoxCollider> ().size;
		
		m_cellHeight = cellSize.y;
		
		startposition = position = mPanel.transform.localPosition;
		mPanel.ResetPosition ();
		
		DeleteObjCells ();

		// 50위까지 업데이트.
		m_total	= 50;

		m_index = 0;
		m_TotalObject = (10 > m_total) ? m_total : 10;		

		loading.SetActive (true);
		BaseGame.rank_panel = this;

		Check_WeeklyGift();
	}
	
	
	// Update is called once per frame
	void Update () {
		
		// Until the first ranking arrives, Update returns before building anything. When it does
		// arrive, m_total becomes the number of entries received and the loading indicator is
		// hidden.
		if (!rankLoaded) {	// 순위가 받아지지 않았을 경우
			if (UserRank.Instance.WorldrankData.Count <= 0)
				
				return;
			
			rankLoaded = true;

			m_total = UserRank.Instance.WorldrankData.Count;

			m_index = 0;
			m_TotalObject = (10 > m_total) ? m_total : 10;
			
			
			loading.SetActive (false);

		}




		if (m_TotalObject == 0)
		{
			return;
		}
		else
		{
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
					// Window around the top visible row, clipped to 0 and m_total; GetIndex 3 with
					// 50 ranks covers rows 0 to 12.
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
	
	

	void MakeCellObject (int index)
	{
		GameObject cell    = Instantiate (rank_prefabs) as GameObject;
		
		
		cell.transform.parent = mGrid.transform;
		cell.GetComponent<Rank_script> ().m_PanelgameObject = this.gameObject;
		cell.SendMessage ("setRank", index);
		
		Vector3 pos = cell.transform.localPosition;
		pos.x = 0.0f;
		// Rows stack downward one cell height apiece, offset by one cell minus 23; with a height
		// of 80, row 0 sits at 57 and row 2 at -103.
		pos.y = (-cellSize.y * index) + cellSize.y - 23;       
		pos.z = 0.0f;

		cell.transform.localPosition = pos;
		

		
		m_ObjCell.Add (index, cell);
		
		// Fewer than five ranks disables dragging; otherwise dragging is vertical only.
		if ((m_total < 5))	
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
	
	void Rank(int resultcode)
	{
		
		// A failed load requests the full ranking again with this method as callback. Either way
		// the row count is reset to 50 and Update's first phase restarts at row 0.
		if (resultcode != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR)
		{
			UserRank.Instance.GetAllRank (this.Rank, null);
		} 

		m_total	= 50;
		
		m_index = 0;
		m_TotalObject = (10 > m_total) ? m_total : 10;
	}
	
	void Check_DailyGift()
	{
		if(SaveLoad.instance.CheckDay())
		{
			GameObject go = (GameObject)Instantiate(Resources.Load("prefabs/208_DailyPanel"));
			go.name = "208_DailyPanel";
		}
	}
	void onWeeklyClose()
	{
		SaveLoad.instance.Save_Data ();
		Check_DailyGift();
	}
	void onCheckPrevRank()
	{
		GameObject go = (GameObject)Instantiate(Resources.Load("prefabs/210_WeeklyPanel"));
		go.name = "210_WeeklyPanel";
		// The weekly popup's close handler saves and then checks the daily gift, so the daily
		// popup follows the weekly one.
		go.gameObject.GetComponent<popup_weekly>().onWeeklyClose = this.onWeeklyClose;
	}
	void Check_WeeklyGift()
	{
		Debug.Log ("login time : " + SaveLoad.instance.LoginTime);
		int cur_week = Util.CalcWeek (SaveLoad.instance.LoginTime);
		
		Debug.Log ("WEEK : " + cur_week + " / " + SaveLoad.instance.Get_PreWeek());
		// The current week is stored before the popup opens, so the weekly popup appears once per
		// new week.
		if(SaveLoad.instance.Get_PreWeek() < cur_week)			//한주가 지났다면 전주 랭킹을 가져오는 팝업 생성
		{
			SaveLoad.instance.Set_PreWeek(cur_week);			//전주 날짜를 저장		
			onCheckPrevRank();
		}
		else													//한주가 지나지 않았다면 일일지급 팝업으로 
		{
			Check_DailyGift();
		}
	}
	
}
