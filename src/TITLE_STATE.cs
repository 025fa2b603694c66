/// <summary>
/// Title states, visible only inside the assembly, are init at 0, start at 1 and music at 2.
/// </summary>
internal enum TITLE_STATE
{
	TITLE_INIT,
	TITLE_START,
	TITLE_MUSIC,
}
