/*
 * Places items around an ellipse, rotates them as a carousel and settles on fixed stops (indents).
 * Start binds each item, positions it and records its starting angle as an indent. RotateItems
 * adds the angle to every item, subtracts it from m_ActRotation (kept in [0, 2π]) and plays a
 * buzzer on period crossings. The RotateTo coroutines animate to the neighbouring indent in about
 * half a second, and touch input goes to the item at m_ActIndent, with optional coasting after
 * release.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CMovingEllipse : MonoBehaviour {

	public float m_LengthA = 512;
	public float m_LengthB = 359;
	public float m_YAttitude = 30;
	public bool m_InverseZAxis = false;

	public bool m_ItemsFloating = false;

	private float m_ActRotation;
	public List<GameObject> m_Items;

	public bool m_DynamicsOn = false;
	public float m_AngleDeceleration = 10;
	private float m_ActAngularSpeed;

	private List<CMovingEllipseItem> m_EllipseItems = new List<CMovingEllipseItem>();
	private List<float> m_Indents = new List<float>();
	private int m_ActIndent = 0;
	private int m_PreActIndent = 0;
	private bool m_IsRotating = false;

	public GameObject m_TouchAreaLeftTopCorner;
	public GameObject m_TouchAreaRightBottomCorner;

	public AudioSource m_BuzzerSound;
	public float m_BuzzerPeriod;
	bool m_Empty = false;

	void Start () {
		foreach (GameObject itemGO in m_Items)
		{
			CMovingEllipseItem item = itemGO.GetComponent<CMovingEllipseItem>();
			item.SetParentEllipse(this);
			UpdateItem(item);
			if (m_ItemsFloating)
			{
				item.SetFloating(true);
			}
			m_EllipseItems.Add(item);
			m_Indents.Add(item.GetPosOnEllipse());
		}

		m_ActRotation = 4.71f;
		m_ActIndent = 0;
		m_PreActIndent = 0;
		m_Empty = false;
	}

	public void AddSlope (float val)
	{
		foreach (CMovingEllipseItem item in m_EllipseItems)
		{
			item.AddSlope(val);
			UpdateItem(item);
		}
	}

	public void SetSlope (float val)
	{
		foreach (CMovingEllipseItem item in m_EllipseItems)
		{
			item.SetSlope(val);
			UpdateItem(item);
		}
	}

	public void RemoveItems ()
	{
		for (int i = 0 ; i < m_EllipseItems.Count ; ++i)
		{
			m_EllipseItems[i].Show(false, true);
		}
		m_Empty = true;
	}

	public void ShowItem (int index, Texture2D texture, bool wrongSorted, Material childMaterial = null)
	{
		m_Empty = false;
		m_EllipseItems[index].Show(true, true);
		m_EllipseItems[index].SetTexture(texture);
		if (childMaterial)
			m_EllipseItems[index].SetChildMaterial(wrongSorted, childMaterial);
	}

	public void RotateItems (float angleRad)
	{
		if (m_BuzzerSound != null && !m_Empty)
		{
			// The buzzer plays whenever the rotation crosses a multiple of m_BuzzerPeriod; with a
			// period of 0.5, going from 0.9 to 1.1 changes the index from 1 to 2. A wrap past 0
			// also changes it.
			int oldIndent = (int)(m_ActRotation / m_BuzzerPeriod);
			m_ActRotation -= angleRad;
			if (m_ActRotation > 2 * Mathf.PI)
			{
				m_ActRotation = m_ActRotation % (2 * Mathf.PI);
			}
			if (m_ActRotation < 0)
			{
				// Negative angles wrap upward, e.g. -0.1 becomes 2π - 0.1.
				m_ActRotation = 2 * Mathf.PI + (m_ActRotation % (2 * Mathf.PI));
			}
			int newIndent = (int)(m_ActRotation / m_BuzzerPeriod);

			if (oldIndent != newIndent)
			{
				m_BuzzerSound.Play();
			}
		}
		else
		{
			m_ActRotation -= angleRad;
			if (m_ActRotation > 2 * Mathf.PI)
			{
				m_ActRotation = m_ActRotation % (2 * Mathf.PI);
			}
			if (m_ActRotation < 0)
			{
				m_ActRotation = 2 * Mathf.PI + (m_ActRotation % (2 * Mathf.PI));
			}
		}

		foreach (CMovingEllipseItem item in m_EllipseItems)
		{
			item.AddPosOnEllipse(angleRad);
			UpdateItem(item);
		}
		// Stored in radians per second so DecelerationThread can keep coasting after a release.
		m_ActAngularSpeed = angleRad / Time.deltaTime;
	}

	public void SetRotation (float angleRad)
	{
		// Items move opposite to m_ActRotation, as in RotateItems, so the difference is added to
		// each item; no wrapping or buzzer is applied here.
		float deltaAngle = m_ActRotation - angleRad;
		foreach (CMovingEllipseItem item in m_EllipseItems)
		{
			item.AddPosOnEllipse(deltaAngle);
			UpdateItem(item);
		}
		m_ActRotation = angleRad;
	}

	public bool IsRotating ()
	{
		return m_IsRotating;
	}

	public IEnumerator RotateToPrevIndent ()
	{
		m_IsRotating = true;
		int indent = m_ActIndent - 1;
		if (indent < 0)
		{
			indent = m_Indents.Count - 1;
		}
		m_PreActIndent = indent;

		// Prev moves m_ActRotation upward. The target is lifted by 2π when it lies below, the
		// negative speed covers the gap in about 0.5 s, and the last step is clamped to land
		// exactly on the indent.
		float start = m_ActRotation;
		float end = m_Indents[indent];
		if (end < start)
		{
			end += 2 * Mathf.PI;
		}

		float distance = end - start;
		float speed = -distance/ 0.5f;

		while (distance > 0 )
		{
			float delta = speed * Time.deltaTime;
			if (-delta > distance)
			{
				delta = -distance;
			}

			distance += delta;
			RotateItems(delta);
			yield return 0;
		}

		m_ActIndent = indent;
		SetFloatingItems(true);
		m_IsRotating = false;
	}

	public IEnumerator RotateToNextIndent ()
	{
		m_IsRotating = true;
		int indent = m_ActIndent + 1;
		if (indent >= m_Indents.Count)
		{
			indent = 0;
		}
		m_PreActIndent = indent;

		// Next moves m_ActRotation downward, so the start is lifted by 2π instead when the target
		// lies above.
		float start = m_ActRotation;
		float end = m_Indents[indent];
		if (end > start)
		{
			start += 2 * Mathf.PI;
		}

		float distance = start - end;
		float speed = distance / 0.5f;

		while (distance > 0 )
		{
			float delta = speed * Time.deltaTime;
			if (delta > distance)
			{
				delta = distance;
			}

			distance -= delta;
			RotateItems(delta);
			yield return 0;
		}

		m_ActIndent = indent;
		SetFloatingItems(true);
		m_IsRotating = false;
	}

	public void SetFloatingItems (bool state)
	{
		if (!m_ItemsFloating)
		{
			return;
		}

		foreach (CMovingEllipseItem item in m_EllipseItems)
		{
			item.SetFloating(state);
		}
	}

	public int GetActIndent ()
	{
		return m_ActIndent;
	}

	public void SetActIndent (int indent)
	{
		m_ActIndent = indent;
	}

	public int GetPreActIndent ()
	{
		return m_PreActIndent;
	}

	public int GetClosestIndent ()
	{
		float minDistance = float.MaxValue;
		int indent = -1;

		for (int i = 0 ; i < m_Indents.Count ; ++i)
		{
			// Uses the shorter way round the circle; an indent at 0.1 against a rotation of 6.2
			// gives 2π - 6.1, about 0.18. Returns -1 when there are no indents.
			float distance = Mathf.Abs(m_Indents[i] - m_ActRotation);
			if (distance > Mathf.PI)
			{
				distance = 2 * Mathf.PI - distance;
			}
			if (distance < minDistance)
			{
				minDistance = distance;
				indent = i;
			}
		}

		return indent;
	}

	public void TouchPhaseBegan (Vector3 pos)
	{
		if (m_DynamicsOn)
		{
			// The coroutine is started and stopped by name, which lets this StopCoroutine call
			// halt it when a new touch begins.
			StopCoroutine("DecelerationThread");
		}
		m_EllipseItems[m_ActIndent].TouchPhaseBegan(pos);
	}

	public void TouchPhaseMoved (Vector3 pos)
	{
		m_EllipseItems[m_ActIndent].TouchPhaseMoved(pos);
	}

	public void TouchPhaseEnded (Vector3 pos)
	{
		m_EllipseItems[m_ActIndent].TouchPhaseEnded(pos);
		if (m_DynamicsOn)
		{
			StartCoroutine("DecelerationThread");
		}
	}

	public bool IsPointInTouchArea (Vector3 point)
	{
		Vector3 ptLT = m_TouchAreaLeftTopCorner.transform.position;
		Vector3 ptRB = m_TouchAreaRightBottomCorner.transform.position;
		// Top-left has the larger y, so the point must lie below it and above bottom-right; points
		// on an edge count as outside.
		if (point.x > ptLT.x && point.x < ptRB.x && point.y < ptLT.y && point.y > ptRB.y)
		{
			return true;
		}
		return false;
	}

	private IEnumerator DecelerationThread ()
	{
		// Moves the stored speed toward zero by m_AngleDeceleration per second in the original
		// direction, and stops once its size is 1 rad/s or less.
		bool dir = m_ActAngularSpeed > 0;
		while(Mathf.Abs(m_ActAngularSpeed) > 1)
		{
			if (dir)
			{
				m_ActAngularSpeed -= m_AngleDeceleration * Time.deltaTime;
			}
			else
			{
				m_ActAngularSpeed += m_AngleDeceleration * Time.deltaTime;
			}
			RotateItems(m_ActAngularSpeed * Time.deltaTime);
			yield return null;
		}
	}

	private void UpdateItem (CMovingEllipseItem item)
	{
		Vector3 pos;
		float scale;
		// The slope is added only for placement, so it shifts where the item is drawn without
		// changing its stored angle or DOF level.
		ComputeTransformOnEllipse(item.GetPosOnEllipse() + item.GetSlope(), out pos, out scale);
		item.SetWorldPositionAndScale(pos, scale);
	}

	private void ComputeTransformOnEllipse (float t, out Vector3 pos, out float scale)
	{
		float x = m_LengthA * Mathf.Cos(t);
		float y = m_LengthB * Mathf.Sin(t) / m_LengthB;
		float z = - y * m_YAttitude;

		if (m_InverseZAxis)
		{
			y = - y;
		}

		// The sine term y goes into world Z and z = -y * m_YAttitude into world Y; m_InverseZAxis
		// flips only the Z part, after z was taken.
		pos = transform.position + new Vector3(x, z, y);
		// The bracket reduces to (sin t + 1) / 2, so scale runs from 1 at t = 3π/2 down to 0.5 at
		// t = π/2.
		scale = 1 - 0.5f * ((m_LengthB * Mathf.Sin(t) + m_LengthB) / ( 2 * m_LengthB));
	}

	public float GetDistanceToNextIndent (ref int indent)
	{
		// Measures how far m_ActRotation must fall to reach each indent, wrapping negatives by 2π,
		// which is the direction of RotateToNextIndent. With no indents, indent is untouched and
		// float.MaxValue is returned.
		float dist = float.MaxValue;
		for (int i = 0 ; i < m_Indents.Count ; ++i)
		{
			float d = m_ActRotation - m_Indents[i];
			if (d < 0)
			{
				d += 2 * Mathf.PI;
			}
			if (d < dist)
			{
				dist = d;
				indent = i;
			}
		}
		return dist;
	}

	public float GetDistanceToPrevIndent (ref int indent)
	{
		// Mirror of the method above for an upward move, as in RotateToPrevIndent.
		float dist = float.MaxValue;
		for (int i = 0 ; i < m_Indents.Count ; ++i)
		{
			float d = m_Indents[i] - m_ActRotation;
			if (d < 0)
			{
				d += 2 * Mathf.PI;
			}
			if (d < dist)
			{
				dist = d;
				indent = i;
			}
		}
		return dist;
	}
}
