/*
 * Blinks this object's material by raising its alpha and lowering it again once per period, with
 * optional single-period play, pause, and a stop that lets the current blink finish. Play resets
 * progress and shows the object, and Update derives the phase within the current period from the
 * accumulated time. Stop records the phase at the moment of the call, so Update can end the blink
 * once the phase wraps below it.
 */
using UnityEngine;

public class CBlinker : MonoBehaviour {

	bool m_InProgress = false;
	bool m_StopAfterFadeout = false;
	bool m_OneShot = false;

	bool m_Paused = false;
	
	public float m_Period = 2.0f;

	float m_ProgressTime = 0.0f;
	float m_PhaseDuringStop = 0.0f;

	// Update is called once per frame
	void Update () {
		if (!m_InProgress || m_Paused)
			return;

		// A one-shot ends after one full period.
		if (m_ProgressTime >= m_Period && m_OneShot) {
			Stop(true);
			return;
		}

		Color color = renderer.material.color;

		// Example: a period of 2 and progress of 2.5 give one whole period and a phase of 0.25, so
		// alpha is 0.5.
		float periodCount = Mathf.FloorToInt(m_ProgressTime / m_Period);

		float phase = (m_ProgressTime - periodCount * m_Period) / m_Period;

		// A stop without instant finishes the period: the phase wraps below the one at the stop. A
		// stop at phase 0 is already dark and ends at once.
		if (m_StopAfterFadeout && (phase < m_PhaseDuringStop || m_PhaseDuringStop == 0.0f)) {
			Stop(true);
			return;
		}

		if (phase < 0.5f) {
			color.a = phase * 2.0f;
		} else {
			color.a = (1.0f - phase) * 2.0f;
		}

		renderer.material.color = color;

		m_ProgressTime += Time.deltaTime;
	}

	public void Play() {
		m_StopAfterFadeout = false;
		m_InProgress = true;
		m_ProgressTime = 0.0f;
		m_Paused = false;
		m_OneShot = false;
		gameObject.active = true;
		gameObject.renderer.enabled = true;
		Color color = renderer.material.color;
		color.a = 0.0f;
		renderer.material.color = color;
	}

	public void Stop(bool instant) {
		if (m_InProgress == false)
			return;
		m_StopAfterFadeout = true;
		m_Paused = false;
		float periodCount = Mathf.FloorToInt(m_ProgressTime / m_Period);
		m_PhaseDuringStop = (m_ProgressTime - periodCount * m_Period) / m_Period;
		if (instant) {
			gameObject.active = false;
			m_InProgress = false;
		}
	}

	public void PlayOneShot() {
		if (m_InProgress)
			return;
		Play();
		m_OneShot = true;
	}

	public void Pause(bool state) {
		if (m_InProgress == false)
			return;
		m_Paused = state;
		gameObject.renderer.enabled = !state;
	}
}
