/*
 * Blinks two sprites in a triangle wave of m_Period seconds, with the second light showing only
 * near the peak. Play loops the blink and PlayOneShot runs a single period. Stop ends it at once
 * or after the current cycle, and Pause hides it while keeping its progress time.
 */
using UnityEngine;

public class CLightBlinker : MonoBehaviour {

	public tk2dSprite m_Light1GO;
	public tk2dSprite m_Light2GO;

	bool m_InProgress = false;
	bool m_StopAfterFadeout = false;
	bool m_OneShot = false;
	bool m_Paused = false;
	float m_ProgressTime = 0.0f;
	float m_PhaseDuringStop = 0.0f;
	public float m_Period = 2.0f;

	void Update() {
		if (!m_InProgress || m_Paused)
		{
			return;
		}

		if (m_ProgressTime >= m_Period && m_OneShot)
		{
			Stop(true);
			return;
		}

		Color clrNew = m_Light1GO.color;
		float phase = m_ProgressTime / m_Period;

		phase -= Mathf.FloorToInt(phase);
		if (m_StopAfterFadeout && (phase < m_PhaseDuringStop || m_PhaseDuringStop == 0.0f))
		{
			Stop(true);
			return;
		}

		// Phases 0 to 0.5 raise value from 0 to 1, and it then falls back. The second light stays
		// clear below 0.7 and is full at 1, so value 0.85 gives it alpha 0.5.
		float value = phase < 0.5f ? phase * 2 : (1 - phase) * 2;

		clrNew.a = value;
		m_Light1GO.color = clrNew;
		clrNew.a = value < 0.7f ? 0 : (value - 0.7f) / 0.3f;
		m_Light2GO.color = clrNew;

		m_ProgressTime += Time.deltaTime;
	}

	public void Play ()
	{
		m_StopAfterFadeout = false;
		m_InProgress = true;
		m_ProgressTime = 0.0f;
		m_Paused = false;
		m_OneShot = false;
		this.gameObject.SetActiveRecursively(true);

		Color clr = m_Light1GO.color;
		clr.a = 0.0f;
		m_Light1GO.color = clr;
		m_Light2GO.color = clr;
	}

	public void Stop (bool instant)
	{
		if (!m_InProgress)
		{
			return;
		}

		// A non-instant stop keeps running to the end of the period, until Update sees the phase
		// wrap below the phase recorded here. A stop at phase 0 is already dark and ends at once.
		m_StopAfterFadeout = true;
		m_Paused = false;

		m_PhaseDuringStop = m_ProgressTime / m_Period;
		m_PhaseDuringStop -= Mathf.FloorToInt(m_PhaseDuringStop);

		if (instant)
		{
			this.gameObject.SetActiveRecursively(false);
			m_InProgress = false;
		}
	}

	public void PlayOneShot ()
	{
		if (m_InProgress)
		{
			return;
		}

		Play();
		m_OneShot = true;
	}

	public void Pause (bool state)
	{
		if (!m_InProgress)
		{
			return;
		}

		m_Paused = state;
		// Pausing deactivates the object, so Update does not run again until Pause(false)
		// reactivates it.
		this.gameObject.SetActiveRecursively(!state);
	}
}
