/// <summary>
/// Title background by the hour; cloud reads it as an int, so DAY is 0 and NIGHT 1.
/// </summary>
public enum BG_TYPE
{
	DAY,
	NIGHT,
}
