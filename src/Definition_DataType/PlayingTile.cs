using UnityEngine;

namespace Definition_DataType
{
	/// <summary>
	/// One block object of the board with its block_script, its tile made for the given kind (and
	/// left inactive until placed with the four-argument Set_TileCreate).
	/// </summary>
	public class PlayingTile
	{
		public GameObject Tile;
		public block_script blockScript;

		public PlayingTile(GameObject _tile, BLOCK_KIND _kind)
		{
			Tile = _tile;
			blockScript = _tile.GetComponent<block_script>();
			blockScript.Set_TileCreate(_kind);
		}
	}
}
