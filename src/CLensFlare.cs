/*
 * Lays a row of flare sprites along a line from StartPoint to a moving end point and sweeps that
 * end point across the view. StartEffect shows the parts, picks a from/to pair for the end point
 * by start side and starts the timer. The caller then drives the sweep through SetPhase, which
 * moves the end point and sets the fade. Update repositions the parts while running and calls
 * StopEffect after Timeout seconds; SetPhase also stops it once the phase leaves [0, 1).
 */
using UnityEngine;

public class CLensFlare : MonoBehaviour {

	public GameObject[] Parts;
	public Vector2[] PartPositions;

	public bool Launch = false;
	public float Timeout;
	public float TimeoutFade;
	public float Fade;

	public Vector3 StartPoint;
	public Vector3 EndPoint;

	private float m_StartTime;
	private bool m_Running;
	private ELensFlareStart m_Start;

	private Vector3 m_FromEndPoint;
	private Vector3 m_ToEndPoint;
	private Vector3 m_CurrentEndPoint;

	const float c_EndPointPositionX = 774;
	const float c_EndPointPositionY = 682;

	void Start () {
		UpdateParts();
	}

	void Update () {
		if (m_Running)
		{
			UpdateParts();
			if (Time.time - m_StartTime > Timeout)
			{
				StopEffect();
			}
		}
	}

	/// <summary>
	/// Each part sits PartPositions[i].x of the way along the line and PartPositions[i].y units off
	/// it along the unit perpendicular in the XY plane. For example, StartPoint at the origin, end
	/// (100, 0, 0) and entry (0.5, 10) give (50, 10, 0). PartPositions needs at least as many
	/// entries as Parts.
	/// </summary>
	private void UpdateParts ()
	{
		Vector3 diff = m_CurrentEndPoint - StartPoint;
		Vector3 perpVector = new Vector3(-diff.y, diff.x, diff.z).normalized;
		for (int i = 0; i < Parts.Length; ++i)
		{
			GameObject go = Parts[i];
			go.transform.localPosition = StartPoint + PartPositions[i].x * diff + PartPositions[i].y * perpVector;
		}
	}

	private void SetVisibility (bool visible)
	{
		for (int i = 0; i < Parts.Length; ++i)
		{
			GameObject go = Parts[i];
			go.renderer.enabled = visible;
		}
	}

	public void StopEffect ()
	{
		m_Running = false;
		SetVisibility(false);
		m_Start = ELensFlareStart.NONE;
	}

	public void StartEffect (ELensFlareStart start)
	{
		SetVisibility(true);
		m_StartTime = Time.time;
		m_Running = true;
		m_Start = start;

		// LEFT and RIGHT sweep horizontally at a random height, e.g. LEFT goes from x = 774 to x =
		// -774 with y kept. TOP and BOTTOM flip y instead and keep a random x. Any other value
		// leaves both end points at zero.
		float x = 0, y = 0;
		bool mirrorY = false;
		switch (start)
		{
		case ELensFlareStart.LEFT:
			x = c_EndPointPositionX;
			y = Random.Range(-c_EndPointPositionY, c_EndPointPositionY);
			break;
		case ELensFlareStart.RIGHT:
			x = -c_EndPointPositionX;
			y = Random.Range(-c_EndPointPositionY, c_EndPointPositionY);
			break;
		case ELensFlareStart.TOP:
			x = Random.Range(-c_EndPointPositionX, c_EndPointPositionX);
			y = c_EndPointPositionY;
			mirrorY = true;
			break;
		case ELensFlareStart.BOTTOM:
			x = Random.Range(-c_EndPointPositionX, c_EndPointPositionX);
			y = -c_EndPointPositionY;
			mirrorY = true;
			break;
		default:
			break;
		}

		m_FromEndPoint = new Vector3(x, y, 0);
		if (mirrorY)
		{
			m_ToEndPoint = new Vector3(x, -y, 0);
		}
		else
		{
			m_ToEndPoint = new Vector3(-x, y, 0);
		}
	}

	public void SetPhase (float phase)
	{
		m_CurrentEndPoint = Vector3.Lerp(m_FromEndPoint, m_ToEndPoint, phase);

		// Ramps in over the first Fade of the phase and out over the last; with Fade 0.2, phases
		// 0.1 and 0.9 both give 0.5. The Min then fades out over the final TimeoutFade seconds
		// before Timeout.
		float fade = 1.0f;
		if (phase < Fade)
		{
			fade = phase / Fade;
		}
		if (phase > 1 - Fade)
		{
			fade = 1 - (phase - (1 - Fade)) / Fade;
		}
		fade = Mathf.Min(fade, (Timeout - (Time.time - m_StartTime)) / TimeoutFade);

		if (Parts.Length > 0)
		{
			// Only the first part's shared material is tinted, so every renderer using that
			// material takes the same alpha.
			Parts[0].renderer.sharedMaterial.color = new Color(1,1,1,fade);
		}

		if (phase >= 1.0f || phase < 0.0f)
		{
			if (m_Running)
			{
				StopEffect();
			}
		}
	}

	public ELensFlareStart GetStart ()
	{
		return m_Start;
	}
}
