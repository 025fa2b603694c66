/*
 * Builds the hero list at start: fourteen rows from hero_prefabs, each 165 units below the last,
 * and hands each row's HeroInfo its hero kind by index.
 */
using UnityEngine;

public class Hero_List : MonoBehaviour {
	
	public GameObject hero_prefabs;

	// Use this for initialization
	void Start () {
		for (int i = 0; i < 14; ++i)
		{
			GameObject row = NGUITools.AddChild(this.gameObject, hero_prefabs);
			
			// Rows 6 and 7 trade places: i = 6 goes to y -1155 and i = 7 goes to -990.
			if (i == 6)
			{
				row.transform.localPosition = new Vector3(0f, (-165*(i+1)), 0f);
			}
			else if (i == 7) 
			{
				row.transform.localPosition = new Vector3(0f, (-165*(i-1)), 0f);
			}
			else
			{
				row.transform.localPosition = new Vector3(0f, -165*i, 0f);
			}
			
			row.name = "hero_"+string.Format("{0:###}", (i+1)); 
			
			GameObject pnl = row.transform.FindChild("panel").gameObject;
			pnl.GetComponent<HeroInfo>().SetInfo((Definition_DataType.CHR_KIND)i);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
