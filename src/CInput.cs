/*
 * Tracks up to two touches and passes their down, move and up events to the first IInput component
 * found on the same GameObject. While controls are not blocked, Update calls ProcessTouches
 * whenever a touch is present or a slot is still held. Slot 0 events use the IInput overloads
 * without an index, and slot 1 events pass index 1. Each slot keeps its latest position for
 * TryGetTouchPosition. GetScreenPosition converts a pixel position to world coordinates for an
 * orthographic main camera.
 */
using UnityEngine;

public class CInput : MonoBehaviour
{
	/// <summary>
	/// Set in Start to the first component on this GameObject that implements IInput.
	/// </summary>
	public IInput m_CurrentScreen;
	
	private bool m_ControlsBlocked = false;
	
	/// <summary>
	/// fingerId of the touch held in slot 0; null means the slot is free.
	/// </summary>
	private int? m_Touch0Id = null;
	private Vector3 m_Touch0Position;
	
	private int? m_Touch1Id = null;
	private Vector3 m_Touch1Position;
	
	private Vector3 m_RightButtonPosition = new Vector3(Screen.width / 3, Screen.height / 2, 0f);
	
	private void Start()
	{
		foreach (Component component in GetComponents<Component>())
		{
			if (component is IInput)
			{
				m_CurrentScreen = component as IInput;
				return;
			}
		}
		Debug.LogError("IInput not found!");
	}
	
	private void Update()
	{
		// While blocked, no events are sent and held slots keep their ids.
		if (m_ControlsBlocked)
		{
			return;
		}
		
		// Tracked slots with no touches left are cleared in ProcessTouches, with a touch-up.
		if (Input.touchCount > 0 || m_Touch0Id.HasValue || m_Touch1Id.HasValue)
		{
			ProcessTouches();
		}
	}
	
	private void OnTouchDown(Vector3 pos)
	{
		m_CurrentScreen.OnTouchDown(pos);
	}
	
	private void OnTouchDown(Vector3 pos, int index)
	{
		m_CurrentScreen.OnTouchDown(pos, index);
	}
	
	private void OnTouchMove(Vector3 pos)
	{
		m_CurrentScreen.OnTouchMove(pos);
	}
	
	private void OnTouchMove(Vector3 pos, int index)
	{
		m_CurrentScreen.OnTouchMove(pos, index);
	}
	
	private void OnTouchUp(Vector3 pos)
	{
		m_CurrentScreen.OnTouchUp(pos);
	}
	
	private void OnTouchUp(Vector3 pos, int index)
	{
		m_CurrentScreen.OnTouchUp(pos, index);
	}
	
	private void ProcessTouches()
	{
		// With no touches left, any slot still held is released with Vector3.zero as its position,
		// so an up event fires even if no Ended phase was seen.
		if (Input.touchCount == 0)
		{
			if (m_Touch0Id.HasValue)
			{
				OnTouchUp(Vector3.zero);
				m_Touch0Id = null;
			}
			
			if (m_Touch1Id.HasValue)
			{
				m_Touch1Id = null;
				OnTouchUp(Vector3.zero, 1);
			}
		}
		else
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch touch = Input.GetTouch(i);
				switch (touch.phase) 
				{
					// A new touch takes slot 0 if it is free, otherwise slot 1. If fingers A, B
					// and C begin, A takes slot 0, B takes slot 1 and C is ignored, so C's later
					// moves and ends match no slot.
					case TouchPhase.Began:
						if (!m_Touch0Id.HasValue)
						{
							m_Touch0Id = touch.fingerId;
							m_Touch0Position = touch.position;
							OnTouchDown(touch.position);
						}
						else if (!m_Touch1Id.HasValue)
						{
							m_Touch1Id = touch.fingerId;
							m_Touch1Position = touch.position;
							OnTouchDown(touch.position, 1);
						}
					break;
					
					case TouchPhase.Moved:
						
						// Only the slot holding this fingerId is updated; stationary touches fall
						// to the default case and send nothing.
						if (m_Touch0Id == touch.fingerId && m_Touch0Id.HasValue)
						{
							m_Touch0Position = touch.position;
							OnTouchMove(touch.position);
						}
						if (m_Touch1Id == touch.fingerId && m_Touch1Id.HasValue)
						{
							m_Touch1Position = touch.position;
							OnTouchMove(touch.position, 1);
						}
					break;
					
					case TouchPhase.Canceled:
					// A cancelled touch is handled the same as an ended one: its last position is
					// stored, an up event is sent and the slot is freed.
					case TouchPhase.Ended:
						
						if (m_Touch0Id == touch.fingerId && m_Touch0Id.HasValue)
						{
							m_Touch0Position = touch.position;
							OnTouchUp(touch.position);
							m_Touch0Id = null;
						}
						if (m_Touch1Id == touch.fingerId && m_Touch1Id.HasValue)
						{
							m_Touch1Position = touch.position;
							OnTouchUp(touch.position, 1);
							m_Touch1Id = null;
						}
					break;
				default:
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Gives the stored position for slot 0 or 1 while that slot is held; any other case, including
	/// other indices, returns false with Vector3.zero.
	/// </summary>
	public bool TryGetTouchPosition(int index, out Vector3 pos)
	{
		if (index == 0 && m_Touch0Id.HasValue)
		{
			pos = m_Touch0Position;
			return true;
		}
		else if (index == 1 && m_Touch1Id.HasValue)
		{
			pos = m_Touch1Position;
			return true;
		}
		
		pos = Vector3.zero;
		return false;
	}
	
	public void BlockControls(bool state)
	{
		m_ControlsBlocked = state;
	}
	
	public static Vector3 GetScreenPosition(Vector3 pos, float z)
	{
		Camera camera = Camera.main;
		Vector3 cameraPos = camera.transform.position;

		// orthographicSize is half the view height in world units, so with a size of 5 and a
		// height of 1000 px this gives 5 / 1000 * 2 = 0.01 units per pixel.
		float unitsPerPixel = camera.orthographicSize / camera.pixelHeight * 2;
   
		// The pixel offset from the screen centre is scaled to world units and added to the camera
		// position; x is negated, so points right of centre map to smaller world x, and z is
		// passed through unchanged.
		return new Vector3(-(pos.x - camera.pixelWidth / 2) * unitsPerPixel + cameraPos.x,
						   (pos.y - camera.pixelHeight / 2) * unitsPerPixel + cameraPos.y,
							 z);
	}
}
