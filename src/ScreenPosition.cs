/*
 * Nine screen positions are numbered 0 to 8, upper row first, with each row running left to right.
 */
using UnityEngine;

public enum ScreenPosition {
	UpperLeft = 0,
	UpperMiddle,
	UpperRight,
	Left,
	Middle,
	Right,
	LowerLeft,
	LowerMiddle,
	LowerRight
}
