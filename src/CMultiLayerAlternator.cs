/*
 * Cross-fades layers so only m_CurrentLayer ends fully visible, moving each alpha by
 * Time.deltaTime / m_SwitchTime per frame. With 0.5 and 0.1 s frames, a switch takes five frames.
 * The component disables itself once all alphas settle, and SetLayer re-enables it.
 */
using UnityEngine;

public class CMultiLayerAlternator : MonoBehaviour {

	public int m_CurrentLayer;
	public CLayer[] m_Layers;
	public float m_SwitchTime;
	private float[] m_States;

	void Awake () {
		// m_CurrentLayer must be a valid index here; every other layer starts at alpha 0.
		m_States = new float[m_Layers.Length];
		m_States[m_CurrentLayer] = 1;
	}

	void Update() {
		bool running = false;

		for (int i = 0 ; i < m_Layers.Length ; ++i)
		{
			float alpha = m_States[i];

			if (m_CurrentLayer == i && alpha < 1)
			{
				alpha = Mathf.Clamp01(alpha + Time.deltaTime / m_SwitchTime);
			}
			else if (m_CurrentLayer != i && alpha > 0)
			{
				alpha = Mathf.Clamp01(alpha - Time.deltaTime / m_SwitchTime);
			}

			CLayer layer = m_Layers[i];
			if (layer != null)
			{
				layer.SetAlpha(alpha);
				layer.SetVisible(alpha > 0);
			}

			m_States[i] = alpha;
			running |= (m_CurrentLayer == i && alpha < 1) || (m_CurrentLayer != i && alpha > 0);
		}

		enabled = running;
	}

	public void SetLayer(int layer) {
		if (layer == m_CurrentLayer) {
			return;
		}

		enabled = true;
		m_CurrentLayer = layer;
	}
}
