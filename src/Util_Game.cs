/*
 * Static helpers for the board game. They load a level layout from a binary resource into the
 * BoardControl grids and spawn tiles, reusing pooled EmptyTiles before creating new ones. When a
 * wave is cleared they advance the wave and map counters and load the next layout. They also pick
 * target tiles by position, manage the four menu-item slots held in SaveLoad, move UI panels and
 * format level, time and score values. InitZigZagPos must run before Check_ZigZagPos_TileIndex so
 * row parity reflects the current wave.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Definition_DataType;

public class Util_Game : MonoBehaviour {

	/// <summary>
	/// Distinct y values of the current wave's active tiles, sorted highest first by InitZigZagPos.
	/// FindLinePos uses an entry's index to give a row its parity.
	/// </summary>
	private static float[] gLineOffset;
	private static int gLineOffsetCount;
	/// <summary>
	/// Scratch buffer used only inside InitZigZagPos; it is set back to null when that method
	/// finishes.
	/// </summary>
	private static float[] gLinePos;

	/// <summary>
	/// Clears board data and, when starting, breaks existing tiles. It then loads the layout for
	/// the current map level and creates one tile for each grid cell whose block kind is nonzero,
	/// tagged with _playwave.
	/// </summary>
	public static void Update_LoadLevel(bool _isStart, int _playwave) {
		BaseGame.boardcontrol.init_Data();
		if(_isStart) {
			BaseGame.boardcontrol.Break_BoardTile(true);
		}
		// Must run before the loop, because it fills m_blockType and m_itemType, which the loop
		// reads.
		Load_FileData(Get_levelName(BaseGame.GetLoadmaplevel()));
		
		for(int i = 0; i < BoardControl.columns; i ++) {
			for(int j = 0; j < BoardControl.rows; j ++) {
				if(BoardControl.m_blockType[i,j] != 0) {
					Vector3 build_pos = GridPositions.GetVector(i, j);
					if(!_isStart) {
						// Tiles for a following wave are placed (rows + 10) * stepY above their
						// grid spot; with rows 10 and stepY 0.5 that is 10 units higher.
						build_pos = new Vector3(build_pos.x, build_pos.y + (BoardControl.rows + 10) * BoardControl.stepY, build_pos.z);
					}
					// Reuses the first pooled tile, moving it from EmptyTiles to PlayingTiles, so
					// pooled objects are consumed before any new one is instantiated.
					if(BoardControl.EmptyTiles.Count > 0) {
						BoardControl.EmptyTiles[0].blockScript.Set_TileCreate((BLOCK_KIND)BoardControl.m_blockType[i,j], (ITEM_KIND)BoardControl.m_itemType[i,j], _playwave, build_pos);
						BoardControl.PlayingTiles.Add(BoardControl.EmptyTiles[0]);
						BoardControl.EmptyTiles.RemoveAt(0);
					}
					else {
						int index = BoardControl.PlayingTiles.Count;
						// The prefab comes from Block_List at index chr_skill5_level - 1, so that
						// level must be at least 1. The BLUE kind given here is replaced by
						// Set_TileCreate below.
						BoardControl.PlayingTiles.Add(new PlayingTile(Object.Instantiate(BaseGame.boardcontrol.Block_List[SaveLoad.instance.chr_skill5_level - 1]) as GameObject, BLOCK_KIND.BLUE));
						BoardControl.PlayingTiles[index].Tile.transform.localScale = BoardControl.generalScale;
						BoardControl.PlayingTiles[index].Tile.transform.parent = BaseGame.boardcontrol.ParentGameObject.transform;
						BoardControl.PlayingTiles[index].blockScript.Set_Active(false);
						BoardControl.PlayingTiles[index].blockScript.Set_TileCreate((BLOCK_KIND)BoardControl.m_blockType[i,j], (ITEM_KIND)BoardControl.m_itemType[i,j], _playwave, build_pos);
					}
				}
			}
		}
		
		BaseGame.boardcontrol.Set_FireBallControl(false);
		BaseGame.boardcontrol.item_state = ITEM_KIND.NULL;
	}

	/// <summary>
	/// Returns true while any current-wave tile with a kind ordered after NOBREAK remains.
	/// Otherwise the wave counts as cleared: its NOBREAK tiles are recycled, counters advance, the
	/// next map is loaded, and the method returns false.
	/// </summary>
	public static bool Check_CurrentWavetile() {
		for(int i = 0; i < BoardControl.PlayingTiles.Count; i ++) {
			if((int)BoardControl.PlayingTiles[i].blockScript.MyType > (int)BLOCK_KIND.NOBREAK
			   && BoardControl.PlayingTiles[i].blockScript.Wave == BaseGame.GetPlaywavelevel()) {
				return true;
			}
		}
		
		// After RemoveAt, the i-- makes the element shifted into slot i get checked instead of
		// skipped.
		for(int i = 0; i < BoardControl.PlayingTiles.Count; i ++) {
			if(BoardControl.PlayingTiles[i].blockScript.MyType == BLOCK_KIND.NOBREAK
			   && BoardControl.PlayingTiles[i].blockScript.Wave == BaseGame.GetPlaywavelevel()) {
				BoardControl.PlayingTiles[i].blockScript.Init_NoBreakTile();
				BoardControl.EmptyTiles.Add(BoardControl.PlayingTiles[i]);
				BoardControl.PlayingTiles.RemoveAt(i);
				i --;
			}
		}
		
		// In a normal stage, both the wave and map levels advance. In a bonus stage, only the wave
		// advances, and only while useAngryHunter_time is above zero.
		if(!BaseGame.boardcontrol.bisBonusStage) {
			BaseGame.AddPlaywavelevel(1);
			BaseGame.AddLoadmaplevel(1);
		}
		else if(BaseGame.useAngryHunter_time > 0) {
			BaseGame.AddPlaywavelevel(1);
		}

		if(!BaseGame.boardcontrol.bisBonusEvent || !BaseGame.boardcontrol.bisBonusStage) {
			BaseGame.gamecontrol.Set_GameTime();
		}

		// Random.Range with ints excludes its maximum. Waves 1–3 pick maps 1–20, waves 4–15 pick
		// 1–5, and later waves pick 1–30.
		if(BaseGame.GetPlaywavelevel() < 4) {
			BaseGame.SetLoadmaplevel(Random.Range(1, 21));
		}
		else if(BaseGame.GetPlaywavelevel() < 16) {
			BaseGame.SetLoadmaplevel(Random.Range(1, 6));
        } else {
            BaseGame.SetLoadmaplevel(Random.Range(1, 31));
        }
		
		// A pending bonus event turns on the bonus stage. With prev_loadlevel at -1, the next
		// lines and Get_levelName then load a bonus map.
		if(BaseGame.boardcontrol.bisBonusEvent && !BaseGame.boardcontrol.bisBonusStage) {
			BaseGame.boardcontrol.bisBonusStage = true;
		}
		
		if(BaseGame.boardcontrol.bisBonusStage && BaseGame.boardcontrol.prev_loadlevel == -1) {
			BaseGame.SetLoadmaplevel(Random.Range(1, 21));
		}
		
		// Loads with _isStart false so the new tiles start above the board. Ball speed is the wave
		// times 4; for wave 5 that is 20.
		Update_LoadLevel(false, BaseGame.GetPlaywavelevel());
		BaseGame.boardcontrol.Set_BallSpeed(BaseGame.GetPlaywavelevel() * 4);
		BaseGame.gamecontrol.Init_GameWave();
		BaseGame.boardcontrol.Set_TileMoveState(TILE_SPEED_STATE.FAST);
		
		// The countdown is decremented only after the bonus-stage wave check above has read it.
		if(BaseGame.useAngryHunter && BaseGame.useAngryHunter_time > 0) {
			BaseGame.useAngryHunter_time --;
		}
		BaseGame.sound.Play_MultySound(CM_SOUND.SOUND_WAVECLEAR1);
		GameObject.Find("13_wave_bonus").SendMessage("Show_WavePanel");
		return false;
	}
	
	/// <summary>
	/// Rebuilds gLineOffset from the y values of active current-wave tiles, dropping duplicates and
	/// sorting highest first. For example, y values 3, 1, 3, 2 give [3, 2, 1].
	/// </summary>
	public static void InitZigZagPos()	{
		if (gLineOffset != null)	{
			gLineOffset = null;
			gLineOffsetCount = 0;
		}
		
		if (gLinePos != null)	{
			gLinePos = null;
		}
		
		int i, j;
		int copycount = 0;
		// Sized to the tile count, which is the largest possible number of distinct rows.
		gLinePos = new float[BoardControl.PlayingTiles.Count];
		
		for(i = 0; i < BoardControl.PlayingTiles.Count; i ++) {
			if(BoardControl.PlayingTiles[i].blockScript.Get_Active() 
			   && BoardControl.PlayingTiles[i].blockScript.Wave == BaseGame.GetPlaywavelevel()) {
				bool isListed = false;
				for(j = 0; j < copycount; j++) {
					// Uses exact float equality, so two tiles share a row only if their y values
					// are identical.
					if(gLinePos[j] == BoardControl.PlayingTiles[i].Tile.transform.position.y) {
						isListed = true;
					}
				}
				
				if(!isListed) {
					gLinePos[copycount++] = BoardControl.PlayingTiles[i].Tile.transform.position.y;
				}
			}
		}
		
		// For each i from the end, the inner loop swaps any smaller earlier value into slot i.
		// That leaves the minimum of the first i+1 entries at i, so the array ends up sorted in
		// descending order.
		for(i=copycount-1; i >= 0; i--) {
			for(j=0; j < i; j++) {
				if(gLinePos[j] < gLinePos[i]) {
					float temp;
					temp = gLinePos[j];	
					gLinePos[j] = gLinePos[i];
					gLinePos[i] = temp;
				}
			}
		}
		
		gLineOffset = new float[copycount];
		
		for(i = 0; i < copycount; i++)	{
			gLineOffset[i] = gLinePos[i];
		}

		gLineOffsetCount = copycount;

		gLinePos = null;
	}
	
	/// <summary>
	/// If no tile qualifies, index 0 is used, so PlayingTiles must not be empty.
	/// </summary>
	public static Vector3 Check_ZigZagPos_TilePos()
	{
		int min_index = Check_ZigZagPos_TileIndex();
		return BoardControl.PlayingTiles[min_index].Tile.transform.position;
	}
	
	/// <summary>
	/// Returns the row's index in gLineOffset. It returns 0, which counts as even, when the array
	/// is unset or the y value is absent.
	/// </summary>
	private static int FindLinePos(float y) {
		if(gLineOffset == null) {
			return 0;
		}

		for(int i = 0; i < gLineOffsetCount; i ++) {
			if(gLineOffset[i] == y) {
				return i;
			}
		}
		return 0;
	}

	/// <summary>
	/// Picks the lowest active non-NOBREAK tile. Ties in that row are broken by row parity:
	/// even-indexed rows prefer the smallest x and odd rows the largest x, so targets sweep each
	/// row in the opposite direction from the one above. With rows [3, 2, 1], row y=1 has index 2
	/// and picks its leftmost tile. Tiles above y=1000 are never chosen, and 0 is returned when
	/// none qualifies.
	/// </summary>
	public static int Check_ZigZagPos_TileIndex()
	{
		Vector3 min_pos = new Vector3(0, 1000, 0);
		int ret = 0;

		for(int i = 0; i < BoardControl.PlayingTiles.Count; i++)
		{
			if(BoardControl.PlayingTiles[i].blockScript.Get_Active()
			   && BoardControl.PlayingTiles[i].blockScript.MyType != BLOCK_KIND.NOBREAK)
			{
				if(BoardControl.PlayingTiles[i].Tile.transform.position.y <= min_pos.y)
				{
					if(BoardControl.PlayingTiles[i].Tile.transform.position.y == min_pos.y)
					{
						if(FindLinePos(BoardControl.PlayingTiles[i].Tile.transform.position.y) % 2 == 0)
						{
							if(BoardControl.PlayingTiles[i].Tile.transform.position.x <= min_pos.x)
							{
								min_pos = BoardControl.PlayingTiles[i].Tile.transform.position;
								ret = i;
							}
						}
						else
						{
							if(BoardControl.PlayingTiles[i].Tile.transform.position.x >= min_pos.x)
							{
								min_pos = BoardControl.PlayingTiles[i].Tile.transform.position;
								ret = i;
							}
						}
					}
					else
					{
						min_pos = BoardControl.PlayingTiles[i].Tile.transform.position;
						ret = i;
					}
				}
			}
		}
		return ret;
	}

	public static Vector3 Check_HighPos_TilePos()
	{
		int max_index = Check_HiehPos_TileIndex();
		return BoardControl.PlayingTiles[max_index].Tile.transform.position;
	}
	
	/// <summary>
	/// Picks the highest active tile of the current wave, NOBREAK included. The strict comparison
	/// keeps the first of tied tiles. The start value of -1 means tiles at or below y=-1 are never
	/// chosen, and 0 is returned then.
	/// </summary>
	public static int Check_HiehPos_TileIndex()
	{
		float max_y = -1f;
		int ret = 0;
		int max_wave = BaseGame.GetPlaywavelevel();
		
		for(int i = 0; i < BoardControl.PlayingTiles.Count; i++)
		{
			if(BoardControl.PlayingTiles[i].blockScript.Get_Active()
			   && BoardControl.PlayingTiles[i].blockScript.Wave == max_wave)
			{
				if(max_y < BoardControl.PlayingTiles[i].Tile.transform.position.y)
				{
					max_y = BoardControl.PlayingTiles[i].Tile.transform.position.y;
					ret = i;
				}
			}
		}
		return ret;
	}

	public static Vector3 Check_RightPos_TilePos()
	{
		int max_index = Check_RightPos_TileIndex();
		return BoardControl.PlayingTiles[max_index].Tile.transform.position;
	}
	
	/// <summary>
	/// Picks the active non-NOBREAK tile with the largest x; when x values are equal, the lower
	/// tile wins. Returns 0 if nothing qualifies.
	/// </summary>
	public static int Check_RightPos_TileIndex()
	{
		Vector3 max_pos = new Vector3(-1000, 1000, 0);
		int ret = 0;

		for(int i = 0; i < BoardControl.PlayingTiles.Count; i++)
		{
			if(BoardControl.PlayingTiles[i].blockScript.Get_Active()
			   && BoardControl.PlayingTiles[i].blockScript.MyType != BLOCK_KIND.NOBREAK)
			{
				if(BoardControl.PlayingTiles[i].Tile.transform.position.x >= max_pos.x)
				{
					if(BoardControl.PlayingTiles[i].Tile.transform.position.x == max_pos.x)
					{
						if(BoardControl.PlayingTiles[i].Tile.transform.position.y < max_pos.y)
						{
							max_pos = BoardControl.PlayingTiles[i].Tile.transform.position;
							ret = i;
						}
					}
					else
					{
						max_pos = BoardControl.PlayingTiles[i].Tile.transform.position;
						ret = i;
					}
				}
			}
		}
		return ret;
	}

	public static Vector3 Check_LeftPos_TilePos()
	{
		int min_index = Check_LeftPos_TileIndex();
		return BoardControl.PlayingTiles[min_index].Tile.transform.position;
	}
	
	/// <summary>
	/// Picks the active non-NOBREAK tile with the smallest x; when x values are equal, the lower
	/// tile wins. Returns 0 if nothing qualifies.
	/// </summary>
	public static int Check_LeftPos_TileIndex()
	{
		Vector3 min_pos = new Vector3(1000, 1000, 0);
		int ret = 0;

		for(int i = 0; i < BoardControl.PlayingTiles.Count; i++)
		{
			if(BoardControl.PlayingTiles[i].blockScript.Get_Active()
			   && BoardControl.PlayingTiles[i].blockScript.MyType != BLOCK_KIND.NOBREAK)
			{
				if(BoardControl.PlayingTiles[i].Tile.transform.position.x <= min_pos.x)
				{
					if(BoardControl.PlayingTiles[i].Tile.transform.position.x == min_pos.x)
					{
						if(BoardControl.PlayingTiles[i].Tile.transform.position.y < min_pos.y)
						{
							min_pos = BoardControl.PlayingTiles[i].Tile.transform.position;
							ret = i;
						}
					}
					else
					{
						min_pos = BoardControl.PlayingTiles[i].Tile.transform.position;
						ret = i;
					}
				}
			}
		}
		return ret;
	}

	public static Vector3 Check_NearLowPos_TilePos()
	{
		int min_index = Check_NearLowPos_TileIndex();
		return BoardControl.PlayingTiles[min_index].Tile.transform.position;
	}
	
	/// <summary>
	/// Picks the lowest active non-NOBREAK tile. Ties in that row go to the x nearest 0, and the
	/// strict comparison keeps the earlier of equally near tiles.
	/// </summary>
	public static int Check_NearLowPos_TileIndex()
	{
		Vector3 min_pos = new Vector3(0, 1000, 0);
		int ret = 0;

		for(int i = 0; i < BoardControl.PlayingTiles.Count; i++)
		{
			if(BoardControl.PlayingTiles[i].blockScript.Get_Active()
			   && BoardControl.PlayingTiles[i].blockScript.MyType != BLOCK_KIND.NOBREAK)
			{
				if(BoardControl.PlayingTiles[i].Tile.transform.position.y <= min_pos.y)
				{
					if(BoardControl.PlayingTiles[i].Tile.transform.position.y == min_pos.y)
					{
						if(Mathf.Abs(BoardControl.PlayingTiles[i].Tile.transform.position.x) < Mathf.Abs(min_pos.x))
						{
							min_pos = BoardControl.PlayingTiles[i].Tile.transform.position;
							ret = i;
						}
					}
					else
					{
						min_pos = BoardControl.PlayingTiles[i].Tile.transform.position;
						ret = i;
					}
				}
			}
		}
		return ret;
	}

	public static Vector3 Check_FarLowPos_TilePos()
	{
		int min_index = Check_FarLowPos_TileIndex();
		return BoardControl.PlayingTiles[min_index].Tile.transform.position;
	}
	
	/// <summary>
	/// Picks the lowest active non-NOBREAK tile. Ties go to the x farthest from 0, and with &gt;=
	/// the later of equally far tiles wins.
	/// </summary>
	public static int Check_FarLowPos_TileIndex()
	{
		Vector3 min_pos = new Vector3(0, 1000, 0);
		int ret = 0;

		for(int i = 0; i < BoardControl.PlayingTiles.Count; i++)
		{
			if(BoardControl.PlayingTiles[i].blockScript.Get_Active()
			   && BoardControl.PlayingTiles[i].blockScript.MyType != BLOCK_KIND.NOBREAK)
			{
				if(BoardControl.PlayingTiles[i].Tile.transform.position.y <= min_pos.y)
				{
					if(BoardControl.PlayingTiles[i].Tile.transform.position.y == min_pos.y)
					{
						if(Mathf.Abs(BoardControl.PlayingTiles[i].Tile.transform.position.x) >= Mathf.Abs(min_pos.x))
						{
							min_pos = BoardControl.PlayingTiles[i].Tile.transform.position;
							ret = i;
						}
					}
					else
					{
						min_pos = BoardControl.PlayingTiles[i].Tile.transform.position;
						ret = i;
					}
				}
			}
		}
		return ret;
	}

	public static Vector3 Check_LowPos_TilePos()
	{
		int min_index = Check_LowPos_TileIndex();
		return BoardControl.PlayingTiles[min_index].Tile.transform.position;
	}
	
	/// <summary>
	/// Picks the lowest active non-NOBREAK tile with no tie rule; the strict comparison keeps the
	/// first one found.
	/// </summary>
	public static int Check_LowPos_TileIndex()
	{
		float min_y = 1000f;
		int ret = 0;
		
		for(int i = 0; i < BoardControl.PlayingTiles.Count; i++)
		{
			if(BoardControl.PlayingTiles[i].blockScript.Get_Active()
			   && BoardControl.PlayingTiles[i].blockScript.MyType != BLOCK_KIND.NOBREAK)
			{
				if(min_y > BoardControl.PlayingTiles[i].Tile.transform.position.y)
				{
					min_y = BoardControl.PlayingTiles[i].Tile.transform.position.y;
					ret = i;
				}
			}
		}
		return ret;
	}

	/// <summary>
	/// Reads resource game_data/filename. It holds columns*rows block-kind bytes, stored row by
	/// row, followed by the same number of item-kind bytes. With 8 columns and 10 rows, blocks are
	/// bytes 0–79 and items bytes 80–159, and cell (i,j) is byte j*columns+i.
	/// </summary>
	public static void Load_FileData(string filename) {

		string filestring = "game_data/" + filename;
		
		// The grids are allocated once and overwritten by each later load.
		if(BoardControl.m_blockType == null) {
			BoardControl.m_blockType = new int [BoardControl.columns, BoardControl.rows];
			BoardControl.m_itemType = new int [BoardControl.columns, BoardControl.rows];
		}
		
		int index = 0;
		int read = BoardControl.rows * BoardControl.columns * 2;
		byte[] Data = new byte[read];
		
		TextAsset dataFile = (TextAsset)Resources.Load(filestring, typeof(TextAsset));
		MemoryStream ms = new MemoryStream(dataFile.bytes);
		BinaryReader dataReader = new BinaryReader(ms);
		
		// read data
		dataReader.Read(Data, 0, read);	

		for(int j = 0; j < BoardControl.rows; j++) {
			for(int i = 0; i < BoardControl.columns; i++) {
				BoardControl.m_blockType[i,j] = Data[j * BoardControl.columns + i];
				// After the loop, index equals rows*columns, which is where the item section
				// starts.
				index ++;
			}
		}
		
		for(int j = 0; j < BoardControl.rows; j++) {
			for(int i = 0; i < BoardControl.columns; i++) {
				BoardControl.m_itemType[i,j] = Data[index + j * BoardControl.columns + i];
			}
		}
		dataReader.Close();
	} 
	
	/// <summary>
	/// With _isLow, returns true only if every tile's y is at most _posy; otherwise, only if every
	/// tile's y is at least _posy. An empty list returns true. Inactive tiles are included.
	/// </summary>
	public static bool Check_AllTilePosition(float _posy, bool _isLow) 
	{
		for(int i = 0; i < BoardControl.PlayingTiles.Count; i ++) {
			if(_isLow) {
				if(BoardControl.PlayingTiles[i].Tile.transform.position.y > _posy) {
					return false;
				}
			}
			else {
				if(BoardControl.PlayingTiles[i].Tile.transform.position.y < _posy) {
					return false;
				}
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Returns true if any tile lies strictly below _posy (_isLow) or strictly above it; an empty
	/// list returns false.
	/// </summary>
	public static bool Check_OneTilePosition(float _posy, bool _isLow) 
	{
		for(int i = 0; i < BoardControl.PlayingTiles.Count; i ++) {
			if(_isLow) {
				if(BoardControl.PlayingTiles[i].Tile.transform.position.y < _posy) {
					return true;
				}
			}
			else {
				if(BoardControl.PlayingTiles[i].Tile.transform.position.y > _posy) {
					return true;
				}
			}
		}
		
		return false;
	}
	
	
	/// <summary>
	/// There are four slots, with 0 meaning empty. This puts the item into the first empty buy slot
	/// and also its select slot, then returns the slot index, or -1 if all four are used. Nothing
	/// is saved here.
	/// </summary>
	public static int Add_MenuItemIdex(MENU_ITEM _item) 
	{
		for(int i = 0; i < 4; i ++) {
			if(SaveLoad.instance.menuitem_buy[i] == 0) {
				SaveLoad.instance.menuitem_buy[i] = (int)_item;
				SaveLoad.instance.menuitem_select[i] = (int)_item;
				return i;
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// Clears the first slot whose bought item matches in both arrays, then saves. Returns that
	/// slot, or -1 if none matches.
	/// </summary>
	public static int Del__MenuItemIdex(MENU_ITEM _item)
	{
		for(int i = 0; i < 4; i ++) {
			if(SaveLoad.instance.menuitem_buy[i] == (int)_item) {
				SaveLoad.instance.menuitem_buy[i] = 0;
				SaveLoad.instance.menuitem_select[i] = 0;
				
				SaveLoad.instance.Save_Data();
				
				return i;
			}
		}
		
		return -1;
	}

	/// <summary>
	/// Clears only the bought items; selections stay, so Buy_MenuItemAuto can buy them again.
	/// </summary>
	public static void Reset_MenuItem()
	{
		for(int i = 0; i < 4; i ++) {
			SaveLoad.instance.menuitem_buy[i] = 0;
		}
	}
	
	/// <summary>
	/// For each empty buy slot with a selection, charges its price through Use_Gold. When the
	/// charge fails, the selection is dropped. Afterwards, the ITEM_TABLE object is told to
	/// refresh.
	/// </summary>
	public static void Buy_MenuItemAuto()
	{
		for(int i = 0; i < 4; i ++) {
			if(SaveLoad.instance.menuitem_buy[i] == 0
			   && SaveLoad.instance.menuitem_select[i] != 0) {
				if(SaveLoad.instance.Use_Gold(Get_MenuItemPrice(SaveLoad.instance.menuitem_select[i]))) {
					SaveLoad.instance.menuitem_buy[i] = SaveLoad.instance.menuitem_select[i];
				}
				else {
					SaveLoad.instance.menuitem_buy[i] = 0;
					SaveLoad.instance.menuitem_select[i] = 0;
				}
			}
		}
		
		GameObject.FindGameObjectWithTag("ITEM_TABLE").SendMessage("Init_SetTop");
	}
	
	/// <summary>
	/// Searches the selections, not the bought items.
	/// </summary>
	public static int Get_MenuItemIdex(MENU_ITEM _item) 
	{
		for(int i = 0; i < 4; i ++) {
			if(SaveLoad.instance.menuitem_select[i] == (int)_item) {
				return i;
			}
		}
		
		return -1;
	}
	
	public static int Check_MenuItemEmptyIdex() 
	{
		for(int i = 0; i < 4; i ++) {
			if(SaveLoad.instance.menuitem_buy[i] == 0) {
				return i;
			}
		}
		
		return -1;
	}
	
	public static int Get_MenuItem(int _index) 
	{
		return SaveLoad.instance.menuitem_buy[_index];
	}
	
	public static int Get_MenuItemCount() 
	{
		int count = 0;
		for(int i = 0; i < 4; i ++) {
			if(SaveLoad.instance.menuitem_buy[i] != 0) {
				count ++;
			}
		}
		
		return count;
	}
	
	/// <summary>
	/// Kinds without a menu counterpart return true. The four mapped kinds return true only while
	/// selected in some slot.
	/// </summary>
	public static bool Check_MenuItem(ITEM_KIND _kind) 
	{
		MENU_ITEM type;
		switch(_kind) {
		case ITEM_KIND.FIRE:
			type = MENU_ITEM.FIRE;
			break;
			
		case ITEM_KIND.GUNE:
			type = MENU_ITEM.GUNE;
			break;
			
		case ITEM_KIND.MAGNETIC:
			type = MENU_ITEM.MAGNETIC;
			break;
			
		case ITEM_KIND.MULTY:
			type = MENU_ITEM.MULTY;
			break;
			
		default:
			return true;
		}
		
		int index = Get_MenuItemIdex(type);
		if(index == -1) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Price by menu-item value: 1→20, 2→30, 3→40, 4→50, and 0 or above 4 gives 0.
	/// </summary>
	public static int Get_MenuItemPrice(int _index) 
	{
		if(_index > 4) {
			return 0;
		}
		int[] price = new int[5] {0, 20, 30,40,50};
		return price[_index];
	}

	/// <summary>
	/// Only for game states ordered from READY to GAMERESULT; puts the touch bar 130 units below
	/// the player at z -10.
	/// </summary>
	public static void Update_TouchBar() {
		if((int)BaseGame.game_state >= (int)GAME_STATE.READY
		   && (int)BaseGame.game_state <= (int)GAME_STATE.GAMERESULT) {
			if(touch_script.bar_ui_transform != null) {
				touch_script.bar_ui_transform.localPosition
					= new Vector3(bar_script.obj_player.localPosition.x, bar_script.obj_player.localPosition.y - 130, -10);
			}
		}
	}

	public static void Shared_picture()
	{
		string path = Utils.ScreenCapture.Capture();
		Utils.ScreenCapture.ShareImage(path);
	}

	public static void FBShared_ScreenShot ()
	{
	}

	public static void FBShared_Score (string score) {
		Debug.Log("Util_Game, FBShared_Score");
	}

	/// <summary>
	/// Tweens the panel's world x to 0 to show it or 5000 to hide it, over _time. The tween
	/// component is destroyed when it finishes, so repeated calls don't pile up tweens.
	/// </summary>
	public static void Move_Panel(string _name, bool _isView, float _time) {
		GameObject obj = GameObject.Find(_name);
		if(obj == null)
			return;
		
		Vector3 next = obj.transform.position;
		if(_isView) {
			next.x = 0;
		}
		else {
			next.x = 5000;
		}
		TweenPosition tweener = obj.AddComponent<TweenPosition>();
		tweener.from = obj.transform.position;
		tweener.to = next;
		tweener.duration = _time;
		tweener.onFinished = delegate(UITweener tween) {
			Destroy(tween);
		};
	}
	
	public static void Move_Panel(string _name, bool _isView) 
	{
		GameObject obj = GameObject.Find(_name);
		Move_Panel(obj, _isView);
	}
	/// <summary>
	/// Sets localPosition x immediately, without a tween; 0 shows the panel and 5000 hides it.
	/// </summary>
	public static void Move_Panel(GameObject _obj, bool _isView) 
	{
		if(_obj == null)
			return;
		
		Vector3 next = _obj.transform.localPosition;
		if(_isView) {
			next.x = 0;
		}
		else {
			next.x = 5000;
		}
		_obj.transform.localPosition = next;
	}

	public static void Move_Panel(string _name, Vector3 _pos) 
	{
		GameObject obj = GameObject.Find(_name);
		Move_Panel(obj, _pos);
	}
	
	public static void Move_Panel(GameObject _obj, Vector3 _pos) {
		if(_obj == null)
			return;

		_obj.transform.localPosition = _pos;
	}
	
	/// <summary>
	/// Stage within blocks of 100, counted from 1: 1→1, 100→100, 101→1.
	/// </summary>
	public static int Convert_PlayLevel(int _level) 
	{
		int index = _level - 1;
		int currentStage = (index % 100) + 1;
		return currentStage;
	}

	/// <summary>
	/// Block number and three-digit stage; 125 gives "2-025".
	/// </summary>
	public static string Convert_PlayLevelString(int _level) 
	{
		int index = _level - 1;
		int currentStage = (index % 100) + 1;
		return (index / 100 + 1) + "-" + (string.Format("{0:000}", currentStage));
	}
	
	/// <summary>
	/// Builds "level_{wave}_{map}" with the wave capped at 16, so wave 20 and map 3 give
	/// "level_16_3". In a bonus stage with prev_loadlevel at -1, the name becomes
	/// "level_bonus_{map}" and the map is stored in prev_loadlevel, so later loads use normal names
	/// until it is reset to -1.
	/// </summary>
	public static string Get_levelName(int _level) 
	{	
		int playwave = BaseGame.GetPlaywavelevel();
		if(playwave > 16) {
			playwave = 16;
		}
		string name = "level_" + playwave + "_" + _level;
		
		if(BaseGame.boardcontrol.bisBonusStage && BaseGame.boardcontrol.prev_loadlevel == -1) {
			name = "level_bonus_" + _level;
			BaseGame.boardcontrol.prev_loadlevel = BaseGame.GetLoadmaplevel();
		}
		return name;
	}
	
	public static void Play_Vibrate() 
	{
		if(SaveLoad.instance.option_vibration == 1) {
				Handheld.Vibrate();
		}
	}
	
	/// <summary>
	/// Sums the per-level amounts for levels 1 through _lv; for example, 3 gives 100+144+196 = 440.
	/// Each level above 50 adds 60000, and an _lv of 0 or less returns 0.
	/// </summary>
	public static int Check_MaxStetLv(int _lv)
	{
		int score = 0;
		int addscore = 100;
		for(int i = _lv; i > 0; i --) {
			switch(i) {
				case 1:
					addscore = 100;
					break;
				case 2:
					addscore = 144;
					break;
				case 3:
					addscore = 196;
					break;
				case 4:
					addscore = 250;
					break;
				case 5:
					addscore = 300;
					break;
				case 6:
					addscore = 360;
					break;
				case 7:
					addscore = 450;
					break;
				case 8:
					addscore = 550;
					break;
				case 9:
					addscore = 700;
					break;
				case 10:
					addscore = 900;
					break;
				case 11:
					addscore = 1200;
					break;
				case 12:
					addscore = 1500;
					break;
				case 13:
					addscore = 2000;
					break;
				case 14:
					addscore = 2000;
					break;
				case 15:
					addscore = 2000;
					break;
				case 16:
					addscore = 2500;
					break;
				case 17:
					addscore = 2500;
					break;
				case 18:
					addscore = 3000;
					break;
				case 19:
					addscore = 3500;
					break;
				case 20:
					addscore = 5000;
					break;
				case 21:
					addscore = 6000;
					break;
				case 22:
					addscore = 7000;
					break;
				case 23:
					addscore = 8000;
					break;
				case 24:
					addscore = 10000;
					break;
				case 25:
					addscore = 13000;
					break;
				case 26:
					addscore = 13000;
					break;
				case 27:
					addscore = 13000;
					break;
				case 28:
					addscore = 15000;
					break;
				case 29:
					addscore = 20000;
					break;
				case 30:
					addscore = 25000;
					break;
				case 31:
					addscore = 25000;
					break;
				case 32:
					addscore = 25000;
					break;
				case 33:
					addscore = 30000;
					break;
				case 34:
					addscore = 30000;
					break;
				case 35:
					addscore = 35000;
					break;
				case 36:
					addscore = 35000;
					break;
				case 37:
					addscore = 35000;
					break;
				case 38:
					addscore = 38000;
					break;
				case 39:
					addscore = 40000;
					break;
				case 40:
					addscore = 45000;
					break;
				case 41:
					addscore = 45000;
					break;
				case 42:
					addscore = 45000;
					break;
				case 43:
					addscore = 45000;
					break;
				case 44:
					addscore = 45000;
					break;
				case 45:
					addscore = 50000;
					break;
				case 46:
					addscore = 50000;
					break;
				case 47:
					addscore = 50000;
					break;
				case 48:
					addscore = 50000;
					break;
				case 49:
					addscore = 50000;
					break;
				case 50:
					addscore = 50000;
					break;
				default:
					addscore = 60000;
					break;
			}
			score += addscore;
		}
		return score;
	}

	/// <summary>
	/// Groups indices by tens, so 1–10 map to 1 and 11–20 to 2; the result is capped at 5 from
	/// index 41 on.
	/// </summary>
	public static int Get_LevelIndex(int _index) {
		int level = (_index - 1) / 10 + 1;
		level = Mathf.Min(level, 5);
		return level;
	}

	public static float Get_LevelBonus(int _level) {
		return _level * 1f;
	}

	public static int Update_PaddleTime() {
		return 10 * 60;
	}

	/// <summary>
	/// Parses the remaining charge time from the packet. At 0, it stores the paddle count and tells
	/// GAME_MAIN to refresh. Returns the time as m:ss.
	/// </summary>
	public static string Update_Paddle() {
		int time = int.Parse(JalreTia.RalrevikPacket.Instance.PaddleChargeTime());
		if(time == 0) {
			SaveLoad.instance.Set_Paddle(JalreTia.RalrevikPacket.Instance.PaddleCount(), false);
			GameObject.FindWithTag("GAME_MAIN").SendMessage("Set_Paddle");
		}

		return Convert_TimeText(time);
	}

	/// <summary>
	/// Truncates to whole units, so 125 gives "2:05".
	/// </summary>
	public static string Convert_TimeText(float _time) {
		uint second = (uint)_time % 60;
		uint minute = (uint)_time / 60;
		return string.Format("{0:0}:{1:00}", minute, second);
	}

	/// <summary>
	/// Runs only when notice files exist. A true CheckDay resets the notice flag, and a flag of 0
	/// opens the notice panel.
	/// </summary>
	public static void Notice() {
		if(EventData.Instance.m_ArrNotiFile.Count > 0) {
			if(SaveLoad.instance.CheckDay()) {
				SaveLoad.instance.Set_Notice(0);
			}
			if(SaveLoad.instance.Get_Notice() == 0) {
				GameObject obj;
				obj = (GameObject)Instantiate((GameObject)Resources.Load("prefabs/220_Notice_panel"));
				obj.name = "220_Notice_panel";
			}
		}
	}

	/// <summary>
	/// Takes the integer after the first underscore, minus one: "x_3" gives 2. A null or empty
	/// string gives 0.
	/// </summary>
	public static int ConvertType(string str) {
		if(string.IsNullOrEmpty(str)) {
			return 0;
		}
		else {
			return int.Parse(str.Split('_')[1]) - 1;
		}
	}

	private class RankCompareAsc : System.Collections.IComparer
	{
		public int Compare(object x, object y)
		{
			Aunp.Data.Rank a = (Aunp.Data.Rank)x;
			Aunp.Data.Rank b = (Aunp.Data.Rank)y;

			return a.getPoint().CompareTo(b.getPoint());
		}
	}

	private class RankCompareDesc : System.Collections.IComparer
	{
		public int Compare(object x, object y)
		{
			Aunp.Data.Rank a = (Aunp.Data.Rank)x;
			Aunp.Data.Rank b = (Aunp.Data.Rank)y;

			return b.getPoint().CompareTo(a.getPoint());
		}
	}

	/// <summary>
	/// A sort of 1 orders ranks by point ascending and 0 descending; any other value leaves the
	/// list unchanged.
	/// </summary>
	public static void rankSort(System.Collections.ArrayList list, int sort) {

		if(sort == 1)
			list.Sort(0, list.Count, new RankCompareAsc());
		else if(sort == 0)
			list.Sort(0, list.Count, new RankCompareDesc());
	}
	
	private static UITweener.OnFinished wf;
}
