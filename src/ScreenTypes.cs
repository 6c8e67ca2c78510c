/*
 * Names the game's screens and the four directions a UI arrow can point.
 */
using UnityEngine;

public enum EScreenType
{
	ST_GAME,
	ST_STORE,
	ST_SETTINGS,
	ST_STATS,
	ST_CARGO
}

public enum EUIArrowDirection
{
	Left,
	Right,
	Up,
	Down,
}
