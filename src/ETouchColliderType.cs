/*
 * Selects a touch collider's shape: an axis-aligned box, an oriented box or a circle.
 */
using UnityEngine;

public enum ETouchColliderType
{
	AABB,
	OBB,
	CIRCLE
}
