/*
 * Positions the item box by screen size and shows the sprite of each of the five shop items the
 * player owns at least one of.
 */
using UnityEngine;

public class game_useitembox : MonoBehaviour
{
	public tk2dSprite item_1;
	public tk2dSprite item_2;
	public tk2dSprite item_3;
	public tk2dSprite item_4;
	public tk2dSprite item_5;

	private int pre_item1Num;
	private int pre_item2Num;
	private int pre_item3Num;
	private int pre_item4Num;
	
	private int pre_item5Num;
	
	// Use this for initialization
	void Start ()
	{
		pre_item1Num = SaveLoad.instance.shopitem_buy [(int)SHOP_ITEM_TYPE.ITEM_1L];
		pre_item2Num = SaveLoad.instance.shopitem_buy [(int)SHOP_ITEM_TYPE.ITEM_2L];
		pre_item3Num = SaveLoad.instance.shopitem_buy [(int)SHOP_ITEM_TYPE.ITEM_3L];
		pre_item4Num = SaveLoad.instance.shopitem_buy [(int)SHOP_ITEM_TYPE.ITEM_4L];
		pre_item5Num = SaveLoad.instance.shopitem_buy [(int)SHOP_ITEM_TYPE.ITEM_5L];

		// Screens above 16 place the box lowest at y -520, exactly 16 at -490, and smaller ones at
		// -450.
		if (BaseGame.screenSize > 16) {
			transform.localPosition = new Vector3 (200, -520, 0);
		} else if (BaseGame.screenSize == 16) {
			transform.localPosition = new Vector3 (200, -490, 0);
		} else {
			transform.localPosition = new Vector3 (200, -450, 0);
		}
		// A zero count leaves that sprite's renderer as it was.
		if (pre_item1Num > 0) {
			item_1.renderer.enabled = true;
		}
		if (pre_item2Num > 0) {
			item_2.renderer.enabled = true;
		}
		if (pre_item3Num > 0) {
			item_3.renderer.enabled = true;
		}
		if (pre_item4Num > 0) {
			item_4.renderer.enabled = true;
		}
		if (pre_item5Num > 0) {
			item_5.renderer.enabled = true;
		}
	}
	
	void Update ()
	{
	
	}
}
