/*
 * Identifies which popup bubble is shown, from a pause through to the end of a game.
 */
using UnityEngine;

public enum EBubbleType
{
	PAUSE_GAME,
	ROUND_END,
	GAME_OVER,
	WEB_GAME_END
}
