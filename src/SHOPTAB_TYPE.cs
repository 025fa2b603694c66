/// <summary>
/// Shop tabs are ruby, gold and paddle at 0 to 2, with _NONE at -1.
/// </summary>
public enum SHOPTAB_TYPE
{
	_NONE = -1, 

	_RUBY, 
	_GOLD, 
	_PADDLE,
}
