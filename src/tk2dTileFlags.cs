/*
 * The [Flags] bits sit at 24 to 26 (FlipX 0x01000000, FlipY 0x02000000, Rot90 0x04000000), so they
 * combine with OR and leave the lower 24 bits free.
 */
using System;
using UnityEngine;


[Flags]
public enum tk2dTileFlags
{
	None = 0x00000000,
	FlipX = 0x00000100 << 16,
	FlipY = 0x00000200 << 16,
	Rot90 = 0x00000400 << 16,
}
