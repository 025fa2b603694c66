/// <summary>
/// The five booster slots shown in the game's item box, each an index into
/// SaveLoad.shopitem_buy (0 to 4).
/// </summary>
public enum SHOP_ITEM_TYPE
{
	ITEM_1L,
	ITEM_2L,
	ITEM_3L,
	ITEM_4L,
	ITEM_5L,
}
