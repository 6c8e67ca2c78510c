/*
 * Holds one item's angle on its parent ellipse, its slope offset and base scale, and applies the
 * position and scale the ellipse computes. Each angle change wraps into [0, 2π] and picks one of
 * three DOF materials by angle, swapping only when the level changes. Show and SetChildMaterial
 * act on the first child, found in Start.
 */
using UnityEngine;
using System.Collections;

public class CMovingEllipseItem : MonoBehaviour {

	protected CMovingEllipse m_ParentEllipse;
	
	protected float m_PosOnEllipse = 0;
	public float m_StartPosOnEllipse;
	protected float m_Slope;
	private const float c_MaxSlope = 0.05f;

	protected float m_ScaleRatio;
	protected Vector3 m_PosByEllipse;

	protected float m_FloatAmplitude;
	protected float m_FloatPhase;

	protected void Awake ()
	{
		// The scale at Awake is the base size; later scaling multiplies it, so a ratio of 1 keeps
		// the object as placed.
		m_SizeX = transform.localScale.x;
		m_SizeY = transform.localScale.y;

		m_DOFMaterials = new Material[3];
		m_DOFMaterials[0] = m_DOF_Level1;
		m_DOFMaterials[1] = m_DOF_Level2;
		m_DOFMaterials[2] = m_DOF_Level3;

		// The material array must be filled before UpdateDOF, which indexes it.
		m_PosOnEllipse = m_StartPosOnEllipse;
		UpdateDOF();
	}

	protected void Start ()
	{
		if (transform.GetChildCount() > 0)
		{
			Transform child = transform.GetChild(0);
			if (child)
			{
				m_BackImage = child.gameObject;
			}
		}
	}
	
	public void SetParentEllipse(CMovingEllipse ellipse)
	{
		m_ParentEllipse = ellipse;
	}

	public float GetPosOnEllipse ()
	{
		return m_PosOnEllipse;
	}

	public virtual void AddPosOnEllipse (float val)
	{
		m_PosOnEllipse += val;
		if (m_PosOnEllipse > 2 * Mathf.PI)
		{
			m_PosOnEllipse = m_PosOnEllipse % (2 * Mathf.PI);
		}
		if (m_PosOnEllipse < 0)
		{
			m_PosOnEllipse = 2 * Mathf.PI + (m_PosOnEllipse % (2 * Mathf.PI));
		}

		UpdateDOF();
	}

	public virtual void SetWorldPositionAndScale (Vector3 pos, float scale)
	{
		m_PosByEllipse = pos;
		m_ScaleRatio = scale;
		// Z scale is set to 1 whatever the base Z was.
		transform.localScale = new Vector3(m_SizeX * scale, m_SizeY * scale, 1);
		transform.position = m_PosByEllipse;
	}

	public void SetSlope (float val)
	{
		// SetSlope and AddSlope both keep the slope within ±0.05.
		if (val < -c_MaxSlope)
		{
			val = -c_MaxSlope;
		}
		if (val > c_MaxSlope)
		{
			val = c_MaxSlope;
		}
		m_Slope = val;
	}

	public void AddSlope (float val)
	{
		m_Slope += val;
		if (m_Slope < -c_MaxSlope)
		{
			m_Slope = -c_MaxSlope;
		}
		if (m_Slope > c_MaxSlope)
		{
			m_Slope = c_MaxSlope;
		}
	}

	public float GetSlope ()
	{
		return m_Slope;
	}

	public void Show(bool state, bool withChild)
	{
		if (!state)
		{
			gameObject.SetActiveRecursively(false);
		}
		else
		{
			// Showing activates only this object and, when asked, the back image. Hiding
			// deactivates every child.
			gameObject.active = true;
			if (m_BackImage && withChild)
			{
				m_BackImage.active = true;
			}
		}
	}

	public void SetTexture (Texture2D texture)
	{
		gameObject.renderer.material.mainTexture = texture;
	}

	public void SetChildMaterial (bool wrongSorted, Material material)
	{
		m_BackImage.renderer.material = material;
		m_BackImage.transform.localScale = new Vector3(2.4f, 2.4f, 1.0f);
	}

	public void SetFloating(bool state)
	{
		if (state)
		{
			StartCoroutine("FloatThread");
		}
		else
		{
			StopCoroutine("FloatThread");
		}
	}

	public virtual void TouchPhaseBegan (Vector3 pos)
	{
	}

	public virtual void TouchPhaseMoved (Vector3 pos)
	{
	}

	public virtual void TouchPhaseEnded (Vector3 pos)
	{
	}

	protected IEnumerator FloatThread ()
	{
		yield return 0;
	}

	// *********** DOF ***********
	public GameObject m_DOFGameObject;

	public Material m_DOF_Level1;
	public Material m_DOF_Level2;
	public Material m_DOF_Level3;

	protected Material[] m_DOFMaterials;
	
	/// <summary>
	/// Starts at -1 so the first UpdateDOF always assigns a material.
	/// </summary>
	protected int m_ActDOFLevel = -1;

	private void UpdateDOF ()
	{
		if (m_DOFGameObject == null)
		{
			return;
		}

		int newDOFLevel;
		// Angles strictly between 0 and π take level 2 and those between 4π/3 and 5π/3 take level
		// 0. The rest, including exactly 0 and π, take level 1.
		if (m_PosOnEllipse > 0 && m_PosOnEllipse < Mathf.PI)
		{
			newDOFLevel = 2;
		}
		else if (m_PosOnEllipse > 4f/3f * Mathf.PI && m_PosOnEllipse < 5f/3f * Mathf.PI)
		{
			newDOFLevel = 0;
		}
		else
		{
			newDOFLevel = 1;
		}

		if (m_ActDOFLevel != newDOFLevel)
		{
			m_DOFGameObject.renderer.material = m_DOFMaterials[newDOFLevel];
			m_ActDOFLevel = newDOFLevel;
		}
	}

	private GameObject m_BackImage;
	protected float m_SizeX;
	protected float m_SizeY;
}
