/*
 * Shop item tile. Start localizes the price and text sprites by putting the language name into
 * format strings, falling back to "en" when the atlas lacks the sprite. SetPromotion shows or
 * hides a bonus window and computes the added amount from item_Value.
 */
using UnityEngine;

public class shop_item : MonoBehaviour
{
	public GameObject promotion_Window;
	public UILabel promotion_Label;
	public UILabel promotion_Add;
	public UISprite buy_price;
	public UISprite buy_text;

    // 2017-03-16 라벨 추가
    public UILabel _label_promotionText;
    public UILabel _label_promotionAddRuby;

	/// <summary>
	/// Format strings with a {0} slot for the language name.
	/// </summary>
	public string buy_price_string;
	public string buy_text_string;
	public int item_Value;
	public SHOPTAB_TYPE item_Type;
	
	// Use this for initialization
	void Start ()
	{
		UIAtlas.Sprite _spriteItem = null;
		if(buy_price != null)
		{
			buy_price.spriteName = string.Format(buy_price_string,SaveLoad.instance.Get_LangName());
			_spriteItem = buy_price.atlas.GetSprite(buy_price.spriteName);
			if ( null == _spriteItem )
			{
				buy_price.spriteName = string.Format(buy_price_string,"en");
			}
			buy_price.MakePixelPerfect();
		}
				
		if(buy_text != null)
		{
			buy_text.spriteName = string.Format(buy_text_string,SaveLoad.instance.Get_LangName());
			_spriteItem = buy_text.atlas.GetSprite( buy_text.spriteName );
			if ( null == _spriteItem )
			{
				buy_text.spriteName = string.Format(buy_text_string,"en");
			}
			buy_text.MakePixelPerfect();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}


	public void SetPromotion(string promotion_numberstring)
	{
		// int.Parse throws on text that is not a whole number.
		SetPromotion(int.Parse(promotion_numberstring));	
	}

	public void SetPromotion(int promotion_num)
	{
		if(promotion_num > 0)
		{
			promotion_Window.SetActive(true);
			// Integer division drops the remainder: 1000 at 15 gives 150, and 55 at 10 gives 5.
			int addNum = (item_Value * promotion_num / 100);
			promotion_Label.text = promotion_num.ToString() + " % BONUS";
			promotion_Add.text = "+" + addNum.ToString();
		}
		else
		{
			// Zero or a negative percentage hides the bonus window.
			promotion_Window.SetActive(false);
		}
	}


}
