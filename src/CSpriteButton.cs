/*
 * Switches a tk2dSprite between its starting sprite and a named down sprite, and dims the attached
 * text meshes while the button is down. The touch-based SetState compares the touched object with
 * the collider's GameObject.
 */
using UnityEngine;

public class CSpriteButton : MonoBehaviour {

	public tk2dSprite m_Sprite;
	public string m_SpriteDownName;
	public float m_TextAlpha = 0.5f;
	public tk2dTextMesh[] m_Texts;
	public CTouchCollider m_Collider;
	
	private bool m_Initialized = false;
	private bool m_IsDown = false;
	private int m_SpriteId;
	private int m_SpriteDownId;
	
	/// <summary>
	/// The current spriteId is captured as the up sprite, so this must run before anything changes
	/// the sprite.
	/// </summary>
	private void Init()
	{
		m_Initialized = true;
		m_SpriteId = m_Sprite.spriteId;
		m_SpriteDownId = m_Sprite.GetSpriteIdByName(m_SpriteDownName);
	}
	
	void Awake () 
	{
		if(!m_Initialized)
		{
			Init();
		}
	}
	
	public void SetState(bool down)
	{
		// Don't update state if the state didn't change
		if(m_IsDown == down)
		{
			return;
		}
		
		m_IsDown = down;
		m_Sprite.spriteId = m_IsDown ? m_SpriteDownId : m_SpriteId;
		foreach (tk2dTextMesh mesh in m_Texts)
		{
			Color color = mesh.color;
			// Only alpha changes, to m_TextAlpha when down or fully opaque when up. Commit then
			// applies it to the mesh.
			color.a = m_IsDown ? m_TextAlpha : 1.0f;
			mesh.color = color;
			mesh.Commit();
		}
	}
	
	/// <summary>
	/// Initializes lazily in case it is called before Awake. It changes only the sprite and leaves
	/// m_IsDown and the text alpha as they are.
	/// </summary>
	public void SetSpriteState(bool down)
	{
		if(!m_Initialized)
		{
			Init();
		}
		m_Sprite.spriteId = down ? m_SpriteDownId : m_SpriteId;
	}
	
	public void SetState(GameObject touchedGO)
	{
		SetState(IsTouched(touchedGO));
	}
	
	public bool IsTouched(GameObject touchedGO)
	{
		return touchedGO == m_Collider.gameObject;
	}
}
