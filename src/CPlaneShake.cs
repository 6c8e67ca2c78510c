/*
 * Shakes the object along local X and Y with independent sine waves, translating by each frame's
 * change in the wave values. StartShaking first snaps it back to the initial position, so each
 * shake oscillates around that point.
 */
using UnityEngine;

public class CPlaneShake : MonoBehaviour {

	bool m_Shaking = false;
	float m_StartTime;
	Vector3 m_InitialPosition;
	float m_LastSinValueX;
	float m_LastSinValueY;
	public float m_AmplitudeX = 100.0f;
	public float m_PeriodX = 5.0f;
	public float m_AmplitudeY = 100.0f;
	public float m_PeriodY = 5.0f;
	
	public Vector3 m_InitialPositionOverride = Vector3.zero;

	void Awake ()
	{
		// A zero override means the current position is used, so the origin itself cannot be given
		// as an override.
		m_InitialPosition = m_InitialPositionOverride == Vector3.zero ? transform.position : m_InitialPositionOverride;
	}

	void Update ()
	{
		if (m_Shaking)
		{
			float dt = Time.time - m_StartTime;
			float valX = m_AmplitudeX * Mathf.Sin(2 * Mathf.PI * dt / m_PeriodX);
			float valY = m_AmplitudeY * Mathf.Sin(2 * Mathf.PI * dt / m_PeriodY);
			transform.Translate(((valX - m_LastSinValueX) * Vector3.right) + ((valY - m_LastSinValueY) * Vector3.up));
			m_LastSinValueX = valX;
			m_LastSinValueY = valY;
		}
	}

	public void StartShaking ()
	{
		m_Shaking = true;
		m_StartTime = Time.time;
		m_LastSinValueX = 0.0f;
		m_LastSinValueY = 0.0f;
		
		transform.position = m_InitialPosition;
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
