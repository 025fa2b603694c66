using UnityEngine;

/// <summary>
/// A falling item. BoardControl creates one per drop (Create_GameItem); Set_ItemCreate starts it
/// where its block broke, it falls while active, and the paddle (or the magnet's wide collider)
/// catches it and hands its kind to BoardControl. Falling past the bottom loses it.
/// </summary>
public class item_script : MonoBehaviour
{
	public Definition_DataType.ITEM_KIND itemtype;

	private bool isActive;
	private Transform myTransform;
	// Units per second, scaled by Time.deltaTime.
	private float fall_speed = 250.0f;
	// Below the screen's lower edge; an item this low can no longer be caught.
	private float bottom_posy = -800.0f;

	void Start ()
	{
	}

	void Update ()
	{
		// Items hold still outside play, as the blocks do.
		if (!isActive || BaseGame.isPause || BaseGame.game_state != Definition_DataType.GAME_STATE.GAME)
			return;

		Vector3 pos = myTransform.position;
		pos.y -= fall_speed * Time.deltaTime;
		myTransform.position = pos;

		if (pos.y < bottom_posy)
			Lost_Item ();
	}

	/// <summary>
	/// Starts the item falling from _position (the broken block's position) as kind _kind, with
	/// the sprite of that kind when the object has one.
	/// </summary>
	public void Set_ItemCreate (Definition_DataType.ITEM_KIND _kind, Vector3 _position)
	{
		myTransform = transform;
		itemtype = _kind;
		myTransform.position = _position;

		tk2dSprite sprite = GetComponent<tk2dSprite> ();
		if (sprite != null)
			sprite.SetSprite ("item_drop_" + (int)_kind);

		Set_Active (true);
	}

	/// <summary>
	/// An inactive item stops, loses its collider and is parked at BoardControl.endPosition, as
	/// pooled blocks are.
	/// </summary>
	public void Set_Active (bool _isActive)
	{
		isActive = _isActive;
		if (myTransform == null)
			myTransform = transform;

		if (!_isActive)
			myTransform.position = BoardControl.endPosition;

		if (collider != null)
			collider.enabled = _isActive;
	}

	public bool Get_Active ()
	{
		return isActive;
	}

	void OnTriggerEnter (Collider other)
	{
		if (!isActive)
			return;

		if (other.gameObject.name == "mover_bar" || other.gameObject.name == "mover_magnetcollider") {
			Catch_Item ();
		} else if (other.gameObject.name == "wall_bottom") {
			Lost_Item ();
		}
	}

	/// <summary>
	/// A letter is marked (Check_SetAlphabet starts show time at the eighth) and lit before the
	/// kind takes effect; every kind then goes to Set_GameItemState.
	/// </summary>
	private void Catch_Item ()
	{
		Definition_DataType.ITEM_KIND kind = itemtype;
		Set_Active (false);

		int letter = Get_AlphabetIndex (kind);
		if (letter >= 0) {
			BaseGame.boardcontrol.Check_SetAlphabet (letter);
			BaseGame.boardcontrol.Set_BonusAlphabet (letter);
		}
		BaseGame.boardcontrol.Set_GameItemState (kind);
		BaseGame.boardcontrol.RemoveGameitem (gameObject);
	}

	private void Lost_Item ()
	{
		Set_Active (false);
		BaseGame.boardcontrol.RemoveGameitem (gameObject);
	}

	/// <summary>
	/// The HUD slot of a show-time letter, 0 to 7 in the order block_script picks them (BONUS_1 to
	/// BONUS_8); -1 for any other kind.
	/// </summary>
	private int Get_AlphabetIndex (Definition_DataType.ITEM_KIND _kind)
	{
		switch (_kind) {
		case Definition_DataType.ITEM_KIND.BONUS_1:
			return 0;
		case Definition_DataType.ITEM_KIND.BONUS_2:
			return 1;
		case Definition_DataType.ITEM_KIND.BONUS_3:
			return 2;
		case Definition_DataType.ITEM_KIND.BONUS_4:
			return 3;
		case Definition_DataType.ITEM_KIND.BONUS_5:
			return 4;
		case Definition_DataType.ITEM_KIND.BONUS_6:
			return 5;
		case Definition_DataType.ITEM_KIND.BONUS_7:
			return 6;
		case Definition_DataType.ITEM_KIND.BONUS_8:
			return 7;
		}
		return -1;
	}
}
