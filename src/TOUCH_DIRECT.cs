/// <summary>
/// Touch directions are LEFT at 1 and RIGHT at 2, with NULL at 0 as the default.
/// </summary>
public enum TOUCH_DIRECT
{
	NULL = 0, 

	LEFT, 
	RIGHT, 
}
