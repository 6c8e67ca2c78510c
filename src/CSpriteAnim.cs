/*
 * Steps a GameObject through animation frames on a timer. Without a tk2dSprite it swaps the
 * renderer's material from m_Frames. With one, it sets sprite ids looked up once in Awake from
 * m_SpriteFrames. The current frame is derived from the time since StartAnim rather than counted
 * per Update, so skipped or slow frames don't shift the timing.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSpriteAnim : MonoBehaviour
{
	public List<Material> m_Frames;
	public List<string> m_SpriteFrames;
	public float m_TimeBetweenFrames;

	private tk2dSprite m_Sprite;
	private List<int> m_SpriteIds;
	private bool m_InProgress = false;
	private float m_AnimStartTime;
	private int m_LastFrame;
	
	// Use this for initialization
	void Awake () 
	{
		// Which mode is used is decided once here, by whether a tk2dSprite is attached.
		m_Sprite = GetComponent<tk2dSprite>();
		
		if (m_Sprite == null)
		{
			if (m_Frames.Count == 0)
			{
				return;
			}
		
			// Shows the first material right away, before any animation starts.
			this.renderer.material = m_Frames[0];
		}
		else
		{
			m_SpriteIds = new List<int>();
			foreach (string frame in m_SpriteFrames)
			{
				m_SpriteIds.Add(m_Sprite.GetSpriteIdByName(frame));
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!m_InProgress)
		{
		    return;
		}
		
		if (m_Sprite == null)
		{
			// Example: with 0.1 s per frame, 4 frames and 0.57 s elapsed, floor(5.7) = 5, and 5 %
			// 4 gives frame 1.
			int curFrame = Mathf.FloorToInt((Time.time - m_AnimStartTime) / m_TimeBetweenFrames) % m_Frames.Count;
			
			// The material is written only when the frame index changes.
			if (m_LastFrame != curFrame)
			{
				this.renderer.material = m_Frames[curFrame];
				m_LastFrame = curFrame;
			}
		}
		else
		{
			int curFrame = Mathf.FloorToInt((Time.time - m_AnimStartTime) / m_TimeBetweenFrames) % m_SpriteIds.Count;
			
			if (m_LastFrame != curFrame)
			{
				m_Sprite.spriteId = m_SpriteIds[curFrame];
				m_LastFrame = curFrame;
			}
		}
	}
	
	public void StartAnim(bool randomStartFrame = false)
	{
		m_InProgress = true;
		m_AnimStartTime = Time.time;
		// No frame counts as shown, so Update assigns the first one.
		m_LastFrame = -1;
		
		int count;
		
		if (m_Sprite == null)
		{
			count = m_Frames.Count;
		}
		else
		{
			count = m_SpriteIds.Count;
		}
		
		if (randomStartFrame)
		{
			// Moving the start back by whole frame periods starts the loop on a random frame from
			// 0 to count − 1. For example, 2 × 0.1 s moves the start back 0.2 s, so the animation
			// begins on frame 2.
			m_AnimStartTime -= UnityEngine.Random.Range(0, count) * m_TimeBetweenFrames;
		}
	}
	
	public void StopAnim()
	{
		m_InProgress = false;
	}
	
	public bool IsAnimated()
	{
		return m_InProgress;	
	}
}
