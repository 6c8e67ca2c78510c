/*
 * Scrolls layered background objects sideways in proportion to a slope value, drifts cloud objects
 * leftward with wraparound, and cross-fades between a normal and a fast set of objects. Callers
 * adjust the slope through AddSlope or SetSlope. LateUpdate then recomputes the horizontal range
 * from the main camera and moves the layers only when the slope or the range has changed.
 * ChangeMode puts every listed renderer onto FadeMaterial, UpdateModeChange steps its alpha each
 * frame, and when the fade ends the saved materials are restored and only one set stays active.
 * Start must run first, because it caches the transforms, the base positions and the renderers'
 * own materials.
 */
using UnityEngine;
using System.Collections.Generic;

public class CBackground : MonoBehaviour {

	/// <summary>
	/// Parallax factors: each layer moves by the shared offset times its ratio, so the sky moves
	/// fully, nearer layers move less, and the foreground moves the opposite way.
	/// </summary>
	const float c_SkyRatio = 1.0f;
	const float c_LandscapeBackRatio = 0.75f;
	const float c_LandscapeMiddleRatio = 0.5f;
	const float c_LandscapeFrontRatio = 0.25f;
	const float c_LandscapeForegroundRatio = -0.25f;
	const float c_CloudMovementSpeed = 20.0f;
	const float c_ModeChangeSpeed = 2.0f;

	public GameObject m_SkyGO;
	public GameObject m_LandscapeBackGO;
	public GameObject m_LandscapeMiddleGO;
	public GameObject m_LandscapeFrontGO;
	public GameObject m_LandscapeForegroundGO;
	public List<GameObject> m_NormalCloudsGOs;
	public List<GameObject> m_NormalGOs;
	public List<Renderer> m_NormalRenderers;
	public List<GameObject> m_FastCloudsGOs;
	public List<GameObject> m_FastGOs;
	public List<Renderer> m_FastRenderers;
	public Material FadeMaterial;

	/// <summary>
	/// Starts at the value UpdateRange yields when orthographicSize * aspect equals 1024.
	/// </summary>
	float m_ActRange = 237.0f;
	float m_LastActRange = 237.0f;

	float m_ActSlope = 0.0f;
	float m_LastActSlope = 0.0f;

	Transform m_SkyTransform;
	Transform m_LandscapeBackTransform;
	Transform m_LandscapeMiddleTransform;
	Transform m_LandscapeFrontTransform;
	Transform m_LandscapeForegroundTransform;

	Vector3 m_SkyPosition;
	Vector3 m_LandscapeBackPosition;
	Vector3 m_LandscapeMiddlePosition;
	Vector3 m_LandscapeFrontPosition;
	Vector3 m_LandscapeForegroundPosition;

	float m_ModePhase = 0;
	bool m_FastMode = false;
	bool m_ChangingMode = false;

	List<Material> m_NormalMaterials = new List<Material>();
	List<Material> m_FastMaterials = new List<Material>();

	/// <summary>
	/// World x of this object at Start; clouds wrap between 1500 units left and 1500 units right of
	/// it.
	/// </summary>
	float m_CloudOffset;

	// Use this for initialization
	void Start () {
		m_SkyTransform = m_SkyGO.transform;
		m_LandscapeBackTransform = m_LandscapeBackGO.transform;
		m_LandscapeMiddleTransform = m_LandscapeMiddleGO.transform;
		m_LandscapeFrontTransform = m_LandscapeFrontGO.transform;

		m_SkyPosition = m_SkyTransform.localPosition;
		m_LandscapeBackPosition = m_LandscapeBackTransform.localPosition;
		m_LandscapeMiddlePosition = m_LandscapeMiddleTransform.localPosition;
		m_LandscapeFrontPosition = m_LandscapeFrontTransform.localPosition;
		if (m_LandscapeForegroundGO) {
			m_LandscapeForegroundTransform = m_LandscapeForegroundGO.transform;
			m_LandscapeForegroundPosition = m_LandscapeForegroundTransform.localPosition;
		}

		// Saved in renderer order, so index i of each material list matches index i of its
		// renderer list; ChangeMaterials relies on that pairing.
		foreach (var r in m_FastRenderers)
			m_FastMaterials.Add(r.material);
		foreach (var r in m_NormalRenderers)
			m_NormalMaterials.Add(r.material);

		m_CloudOffset = transform.position.x;
	}
	
	// Update is called once per frame
	void Update () {
		UpdateModeChange();
		UpdateClouds();
	}

	void LateUpdate() {
		UpdateRange();
		// Runs after all Update calls, so slope changes made elsewhere this frame are applied
		// once, and layers are moved only when the slope or the camera range has changed.
		if (m_LastActSlope != m_ActSlope || m_LastActRange != m_ActRange) {
			m_LastActSlope = m_ActSlope;
			m_LastActRange = m_ActRange;
			UpdateSlope();
		}
	}

	public void AddSlope(float val) {
		m_ActSlope += val;
		m_ActSlope = Mathf.Clamp(m_ActSlope, -1.0f, 1.0f);
	}

	public void SetSlope(float val) {
		val = Mathf.Clamp(val, -1.0f, 1.0f);
		// Eases toward the clamped target instead of jumping: at 60 frames per second about a
		// sixth of the remaining gap closes each frame.
		m_ActSlope = Mathf.Lerp(m_ActSlope, val, Time.deltaTime * 10.0f);
	}

	public float GetSlope() {
		return m_ActSlope;
	}

	public void ChangeMode(bool fast) {
		m_FastMode = fast;
		m_ChangingMode = true;
		// Both sets are activated and given the fade material so one can fade out while the other
		// fades in; UpdateModeChange runs at once so the first alpha is applied this frame.
		ChangeMaterials(true);
		foreach (var go in m_NormalGOs)
			go.SetActiveRecursively(true);
		foreach (var go in m_FastGOs)
			go.SetActiveRecursively(true);
		UpdateModeChange();
	}

	/// <summary>
	/// Switches immediately with no fade: only the set matching the mode stays active.
	/// </summary>
	public void SwitchMode(bool fast) {
		m_FastMode = fast;
		foreach (var go in m_NormalGOs)
			go.SetActiveRecursively(!m_FastMode);
		foreach (var go in m_FastGOs)
			go.SetActiveRecursively(m_FastMode);
	}

	void UpdateRange() {
		// Example: orthographicSize 512 and aspect 1.5 give a half-width of 768, so the range is
		// 237 - (768 - 1024) = 493.
		m_ActRange = 237.0f - (Camera.main.orthographicSize * Camera.main.aspect - 1024.0f);
	}

	void UpdateSlope() {
		// Example: range 237 and slope 0.5 give 118.5, so the sky moves 118.5, back 88.875, middle
		// 59.25, front 29.625 and foreground -29.625.
		float tmpOffsetDistance = m_ActRange * m_ActSlope;

		m_SkyPosition.x = tmpOffsetDistance * c_SkyRatio;
		m_LandscapeBackPosition.x = tmpOffsetDistance * c_LandscapeBackRatio;
		m_LandscapeMiddlePosition.x = tmpOffsetDistance * c_LandscapeMiddleRatio;
		m_LandscapeFrontPosition.x = tmpOffsetDistance * c_LandscapeFrontRatio;

		m_SkyTransform.localPosition = m_SkyPosition;
		m_LandscapeBackTransform.localPosition = m_LandscapeBackPosition;
		m_LandscapeMiddleTransform.localPosition = m_LandscapeMiddlePosition;
		m_LandscapeFrontTransform.localPosition = m_LandscapeFrontPosition;
		// The foreground layer is optional; Start caches its transform only when it is assigned.
		if (m_LandscapeForegroundGO != null) {
			m_LandscapeForegroundPosition.x = tmpOffsetDistance * c_LandscapeForegroundRatio;
			m_LandscapeForegroundTransform.localPosition = m_LandscapeForegroundPosition;
		}
	}

	void UpdateModeChange() {
		if (m_ChangingMode) {
			// Phase moves toward 1 for fast mode and toward 0 for normal mode at 2 per second, so
			// a full fade takes half a second; clamping makes it land exactly on an end value.
			m_ModePhase = Mathf.Clamp01(m_ModePhase + (m_FastMode ? Time.deltaTime * c_ModeChangeSpeed : -Time.deltaTime * c_ModeChangeSpeed));
			Color fastColor = new Color(1.0f, 1.0f, 1.0f, m_ModePhase);
			Color normalColor = new Color(1.0f, 1.0f, 1.0f, 1.0f - m_ModePhase);
			foreach (var r in m_FastRenderers)
				r.material.color = fastColor;
			foreach (var r in m_NormalRenderers)
				r.material.color = normalColor;
			// At either end the fade is over: the original materials come back and the hidden set
			// is deactivated.
			if (m_ModePhase == 0 || m_ModePhase == 1) {
				m_ChangingMode = false;
				ChangeMaterials(false);
				SwitchMode(m_FastMode);
			}
		}
	}

	void UpdateClouds() {
		// Both cloud sets move during a fade, since both are visible then.
		if (!m_FastMode || m_ChangingMode)
		for(int i = 0; i < m_NormalCloudsGOs.Count; i++) {
			UpdateCloud(m_NormalCloudsGOs[i].transform);
		}
		if (m_FastMode || m_ChangingMode)
		for(int i = 0; i < m_FastCloudsGOs.Count; i++) {
			UpdateCloud(m_FastCloudsGOs[i].transform);
		}	
	}

	void UpdateCloud(Transform tr) {
		// A cloud more than 1500 units left of the start offset jumps to 1500 units right of it,
		// then keeps drifting left at 20 units per second along its local x axis.
		if (tr.position.x - m_CloudOffset < -1500) {
			Vector3 pos = tr.position;
			pos.x = m_CloudOffset + 1500;
			tr.position = pos;
		}

		tr.Translate(-c_CloudMovementSpeed * Time.deltaTime, 0, 0);
	}

	void ChangeMaterials(bool fading) {
		if (fading) {
			for(int i = 0; i < m_FastRenderers.Count; i++) {
				Renderer r = m_FastRenderers[i];
				r.material = FadeMaterial;
				// The fade material takes each renderer's original texture, so the image stays the
				// same and only the alpha changes.
				r.material.mainTexture = m_FastMaterials[i].mainTexture;
			}
			for(int i = 0; i < m_NormalRenderers.Count; i++) {
				Renderer r = m_NormalRenderers[i];
				r.material = FadeMaterial;
				r.material.mainTexture = m_NormalMaterials[i].mainTexture;
			}
		} else {
			for(int i = 0; i < m_FastRenderers.Count; i++)
				m_FastRenderers[i].material = m_FastMaterials[i];
			for(int i = 0; i < m_NormalRenderers.Count; i++)
				m_NormalRenderers[i].material = m_NormalMaterials[i];
		}
	}

}
