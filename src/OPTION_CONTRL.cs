/// <summary>
/// Control options are BUTTON at 0 and TOUCH at 1, so the default is BUTTON.
/// </summary>
public enum OPTION_CONTRL
{
	BUTTON,
	TOUCH,
}
