/*
 * Draws one upgrade or booster icon and its level label from SaveLoad values for the type and item
 * it is given. Update works in two stages. When type, item or the selected hero changes, it picks
 * the sprites and resets prelevel. Whenever prelevel differs from level, it rereads the level from
 * SaveLoad, writes the labels and stores prelevel. With BuyIconBoxFlag set, upgrade icons show the
 * next level, capped at that upgrade's maximum, and the SetIcon overloads only set fields, leaving
 * the drawing to the next Update.
 */
using UnityEngine;

public class MenuItem_Icon : MonoBehaviour {
	public bool BuyIconBoxFlag;

	public GameObject objItem1, objItem2, objItem3;
	public UISprite objItem1_item, objItem2_item, objItem2_itemback;
	private Definition_DataType.MENUITEM_ICON_TYPE pretype;
	public Definition_DataType.MENUITEM_ICON_TYPE type = Definition_DataType.MENUITEM_ICON_TYPE._BUYITEMBOX;

	public Definition_DataType.SHOP_ITEM preitem = Definition_DataType.SHOP_ITEM.ITEM_NULL;
	public Definition_DataType.SHOP_ITEM item;
	/// <summary>
	/// The level the labels were last written for; Update rewrites the labels whenever level
	/// differs from it.
	/// </summary>
	private int prelevel = -1;

	private int pre_chr;

	private int level;

	public UILabel itemlevel;
	public UILabel itemlevel_back;
	
	void Awake()
	{
	}	

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The icon is rebuilt when its type, its item or the selected hero changes; resetting
		// prelevel to -1 below (0 for a booster, whose level is set to -1) forces the level label
		// to refresh too, as no level is below 0.
		if (pretype != type || preitem != item || pre_chr != SaveLoad.instance.selectchr)
		{
			pretype = type;
			preitem = item;
			pre_chr = SaveLoad.instance.selectchr;


			switch(type)
			{
			case Definition_DataType.MENUITEM_ICON_TYPE._BEARHUNTER:
				if (objItem1 != null) objItem1.SetActive(true);
				objItem2.SetActive(false);
				objItem1_item.spriteName = "hunter_2";
				objItem1_item.MakePixelPerfect();
				
				level = SaveLoad.instance.chr_skill3_level;
				// With BuyIconBoxFlag set, the icon previews the next level, capped at 10: saved
				// level 4 shows 5, and saved level 10 stays 10.
				if (BuyIconBoxFlag && level < 10) level += 1;
		
				prelevel = -1;
				break;
			case Definition_DataType.MENUITEM_ICON_TYPE._BOOSTER:
				objItem1.SetActive(true);
				objItem2.SetActive(false);	
				// Booster sprites take their suffix from GetGameObjecNameToItemIndex, so an item
				// missing from its table gives item_lock.
				objItem1_item.spriteName = "item_" + GetGameObjecNameToItemIndex();
				objItem1_item.MakePixelPerfect();
				
				level = -1;
				prelevel = 0;
				break;
			case Definition_DataType.MENUITEM_ICON_TYPE._SKILL:
				objItem1.SetActive(true);
				objItem2.SetActive(false);
				objItem1_item.spriteName = "hero_skill_" + (SaveLoad.instance.selectchr+1) + "_2";
				objItem1_item.MakePixelPerfect();
				
				level = SaveLoad.instance.chr_skill4_level[SaveLoad.instance.selectchr];
				if (BuyIconBoxFlag && level < 20) level += 1;
		
				prelevel = -1;
				break;
			case Definition_DataType.MENUITEM_ICON_TYPE._STAMINA:
                    objItem1.SetActive(false);                
				objItem2.SetActive(true);
				objItem2_itemback.spriteName = "item_box";

				level = SaveLoad.instance.chr_skill2_level;
				if (BuyIconBoxFlag && level < SaveLoad.instance.maxSteminaLevel) level += 1;
				
				objItem2_item.spriteName = "item_stamina_"+level;
				objItem2_item.MakePixelPerfect();
				
				prelevel = -1;
				break;
			case Definition_DataType.MENUITEM_ICON_TYPE._BLOCK:
				objItem1.SetActive(false);
				objItem2.SetActive(true);
				objItem2_itemback.spriteName = "item_block_back";

				level = SaveLoad.instance.chr_skill5_level;
				if (BuyIconBoxFlag && level < SaveLoad.instance.maxBlockLevel) level += 1;
				
				// The block sprite uses level plus one and wraps past 10: level 3 gives
				// item_block_1_4, and level 10 gives item_block_1_1.
				if (level+1 > 10)
					objItem2_item.spriteName = "item_block_1_"+"1";	
				else
					objItem2_item.spriteName = "item_block_1_"+(level+1);
				objItem2_item.MakePixelPerfect();
				
				prelevel = -1;
				break;
			case Definition_DataType.MENUITEM_ICON_TYPE._LIFE:
				objItem1.SetActive(false);
				objItem2.SetActive(true);
				objItem2_itemback.spriteName = "item_box";

				level = SaveLoad.instance.chr_skill1_level;                
				if (BuyIconBoxFlag && level < SaveLoad.instance.maxStranthLevel) level += 1;
				
				objItem2_item.spriteName = "item_life_"+level;
				objItem2_item.MakePixelPerfect();

				prelevel = -1;
				break;
			}
		}
		
		// Saved levels are reread only here, so a change in SaveLoad appears once a trigger above
		// fires or SetIcon(int) moves level away from prelevel.
		if (prelevel != level)
		{
			itemlevel.gameObject.SetActive(true);
			itemlevel_back.gameObject.SetActive(true);
			switch(type)
			{
			case Definition_DataType.MENUITEM_ICON_TYPE._BEARHUNTER:
				level = SaveLoad.instance.chr_skill3_level;
				if (BuyIconBoxFlag && level < 10) level += 1;

				itemlevel.text = "LV."+level;
				itemlevel_back.text = itemlevel.text;
			    break;
			case Definition_DataType.MENUITEM_ICON_TYPE._BOOSTER:
				// For a booster the label shows the owned count from shopitem_buy; a count of 0 or
				// less leaves it blank, and the back label is always hidden.
				level = SaveLoad.instance.shopitem_buy[(int)item];
				if (level > 0) itemlevel.text = "" + level;
				else itemlevel.text = "";
				itemlevel_back.text = itemlevel.text;
				itemlevel_back.gameObject.SetActive(false);

				// Inside a buy box, the booster count is hidden entirely.
				if (BuyIconBoxFlag) itemlevel.gameObject.SetActive(false);
				break;
            case Definition_DataType.MENUITEM_ICON_TYPE._SKILL:
				level = SaveLoad.instance.chr_skill4_level[SaveLoad.instance.selectchr];
				if (BuyIconBoxFlag && level < 20) level += 1;

				itemlevel.text = "LV."+level;
				itemlevel_back.text = itemlevel.text;
				break;
			case Definition_DataType.MENUITEM_ICON_TYPE._STAMINA:
				level = SaveLoad.instance.chr_skill2_level;
				if (BuyIconBoxFlag && level < SaveLoad.instance.maxSteminaLevel) level += 1;
				
				itemlevel.text = "LV."+level;
				itemlevel_back.text = itemlevel.text;
				objItem2_item.spriteName = "item_stamina_"+level;
				objItem2_item.MakePixelPerfect();
				
				break;
			case Definition_DataType.MENUITEM_ICON_TYPE._BLOCK:
				level = SaveLoad.instance.chr_skill5_level;
				if (BuyIconBoxFlag && level < SaveLoad.instance.maxBlockLevel) level += 1;
				
				itemlevel.text = "LV."+level;
				itemlevel_back.text = itemlevel.text;

				if (level+1 > 10)
					objItem2_item.spriteName = "item_block_1_"+"1";	
				else
					objItem2_item.spriteName = "item_block_1_"+(level+1);
				objItem2_item.MakePixelPerfect();
				
				break;
			case Definition_DataType.MENUITEM_ICON_TYPE._LIFE:
				level = SaveLoad.instance.chr_skill1_level;
				if (BuyIconBoxFlag && level < SaveLoad.instance.maxStranthLevel) level += 1;
				
				itemlevel.text = "LV."+level;
				itemlevel_back.text = itemlevel.text;
				objItem2_item.spriteName = "item_life_"+level;
				objItem2_item.MakePixelPerfect();
				break;
			}

			// Storing prelevel stops this block from running again until level changes or one of
			// the triggers above fires.
			prelevel = level;
		}
	}
	
	/// <summary>
	/// Setting type makes the next Update rebuild the icon, and the level set here is then
	/// overwritten from SaveLoad.
	/// </summary>
	public void SetIcon(Definition_DataType.MENUITEM_ICON_TYPE _type, string spritename, int _level)
	{
		type = _type;

		level = _level;
	}
	
	/// <summary>
	/// Sets the first sprite directly; a later rebuild of any type that draws objItem1_item
	/// replaces it.
	/// </summary>
	public void SetIcon(string spritename)
	{
		objItem1_item.spriteName = spritename;
	}
	
	public void SetIcon(Definition_DataType.MENUITEM_ICON_TYPE _type)
	{
		type = _type;
	}
	
	/// <summary>
	/// A level different from prelevel makes the next Update rewrite the label, which first rereads
	/// the level from SaveLoad.
	/// </summary>
	public void SetIcon(int _level)
	{
		level = _level;
	}
	
	public void SetIcon(Definition_DataType.SHOP_ITEM _item)
	{
		item = _item;
	}
	
	/// <summary>
	/// Maps each shop item to its sprite suffix through a fixed table, and any other item maps to
	/// lock.
	/// </summary>
	string GetGameObjecNameToItemIndex()
	{
		string strName = "1";
		
		switch(item)
		{
		case Definition_DataType.SHOP_ITEM.ITEM_HEART:
			strName = "1";
			break;
		case Definition_DataType.SHOP_ITEM.ITEM_FIRE:
			strName = "4";
			break;
		case Definition_DataType.SHOP_ITEM.ITEM_STAR:
			strName = "3";
			break;
		case Definition_DataType.SHOP_ITEM.ITEM_INCHWORM:
			strName = "2";
			break;
		case Definition_DataType.SHOP_ITEM.ITEM_MYSTERY:
			strName = "5";
			break;
		case Definition_DataType.SHOP_ITEM.ITEM_SHOWTIME:
			strName = "6";
			break;
		case Definition_DataType.SHOP_ITEM.ITEM_REVIVAL:
			strName = "7";
			break;
		case Definition_DataType.SHOP_ITEM.ITEM_ANGRYHUNTER:
			strName = "8";
			break;
        default:
            strName = "lock";
            break;
		}
		
		return strName;
	}
	
	public Definition_DataType.MENUITEM_ICON_TYPE GetType_MenuIcon()	{ return type; }
	public int Getlevel_MenuIcon()						{ return level; }
	public Definition_DataType.SHOP_ITEM GetItem_MenuIcon() 			{ return item; }
}
