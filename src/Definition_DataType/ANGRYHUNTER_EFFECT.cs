/*
 * Angry hunter effect steps run from START at 0 to COMPLETE at 5, with NULL at -1.
 */
using System;using System.Collections;using System.Collections.Generic;
namespace Definition_DataType
{
	public enum ANGRYHUNTER_EFFECT
	{
		NULL = -1, 
		START, 
		ANI1, 
		ANI2, 
		ANI3, 
		ANI4, 
		COMPLETE, 
	}
}
