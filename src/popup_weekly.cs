/*
 * Weekly ranking popup. Start registers Close as the cancel action and requests last week's world
 * ranks. PreWeekRank activates the popup and sends SetRank to the three rank objects when any data
 * came back. Closing refreshes the item table top, destroys the popup and then fires
 * onWeeklyClose.
 */
using UnityEngine;

public class popup_weekly : MonoBehaviour 
{
	public GameObject rank1;
	public GameObject rank2;
	public GameObject rank3;
	
	public delegate void delegateOnWeeklyClose();
	/// <summary>
	/// Optional callback invoked from onUpdateMoney after destruction is requested; when null,
	/// nothing is notified.
	/// </summary>
	public delegateOnWeeklyClose onWeeklyClose;

	void SetRank(int rank)
	{
		// Takes a zero-based rank from 0 to 2, while the data dictionary is keyed from 1. Rank 0
		// therefore reads entry 1 and fills the labels rank1_Score and rank1_Name; rank 2 fills
		// the rank3 labels.
		if( rank < 0 || rank > 2 )
			return;
		if( !UserPreWeekRank.Instance.WorldPreWeekrankData.ContainsKey( rank + 1) )
			return;

		string key = "rank" + (rank + 1);
		UILabel score = GameObject.Find(key + "_Score").GetComponent<UILabel>();
		UILabel name = GameObject.Find(key + "_Name").GetComponent<UILabel>();


		score.text = UserPreWeekRank.Instance.WorldPreWeekrankData[rank + 1].getPoint().ToString("#,#");
		name.text = UserPreWeekRank.Instance.WorldPreWeekrankData[rank + 1].getNickname();
	}
	// Use this for initialization
	void Start () 
	{
		androidMng.Instance.Insert_ProcCancel(this.gameObject, "Close");
		UserPreWeekRank.Instance.GetPreWeekRank( new Base.onCallBackBaseResult( PreWeekRank ), GameObject.FindGameObjectWithTag("LOADING_ICON") );
	}

	void PreWeekRank( int resultcode )
	{	
		// The result code is not acted on here. Whether ranks show depends only on the dictionary
		// having entries.
		if( resultcode == (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR )
		{
	    }

		if( UserPreWeekRank.Instance.WorldPreWeekrankData.Count > 0 )
		{
			gameObject.SetActive(true);
			rank1.SendMessage("SetRank", 1);
			rank2.SendMessage("SetRank", 2);
			rank3.SendMessage("SetRank", 3);
		}
		else
		{
		}
		
	}
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	
	void On_Ok()
	{

		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_SELECT);
		
		Close();
	}
	void Close()
	{
		onUpdateMoney();
		androidMng.Instance.Delete_ProcCancel();
	}
	
	void onUpdateMoney()
	{
		GameObject.FindGameObjectWithTag("ITEM_TABLE").SendMessage("Init_SetTop");
		Destroy(this.gameObject);
		if ( onWeeklyClose != null ) 
		{
			onWeeklyClose();	
		}
	}
	
	void Set_Shared()
	{
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);
		
		Util_Game.Shared_picture();
	}
}
