/*
 * Ranking scope choices are all players at 0 and friends only at 1.
 */
using System;using System.Collections;using System.Collections.Generic;
namespace Definition_DataType
{
	public enum RankMode
	{
		ALL_RANK,	//전체랭크
		FRIENDS_RANK,	//친구랭크
	}
}
