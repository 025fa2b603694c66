/// <summary>
/// How a block was broken, which picks the effect_sprite clip for the hit.
/// </summary>
public enum EFFECT_BLOCK
{
	NONE,
	NORMAL,
	BONUS,
	GUNE,
	LAGER,
}
