using UnityEngine;

/// <summary>
/// The two-finger zap: a line from the first finger to the second that destroys a cactus it
/// crosses. Enabled while the zap is drawn; no new item is spawned meanwhile.
/// </summary>
public class CZap : MonoBehaviour
{
	void Awake()
	{
		HideZap();
	}

	public void StartZap(CFlyingObject flyingObject, Vector3 start, Vector3 end)
	{
		enabled = true;
		renderer.enabled = true;
		UpdateZap(flyingObject, start, end, true);
	}

	/// <summary>
	/// The line is stretched between the two points; it zaps the cactus only when asked to.
	/// </summary>
	public void UpdateZap(CFlyingObject flyingObject, Vector3 start, Vector3 end, bool zapCactus)
	{
		Vector3 segment = end - start;
		transform.position = (start + end) * 0.5f;
		transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(segment.y, segment.x) * Mathf.Rad2Deg, Vector3.forward);
		transform.localScale = new Vector3(segment.magnitude, transform.localScale.y, 1.0f);

		if (zapCactus)
		{
			flyingObject.ZapCactus(start, end);
		}
	}

	public void HideZap()
	{
		renderer.enabled = false;
		enabled = false;
	}
}
