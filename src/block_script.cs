/*
 * Drives one pooled board block. The one-argument Set_TileCreate parks it off-board and inactive,
 * the four-argument one places and activates it, and Set_Active(false) returns it to the parking
 * spot. Physics callbacks filter what touched the block and route hits to Break_Block, which
 * animates an unbreakable block, downgrades a two-hit block or breaks the block outright. A break
 * picks a drop from a preset kind or a chain of percentage rolls, overrides it by global game
 * flags, then deactivates the block, reports the score and shows an effect. After each contact the
 * board may start its automatic gune once few tiles remain.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

public class block_script : MonoBehaviour
{
	private bool isActive;
	private Transform myTransform;
	/// <summary>
	/// Current block kind, changed in place when a two-hit block is downgraded or converted, so
	/// later sound and score code sees the new kind.
	/// </summary>
	private Definition_DataType.BLOCK_KIND Type;
	private tk2dSpriteAnimator animSprite;
	private Vector2 myPosition;
	private int myWaveIndex;
	/// <summary>
	/// Item preset for this block; NULL makes Break_Block roll a random drop instead.
	/// </summary>
	private Definition_DataType.ITEM_KIND myItemkind;
	/// <summary>
	/// Chance out of 100 for a coin drop to become a diamond coin: a roll of 0..99 below 15
	/// succeeds, so 15 of the 100 values do.
	/// </summary>
	private int DIA_PERSENT = 15; 
	// Use this for initialization.
	void Start ()
	{
	}

	/// <summary>
	/// Builds the clip name from the kind and state enum values. For example, kind value 3 with
	/// state value 1 gives "block_03_01". Kind values 0 and 1 both map to "01", and a kind above 11
	/// or a state above 2 throws IndexOutOfRangeException.
	/// </summary>
	private string Get_AniName (Definition_DataType.BLOCK_KIND Type, Definition_DataType.TILE_STATE State)
	{
		string[] aniKind = new string[12] {
			"01",
			"01",
			"02",
			"03",
			"04",
			"05",
			"06",
			"07",
			"08",
			"09",
			"10",
			"11"
		};
		string[] aniState = new string[3] {
			"00",
			"01",
			"02"
		};
		return "block_" + aniKind [(int)Type] + "_" + aniState [(int)State];
	}

	/// <summary>
	/// Stores the new kind as well as playing its animation, so the break sound and score use the
	/// updated kind.
	/// </summary>
	private void Change_State (Definition_DataType.BLOCK_KIND _type, Definition_DataType.TILE_STATE _state)
	{
		Type = _type;
		animSprite.Play (Get_AniName (Type, _state));
	}

	/// <summary>
	/// Places a prepared block. animSprite is only fetched in the one-argument overload, which must
	/// have run on this object first, or Change_State has no animator to play. Z is always set to
	/// -15 whatever the given position.
	/// </summary>
	public void Set_TileCreate (Definition_DataType.BLOCK_KIND Type, Definition_DataType.ITEM_KIND item, int _playwave, Vector3 _position)
	{
		myTransform = base.transform;		
		Set_Active (true);
		Change_State (Type, Definition_DataType.TILE_STATE.IDLE);
		myPosition = (Vector2)_position;
		base.transform.localPosition = new Vector3 (myPosition.x, myPosition.y, -15);
		base.transform.localScale = BoardControl.generalScale;
		Wave = _playwave;
		myItemkind = item;
	}

	/// <summary>
	/// Prepares a pooled block: caches the animator and transform, parks it inactive and clears its
	/// item preset, so a later break rolls a random drop unless the placing overload sets one.
	/// </summary>
	public void Set_TileCreate (Definition_DataType.BLOCK_KIND Type)
	{
		if (animSprite == null) {
			animSprite = GetComponent<tk2dSpriteAnimator> ();
		}
		myTransform = base.transform;
		myTransform.localScale = BoardControl.generalScale;
		Set_Active (false);
		myItemkind = Definition_DataType.ITEM_KIND.NULL;
		Change_State (Type, Definition_DataType.TILE_STATE.IDLE);
	}

	/// <summary>
	/// Deactivating also resets the wave to 0 and moves the block to the board's end position, so
	/// myTransform must already be cached. The collider follows the active flag, so a parked block
	/// gets no further hits.
	/// </summary>
	public void Set_Active (bool _isActive)
	{
		isActive = _isActive;
        
		if (!_isActive) {
			Wave = 0;
			myTransform.localPosition = BoardControl.endPosition;
		}

		transform.collider.enabled = _isActive;
		collider.isTrigger = false;
	}

	public bool Get_Active ()
	{
		return isActive;
	}

	internal Definition_DataType.BLOCK_KIND MyType {
		get {
			return Type;
		}
		set {
			Type = value;
		}
	}

	internal int Wave {
		get {
			return myWaveIndex;
		}
		set {
			myWaveIndex = value;
		}
	}

	/// <summary>
	/// Shifts the block in world space along y by _posy, keeping x and z.
	/// </summary>
	public void Move_Block (float _posy)
	{
		myTransform.position = new Vector3 (myTransform.position.x, myTransform.position.y + _posy, myTransform.position.z);
	}

	/// <summary>
	/// Picks a random start index 0..7. When bEmpty is set, it walks forward with wrap-around and
	/// returns the first slot whose board flag is not 1. For example, starting at 6 with slots 6
	/// and 7 flagged returns 0. If all eight slots are flagged, the eight steps wrap back to the
	/// start index.
	/// </summary>
	private int Get_RandomEmptyAlphabet (bool bEmpty)
	{
		int i = UnityEngine.Random.Range (0, 8);
		if (bEmpty) {
			for (int j = 0; j < 8; j++) {
				if (BaseGame.boardcontrol.bonus_itemIndex [i] != 1)
					return i;

				i++;
				if (i >= 8)
					i = 0;
			}
		}
		return i;
	}

	/// <summary>
	/// Maps the chosen slot 0..7 to BONUS_1..BONUS_8. Flagged slots are skipped only when the
	/// show-time count is zero or below.
	/// </summary>
	private Definition_DataType.ITEM_KIND GetShowTimeAlphabet ()
	{
		Definition_DataType.ITEM_KIND item = Definition_DataType.ITEM_KIND.NULL;

		int nIndex;
		if (BaseGame.iShowTimeCount <= 0) {
			nIndex = Get_RandomEmptyAlphabet (true);
		} else {
			nIndex = Get_RandomEmptyAlphabet (false);
		}

		switch (nIndex) {
		case 0:
			item = Definition_DataType.ITEM_KIND.BONUS_1;
			break;
		case 1:
			item = Definition_DataType.ITEM_KIND.BONUS_2;
			break;
		case 2:
			item = Definition_DataType.ITEM_KIND.BONUS_3;
			break;
		case 3:
			item = Definition_DataType.ITEM_KIND.BONUS_4;
			break;
		case 4:
			item = Definition_DataType.ITEM_KIND.BONUS_5;
			break;
		case 5:
			item = Definition_DataType.ITEM_KIND.BONUS_6;
			break;
		case 6:
			item = Definition_DataType.ITEM_KIND.BONUS_7;
			break;
		case 7:
			item = Definition_DataType.ITEM_KIND.BONUS_8;
			break;
		}
		return item;
	}

	public void Break_Block (bool _issound, Vector3 _position, EFFECT_BLOCK _effecttype)
	{
		// While breaking is globally disabled, nothing happens, not even the sound.
		if (!BaseGame.bBlockBreak)
			return;

		// A bonus-effect hit turns a two-hit block into a RED one, so it breaks at once through
		// the last branch.
		if (Type == Definition_DataType.BLOCK_KIND.TWOBLOCK && _effecttype == EFFECT_BLOCK.BONUS) {
			Type = Definition_DataType.BLOCK_KIND.RED;
		}
		if (Type == Definition_DataType.BLOCK_KIND.NOBREAK) {
			Change_State (Type, Definition_DataType.TILE_STATE.ANI);
		} else if (Type == Definition_DataType.BLOCK_KIND.TWOBLOCK && BaseGame.boardcontrol.item_state != Definition_DataType.ITEM_KIND.FIRE) {
			// A two-hit block hit without the FIRE item: during a bonus event it only drops an
			// item and stays in place; otherwise it becomes a one-hit block.
			if (BaseGame.boardcontrol.bisBonusEvent) {
				if (!BaseGame.boardcontrol.bisBonusStage) {
					myItemkind = Definition_DataType.ITEM_KIND.NULL;
				} else {
					if (myItemkind == Definition_DataType.ITEM_KIND.SMALL) {
						myItemkind = Definition_DataType.ITEM_KIND.COIN;
					} else {
						myItemkind = Definition_DataType.ITEM_KIND.NULL;
					}
				}
					
				if (BaseGame.useAngryHunter && BaseGame.useAngryHunter_time > 0) {
					myItemkind = Definition_DataType.ITEM_KIND.COIN;
					int random = UnityEngine.Random.Range (0, 100);
					if (random < DIA_PERSENT) {
						myItemkind = Definition_DataType.ITEM_KIND.COIN_DIA;
					}
				}
					
				BaseGame.boardcontrol.Create_GameItem (myItemkind, new Vector3 (base.transform.position.x, base.transform.position.y, base.transform.position.z));

			} else {
				// Change_State also sets Type to ONEBLOCK, so the break sound below uses the
				// one-hit kind.
				Change_State (Definition_DataType.BLOCK_KIND.ONEBLOCK, Definition_DataType.TILE_STATE.IDLE);
			}

		} else {
			// Normal break path: adds the block to the saved break total before choosing a drop.
			SaveLoad.instance.Add_BreakBlockNum (1);
			if (myItemkind != Definition_DataType.ITEM_KIND.NULL) {
				if (BaseGame.boardcontrol.bisBonusEvent) {
					if (!BaseGame.boardcontrol.bisBonusStage) {
						myItemkind = Definition_DataType.ITEM_KIND.NULL;
					} else {
						if (myItemkind == Definition_DataType.ITEM_KIND.SMALL) {
							myItemkind = Definition_DataType.ITEM_KIND.COIN;
						} else {
							myItemkind = Definition_DataType.ITEM_KIND.NULL;
						}
					}
				}
				
				// The shield check runs first, so with a shield a BONUS_5 preset becomes SHILD and
				// is not swapped for a random bonus item.
				if (myItemkind == Definition_DataType.ITEM_KIND.BONUS_5 && BaseGame.useShild) {
					myItemkind = Definition_DataType.ITEM_KIND.SHILD;
				}
                
				if (myItemkind == Definition_DataType.ITEM_KIND.BONUS_5) {
					myItemkind = GetShowTimeAlphabet ();
				}

				if (BaseGame.useAngryHunter && BaseGame.useAngryHunter_time > 0) {
					myItemkind = Definition_DataType.ITEM_KIND.COIN;
					int random = UnityEngine.Random.Range (0, 100);
					if (random < DIA_PERSENT) {
						myItemkind = Definition_DataType.ITEM_KIND.COIN_DIA;
					}
				}
				
				BaseGame.boardcontrol.Create_GameItem (myItemkind, new Vector3 (base.transform.position.x, base.transform.position.y, base.transform.position.z));
			} else {
				// Each stage rolls a fresh 0..99 against its Get_ItemDrop percentage, and the
				// first success wins, in this order: coin, diamond coin, small heart, big heart,
				// bonus item. With a show-time count of zero or below, the last stage uses a fixed
				// 50 instead of Get_ItemDrop(5).
				int randValue = UnityEngine.Random.Range (0, 100);
				Definition_DataType.ITEM_KIND _item_state = Definition_DataType.ITEM_KIND.NULL;
				if (randValue < DataManager.instance.Get_ItemDrop (1)) {
					_item_state = Definition_DataType.ITEM_KIND.COIN;
				} else {
					randValue = UnityEngine.Random.Range (0, 100);
					if (randValue < DataManager.instance.Get_ItemDrop (2)) {
						_item_state = Definition_DataType.ITEM_KIND.COIN_DIA;
					} else {
						randValue = UnityEngine.Random.Range (0, 100);
						if (randValue < DataManager.instance.Get_ItemDrop (3)) {
							_item_state = Definition_DataType.ITEM_KIND.HEART_SMALL;
						} else {
							randValue = UnityEngine.Random.Range (0, 100);
							if (randValue < DataManager.instance.Get_ItemDrop (4)) {
								_item_state = Definition_DataType.ITEM_KIND.HEART_BIG;
							} else {
								randValue = UnityEngine.Random.Range (0, 100);
								if (BaseGame.iShowTimeCount <= 0) {
									if (randValue < 50) {
										_item_state = GetShowTimeAlphabet ();

									}
								} else {
									if (randValue < DataManager.instance.Get_ItemDrop (5)) {
										_item_state = GetShowTimeAlphabet ();
									} else {
										_item_state = Definition_DataType.ITEM_KIND.NULL;
									}
								}
							}
						}
					}
				}

				// Later overrides win. A bonus event replaces the roll: nothing outside the bonus
				// stage, and a coin or 15% diamond coin inside it. An active angry hunter then
				// forces a coin or diamond coin, and alchemy finally upgrades a coin to a diamond
				// coin.
				if (BaseGame.boardcontrol.bisBonusEvent) {
					_item_state = Definition_DataType.ITEM_KIND.NULL;
					if (BaseGame.boardcontrol.bisBonusStage) {
						_item_state = Definition_DataType.ITEM_KIND.COIN;
						int random = UnityEngine.Random.Range (0, 100);
						if (random < DIA_PERSENT) {
							_item_state = Definition_DataType.ITEM_KIND.COIN_DIA;
						}
					}
				}

				if (BaseGame.useAngryHunter && BaseGame.useAngryHunter_time > 0) {
					_item_state = Definition_DataType.ITEM_KIND.COIN;
					int random = UnityEngine.Random.Range (0, 100);
					if (random < DIA_PERSENT) {
						_item_state = Definition_DataType.ITEM_KIND.COIN_DIA;
					}
				}

				if (_item_state == Definition_DataType.ITEM_KIND.COIN) {
					if (BaseGame.boardcontrol.bisAlchemy) {
						_item_state = Definition_DataType.ITEM_KIND.COIN_DIA;
					}
				}

				if (_item_state != Definition_DataType.ITEM_KIND.NULL) {
					BaseGame.boardcontrol.Create_GameItem (_item_state, new Vector3 (base.transform.position.x, base.transform.position.y, base.transform.position.z));
				}
			}
			// Deactivation and board bookkeeping run before scoring, and scoring uses the possibly
			// converted Type.
			Init_Breaktile ();
			BaseGame.gamecontrol.Check_BlockScore (Type, _position);
			BaseGame.effectsprite.Set_Effect (true, _position, _effecttype);
		}
		// The sound index is offset by the kind's enum value minus one. It plays on every path
		// past the first check, including an unbreakable block's.
		if (_issound)
			BaseGame.sound.Play_MultySound (CM_SOUND.CM_BLOCK_BREAK_COLOR01 + ((int)Type - 1));

		foreach (GameObject ball in BaseGame.boardcontrol.ballList) {
			if (ball.GetComponent<ball_script> ().curSpeed == 0.0f) {
			}
		}
	}

	/// <summary>
	/// Removes a block with the normal effect at its own position but, unlike Init_Breaktile,
	/// without notifying the board.
	/// </summary>
	public void Init_NoBreakTile ()
	{
		BaseGame.effectsprite.Set_Effect (true, base.transform.position, EFFECT_BLOCK.NORMAL);
		Set_Active (false);
	}

	/// <summary>
	/// Parks the block and tells the board a tile is gone; used both for breaks and for reaching
	/// the bottom wall.
	/// </summary>
	private void Init_Breaktile ()
	{
		Set_Active (false);
		BaseGame.boardcontrol.Break_BoardTile (false);
	}

	private void OnCollisionEnter (Collision other)
	{
		// No collision is handled while the gune is in any state other than NULL.
		if (GameObject.Find ("01_gune_animation").GetComponent<gune_script> ().Get_State () != Definition_DataType.GUNE_STATE.NULL) {
			return;
		}
		if (other.gameObject.tag == "ball_obj") {
			Break_Block (true, base.transform.position, EFFECT_BLOCK.NORMAL);

		} else if (other.gameObject.name == "wall_bottom") {
			// Reaching the bottom wall removes the block without score, drop or effect.
			Init_Breaktile ();
		}

		// Starts the automatic gune once remaining tiles fall to the threshold; for example, a
		// threshold of 5 triggers at 5 tiles. A threshold of 0 never triggers it.
		if (BaseGame.boardcontrol.getTileCount () <= BaseGame.boardcontrol.autoGuneCount && BaseGame.boardcontrol.autoGuneCount > 0) {
			BaseGame.boardcontrol.Auto_gune ();
		}

	}

	private void OnTriggerEnter (Collider other)
	{
		// Gune hits are handled before the gune-state guard, so they break blocks while the gune
		// is running and skip the bonus-event and game-end guards below.
		if (other.gameObject.name == "02_gune_collider") {
			Break_Block (true, base.transform.position, EFFECT_BLOCK.GUNE);
		}
        
		if (GameObject.Find ("01_gune_animation").GetComponent<gune_script> ().Get_State () != Definition_DataType.GUNE_STATE.NULL) {
			return;
		}

		if (BaseGame.boardcontrol.bisBonusEvent) {
			return;
		}
        
		if (!BaseGame.bBlockBreak) {
			return;
		}

		if (BaseGame.game_state == Definition_DataType.GAME_STATE.GAMEEND) {
			return;
		}

		if (other.gameObject.tag == "ball_obj") {
			Utils.Log.t ("Break_Block ball_obj!!");
			Break_Block (true, base.transform.position, EFFECT_BLOCK.NORMAL);
		} else if (other.gameObject.name == "bullet") {
			Utils.Log.t ("Break_Block bullet_obj!!");
			// Bullet hits break the block without sound.
			Break_Block (false, base.transform.position, EFFECT_BLOCK.NORMAL);
		} else if (other.gameObject.name == "wall_bottom") {
			Init_Breaktile ();
		} else if (other.gameObject.name == "pet_bombcollider" || other.gameObject.name == "pet_animation" || other.gameObject.name == "pet4_effect") {
			Break_Block (true, base.transform.position, EFFECT_BLOCK.NORMAL);
		} else if (other.gameObject.name == "pet_linecollider") {
			Utils.Log.t ("Break_Block pet_linecollider!!");
			// Pet line and laser hits use the LAGER effect.
			Break_Block (true, base.transform.position, EFFECT_BLOCK.LAGER);
		} else if (other.gameObject.tag == "lazer_obj") {
			Utils.Log.t ("Break_Block lazer_obj!!");
			Break_Block (true, base.transform.position, EFFECT_BLOCK.LAGER);
		}
		if (BaseGame.boardcontrol.getTileCount () <= BaseGame.boardcontrol.autoGuneCount && BaseGame.boardcontrol.autoGuneCount > 0) {
			Utils.Log.t ("GUN Start!!");
			BaseGame.boardcontrol.Auto_gune ();
		}
	}
}
