/*
 * Keeps a UI time step that ignores Time.timeScale. Init seeds it from real time, and each call to
 * Update recomputes deltaTime for readers such as the UI sprite animator.
 */
using UnityEngine;

/// <summary>
/// Implements frame independent timing for UI components
/// </summary>
public static class tk2dUITime {
	static double lastRealTime = 0.0f;
	
	static float _deltaTime = 1.0f / 60.0f;
	public static float deltaTime { get { return _deltaTime; } }
	
	public static void Init() {
		lastRealTime = Time.realtimeSinceStartup;
		_deltaTime = Time.maximumDeltaTime;
	}
	
	public static void Update() {
		float currentRealTime = Time.realtimeSinceStartup;
		// At a near-zero timeScale, dividing by it would blow up, so elapsed real time is used
		// instead, capped at 1/15 s so that a stall gives no huge step.
		if (Time.timeScale < 0.001f) {
			_deltaTime = Mathf.Min(1.0f / 15.0f, (float)(currentRealTime - lastRealTime));
		} else {
			// Example: a deltaTime of 0.01 at timeScale 0.5 gives 0.02, the unscaled step.
			_deltaTime = Time.deltaTime / Time.timeScale;
		}
		lastRealTime = currentRealTime;
	}
}
