/*
 * Oscillates the object along the normalized m_ShakeDirection in local space with a sine of
 * m_Amplitude and m_Period. Each frame it translates by the change in the sine since the last
 * frame, so the motion adds to other movement, and StopShaking leaves the object where the wave
 * put it.
 */
using UnityEngine;

public class CLineShake : MonoBehaviour {

	bool m_Shaking = false;
	float m_StartTime;
	float m_LastSinValue;
	public Vector3 m_ShakeDirection = new Vector3(1, 0, 0);
	public float m_Amplitude = 100.0f;
	public float m_Period = 5.0f;
	Vector3 m_InitialPosition;

	void Start ()
	{
		m_InitialPosition = transform.position;
		m_ShakeDirection.Normalize();
	}

	void Update ()
	{
		if (m_Shaking)
		{
			float dt = Time.time - m_StartTime;
			float val = m_Amplitude * Mathf.Sin(2 * Mathf.PI * dt / m_Period);
			transform.Translate((val - m_LastSinValue) * m_ShakeDirection);
			m_LastSinValue = val;
		}
	}

	public void StartShaking ()
	{
		m_Shaking = true;
		m_StartTime = Time.time;
		m_LastSinValue = 0.0f;
	}

	public void StopShaking ()
	{
		m_Shaking = false;
	}

	public Vector3 GetInitialPosition ()
	{
		return m_InitialPosition;
	}
}
