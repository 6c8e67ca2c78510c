/*
 * Holds the Save Me sequence's stages and obstacle flags. Each obstacle takes its own bit, so
 * several can be combined in one value; the seven flags together make 127.
 */
using UnityEngine;

public enum ESaveMeState
{
	READY,
	START,
	BOTTLE_ANIMATION,
	COUNTDOWN
}

public enum EObstacleTypes
{
	OT_NONE = 0,
	OT_CACTUS = 1 << 0,
	OT_SANDSTORM = 1 << 1,
	OT_EARTHQUAKE = 1 << 2,
	OT_SWAP = 1 << 3,
	OT_SPLIT = 1 << 4,
	OT_SPEED = 1 << 5,
	OT_BLACKOUT = 1 << 6,
}
