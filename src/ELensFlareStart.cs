/*
 * Chooses the screen edge a lens flare starts from, or NONE when no edge is set.
 */
using UnityEngine;

public enum ELensFlareStart
{
	NONE,
	LEFT,
	RIGHT,
	TOP,
	BOTTOM
}
