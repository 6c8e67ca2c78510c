using UnityEngine;

public partial class CCorridors : MonoBehaviour {

	/// <summary>
	/// A corridor's own wedge around the direction to its pipe, CorridorHalfAngle degrees to each
	/// side. Like the global edges, the wedge runs counterclockwise from the left edge to the
	/// right one, so a vector toward the pipe passes the same two cross-product tests. Example: a
	/// pipe straight right (1, 0) at 15 degrees gives left (0.966, -0.259) and right (0.966,
	/// 0.259).
	/// </summary>
	void ComputeBorderVectors(Vector2 pipeOffset, out Vector2 leftEdge, out Vector2 rightEdge) {
		Vector2 dir = pipeOffset.normalized;
		float angle = CGameSettings.CorridorHalfAngle * Mathf.Deg2Rad;
		float cos = Mathf.Cos(angle);
		float sin = Mathf.Sin(angle);
		leftEdge = new Vector2(dir.x * cos + dir.y * sin, -dir.x * sin + dir.y * cos);
		rightEdge = new Vector2(dir.x * cos - dir.y * sin, dir.x * sin + dir.y * cos);
	}
}
