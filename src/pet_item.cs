/*
 * Draws one pet slot. _index is 1-based, so every array and detail call uses _index-1. Start
 * builds the name and grade sprites once and the pet sprite. Update compares pet_buy with the last
 * value drawn each frame and rebuilds the pet sprite when it changes, so a purchase made elsewhere
 * shows without further calls. click opens the detail panel for this pet.
 */
using UnityEngine;

public class pet_item : MonoBehaviour {
	public int _index = 0;
	public UISprite _nameTxtSpr;
	public UISprite _PetSpr;
	public UISprite _PetGrade;
	
	/// <summary>
	/// Last pet_buy value drawn. Update compares against it every frame.
	/// </summary>
	private int prebuy = 0;
	// Use this for initialization
	void Start () {
		MakeName();
		
		MakeSkill();
		
		MakePet();
	}
	
	void Update () {
		
		if(prebuy != SaveLoad.instance.pet_buy[_index-1]) {
			MakePet();
		}
	}
	
	void MakeName ()
	{
		if(_nameTxtSpr != null) {
			_nameTxtSpr.spriteName = "txt_pet_"+ _index+"_"+SaveLoad.instance.Get_LangName();
			
			UIAtlas.Sprite temp = _nameTxtSpr.atlas.GetSprite(_nameTxtSpr.spriteName);
			
			if(temp == null)
			{
				_nameTxtSpr.spriteName = "txt_pet_"+_index+"_en";
			}
			_nameTxtSpr.MakePixelPerfect ();
			
			
			// Placed after MakePixelPerfect so the resize does not affect the fixed position.
			_nameTxtSpr.transform.localPosition = new Vector3(0, -70, 0);
		}
		
		if ( _PetGrade != null ) {
			_PetGrade.spriteName = "grade_sm_" + DataManager.instance.Get_Pet_grade(_index-1);
			_PetGrade.MakePixelPerfect();
		}
		
	}
	
	void MakePet ()
	{
		if(_PetSpr != null) {
				_PetSpr.spriteName = "pet_"+_index;
				_PetSpr.MakePixelPerfect();
				if(SaveLoad.instance.pet_buy[_index-1] == 0)
				{
					// An unbought pet is greyed to half alpha, and its tween and collider are
					// turned off so it cannot be clicked.
					_PetSpr.color = new Color(0.3f,0.3f,0.3f,0.5f);
					_PetSpr.GetComponent<TweenPosition>().enabled = false;
					_PetSpr.GetComponent<BoxCollider>().enabled = false;					
				}else{
					_PetSpr.color = new Color(1,1,1,1);
					_PetSpr.GetComponent<TweenPosition>().enabled = true;
					_PetSpr.GetComponent<BoxCollider>().enabled = true;
				}
				
				prebuy = SaveLoad.instance.pet_buy[_index-1];
		}
	}
	
	void MakeSkill ()
	{
	}
		
	void click ()
	{
		
		 GameObject.Find("40_pet_levelup").GetComponent<Pet_Detail_Info>().Show(_index-1);
	}
}
