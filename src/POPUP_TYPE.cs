/// <summary>
/// Popup kinds cover empty gold, ruby and pad, success or failure for gold, ruby, pad and char, and
/// a cancel case for ruby.
/// </summary>
public enum POPUP_TYPE
{
	EMPTY_GOLD, EMPTY_RUBY, EMPTY_PAD,
	SUCCESS_GOLD, FAILED_GOLD,
	SUCCESS_RUBY, FAILED_RUBY, CANCEL_RUBY,
	SUCCESS_PAD, FAILED_PAD,
	SUCCESS_CHAR, FAILED_CHAR,
}
