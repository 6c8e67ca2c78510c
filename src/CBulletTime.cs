/*
 * Runs a slow-motion camera zoom with caption pop-ups. StartBulletTime saves the current time
 * scale, applies m_Slowdown, picks a caption and one of the camera targets built by Init, then
 * sets ZOOM_IN. UpdateBulletTime, called from outside once per frame, then moves m_Phase through
 * ZOOM_IN, WAIT and ZOOM_OUT, or CANCEL, and restores the saved time scale when the phase is back
 * at zero. UpdateCamera blends the camera between the source view and the target, and UpdateText
 * animates the captions. Init must run before StartBulletTime. Fight-for-life is a separate slowed
 * state that StartBulletTime and Cancel end first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CBulletTime : MonoBehaviour
{
	public CCamera m_Camera = null;
	public GameObject m_FinalMoveText = null;
	public GameObject m_GreatMoveText = null;
	public GameObject m_FightForLifeText = null;
	public GameObject m_AwesomeText = null;
	
	private tk2dTextMesh m_FinalMoveTextComponent = null;
	private tk2dTextMesh m_GreatMoveTextComponent = null;
	private tk2dTextMesh m_FightForLifeTextComponent = null;
	private tk2dTextMesh m_AwesomeTextComponent = null;
	
	private List<CCameraPosition>		m_CameraPositions = new List<CCameraPosition>();
	/// <summary>
	/// Any value other than READY means the slowdown is applied, which is what IsActive reports.
	/// </summary>
	private EState						m_State = EState.READY;
	/// <summary>
	/// Linear progress from 0 to 1; Clamp01 in every update makes the exact comparisons in ZoomedIn
	/// and ZoomedOut reachable.
	/// </summary>
	private float						m_Phase = 0f;
	private float						m_ZoomPhase = 0f;
	private CCameraPosition				m_TargetPosition;
	private CCameraPosition				m_SourcePosition;
	/// <summary>
	/// The time scale from before the slowdown, restored by StopBulletTime and StopFightForLife.
	/// </summary>
	private float						m_StartTimeScale = 0f;
	private GameObject					m_InfoText;
	private tk2dTextMesh				m_InfoTextComponent;
	private bool						m_InfoTextVisible = false;
	private float						m_FightForLifeStartTime;
	private float						m_InfoTextStartTime;
	public List<string>					m_Compliments;
	
	public float 			m_Slowdown			= 0.25f;
	public float 			m_ZoomInSpeed		= 2f;
	public float 			m_ZoomOutSpeed		= 2f;
	public float 			m_CancelZoomOutSpeed	= 8f;
	public float			m_InfoTextVisibilityTime	= 0.5f;
	public float			m_FadeOutPhase		= 0.6f;
	public float			m_TextPhase			= 0.2f;
	public AnimationCurve	m_ZoomInAnimation	= null;
	public AnimationCurve	m_ZoomOutAnimation	= null;
	public AnimationCurve	m_InfoTextAnimation	= null;
	public AnimationCurve	m_FightForLifeScaleAnimation	= null;
	public AnimationCurve	m_FightForLifeAlphaAnimation	= null;
	
	private enum EState
	{
		READY,
		FIGHT_FOR_LIFE,
		ZOOM_IN,
		WAIT,
		ZOOM_OUT,
		CANCEL,
	}
	
	private class CCameraPosition
	{
		public Vector3	Position;
		public float	OrthoSize;
	}
	
	public void Init()
	{
		// Every position shares this z, so the Lerp in UpdateCamera never changes depth.
		float depth = 1000f;
		float height = m_Camera.GetBaseCameraSize().y;
		float halfHeight = height / 2f;
		float halfWidth = height * m_Camera.camera.aspect / 2f;

		// The source is the full view at the origin. Each target uses halfHeight, so with height
		// 10 the size offset in UpdateCamera runs from 0 to 5 - 10 = -5.
		m_SourcePosition = new CCameraPosition();
		m_SourcePosition.Position = new Vector3( 0f, 0f, depth );
		m_SourcePosition.OrthoSize = height;

		// StartBulletTime uses pipeIndex directly as an index into this list, so the order
		// matters: right, left, top, bottom-right, top-right, bottom-left, top-left. An index
		// outside 0 to 6 throws.
		m_CameraPositions.Add( new CCameraPosition() );
		m_CameraPositions.Last().Position = new Vector3( halfWidth, 0f, depth );
		m_CameraPositions.Last().OrthoSize = halfHeight;
		
		m_CameraPositions.Add( new CCameraPosition() );
		m_CameraPositions.Last().Position = new Vector3( -halfWidth, 0f, depth );
		m_CameraPositions.Last().OrthoSize = halfHeight;
		
		m_CameraPositions.Add( new CCameraPosition() );
		m_CameraPositions.Last().Position = new Vector3( 0f, halfHeight, depth );
		m_CameraPositions.Last().OrthoSize = halfHeight;
		
		m_CameraPositions.Add( new CCameraPosition() );
		m_CameraPositions.Last().Position = new Vector3( halfWidth, -halfHeight, depth );
		m_CameraPositions.Last().OrthoSize = halfHeight;
		
		m_CameraPositions.Add( new CCameraPosition() );
		m_CameraPositions.Last().Position = new Vector3( halfWidth, halfHeight, depth );
		m_CameraPositions.Last().OrthoSize = halfHeight;
		
		m_CameraPositions.Add( new CCameraPosition() );
		m_CameraPositions.Last().Position = new Vector3( -halfWidth, -halfHeight, depth );
		m_CameraPositions.Last().OrthoSize = halfHeight;
		
		m_CameraPositions.Add( new CCameraPosition() );
		m_CameraPositions.Last().Position = new Vector3( -halfWidth, halfHeight, depth );
		m_CameraPositions.Last().OrthoSize = halfHeight;

		m_FinalMoveTextComponent = m_FinalMoveText.GetComponent< tk2dTextMesh >();
		m_GreatMoveTextComponent = m_GreatMoveText.GetComponent< tk2dTextMesh >();
		m_FightForLifeTextComponent = m_FightForLifeText.GetComponent< tk2dTextMesh >();
		m_AwesomeTextComponent = m_AwesomeText.GetComponent< tk2dTextMesh >();
	}
			
	public void UpdateBulletTime()
	{
		switch ( m_State )
		{
			case EState.ZOOM_IN:
			{
				// Time.deltaTime is scaled by the slowdown. With m_Slowdown 0.25 and m_ZoomInSpeed
				// 2, the phase grows 0.5 per real second, so the zoom-in takes two real seconds.
				m_Phase		= Mathf.Clamp01( m_Phase + Time.deltaTime * m_ZoomInSpeed );
				m_ZoomPhase = m_ZoomInAnimation.Evaluate( m_Phase );
				UpdateCamera();
				if ( ZoomedIn() )
				{
					m_State = EState.WAIT;
				}
			}
			break;
			// WAIT lasts a single update before zooming out.
			case EState.WAIT:
			{
				m_State = EState.ZOOM_OUT;
			}
			break;
			case EState.ZOOM_OUT:
			{
				// The phase runs back down from 1, so the zoom-out curve is read from right to
				// left.
				m_Phase		= Mathf.Clamp01( m_Phase - Time.deltaTime * m_ZoomOutSpeed );
				m_ZoomPhase = m_ZoomOutAnimation.Evaluate( m_Phase );
				UpdateCamera();
				if ( ZoomedOut() )
				{
					m_State = EState.READY;
					StopBulletTime();
				}
			}
			break;
			case EState.CANCEL:
			{
				// Cancelling skips the curve and runs faster, starting from wherever the phase
				// stood.
				m_Phase		= Mathf.Clamp01( m_Phase - Time.deltaTime * m_CancelZoomOutSpeed );
				m_ZoomPhase = m_Phase;
				UpdateCamera();
				if ( ZoomedOut() )
				{
					m_State = EState.READY;
					StopBulletTime();
				}
			}
			break;
		}
		// Captions are updated in every state, including READY and FIGHT_FOR_LIFE.
		UpdateText();
	}
	
	private bool ZoomedIn()
	{
		return ( m_Phase == 1f );
	}

	private bool ZoomedOut()
	{
		return ( m_Phase == 0f );
	}

	private void UpdateCamera()
	{
		// Only the size difference is passed on. At phase 0 it is 0, so the camera is left at its
		// own size.
		m_Camera.m_BulletTimeOrthoSizeChange = Mathf.Lerp( 0f, m_TargetPosition.OrthoSize - m_SourcePosition.OrthoSize, m_ZoomPhase );
		m_Camera.transform.position = Vector3.Lerp( m_SourcePosition.Position, m_TargetPosition.Position, m_ZoomPhase );
	}
	
	private void SetupText( tk2dTextMesh text )
	{
		// The int overload of Random.Range excludes its upper bound, so any compliment can be
		// picked. An empty list throws.
		text.text = m_Compliments[ Random.Range( 0, m_Compliments.Count ) ];
		text.Commit();
		CTextDB.ScaleTextToWidth( text, 1100, 200f );
	}
	
	private void UpdateText()
	{
		if ( m_FightForLifeText.active )
		{
			// This counts seconds of scaled time since StartFightForLife, which is the input for
			// both animation curves.
			float factor = Time.time - m_FightForLifeStartTime;
			float scale = m_FightForLifeScaleAnimation.Evaluate( factor );
			m_FightForLifeText.transform.localScale = new Vector3( scale, scale, scale );
			float alpha = m_FightForLifeAlphaAnimation.Evaluate( factor );
			m_FightForLifeTextComponent.color = new Color( 1f, 1f, 1f, alpha );
			m_FightForLifeTextComponent.Commit();
		}
		// The info caption appears once per bullet time, as soon as the phase passes m_TextPhase.
		// StartBulletTime clears m_InfoTextVisible again.
		if ( !m_InfoTextVisible && m_Phase > m_TextPhase )
		{
			m_InfoTextVisible = true;
			m_InfoText.SetActiveRecursively( true );
			m_InfoTextStartTime = Time.time;
		}
		if ( m_InfoTextVisible && m_InfoText.active )
		{
			// This goes from 0 to 1 over m_InfoTextVisibilityTime seconds of scaled time.
			float textFactor = ( Time.time - m_InfoTextStartTime ) / m_InfoTextVisibilityTime;
			if ( textFactor <= 1f )
			{
				// The ortho size is halved at full zoom, which doubles everything on screen.
				// Scaling the caption by up to 0.5 keeps its size on screen.
				float scale = ( 1f - 0.5f * m_ZoomPhase ) * m_InfoTextAnimation.Evaluate( textFactor );
				m_InfoText.transform.localScale = new Vector3( scale, scale, scale );

				Vector3 position = transform.position;
				m_InfoText.transform.position = new Vector3( position.x, position.y, m_InfoText.transform.position.z );
				
				// With m_FadeOutPhase 0.6, alpha stays 1 up to a factor of 0.6. At 0.8 it is 1 -
				// 0.2/0.4 = 0.5, and at 1 it reaches 0.
				float alpha = 1f - Mathf.Clamp01( ( textFactor - m_FadeOutPhase ) / ( 1f - m_FadeOutPhase ) );
				m_InfoTextComponent.color = new Color( 1f, 1f, 1f, alpha );
				m_InfoTextComponent.Commit();
			}
			else
			{
				// m_InfoTextVisible stays true, so the caption is not shown again until the next
				// StartBulletTime.
				m_InfoText.SetActiveRecursively( false );
			}
		}
	}
	
	public bool IsActive()
	{
		return ( m_State != EState.READY );
	}
	
	public bool IsFightForLife()
	{
		return ( m_State == EState.FIGHT_FOR_LIFE );
	}
	
	public void StartFightForLife()
	{
		// The time scale is saved only from READY. A repeated call therefore cannot store the
		// already slowed scale as the one to restore.
		if ( m_State == EState.READY )
		{
			m_StartTimeScale = Time.timeScale;
			Time.timeScale = m_Slowdown;
			m_FightForLifeText.SetActiveRecursively( true );
			m_FightForLifeStartTime = Time.time;
		}
		
		m_State = EState.FIGHT_FOR_LIFE;
	}
	
	public void StopFightForLife()
	{
		// A call from any other state is only logged.
		if ( m_State != EState.FIGHT_FOR_LIFE )
		{
			Debug.Log( "StopFightForLife m_state = " + m_State );
		}
		if ( m_State == EState.FIGHT_FOR_LIFE )
		{
			Time.timeScale = m_StartTimeScale;
			m_FightForLifeText.SetActiveRecursively( false );
			m_State = EState.READY;
		}
	}
	
	public void StartBulletTime( CFlyingObject flyingObject, int pipeIndex, EBulletTimeMode mode )
	{
		// Ending fight-for-life restores the time scale and sets READY, so the check below saves
		// the normal scale again.
		if ( m_State == EState.FIGHT_FOR_LIFE )
		{
			StopFightForLife();
		}
		// During a running zoom the first saved scale is kept. Resetting the phase below pulls the
		// camera back toward the source on the next update.
		if ( m_State == EState.READY )
		{
			m_StartTimeScale = Time.timeScale;
			Time.timeScale = m_Slowdown;
		}
		switch ( mode )
		{
			case EBulletTimeMode.LAST_ITEM:
			{
				// The last-item caption keeps its localized text. The other two modes draw a
				// random compliment.
				m_InfoText = m_FinalMoveText;
				m_InfoTextComponent = m_FinalMoveTextComponent;
			}
			break;
			case EBulletTimeMode.FIGHT_FOR_LIFE:
			{
				m_InfoText = m_GreatMoveText;
				SetupText( m_GreatMoveTextComponent );
				m_InfoTextComponent = m_GreatMoveTextComponent;
			}
			break;
			case EBulletTimeMode.BEST_MOVE:
			{
				m_InfoText = m_AwesomeText;
				SetupText( m_AwesomeTextComponent );
				m_InfoTextComponent = m_AwesomeTextComponent;
			}
			break;
		}
		m_TargetPosition = m_CameraPositions[ pipeIndex ];
		m_Phase			 = 0f;
		m_InfoTextVisible = false;
		m_State = EState.ZOOM_IN;
	}
	
	private void StopBulletTime()
	{
		Time.timeScale = m_StartTimeScale;
	}
	
	public void Cancel()
	{
		// Fight-for-life is ended as StopFightForLife does, so its caption is hidden.
		if ( m_State == EState.FIGHT_FOR_LIFE )
		{
			StopFightForLife();
		}
		// Any zoom state switches to the fast linear zoom-out. In READY nothing happens.
		if ( m_State != EState.READY )
		{
			m_State = EState.CANCEL;
		}
	}
	
	/// <summary>
	/// While slowed, the new scale becomes the one to restore and the slowdown is applied again on
	/// top of it.
	/// </summary>
	public void OnTimeScaleChanged()
	{
		if ( IsActive() )
		{
			m_StartTimeScale = Time.timeScale;
			Time.timeScale = m_Slowdown;
		}
	}
	
	/// <summary>
	/// This can run before Init, so the components are fetched here when they are missing. The
	/// awesome caption gets its text from SetupText instead.
	/// </summary>
	public void SetTextsByLanguageSettings()
	{
		if ( !m_FinalMoveTextComponent )
		{
			m_FinalMoveTextComponent = m_FinalMoveText.GetComponent< tk2dTextMesh >();
		}
		if ( !m_GreatMoveTextComponent )
		{
			m_GreatMoveTextComponent = m_GreatMoveText.GetComponent< tk2dTextMesh >();
		}
		if ( !m_FightForLifeTextComponent )
		{
			m_FightForLifeTextComponent = m_FightForLifeText.GetComponent< tk2dTextMesh >();
		}
		m_FinalMoveTextComponent.text	= CTextDB.GetTextByID( ETextIDs.ID_LAST_MOVE );
		m_GreatMoveTextComponent.text	= CTextDB.GetTextByID( ETextIDs.ID_SUPER_MOVE );
		m_FightForLifeTextComponent.text	= CTextDB.GetTextByID( ETextIDs.ID_FIGHT_FOR_LIFE );
		m_FinalMoveTextComponent.Commit();
		m_GreatMoveTextComponent.Commit();
		m_FightForLifeTextComponent.Commit();
		CTextDB.ScaleTextToWidth( m_FinalMoveTextComponent, 1100, 200f );
		CTextDB.ScaleTextToWidth( m_GreatMoveTextComponent, 1100, 200f );
		CTextDB.ScaleTextToWidth( m_FightForLifeTextComponent, 1100, 180f );
		
		// Compliments are read from consecutive IDs starting at ID_FIRST_COMPLIMENT. The list's
		// existing length sets how many are read.
		for ( int index = 0; index < m_Compliments.Count; ++index )
		{
			m_Compliments[ index ] = CTextDB.GetTextByID( ETextIDs.ID_FIRST_COMPLIMENT + index );
		}
	}
}
