/// <summary>
/// State of the board; IDLE is a board at rest.
/// </summary>
public enum BOARD_STATE
{
	IDLE,
}
