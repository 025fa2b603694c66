/*
 * Downloads notice images one after another from the file list in EventData and shows each in the
 * main panel. notice_count is the index of the next file, and every request advances it. A
 * download of size zero is skipped to the next file. A download error, or passing the last file,
 * clears the list, saves and destroys this object. btn_close moves on to the next notice, or ends
 * the sequence through close. OnActivate stores a checkbox state through Set_Notice.
 */
using UnityEngine;
using System.Collections;

public class notice : MonoBehaviour {
	public GameObject main;
	public UITexture notice_image;
	
	private int notice_count;
	
	// Use this for initialization
	void Start () {
		
		Util_Game.Move_Panel(GameObject.FindGameObjectWithTag ("LOADING_ICON"), true);
		
		main.SetActive(false);
		
		// Fetches the first file, so the list needs at least one entry. The loading icon shows and
		// the panel stays hidden until an image arrives.
		StartCoroutine (WaitForRequest (new WWW(((Aunp.Data.FileInfo)EventData.Instance.m_ArrNotiFile[notice_count++]).getUrl())));
	}
	
	void Update () {
	}
	
	private IEnumerator WaitForRequest(WWW www)
	{
		Utils.Log.t("WWW start www = "+www.url);
			
    	yield return www;
		
		Util_Game.Move_Panel(GameObject.FindGameObjectWithTag ("LOADING_ICON"), false);
		
    	if(www.error != null)
    	{
			Debug.Log(www.error);
			
			EventData.Instance.FileClear();
			SaveLoad.instance.Save_Data();
			
			// An earlier notice may have registered the cancel handler.
			androidMng.Instance.Delete_ProcCancel (this.gameObject);
			GameObject.Destroy (this.gameObject);
    	}
    	else
    	{
			Utils.Log.t("WaitForRequest "+www.size);
			
			// An empty response is treated as having no notice: fetch the next file, or finish
			// when none remain.
			if(www.size == 0)
			{
				if(notice_count < EventData.Instance.m_ArrNotiFile.Count)
				{
					StartCoroutine (WaitForRequest (new WWW(((Aunp.Data.FileInfo)EventData.Instance.m_ArrNotiFile[notice_count++]).getUrl())));
				}else{
					EventData.Instance.FileClear();
					SaveLoad.instance.Save_Data();
					androidMng.Instance.Delete_ProcCancel (this.gameObject);
					GameObject.Destroy (this.gameObject);
				}
			}else{
				
				main.SetActive(true);
				
				UITexture texture = notice_image.GetComponent<UITexture>();
				// Each shown notice gets a new material with the Unlit/Transparent Colored shader,
				// textured with the download.
				texture.material = new Material(Shader.Find("Unlit/Transparent Colored"));
				
				texture.material.mainTexture = www.texture;
			
				main.SetActive(true);
				
				// Registered once, though each notice shown comes here.
				if(androidMng.Instance.Get_ProcCancelObj(this.gameObject) < 0)
					androidMng.Instance.Insert_ProcCancel (this.gameObject, "close");
			}
		}	
	}
	
	private void btn_close()
	{
		BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_SELECT);
		
		// Reuses this popup for the next file; the current image stays until the new one arrives.
		if(notice_count < EventData.Instance.m_ArrNotiFile.Count)
		{
			StartCoroutine (WaitForRequest (new WWW(((Aunp.Data.FileInfo)EventData.Instance.m_ArrNotiFile[notice_count++]).getUrl())));
		}else{
			close ();
		}
	}
	
	/// <summary>
	/// Ends the whole sequence, so later files in the list are dropped by FileClear.
	/// </summary>
	private void close()
	{
		EventData.Instance.FileClear();
		SaveLoad.instance.Save_Data();
		
		androidMng.Instance.Delete_ProcCancel ();
		GameObject.Destroy (this.gameObject);
	}
	
	/// <summary>
	/// A checked state stores 1 and an unchecked one stores 0.
	/// </summary>
	private void OnActivate(bool check)
	{
		if(check)
		{
			SaveLoad.instance.Set_Notice (1);
		}else{
			SaveLoad.instance.Set_Notice (0);
		}
	}
}
