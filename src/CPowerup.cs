/*
 * Animates a power-up icon and its count label from Update, without coroutines. StartPulsing
 * begins a loop of pulses and pauses in which each pulse is weaker and each pause longer, and a
 * one-shot pulse stops after the first pulse. ChangeCount and QuickBuy each play a single bump of
 * the icon and label; QuickBuy also shows the next count during the bump and restores the previous
 * one after. Pause freezes every timer, since Update returns before any of them advance.
 */
using UnityEngine;
using System;

public class CPowerup : MonoBehaviour
{
    /// <summary>
    /// Peak growth and lift of a pulse, as a fraction of the initial scale, before damping.
    /// </summary>
    public float m_AmplitudeFactor = .1f;       //relative to overall size
    public float m_PulsePeriod = .5f;
    public float m_StartDamping = 1.0f;
    public float m_DampingSlowdown = .015f;
    /// <summary>
    /// Length of a count-change or quick-buy bump, in real seconds while the time scale stays
    /// constant.
    /// </summary>
    public float c_CountChangePeriod = 1.0f;

    public GameObject m_UseEffectPrefab;
    
    public tk2dTextMesh m_CountText;

    private tk2dSprite m_Sprite;

    public string m_HighlightSprite;

    /// <summary>
    /// Pause after the first pulse; each later pause is m_DelayPeriodSlowdown longer.
    /// </summary>
    public float m_StartDelayPeriod;
    public float m_DelayPeriodSlowdown;

    private bool m_InProgress;
    private bool m_Paused;
    private Vector3 m_InitialScale;
    private Vector3 m_InitialCountScale;
    private float m_PulsingTime;
    private float m_DelayTime;
    private float m_CountChangeTime;
    private float m_QuickBuyTime;
    private int m_QuickBuyLastCount;
    private float m_ActDelayPeriod;
    private bool m_DoingPulse;
    private bool m_DoingDelay;
    private bool m_DoingCountChange;
    private bool m_DoingQuickBuy;
    /// <summary>
    /// Damping multiplier on the amplitude; drops by m_DampingSlowdown after every pause and never
    /// goes below 0. With the defaults 1.0 and 0.015 it reaches 0 after the 67th pause, and later
    /// pulses no longer move the icon.
    /// </summary>
    private float m_ActDamping;
    private bool m_OneShot;

    private int m_SpriteId;
    private int m_HighlightSpriteId;

    void Start()
    {
        m_InitialScale = transform.localScale;
        m_InitialCountScale = m_CountText.transform.localScale;
        m_Sprite = GetComponent<tk2dSprite>();
        m_SpriteId = m_Sprite.spriteId;
        m_HighlightSpriteId = m_Sprite.GetSpriteIdByName(m_HighlightSprite);
    }

    void Update()
    {
        // While paused no timer advances, so animations resume where they stopped.
        if(m_Paused)
            return;
        if(m_DoingCountChange)
        {
            UpdateCountChange();
        }
        if(m_DoingQuickBuy)
        {
            UpdateQuickBuy();
        }
        // Count-change and quick-buy bumps run even when no pulsing is in progress.
        if(!m_InProgress)
            return;

        UpdatePulsing();
        UpdateDelay();
    }

    public void PulseOneShot()
    {
        // StartPulsing clears m_OneShot, so the flag has to be set after calling it.
        StartPulsing();
        m_OneShot = true;
    }

    public void ChangeCount()
    {
        // Ignored while pulsing; a running quick-buy bump is replaced by this one.
        if(m_InProgress)
            return;
        if(m_DoingQuickBuy)
        {
            m_DoingQuickBuy = false;
        }
        m_DoingCountChange = true;
        m_CountChangeTime = 0.0f;
    }

    public void QuickBuy(int lastCount)
    {
        if(m_InProgress || m_DoingCountChange)
            return;

        // Shows the next count at once; UpdateQuickBuy puts lastCount back when the bump ends.
        // Example: lastCount 3 shows 4 for one period, then 3.
        UpdateCountText(lastCount + 1);

        m_DoingQuickBuy = true;
        m_QuickBuyTime = 0.0f;
        m_QuickBuyLastCount = lastCount;
    }
   
    public void UpdateCountText(int count)
    {
        m_CountText.text = count.ToString();
        m_CountText.Commit();
    }

    public void StartPulsing()
    {
        if(m_DoingCountChange)
        {
            m_DoingCountChange = false;
            ResetTransform();
        }
        // The use effect is spawned at the icon's x and y at a fixed depth of 500.
        Vector3 pos = new Vector3(transform.position.x, transform.position.y, 500.0f);
        Instantiate(m_UseEffectPrefab, pos, Quaternion.identity);
        m_InProgress = true;
        m_Paused = false;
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
        ResetTransform();
    }

    public void Pause(bool state)
    {
        m_Paused = state;
        ResetTransform();
    }

    public void SetHighlight(bool highlighted)
    {
        m_Sprite.spriteId = (highlighted) ? m_HighlightSpriteId : m_SpriteId;
    }

    private void ResetTransform()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, 0.0f, transform.localPosition.z);
        transform.localScale = m_InitialScale;
        m_CountText.transform.localScale = m_InitialCountScale;
    }

    private void UpdatePulsing()
    {
        if(!m_DoingPulse)
            return;

        // Pulse time is summed from scaled deltaTime and compared with a limit scaled by
        // timeScale, so the half period lasts m_PulsePeriod / 2 real seconds at any constant time
        // scale. Over it the sine goes 0 → 1 → 0; with the defaults, the first peak is 1 × 0.1,
        // giving scale × 1.1 and a lift of 0.1 × the initial y scale.
        if(m_PulsingTime <= m_PulsePeriod*Time.timeScale/2f)
        {
            float ampl = Mathf.Sin(Convert.ToSingle(2.0*Math.PI)*m_PulsingTime/(m_PulsePeriod*Time.timeScale)) * m_ActDamping*m_AmplitudeFactor;

            transform.localScale = m_InitialScale * (1f + ampl);
            transform.localPosition = new Vector3(transform.localPosition.x, ampl * m_InitialScale.y, transform.localPosition.z);
        }
        else
        {
            if(m_OneShot)
            {
                StopPulsing();
                return;
            }
            // After each full pulse the icon is reset and the pause begins; UpdateDelay in the
            // same frame already counts this frame's deltaTime toward it.
            m_DoingPulse = false;
            m_DoingDelay = true;
            ResetTransform();
            m_DelayTime = 0.0f;
        }

        m_PulsingTime += Time.deltaTime;
    }

    private void UpdateDelay()
    {
        if(!m_DoingDelay)
            return;

        if(m_DelayTime > m_ActDelayPeriod)
        {
            m_DoingDelay = false;
            m_DoingPulse = true;
            m_PulsingTime = 0.0f;

            // Each cycle lengthens the next pause and weakens the next pulse.
            m_ActDelayPeriod += m_DelayPeriodSlowdown;
            m_ActDamping -= m_DampingSlowdown;
            if(m_ActDamping < 0.0f)
                m_ActDamping = 0.0f;
        }

        m_DelayTime += Time.deltaTime;
    }

    private void UpdateCountChange()
    {
        if(!m_DoingCountChange)
            return;

        if(m_CountChangeTime < c_CountChangePeriod*Time.timeScale)
        {
            // This rises 0 → 1 → 0 over c_CountChangePeriod real seconds, as the pulse does. At
            // the peak the counter is twice its initial scale and the icon is lifted by
            // m_AmplitudeFactor × its initial y scale.
            float ampl = Mathf.Sin(Convert.ToSingle(Math.PI)* m_CountChangeTime/(c_CountChangePeriod*Time.timeScale));

            transform.localPosition = new Vector3(transform.localPosition.x, ampl * m_AmplitudeFactor* m_InitialScale.y, transform.localPosition.z);
            m_CountText.transform.localScale = m_InitialCountScale * (1f + ampl);
        }
        else
        {
            m_DoingCountChange = false;
        }

        m_CountChangeTime += Time.deltaTime;
    }

    private void UpdateQuickBuy()
    {
        if(!m_DoingQuickBuy)
            return;

        // Same bump as UpdateCountChange, timed by its own counter.
        if(m_QuickBuyTime < c_CountChangePeriod*Time.timeScale)
        {
            float ampl = Mathf.Sin(Convert.ToSingle(Math.PI)* m_QuickBuyTime/(c_CountChangePeriod*Time.timeScale));

            transform.localPosition = new Vector3(transform.localPosition.x, ampl * m_AmplitudeFactor* m_InitialScale.y, transform.localPosition.z);
            m_CountText.transform.localScale = m_InitialCountScale * (1f + ampl);
        }
        else
        {
            m_DoingQuickBuy = false;
            // At the end the count text goes back to the count before the purchase.
            UpdateCountText(m_QuickBuyLastCount);
        }

        m_QuickBuyTime += Time.deltaTime;
    }
}
