/*
 * Names the special items and bonus types, with EBonusTypes numbered explicitly and BT_NONE as
 * zero.
 */
using UnityEngine;

public enum ESpecialItemType
{
	REPAIR,
	TIMEWARP,
	HINT
}

public enum EBonusTypes
{
	BT_NONE = 0,
	BT_COINS = 1,
	BT_REPAIR = 2,
	BT_TIMEWARP = 3,
	BT_HINT = 4,
}
