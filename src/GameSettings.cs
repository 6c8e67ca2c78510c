/*
 * Declares the game modes, leaderboards, purchasable products and bullet time triggers; KIDS mode
 * has no matching leaderboard.
 */
using UnityEngine;

public enum EGameMode
{
	CLASSIC,
	FAST,
	KIDS
}

public enum ELeaderboards
{
	CLASSIC,
	FAST
}

public enum EProducts
{
	UNLOCK,
	COINS1,
	COINS2,
	COINS3,
	COINS4
}

public enum EBulletTimeMode
{
	LAST_ITEM,
	FIGHT_FOR_LIFE,
	BEST_MOVE
}
