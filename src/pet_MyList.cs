/*
 * Builds and maintains the NGUI list of owned pets. Start adds one row for each nonzero entry in
 * SaveLoad.instance.pet_buy, names it from the slot number, and asks the grid to reposition. Each
 * frame, Update compares pet_count with SaveLoad's pet count. When they differ, it walks the slots
 * again and adds rows only for names it cannot find. The parent panel's vertical drag scale is set
 * to 0 when fewer than four rows exist at start, and to 1 once more than three exist.
 */
using UnityEngine;

public class pet_MyList : MonoBehaviour {

	public GameObject pet_prefabs;

	private int pet_count;
	
	// Use this for initialization
	void Start () {

		// Each of the 21 slot indices is cast to Definition_DataType.SHOP_PET, so slot order must
		// match that enum.
		for(int i = 0 ; i < 21 ; ++i)
		{
			if(SaveLoad.instance.pet_buy[i] != 0)
			{
				GameObject pet_obj;
				
				pet_obj = NGUITools.AddChild(gameObject, pet_prefabs);
				// pet_count doubles as the next row index, so rows sit at y 0, -165, -330 and so
				// on.
				pet_obj.transform.localPosition = new Vector3(0 , -165 * pet_count , 0);
				// "{0:###}" prints no leading zeros, so slot 0 becomes "pet_1" and slot 11 becomes
				// "pet_12". Update looks rows up by exactly this name.
				pet_obj.name = "pet_" + string.Format("{0:###}", i + 1);
				pet_obj.transform.FindChild("panel").GetComponent<pet_list_info>().SetInfo((Definition_DataType.SHOP_PET)i);

				pet_count++;
			}

		}

		gameObject.GetComponent<UIGrid>().repositionNow = true;
		if(pet_count < 4)
		{
			transform.parent.GetComponent<UIDraggablePanel>().scale.y = 0;
		}

	}
	
	// Update is called once per frame
	void Update () {

		if(pet_count != SaveLoad.instance.GetCountPet())
		{
			// While recounting, a new row's y equals the number of owned pets in lower slots; the
			// grid reposition then sets the final layout.
			pet_count = 0;

			for(int i = 0 ; i < 21 ; ++i)
			{
				if(SaveLoad.instance.pet_buy[i] != 0)
				{
					// GameObject.Find searches the whole scene by name, so only slots that have no
					// row yet get one.
					if (GameObject.Find("pet_" + string.Format("{0:###}", i + 1)) == null) {
						GameObject pet_obj;
						
						pet_obj = NGUITools.AddChild(gameObject, pet_prefabs);
						pet_obj.transform.localPosition = new Vector3 (0, -165 * pet_count, 0);
						pet_obj.name = "pet_" + string.Format ("{0:###}", i + 1);
						pet_obj.transform.FindChild ("panel").GetComponent<pet_list_info> ().SetInfo ((Definition_DataType.SHOP_PET)i);
					}

					pet_count++;
				}
			}
			
			gameObject.GetComponent<UIGrid>().repositionNow = true;

			if(pet_count > 3)
			{
				transform.parent.GetComponent<UIDraggablePanel>().scale.y = 1;
			}
		}


	}

				
	/// <summary>
	/// Appends one row for slot index at the position given by pet_count, then counts it, like one
	/// step of Start's loop.
	/// </summary>
	void petListUPdate (int index)
	{
		GameObject pet_obj;
		
		pet_obj = NGUITools.AddChild(gameObject, pet_prefabs);
		pet_obj.transform.localPosition = new Vector3(0 , -165 * pet_count , 0);
		pet_obj.name = "pet_" + string.Format("{0:###}", index + 1);
		pet_obj.transform.FindChild("panel").GetComponent<pet_list_info>().SetInfo((Definition_DataType.SHOP_PET)index);
		
		pet_count++;

		gameObject.GetComponent<UIGrid>().repositionNow = true;

		if(pet_count > 3)
		{
			transform.parent.GetComponent<UIDraggablePanel>().scale.y = 1;
		}
	}

}
