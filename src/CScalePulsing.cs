/*
 * Makes an object pulse in scale by half a sine wave and then wait, repeating with ever longer
 * waits and weaker pulses, or pulsing once in one-shot mode. StartPulsing or PulseOneShot start
 * it. Update alternates UpdatePulsing and UpdateDelay through the two m_Doing flags, and
 * StopPulsing restores the position and scale recorded at start.
 */
using UnityEngine;

public class CScalePulsing : MonoBehaviour 
{
    public float m_AmplitudeFactor = 0.2f;
    public float m_PulsePeriod = 0.25f;

    public float m_StartDelayPeriod = 1.0f;
    public float m_DelayPeriodSlowdown = 1.0f;

    public float m_StartDamping = 1.0f;
    public float m_DampingSlowdown = 0.1f;

    bool m_InProgress = false;
    bool m_Paused = false;

    Vector3 m_InitialPosition;
    Vector3 m_InitialScale;
    
    float m_PulsingTime;
    float m_DelayTime;
    float m_ActDelayPeriod;

    bool m_DoingPulse;
    bool m_DoingDelay;

    float m_ActDamping;

    bool m_OneShot;

   
    void Start()
    {
        // The initial scale is taken once here, while the initial position is retaken on every
        // StartPulsing or RefreshInitialPos.
        m_InitialScale = transform.localScale;
    }
	
	void Update () 
    {
        if(!m_InProgress || m_Paused)
            return;

        UpdatePulsing();
        UpdateDelay();
	}

    public void RefreshInitialPos()
    {
        m_InitialPosition = transform.position;
    }

    public void PulseOneShot()
    {
        StartPulsing();
        //pulsemode - oneshot
        m_OneShot = true;
    }

    public void StartPulsing()
    {
        m_InProgress = true;
        m_Paused = false;

        m_InitialPosition = transform.position;

        m_PulsingTime = 0.0f;
        m_DelayTime = 0.0f;
        m_ActDelayPeriod = m_StartDelayPeriod;
        m_ActDamping = m_StartDamping;

        m_DoingPulse = true;
        m_OneShot = false;
    }

    public void StopPulsing()
    {
        if(!m_InProgress)
            return;

        m_InProgress = false;
        transform.position = m_InitialPosition;
		transform.localScale = m_InitialScale;
    }

    public void Pause(bool state)
    {
        m_Paused = state;
    }

    #region private pulsing
    
    void UpdatePulsing()
    {
        if (!m_DoingPulse)
            return;

        // A pulse lasts half a period, so the scale rises and returns to its initial value. With
        // period 0.25 and timeScale 1 it ends after 0.125 s, peaking at 0.0625 s at initial * (1 +
        // damping * 0.2).
        if (m_PulsingTime <= m_PulsePeriod*Time.timeScale / 2)
        {
            Vector3 oldScale = transform.lossyScale;
            transform.localScale = m_InitialScale + m_ActDamping * m_AmplitudeFactor * Mathf.Sin(2 * Mathf.PI * m_PulsingTime / (m_PulsePeriod * Time.timeScale))*m_InitialScale;
            Vector3 newScale = transform.lossyScale;
            // Moves the object up by this frame's change in world y scale, and back down as it
            // shrinks.
            transform.Translate(Vector3.up * (newScale.y - oldScale.y));
        }
        else
        {
            // One-shot mode stops after the first pulse and restores position and scale.
            if (m_OneShot)
            {
                StopPulsing();
                return;
            }

            m_DoingPulse = false;
            m_DoingDelay = true;
            transform.position = m_InitialPosition;
            transform.localScale = m_InitialScale;
            m_DelayTime = 0.0f;
        }

        m_PulsingTime += Time.deltaTime;
    }

    void UpdateDelay()
    {
        if (!m_DoingDelay)
            return;

        if (m_DelayTime > m_ActDelayPeriod)
        {
            m_DoingDelay = false;
            m_DoingPulse = true;
            m_PulsingTime = 0.0f;

            // Each cycle waits longer and pulses weaker. With the defaults the waits are 1, 2, 3 s
            // and damping goes 1.0, 0.9, 0.8, reaching 0 after about ten pulses; after that,
            // pulses leave the scale unchanged.
            m_ActDelayPeriod += m_DelayPeriodSlowdown;
            m_ActDamping -= m_DampingSlowdown;

            if (m_ActDamping < 0)
                m_ActDamping = 0;
        }

        m_DelayTime += Time.deltaTime;
    }

    #endregion

}
