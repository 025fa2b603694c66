/*
 * Object categories _1_USER to _4_ACCESSORY are numbered 1 to 4, with NULL at 0 and _MAX at 5.
 */
namespace JalreTia
{
	public enum Ralrevik_ObjectType
	{
		NULL = 0	,

		_1_USER, 
		_2_HERO, 
		_3_PET, 
		_4_ACCESSORY, 

		_MAX
	}
}
