/*
 * Identifies each tutorial, covering swiping, scoring, help items, the cactus and three powers.
 */
using UnityEngine;

public enum ETutorialType
{
	Swipe,
	Score,
	HelpItems,
	Cactus,
	PowerRepair,
	PowerTime,
	PowerHint
}
