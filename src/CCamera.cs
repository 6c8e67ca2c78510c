/*
 * Drives an orthographic camera that can zoom out and pan between five screens laid out as a
 * cross: the game screen at the origin, store to the left, stats to the right, settings above and
 * cargo below. Awake derives the normal and zoomed-out sizes from the screen aspect and places UI
 * pieces against them. Update rebuilds the orthographic size each frame from the base size, the
 * zoom offset and three outside adjustments. A drag runs InitDraging, then DragMove, then
 * DragMoveStop, which picks a screen and starts a timed pan that UpdateCameraInterpolation
 * advances; switching screens notifies CGameLogic. Dragging and panning act only while zoomed out,
 * a state set by CameraZoom or SetCameraZoom.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CCamera
	: MonoBehaviour
{	
	/// <summary>
	/// Used as a fraction (10%) of the screen offsets: a drag this long snaps to a screen, and on
	/// the game screen the camera returns home while it is closer to the origin than this.
	/// </summary>
	private const float	c_DragMoveThreshold		=	0.1f;

	/// <summary>
	/// Orthographic sizes (half the view height) for a 4:3 screen; ComputeCameraSize scales them
	/// for other aspects.
	/// </summary>
	private const float c_NormalZoomSize		=	768f;
	private const float c_NormalOutZoomSize		=	862f;
	private const float c_ShakeZoomSize			=	730f;

	/// <summary>
	/// The height is also the vertical offset of the settings and cargo screens from the game
	/// screen; the width feeds m_CameraInterpolationX.
	/// </summary>
	private const float	c_ZoomOutScreenWidth	=	2298f;
	private const float c_ZoomOutScreenHeight	=	1724f;

	/// <summary>
	/// Duration in seconds of both the zoom animation and each screen-to-screen pan.
	/// </summary>
	private const float	c_ZoomTime				=	0.3f;

	CGameLogic				m_GameLogic;
	CLensFlare				m_LensFlare;
	GameObject				m_Crashes;		// reference to Gameplay container with cracks/crashes decorations on the sides of UI

	public bool				m_GameplayCamera;

	public EScreenType		m_ActualScreen;
			
	public List<GameObject> m_ScaleWithZoom;

	public GameObject		m_GameplayBackground;
	
	/// <summary>
	/// Update adds these three offsets to the orthographic size every frame, on top of the base
	/// size and the zoom offset; they are set from outside.
	/// </summary>
	public float			m_OrthoSizeChange;

	public float			m_ObstacleOrthoSizeChange;

	public float			m_BulletTimeOrthoSizeChange;

	public AudioSource		m_ScreenEnterSound;

	public Transform m_SettingsPanel;

	public Transform m_SettingsLanguage;

	public Transform m_SettingsReset;

	public Transform m_SettingsShadow;
	
	public Transform m_UIArrowLeft;

	public Transform m_UIArrowRight;

	public Transform m_UIArrowUp;

	public Transform m_UIArrowDown;

	public Transform m_Crash01l;
	
	public Transform m_Crash02l;
	
	public Transform m_Crash03l;

	public Transform m_Crash01r;
	
	public Transform m_Crash02r;
	
	public Transform m_Crash03r;
	
	/// <summary>
	/// Orthographic sizes for the normal and zoomed-out views, set once in ComputeCameraSize.
	/// </summary>
	float					m_BaseCameraSize;
	float					m_ZoomOutCameraSize;

	/// <summary>
	/// Touch start in screen coordinates and camera position when the current drag began; DragMove
	/// measures the whole drag against them.
	/// </summary>
	Vector2			m_DragTouchStartPos;
	Vector3			m_DragCameraStartPos;

	/// <summary>
	/// Axis mask fixed on the first move past the dead zone: (-1,0) locks horizontal travel and
	/// (0,-1) vertical, with the sign moving the camera against the finger. The set flag also marks
	/// that a real drag happened, which DragMoveStop, WillInterpolate and IsTap test.
	/// </summary>
	bool			m_DragMovingVectorSet;
	Vector2			m_DragMovingVector;

	bool			m_CameraZoomedOut;
	bool			m_DraggingDisabled;

	bool			m_CameraInterpolating;
	/// <summary>
	/// True at start and after each pan ends, until InitDraging runs; DragMove then knows to
	/// initialise the drag itself.
	/// </summary>
	bool			m_CameraInterpolatingDone			=	true;
	float			m_CameraInterpolateStartTime;
	Vector3			m_CameraInterpolateStartPos;
	Vector3			m_CameraInterpolateTargetPos;

	/// <summary>
	/// Re-armed by InitDraging on the game screen and cleared by UpdateLensFlare once off it, so
	/// the flare is not restarted until the next drag from the game screen.
	/// </summary>
	bool			m_CanStartLensFlare					= true;

	/// <summary>
	/// Size last applied to the crash decorations, so LateUpdate rescales them only on change.
	/// </summary>
	float			m_LastOrthographicSize;
	/// <summary>
	/// Extra orthographic size from zooming out, from 0 up to m_ZoomOutCameraSize -
	/// m_BaseCameraSize.
	/// </summary>
	float			m_CameraZoomOut;

	/// <summary>
	/// Set when a pan switches screens, so the enter sound plays once the pan arrives.
	/// </summary>
	bool			m_ChangingScreen;

	/// <summary>
	/// Horizontal distance from the game screen to the store and stats screens.
	/// </summary>
	float			m_CameraInterpolationX;

	void Awake()
	{		
		ComputeCameraSize();

		if ( m_GameplayCamera )
		{
			// Half-widths and half-height in world units. Settings and arrows sit at fixed offsets
			// from the edges of the zoomed-out view, crash decorations from the edges of the
			// normal view, so all of them follow the aspect-dependent sizes.
			float hor = m_BaseCameraSize * camera.aspect;
			float outHor = m_ZoomOutCameraSize * camera.aspect;
			float outVer = m_ZoomOutCameraSize;

			m_SettingsShadow.localScale	= new Vector3(outHor*2, c_ZoomOutScreenHeight, 1);
			SetHorizontalPosition( m_SettingsPanel, -outHor+694 );
			SetHorizontalPosition( m_SettingsLanguage, -outHor+787 );
			SetHorizontalPosition( m_SettingsReset, outHor-376 );


			SetHorizontalPosition( m_UIArrowLeft, outHor-343 );
			SetHorizontalPosition( m_UIArrowRight, -outHor+339 );
			SetVerticalPosition( m_UIArrowUp, outVer-296 );
			SetVerticalPosition( m_UIArrowDown, -outVer+284 );

			SetHorizontalPosition( m_Crash01l, hor-254 );
			SetHorizontalPosition( m_Crash02l, hor-597.5f );
			SetHorizontalPosition( m_Crash03l, hor-597.5f );
			SetHorizontalPosition( m_Crash01r, -hor+363 );
			SetHorizontalPosition( m_Crash02r, -hor+426 );
			SetHorizontalPosition( m_Crash03r, -hor+426 );
		}
	}

	void Start()
	{				
		if ( m_GameplayCamera )
		{
			m_GameLogic = this.GetComponent< CGameLogic >();

			// Both objects are looked up by name and must exist in the scene for a gameplay
			// camera; LateUpdate and UpdateLensFlare use them directly.
			m_LensFlare = GameObject.Find("PauseLensFlare").GetComponent<CLensFlare>();

			m_Crashes = GameObject.Find("crashes");
		}
	}

	void Update()
	{
		// m_GameLogic is set in Start only for a gameplay camera, so other cameras skip panning
		// and the flare.
		if ( m_GameLogic && m_GameplayCamera )
		{		
			UpdateCameraInterpolation();

			if ( IsCameraZoomedOut() )
			{
				UpdateLensFlare();
			}
		}

		// The size is rebuilt from its parts every frame rather than accumulated; e.g. 4:3 fully
		// zoomed out with no other offsets gives 768 + 94 = 862.
		camera.orthographicSize = m_BaseCameraSize + m_CameraZoomOut + m_OrthoSizeChange + m_ObstacleOrthoSizeChange + m_BulletTimeOrthoSizeChange;
	}

	void LateUpdate()
	{
		// Runs after Update, so it sees the position and size set this frame.
		if ( m_GameLogic && IsCameraZoomedOut() )
		{	
			UpdateBackgroundPosition();
		}

		if (m_GameplayCamera && m_LastOrthographicSize != camera.orthographicSize)
		{
			m_LastOrthographicSize = camera.orthographicSize;
			// e.g. 4:3 fully zoomed out: 862 / 768 ≈ 1.12, so the decorations grow with the view;
			// they also follow the camera's x and y.
			float scale = camera.orthographicSize / m_BaseCameraSize;
			m_Crashes.transform.localScale = new Vector3(scale,scale,1);
			m_Crashes.transform.position = new Vector3(transform.position.x, transform.position.y, m_Crashes.transform.position.z);
		}
	}

	void UpdateBackgroundPosition()
	{
		// The background follows only horizontally; y and z are pinned at 0, so vertical pans to
		// settings or cargo move away from it.
		Vector3 pos = camera.transform.position;
		pos.y = 0.0f;
		pos.z = 0.0f;
		m_GameplayBackground.transform.position = pos;
	}

	/// <summary>
	/// Coroutine that animates the zoom offset linearly over c_ZoomTime. Zooming in clears
	/// m_CameraZoomedOut at once, so dragging and the flare stop at the start; zooming out sets it
	/// only at the end, so no drag can begin mid-zoom.
	/// </summary>
	public IEnumerator CameraZoom( bool dirOut )
	{
		float	startTime	=	Time.time;

		if ( ! dirOut )
		{
			m_CameraZoomedOut	=	false;
		}

		while ( Time.time - startTime < c_ZoomTime )
		{
			float	phase	=	( Time.time - startTime ) / c_ZoomTime;

			// e.g. 4:3 zooming out, 0.15 s in: phase 0.5, so the offset is 0.5 * 94 = 47.
			m_CameraZoomOut	=	( m_ZoomOutCameraSize - m_BaseCameraSize ) * ( dirOut ? phase : (1f - phase) );

			yield return 0;
		}

		// The loop stops before phase reaches 1, so the end values are set exactly here.
		if ( dirOut )
		{
			m_CameraZoomedOut	=	true;
			m_CameraZoomOut		=	m_ZoomOutCameraSize - m_BaseCameraSize;
		}
		else
		{
			m_CameraZoomOut		=	0.0f;
		}
	}

	/// <summary>
	/// Instant counterpart of CameraZoom, setting the offset and the flag together.
	/// </summary>
	public void SetCameraZoom(bool dirOut)
	{
		if (dirOut)
		{
			m_CameraZoomOut		=	m_ZoomOutCameraSize - m_BaseCameraSize;
		}
		else
		{
			m_CameraZoomOut		=	0.0f;
		}	
		m_CameraZoomedOut = dirOut;
	}

	/// <summary>
	/// Jumps straight to a screen's fixed position with no pan; unknown screen types are ignored.
	/// </summary>
	public void SetCameraPosition(EScreenType newScreen)
	{
		Vector3 pos	=	camera.transform.position;
		Vector3 end	=	Vector3.zero;
		switch(newScreen)
		{
			case EScreenType.ST_STORE:
				end = new Vector3(-m_CameraInterpolationX, 0f, pos.z);
				break;
			case EScreenType.ST_SETTINGS:
				end = new Vector3(0f, c_ZoomOutScreenHeight, pos.z);
				break;
			case EScreenType.ST_STATS:
				end = new Vector3(m_CameraInterpolationX, 0f, pos.z);
				break;
			case EScreenType.ST_CARGO:
				end = new Vector3(0f, -c_ZoomOutScreenHeight, pos.z);
				break;
			case EScreenType.ST_GAME:
				end = new Vector3(0f, 0f, pos.z);
				break;
			default:
				return;
		}

		// No move ends here, so no enter sound is left pending for a later snap back.
		if (m_ActualScreen != newScreen)
		{
			m_ChangingScreen = false;
			m_GameLogic.ChangeScreen(m_ActualScreen, newScreen);
			m_ActualScreen = newScreen;
		}

		// The background is updated at once rather than waiting for LateUpdate.
		camera.transform.position = end;
		UpdateBackgroundPosition();
	}

	public void InitDraging(Vector3 pos)
	{	
		// A drag can start only while zoomed out, with no pan running and dragging enabled.
		if (m_CameraInterpolating || ! IsCameraZoomedOut() || m_DraggingDisabled)
		{			
			return;
		}

		// Marks the drag as started so DragMove does not initialise it again.
		m_CameraInterpolatingDone	=	false;
		m_DragMovingVectorSet	=	false;
		m_DragCameraStartPos	=	camera.transform.position;
		m_DragTouchStartPos.Set(pos.x, pos.y);
		
		if (m_ActualScreen == EScreenType.ST_GAME)
		{
			m_CanStartLensFlare = true;
		}
	}

	public void DragMove(Vector3 pos)
	{
		if ( m_CameraInterpolating || ! IsCameraZoomedOut() || m_DraggingDisabled )
		{	
			return;
		}

		if (m_CameraInterpolatingDone) //InitDraging(Vector3 pos) was not called in this iteration, should be called now
		{
			InitDraging(pos);
		}

		// Both points go through the current camera, so their difference measures finger travel in
		// world units even after the camera has moved.
		Vector3	end			=	camera.ScreenToWorldPoint(m_DragTouchStartPos);
		Vector3 actPos		=	camera.ScreenToWorldPoint(pos);		
		Vector3 difference	=	actPos - end;

		// Dead zone of 2 world units before anything moves or an axis is chosen.
		if (difference.magnitude > 2f)
		{		
			if ( ! m_DragMovingVectorSet )
			{
				m_DragMovingVectorSet	=	true;
				// The dominant direction of the first real movement picks the axis for the whole
				// drag.
				if (Mathf.Abs(actPos.x - end.x) > Mathf.Abs(actPos.y - end.y))
				{
					m_DragMovingVector = Vector3.left;
				}
				else
				{
					m_DragMovingVector = Vector3.down;
				}
			}			
			// Only the locked axis moves, against the finger: a finger 100 units to the left gives
			// difference.x = -100 and camPos.x = start.x + 100.
			Vector3 camPos = new Vector3(m_DragMovingVector.x * difference.x, m_DragMovingVector.y * difference.y, 0.0f) + m_DragCameraStartPos;
			CorrectCameraPosition(ref camPos);
			camera.transform.position = camPos;
			// A long enough drag snaps without waiting for release; with 4:3 sizes
			// m_CameraInterpolationX ≈ 2297.7, so about 230 world units.
			if (difference.magnitude >= c_DragMoveThreshold * m_CameraInterpolationX)
			{
				DragMoveStop();
			}
		}

	}

	public bool IsCameraInterpolating()
	{
		return m_CameraInterpolating;
	}

	public bool IsCameraZoomedOut()
	{
		return m_CameraZoomedOut;
	}

	/// <summary>
	/// Mirrors the two snap-back-to-game tests of DragMoveStop without its other guards: true when
	/// an axis was locked and the camera is close enough to the origin to return to the game
	/// screen.
	/// </summary>
	public bool WillInterpolate()
	{
		if ( !m_DragMovingVectorSet)
		{
			return false;
		}

		Vector3 camPos = camera.transform.position;

		return ( ( m_ActualScreen == EScreenType.ST_GAME && ( camPos.x > -c_DragMoveThreshold * m_CameraInterpolationX && camPos.x < c_DragMoveThreshold * m_CameraInterpolationX
													&& camPos.y > -c_ZoomOutScreenHeight * c_DragMoveThreshold && camPos.y < c_ZoomOutScreenHeight * c_DragMoveThreshold ) )
				|| ( m_ActualScreen != EScreenType.ST_GAME && ( camPos.x > -0.9f * m_CameraInterpolationX && camPos.x < 0.9f * m_CameraInterpolationX
													&& camPos.y > -c_ZoomOutScreenHeight * 0.9f && camPos.y < c_ZoomOutScreenHeight * 0.9f ) ) );
	}

	/// <summary>
	/// Chooses where the camera goes after a drag and starts the pan. Returns false when dragging
	/// is off, no axis was locked or the camera heads back to the game screen; returns true while a
	/// pan runs, while zoomed in, or when the camera heads to another screen.
	/// </summary>
	public bool DragMoveStop()
	{
		if (m_DraggingDisabled || !m_DragMovingVectorSet)
		{
			return false;
		}

		if ( m_CameraInterpolating || ! IsCameraZoomedOut() )
		{
			return true;
		}

		Vector3 pos = camera.transform.position;

		// From the game screen a short drag (inside 10% of each offset) returns home; from any
		// other screen, moving more than 10% of the way back toward the origin (inside the 90%
		// box) returns to the game screen.
		if (m_ActualScreen == EScreenType.ST_GAME)
		{
			if ( pos.x > -c_DragMoveThreshold * m_CameraInterpolationX && pos.x < c_DragMoveThreshold * m_CameraInterpolationX
				&& pos.y > -c_ZoomOutScreenHeight * c_DragMoveThreshold && pos.y < c_ZoomOutScreenHeight * c_DragMoveThreshold )
			{
				InterpolateCameraPos(pos, new Vector3(0f, 0f, pos.z), EScreenType.ST_GAME);
				return false;
			}
		}
		else 
		{
			if ( pos.x > -0.9f * m_CameraInterpolationX && pos.x < 0.9f * m_CameraInterpolationX
				&& pos.y > -c_ZoomOutScreenHeight * 0.9f && pos.y < c_ZoomOutScreenHeight * 0.9f )
			{
				InterpolateCameraPos(pos, new Vector3(0f, 0f, pos.z), EScreenType.ST_GAME);
				return false;
			}
		}
		
		// Otherwise the first matching edge wins, x before y; e.g. on the game screen at x = 250
		// with the 4:3 offset 2297.7, the 229.8 threshold is passed and the stats screen is
		// chosen.
		if( pos.x <= -c_DragMoveThreshold * m_CameraInterpolationX)
		{
			InterpolateCameraPos(pos, new Vector3(-m_CameraInterpolationX, 0f, pos.z), EScreenType.ST_STORE);
			return true;
		}
		else if(pos.x >= c_DragMoveThreshold * m_CameraInterpolationX )
		{
			InterpolateCameraPos(pos, new Vector3(m_CameraInterpolationX, 0f, pos.z), EScreenType.ST_STATS);
			return true;
		}
		else if( pos.y <= -c_ZoomOutScreenHeight * c_DragMoveThreshold)
		{
			InterpolateCameraPos(pos, new Vector3(0f, -c_ZoomOutScreenHeight, pos.z), EScreenType.ST_CARGO);
			return true;
		}
		else if (pos.y >= c_ZoomOutScreenHeight * c_DragMoveThreshold)
		{
			InterpolateCameraPos(pos, new Vector3(0f, c_ZoomOutScreenHeight, pos.z), EScreenType.ST_SETTINGS);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Needs the zoomed-out view. Once a drag has locked an axis, the camera must also be within
	/// 10% of the horizontal offset of the origin on both axes; otherwise only the current screen
	/// must match.
	/// </summary>
	public bool IsTap(EScreenType screen)
	{
		if ( !IsCameraZoomedOut() )
		{
			return false;
		}

		if ( m_DragMovingVectorSet )
		{
			float border = c_DragMoveThreshold * m_CameraInterpolationX;
			Vector3 actPos = camera.transform.position;
			return m_ActualScreen == screen && actPos.x > -border && actPos.x < border && actPos.y > -border && actPos.y < border;
		}
		else
		{
			return m_ActualScreen == screen;
			
		}
	}

	public static bool IsIPhone5()
	{
		// Exact resolution match, landscape orientation only.
		return Screen.width == 1136 && Screen.height == 640;
	}

	/// <summary>
	/// Half-width and half-height of the normal view, since the orthographic size is half the
	/// height.
	/// </summary>
	public Vector2 GetBaseCameraSize()
	{
		return new Vector2(camera.aspect * m_BaseCameraSize, m_BaseCameraSize);
	}

	public Vector2 GetZoomOutCameraSize()
	{
		return new Vector2(camera.aspect * m_ZoomOutCameraSize, m_ZoomOutCameraSize);
	}

	/// <summary>
	/// Offsets from the game screen to the side screens (x) and to the vertical screens (y).
	/// </summary>
	public Vector2 GetCameraInterpolationRange()
	{
		return new Vector2(m_CameraInterpolationX, c_ZoomOutScreenHeight);
	}

	/// <summary>
	/// Keeps the camera inside the cross of screens: clamps it to the offsets, pins y to 0 on the
	/// side screens and x to 0 on settings and cargo, so travel from them runs only back through
	/// the origin.
	/// </summary>
	void CorrectCameraPosition(ref Vector3 camPos)
	{
		if ( camPos.x <= -m_CameraInterpolationX )
		{
			camPos.x = -m_CameraInterpolationX;
		}
		if ( camPos.x >= m_CameraInterpolationX )
		{
			camPos.x = m_CameraInterpolationX;
		}
		if ( camPos.y <= -c_ZoomOutScreenHeight )
		{
			camPos.y = -c_ZoomOutScreenHeight;
		}
		if ( camPos.y >= c_ZoomOutScreenHeight )
		{
			camPos.y = c_ZoomOutScreenHeight;
		}
		if ( m_ActualScreen == EScreenType.ST_STATS || m_ActualScreen == EScreenType.ST_STORE )
		{
			if ( camPos.y != 0 )
			{				
				camPos.y = 0;
			}
		}
		if ( m_ActualScreen == EScreenType.ST_SETTINGS || m_ActualScreen == EScreenType.ST_CARGO)
		{
			if ( camPos.x != 0 )
			{			
				camPos.x = 0;
			}
		}
	}
	
	/// <summary>
	/// Animated counterpart of SetCameraPosition with the same targets; unknown screen types are
	/// ignored.
	/// </summary>
	public void InterpolateCameraPos(EScreenType toScreen)
	{		
		Vector3 pos		=	camera.transform.position;
		Vector3 end		=	Vector3.zero;
		switch(toScreen)
		{
			case EScreenType.ST_STORE:
				end = new Vector3(-m_CameraInterpolationX, 0f, pos.z);
				break;
			case EScreenType.ST_SETTINGS:
				end = new Vector3(0f, c_ZoomOutScreenHeight, pos.z);
				break;
			case EScreenType.ST_STATS:
				end = new Vector3(m_CameraInterpolationX, 0f, pos.z);
				break;
			case EScreenType.ST_CARGO:
				end = new Vector3(0f, -c_ZoomOutScreenHeight, pos.z);
				break;
			case EScreenType.ST_GAME:
				end = new Vector3(0f, 0f, pos.z);
				break;
			default:
				return;
		}
		InterpolateCameraPos(pos, end, toScreen);
	}

	/// <summary>
	/// The screen switch and the CGameLogic call happen when the pan starts, before the camera
	/// arrives; ChangeScreen gets the old screen because m_ActualScreen is updated after it. A pan
	/// back to the same screen notifies nothing and plays no sound.
	/// </summary>
	void InterpolateCameraPos(Vector3 startPos, Vector3 targetPos, EScreenType newScreen)
	{
		if (m_ActualScreen != newScreen)
		{
			m_ChangingScreen = true;
			m_GameLogic.ChangeScreen(m_ActualScreen, newScreen);
			m_ActualScreen = newScreen;
		}
		m_CameraInterpolating				=	true;
		m_CameraInterpolateStartTime		=	Time.time;		
		m_CameraInterpolateStartPos			=	startPos;
		m_CameraInterpolateTargetPos		=	targetPos;
	}
	
	void UpdateCameraInterpolation()
	{
		if ( ! m_CameraInterpolating )
		{
			return;
		}

		float timePhase = Time.time - m_CameraInterpolateStartTime;

		// The phase comes from CInterpolations over c_ZoomTime, and the position moves between
		// start and target in proportion to it.
		float phase		=	CInterpolations.InterpolateFactor ( timePhase, c_ZoomTime, 1 );
		
		if ( phase < 1.0f )
		{
			camera.transform.position	= m_CameraInterpolateStartPos + phase * ( m_CameraInterpolateTargetPos - m_CameraInterpolateStartPos );
		}
		else
		{
			// Once the phase reaches 1 the camera sits exactly on the target, the enter sound
			// plays if the screen changed, and the next DragMove starts a fresh drag.
			if (m_ChangingScreen)
			{
				m_ChangingScreen = false;				
				m_ScreenEnterSound.Play();
			}
			
			m_CameraInterpolating		=	false;
			
			camera.transform.position	= m_CameraInterpolateTargetPos;

			m_CameraInterpolatingDone = true;
		}
	}	

	float GetIPhone5AwareAspect()
	{
		// At the 1136x640 resolution, 1.5 is used instead of the real width/height ratio.
		if ( IsIPhone5() )
		{
			return 1.5f;
		}
		else
		{
			return (float)Screen.width / Screen.height;
		}
	}

	void ComputeCameraSize()
	{
		// Keeps the half-width of the normal view at 768 * 4/3 = 1024 for any true aspect; e.g.
		// 16:9 gives 0.75, so base 576 and zoomed out 646.5.
		float aspectCompensation	=	( 4.0f / 3.0f ) / GetIPhone5AwareAspect();

		m_BaseCameraSize			= 	aspectCompensation * c_NormalZoomSize;
		m_ZoomOutCameraSize			= 	aspectCompensation * c_NormalOutZoomSize;

		// The side offset is c_ZoomOutScreenWidth shortened by half of how far the full zoomed-out
		// view width exceeds it; e.g. 4:3: 862 * 4/3 * 2 ≈ 2298.7, so the offset ≈ 2298 - 0.33 ≈
		// 2297.7.
		m_CameraInterpolationX		=	c_ZoomOutScreenWidth - 0.5f * ( m_ZoomOutCameraSize * camera.aspect * 2 - c_ZoomOutScreenWidth);
		camera.orthographicSize		=	m_BaseCameraSize;
	}

	void UpdateLensFlare()
	{
		ELensFlareStart start = ELensFlareStart.NONE;
		if (m_ActualScreen == EScreenType.ST_GAME && m_CanStartLensFlare)
		{

			// The flare side follows the direction the camera has moved from the origin, with LEFT
			// at the origin itself; a new effect starts only when the side changes.
			if (transform.position.y == 0f)
			{
				start = (transform.position.x > 0f) ? ELensFlareStart.RIGHT : ELensFlareStart.LEFT; 
			}
			else
			{
				start = (transform.position.y > 0f) ? ELensFlareStart.TOP : ELensFlareStart.BOTTOM; 
			}
			if (start != m_LensFlare.GetStart())
			{
				m_LensFlare.StartEffect(start);
			}
		}
		else
		{
			m_CanStartLensFlare = false;
		}

		// The phase is the fraction of the way to the neighbouring screen; e.g. x = 1148.8 with
		// offset 2297.7 gives 0.5.
		float distDuringInterpolation;
		if (camera.transform.position.y == 0f)
		{
			distDuringInterpolation = Mathf.Abs(camera.transform.position.x / m_CameraInterpolationX);
		}
		else
		{
			distDuringInterpolation = Mathf.Abs(camera.transform.position.y / c_ZoomOutScreenHeight);
		}
		m_LensFlare.SetPhase(distDuringInterpolation);
	}

	void SetHorizontalPosition(Transform transf, float x)
	{
		transf.position = new Vector3(x, transf.position.y, transf.position.z);
	}

	void SetVerticalPosition(Transform transf, float y)
	{
		transf.position = new Vector3(transf.position.x, y, transf.position.z);
	}

	/// <summary>
	/// Disabling blocks InitDraging and DragMove and makes DragMoveStop return false.
	/// </summary>
	public void SetDraggingEnabled(bool enabled)
	{
		m_DraggingDisabled = !enabled;
	}
}
