using UnityEngine;

namespace Definition_DataType
{
	/// <summary>
	/// One falling-item object with its item_script, of the given kind and not falling until
	/// Set_ItemCreate starts it.
	/// </summary>
	public class ItemTile
	{
		public GameObject Itemobj;
		public item_script itemScript;

		public ItemTile(GameObject _item, ITEM_KIND _kind)
		{
			Itemobj = _item;
			itemScript = _item.GetComponent<item_script>();
			itemScript.itemtype = _kind;
			itemScript.Set_Active(false);
		}
	}
}
