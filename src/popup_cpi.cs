/*
 * Shows a free ruby or coin reward. setType must run before setCount, since setCount picks the
 * Korean message by type and stores the amount. btn_yes adds the amount to ruby or gold, saves,
 * refreshes the top bar and destroys the popup. Any other type string shows no message and grants
 * nothing.
 */
using UnityEngine;

public class popup_cpi : MonoBehaviour {
	
	private int cpi_count = 0;
	private string type = string.Empty;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void setType(string str){
		
		this.type = str;
	}
	
	private void setCount(int count){
		
		this.cpi_count = count;
		
		tk2dTextMesh text = this.gameObject.transform.FindChild ("popup_cpi_text").GetComponent<tk2dTextMesh>();
		
		if(type == "ruby"){
			text.text = count +" 무료 루비 보상 지급이 완료되었습니다. 이용해 주셔서 감사합니다.";
		}else if(type == "coin"){
			text.text = count +" 무료 코인 보상 지급이 완료되었습니다. 이용해 주셔서 감사합니다.";
		}
		text.Commit();
		
		// Lowers z by the amount, so an amount of 100 moves the popup from z to z-100.
		this.transform.localPosition = new Vector3(this.transform.localPosition.x,this.transform.localPosition.y,this.transform.localPosition.z-count);
	}
	
	private void btn_yes(){
		
		if(type == "ruby")		SaveLoad.instance.Save_Ruby(SaveLoad.instance.Load_Ruby () + cpi_count);		
		else if(type == "coin")	SaveLoad.instance.Save_Gold(SaveLoad.instance.Load_Gold () + cpi_count);			
		
		SaveLoad.instance.Save_Data();
		
		GameObject.FindGameObjectWithTag ("ITEM_TABLE").SendMessage ("Init_SetTop");
		
		BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_ITEMBUY);
		
		GameObject.Destroy (this.gameObject);
	}
}
