/*
 * Tile flags sit in bits 24 to 26, which keeps them clear of anything stored in the lower 24 bits.
 */
using UnityEngine;

[System.Flags]
public enum tk2dTileFlags {
	None = 0,
	FlipX = 1 << 24,
	FlipY = 1 << 25,
	Rot90 = 1 << 26,
}
