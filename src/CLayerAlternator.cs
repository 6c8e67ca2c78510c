/*
 * Cross-fades between a main and a second CLayer using m_State, where 0 shows only the main layer
 * and 1 only the second. ChangeLayer picks the target and enables Update. Update then moves
 * m_State toward it at 1 / m_SwitchTime per second and disables itself on arrival. A separate
 * overall alpha, set by SetAlpha or the fade coroutines, multiplies both layers' shares.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CLayerAlternator : MonoBehaviour
{
	public CLayer m_MainLayer;
	public CLayer m_SecondLayer;

	public float m_SwitchTime;
	public float m_SecondLayerMinTime;

	private float m_State = 0.0f;
	private float m_SecondLayerTime = 0.0f;
	private bool m_ShowMainLayer = true;
	/// <summary>
	/// Kept so that Update reapplies the current overall fade while the cross-fade runs.
	/// </summary>
	private float m_Alpha = 1.0f;

	void Update()
	{
		if (m_ShowMainLayer)
		{
			// After a switch back to main, the second layer keeps fading in until it has been up
			// for m_SecondLayerMinTime, counted from ChangeLayer(false), which stamps the time.
			if (Time.time - m_SecondLayerTime >= m_SecondLayerMinTime)
			{
				m_State = Mathf.Clamp01(m_State - (Time.deltaTime / m_SwitchTime));
			}
			else
			{
				m_State = Mathf.Clamp01(m_State + (Time.deltaTime / m_SwitchTime));
			}
			SetAlpha(m_Alpha);

			if (m_State <= 0.0f)
			{
				enabled = false;
			}
		}
		else
		{
			m_State = Mathf.Clamp01(m_State + (Time.deltaTime / m_SwitchTime));
			SetAlpha(m_Alpha);

			if (m_State >= 1.0f)
			{
				enabled = false;
			}
		}
	}

	public void SetAlpha(float alpha)
	{
		m_Alpha = alpha;

		// With state 0.25 and alpha 0.8, the main layer gets 0.6 and the second gets 0.2. The two
		// shares always sum to m_Alpha.
		m_MainLayer.SetAlpha((1.0f - m_State) * m_Alpha);
		m_SecondLayer.SetAlpha(m_State * m_Alpha);
	}

	public void ChangeLayer(bool mainLayer)
	{
		// Update is enabled only if m_State is not already at the requested end.
		if (mainLayer && m_State > 0.0f ||
		    !mainLayer && m_State < 1.0f)
		{
			enabled = true;
		}
		else
		{
			enabled = false;
		}

		m_ShowMainLayer = mainLayer;
		if (!mainLayer)
		{
			// Stamped only when switching to the second layer, which is when the minimum display
			// time starts counting.
			m_SecondLayerTime = Time.time;
		}
	}

	public IEnumerator FadeIn(float fadeTime, bool restartShake)
	{
		if (restartShake)
		{
			m_MainLayer.ResetShake();
			m_SecondLayer.ResetShake();
		}
		
		SetVisible(true);
		
		float phase = 0.0f;
		while (phase < 1.0f)
		{
			phase = Mathf.Clamp01(phase + Time.deltaTime / fadeTime);
			SetAlpha(phase);
			yield return 0;
		}
		
		if (restartShake)
		{
			m_MainLayer.StartShake();
			m_SecondLayer.StartShake();
		}
	}
	
	public IEnumerator FadeOut(float fadeTime)
	{
		float phase = 0.0f;
		while (phase < 1.0f)
		{
			phase = Mathf.Clamp01(phase + Time.deltaTime / fadeTime);
			SetAlpha(1.0f - phase);
			yield return 0;
		}
		
		SetVisible(false);
	}
	
	public void SetVisible(bool visible)
	{
		m_MainLayer.SetVisible(visible);
		m_SecondLayer.SetVisible(visible);
	}

	public float GetState()
	{
		return m_State;
	}
}
