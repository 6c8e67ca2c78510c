/*
 * Shows one row with a name, a score and an optional photo downloaded from m_PhotoPath. Setup
 * fills the row and hides the photo. LoadTexture starts at most one download, and DestroyTexture
 * frees the texture so it can be loaded again. Destroy marks the row so a download that finishes
 * later leaves it untouched.
 */
using UnityEngine;
using System.Collections;

public class CChallengesRow : MonoBehaviour
{
	public string			m_PhotoPath;

	public GameObject		m_Photo;	
	public GameObject		m_Background;
	public tk2dTextMesh		m_NameText;
	public tk2dTextMesh		m_ScoreText;

	public CTouchCollider	m_Collider;

	public Color			m_BackgroundNormalColor;
	public Color			m_BackgroundHighlightColor;

	string					m_PlayerID;
	bool					m_Highlighted		=	false;
	bool					m_Touchable;

	bool					m_IsLoadingTexture	=	false;
	bool					m_IsTextureLoaded	=	false;
	bool					m_IsDestroyed		=	false;

	public void Setup(string playerId, string photoPath, string name, string score, bool touchable)
	{
		m_PhotoPath							=	photoPath;
		m_Photo.renderer.enabled			=	false;
		m_Background.renderer.material.color=	m_BackgroundNormalColor;
		m_NameText.text						=	name;
		m_ScoreText.text					=	score;
		m_NameText.Commit();
		m_ScoreText.Commit();

		CTextDB.ScaleTextToWidth( m_NameText, 1064, 145);
		CTextDB.ScaleTextToWidth( m_ScoreText, 1064, 105);
		
		m_PlayerID							=	playerId;
		m_Touchable							=	touchable;
		// The collider's touchable flag mirrors the row's.
		m_Collider.m_Touchable				=	m_Touchable;
	}
	
	public string GetPlayerID()
	{
		return m_PlayerID;
	}
	
	public void SetHighlight(bool highlighted)
	{
		// The material colour is only touched when the state changes.
		if ( m_Highlighted != highlighted )
		{
			m_Highlighted							=	highlighted;
			m_Background.renderer.material.color	=	m_Highlighted ? m_BackgroundHighlightColor : m_BackgroundNormalColor;
		}
	}
	
	public bool IsHighlighted()
	{
		return m_Highlighted;
	}
	
	public bool IsTouchable()
	{
		return m_Touchable;
	}
	
	public bool IsLoadingTexture()
	{
		return m_IsLoadingTexture;
	}
	
	public bool IsTextureLoaded()
	{
		return m_IsTextureLoaded;
	}
	
	public bool IsVisible()
	{
		// Visible while the photo's world y lies within ±710.
		float yPos = m_Photo.transform.position.y;
		return yPos <= 710 && yPos >= -710;
	}

	public void LoadTexture()
	{
		// Skips a loaded texture, a download already in flight, or a row with no path.
		if ( m_IsTextureLoaded || m_IsLoadingTexture || string.IsNullOrEmpty(m_PhotoPath) )
		{
			return;
		}
		
		m_IsLoadingTexture	=	true;

		StartCoroutine(LoadTextureWorker());
	}

	private	IEnumerator	LoadTextureWorker()
	{
		WWW		www	=	new WWW( m_PhotoPath );

		yield return
			www;

		// Destroy may have run during the download; in that case the result is not applied.
		if ( ! m_IsDestroyed )
		{
			if(string.IsNullOrEmpty(www.error))
			{
				m_Photo.renderer.enabled					=	true;
				m_Photo.renderer.material.mainTexture		=	www.texture;			
			}
			else
			{
				Debug.Log( string.Format( "PlayerPhoto Error, player not found ({0}), {1}", m_PhotoPath, www.error ) );
			}

			// A failed download also counts as loaded, so LoadTexture will not retry until
			// DestroyTexture resets the flag.
			m_IsLoadingTexture	=	false;
			m_IsTextureLoaded	=	true;
		}

		// The request is disposed whether or not the row was destroyed.
		www.Dispose();
	}
	
	public void DestroyTexture()
	{
		if ( m_IsTextureLoaded )
		{
			// Clearing the flag lets LoadTexture download again later.
			m_IsTextureLoaded	=	false;

			if( m_Photo.renderer.material.mainTexture != null )
			{
				// With an argument this resolves to Object.Destroy, not the parameterless Destroy
				// below.
				Destroy(	m_Photo.renderer.material.mainTexture	);
				m_Photo.renderer.material.mainTexture	=	null;
				m_Photo.renderer.enabled				=	false;
			}
		}
	}
	
	/// <summary>
	/// Frees only the texture and sets the flag; the GameObject itself remains.
	/// </summary>
	public void Destroy()
	{
		DestroyTexture();

		m_IsDestroyed	=	true;
	}
}
