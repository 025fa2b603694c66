/// <summary>
/// Ranking modes are national, world and Facebook, numbered 0 to 2, so the default is NATIONAL.
/// </summary>
public enum MODE_RANK
{
	NATIONAL,
	WORLD,
	FACEBOOK,
}
