/*
 * Switches a button between its normal and pressed looks. Pressing swaps the renderer's material
 * and sets the optional caption's alpha to m_FadeOutTextAlpha. The GameObject overload counts the
 * button as pressed only when the touched object is its collider's object.
 */
using UnityEngine;

public class CButton : MonoBehaviour
{
	public Renderer			m_Renderer	= null;
	public Material			m_NormalMaterial	= null;
	public Material			m_DownMaterial	= null;
	public CTouchCollider	m_Collider			= null;
	public tk2dTextMesh		m_FadeOutText		= null;
	public float			m_FadeOutTextAlpha	= 0f;
	
	private bool				m_CurrentState	= false;
	
	public void SetState( bool down )
	{
		// Nothing is reassigned or committed again when the state has not changed.
		if ( m_CurrentState != down )
		{
			m_CurrentState	= down;
			m_Renderer.material = down ? m_DownMaterial : m_NormalMaterial;
			if ( m_FadeOutText != null )
			{
				Color color = m_FadeOutText.color;
				color.a = down ? m_FadeOutTextAlpha : 1f;
				m_FadeOutText.color = color;
				m_FadeOutText.Commit();
			}
		}
	}
	
	public void SetState( GameObject touchedGO )
	{
		SetState( IsTouched( touchedGO ) );
	}
	
	public bool IsTouched( GameObject touchedGO )
	{
		return ( m_Collider.gameObject == touchedGO ); 
	}
}
