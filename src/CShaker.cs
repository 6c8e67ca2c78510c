using UnityEngine;

public class CShaker : MonoBehaviour
{
	/// <summary>
	/// Camera to shake.
	/// </summary>
    public CCamera m_Camera;

	/// <summary>
	/// The amplitude of shaking along X axis
	/// </summary>
	public Vector2 XAmplitude;

	/// <summary>
	/// The amplitude of shaking along Y axis.
	/// </summary>
    public Vector2 YAmplitude;

	/// <summary>
	/// The minimal and the maximal amount of camera zoom.
	/// </summary>
    public Vector2 ZoomAmplitude;
	
	/// <summary>
	/// Fade in time.
	/// </summary>
    public float FadeIn;
	
	/// <summary>
	/// Fade out time.
	/// </summary>
    public float FadeOut;

	/// <summary>
	/// Determines the random time stretch.
	/// </summary>
	public Vector2 RandomTimeStretch;
	
	/// <summary>
	/// Specifies where the shaking should affect.
	/// </summary>
    public GameObject[] AffectedObjects;

	/// <summary>
	/// Period along X axis. If zero it will not appear.
	/// </summary>
    public float XPeriod;
	
	/// <summary>
	/// Period along Y axis. If zero it will not appear.
	/// </summary>
    public float YPeriod;
	
	/// <summary>
	/// Period of zooming. If zero it will not appear.
	/// </summary>
    public float ZoomPeriod;

   
    private float m_ActTime;
    private Vector3 m_Shake;
    private float m_CurrentFade;
    private bool m_Stopping;
    private bool m_OneShot;

    /// <summary>
    /// Every enable resets the shake to time 0 with zero fade.
    /// </summary>
    void OnEnable()
    {
        Start();
    }

    //restore initial position
    void OnDisable()
    {
        // Undoes the same integer-truncated offset and zoom that Update applied, so objects return
        // to where they were.
        Vector3 prevPos = new Vector3((int)m_Shake.x, (int)m_Shake.y, 0.0f);

        if (m_Camera != null)
        {
            m_Camera.m_OrthoSizeChange -= m_Shake.z;
            foreach (GameObject go in AffectedObjects)
            {
                if (go != null)
                {
                    go.transform.localPosition -= prevPos;
                }
            }
        }

        m_Shake = Vector3.zero;
    }

    void Update ()
	{
        //common
        if (!m_Stopping && m_CurrentFade < 1.0f)
        {
            // With FadeIn at 0, full strength is reached in one frame.
            m_CurrentFade = Mathf.Clamp01(m_CurrentFade + (FadeIn == 0.0f ? 1.0f : Time.deltaTime / FadeIn));
        }

        if (m_Stopping)
        {
            m_CurrentFade -= (FadeOut == 0.0f ? 1.0f : (Time.deltaTime / FadeOut));
            if (m_CurrentFade <= 0.0f)
            {
                enabled = false;
                return;
            }
        }

        if (m_OneShot)
        {
            // One shot: strength rises linearly over FadeIn, then falls over FadeOut. It is
            // measured in stretched time, not real time.
            if (m_ActTime < FadeIn)
            {
                m_CurrentFade = m_ActTime / FadeIn;
            }
            else
            {
                m_CurrentFade = 1.0f - (m_ActTime - FadeIn) / FadeOut;

                if (m_CurrentFade <= 0.0f)
                {
                    enabled = false;
                    return;
                }
            }
        }

        // Each frame advances time by a random factor between RandomTimeStretch.x and .y, so the
        // motion is irregular.
        m_ActTime += Time.deltaTime * Random.Range(RandomTimeStretch.x, RandomTimeStretch.y);
        Vector3 prevShake = m_Shake;

        // X and Y swing between amplitude .x and .y. Zoom only reaches the midpoint. Example:
        // ZoomAmplitude (0, 2) gives 0 to 1. All values are scaled by the current fade.
        m_Shake = m_CurrentFade * new Vector3(
        XPeriod == 0.0f ? 0.0f : (XAmplitude.x + (XAmplitude.y - XAmplitude.x) * ((Mathf.Cos(2 * Mathf.PI * m_ActTime / XPeriod) * 0.5f) + 0.5f)),
        YPeriod == 0.0f ? 0.0f : (YAmplitude.x + (YAmplitude.y - YAmplitude.x) * ((Mathf.Sin(2 * Mathf.PI * m_ActTime / YPeriod) * 0.5f) + 0.5f)),
        ZoomPeriod == 0.0f ? 0.0f : ZoomAmplitude.x + 0.5f * (ZoomAmplitude.y - ZoomAmplitude.x) * (Mathf.Sin(2 * Mathf.PI * m_ActTime / ZoomPeriod) * 0.5f + 0.5f));

        //to prevent jittering
        Vector3 prevPos = new Vector3((int)prevShake.x, (int)prevShake.y, 0.0f);
        // Only the change between truncated offsets is applied, so objects move by whole units and
        // their total shift always equals the current truncated offset.
        Vector3 nowPos = new Vector3((int)m_Shake.x, (int)m_Shake.y, 0.0f);
        // Applied as a delta so other contributions to m_OrthoSizeChange are kept.
        m_Camera.m_OrthoSizeChange += m_Shake.z - prevShake.z;

        foreach (GameObject go in AffectedObjects)
        {
            go.transform.localPosition += nowPos - prevPos;
        }

	}

	/// <summary>
	/// Starts shaking, continuous until Stop. A shake already running is undone first.
	/// </summary>
    public void Start()
    {
        OnDisable();
        enabled = true;
        m_ActTime = 0;
        m_Shake = Vector2.zero;
        m_CurrentFade = 0;
        m_Stopping = false;
        m_OneShot = false;
    }

	/// <summary>
	/// Stops shaking with fade out.
	/// </summary>
    public void Stop()
    {
        m_Stopping = true;
    }

	/// <summary>
	/// Calls Start and shakes only for FadeIn+FadeOut time.
	/// </summary>
    public void OneShot()
    {
        Start();
        m_OneShot = true;
    }

	/// <summary>
	/// Returns FadeIn + FadeOut.
	/// </summary>
	/// <returns>FadeIn + FadeOut.</returns>
    public float GetShakeTime()
    {
        return FadeIn + FadeOut;
    }

	/// <summary>
	/// Returns shake vector.
	/// </summary>
	/// <returns>x = AmplitudeX, y = AmplitudeY, z = AmplitudeZoom.</returns>
    public Vector3 GetShakeVector()
    {
        return m_Shake;
    }

}
