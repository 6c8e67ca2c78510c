/*
 * Runs a timed three-step countdown as a state machine advanced by outside calls to DoUpdate.
 * Restart starts the clock. m_Countdown3 and m_Countdown2 each pop in for one second with scale
 * and alpha curves, then m_Countdown1 plays its own pop curves and ticks once a second until
 * FinishCountdown. That call hides the texts, plays m_GoSound and waits m_GoPopDelay before
 * reaching DONE; Reset goes to DONE at once.
 */
using UnityEngine;

public class CCountdown : MonoBehaviour
{
	public GameObject			m_Countdown3;
	public GameObject			m_Countdown2;
	public GameObject			m_Countdown1;
	
	public CShaker				m_SceneShaker;
	public AudioSource			m_TickSound;
	public AudioSource			m_GoSound;

	public AnimationCurve		m_PopScaleAnimation;
	public AnimationCurve		m_PopAlphaAnimation;
	public AnimationCurve		m_GoAnimationStart;
	public AnimationCurve		m_GoAnimation;

	Vector3						m_Countdown3BaseScale;
	Vector3						m_Countdown2BaseScale;
	
	public float				m_GoPopTime					=	1f;
	public float				m_GoPopDelay				=	0.2f;
	public float				m_GoPopStartTime			=	1.4f;
	public float				m_TickDelay					=	0.6f;

	EState						m_State;
	float						m_CountdownStartTime;
	float						m_DelayStartTime;
	bool						m_TickSoundPlayed;
	int							m_GoTickIndex;

	void Awake()
	{
		// Base scales are cached because the animations overwrite localScale every frame.
		m_Countdown3BaseScale		=	m_Countdown3.transform.localScale;
		m_Countdown2BaseScale		=	m_Countdown2.transform.localScale;
	}
	
	public void Restart()
	{
		m_State						=	EState.START;
		m_CountdownStartTime		=	Time.time;
		
		HideTexts();
	}
	
	public void Reset()
	{
		m_State						=	EState.DONE;
		
		HideTexts();
	}
	
	/// <summary>
	/// Acts only during the numbered states and returns false otherwise, including before the first
	/// DoUpdate after Restart.
	/// </summary>
	public bool FinishCountdown()
	{
		if ( m_State == EState.STATE_3
			|| m_State == EState.STATE_2
			|| m_State == EState.STATE_1 )
		{
			m_State					=	EState.START_DELAY;
			
			HideTexts();

			m_DelayStartTime		=	Time.time;
			
			m_GoSound.Play();
			
			return true;
		}		
		return false;
	}
	
	/// <summary>
	/// Still active during the START_DELAY wait after FinishCountdown.
	/// </summary>
	public bool IsActive()
	{
		return m_State != EState.DONE;
	}

	public void DoUpdate()
	{
		// All states measure time from Restart, so each step's window is an offset on this one
		// clock.
		float	timePhase			=	Time.time - m_CountdownStartTime;
		
		switch ( m_State )
		{
		case EState.DONE:
			{
				break;
			}			
		case EState.START:
			{
				// The first DoUpdate after Restart shows the first text; timing still counts from
				// Restart.
				m_State					=	EState.STATE_3;
				
				m_Countdown3.SetActiveRecursively( true );
				
				m_TickSoundPlayed		=	false;
			}
			break;
		case EState.STATE_3:
			{
				AnimateCountdownText( m_Countdown3, m_Countdown3BaseScale, Mathf.Clamp01(timePhase) );

				TryPlayTickSound( timePhase );

				if ( timePhase >= 1.0f )
				{
					m_Countdown3.SetActiveRecursively( false );
					m_Countdown2.SetActiveRecursively( true );
					
					m_TickSoundPlayed	=	false;
				
					m_State				=	EState.STATE_2;
				}
			}
			break;
		case EState.STATE_2:
			{
				AnimateCountdownText( m_Countdown2, m_Countdown2BaseScale, Mathf.Clamp01(timePhase-1.0f) );

				TryPlayTickSound( timePhase - 1.0f );

				// After two seconds the scene shaker starts and the last step's repeating tick
				// begins.
				if ( timePhase >= 2.0f )
				{
					m_Countdown2.SetActiveRecursively( false );
					m_Countdown1.SetActiveRecursively( true );
	
					m_SceneShaker.Start();

					m_TickSoundPlayed	=	false;
					
					m_GoTickIndex		=	0;

					m_State				=	EState.STATE_1;
				}
			}
			break;
		case EState.STATE_1:
			{
				// Moves to the next one-second tick window; e.g. at timePhase 3.7 with index 0,
				// 1.7 > 1 gives index 1 and tick time 0.7, which passes the 0.6 delay and plays a
				// tick. It advances one window per frame at most.
				if ( timePhase - 2.0f - m_GoTickIndex > 1.0f )
				{
					++ m_GoTickIndex;
					m_TickSoundPlayed	=	false;
				}

				TryPlayTickSound( timePhase - 2.0f - m_GoTickIndex );

				// Uses m_Countdown3's base scale.
				AnimateGoText( m_Countdown1, m_Countdown3BaseScale, timePhase - 2.0f );
			}
			break;
		case EState.START_DELAY:
			{
				// Waits m_GoPopDelay seconds after FinishCountdown before becoming inactive.
				if ( Time.time - m_DelayStartTime > m_GoPopDelay )
				{
					m_State	=	EState.DONE;
				}
			}
			break;
		}
	}
	
	void HideTexts()
	{
		m_Countdown3.SetActiveRecursively(false);
		m_Countdown2.SetActiveRecursively(false);		
		m_Countdown1.SetActiveRecursively(false);
	}	

	enum EState
	{
		DONE,
		START,
		START_DELAY,
		STATE_3,
		STATE_2,
		STATE_1
	}

	void AnimateCountdownText(GameObject text, Vector3 baseScale, float phase)
	{
		tk2dTextMesh textMesh = text.GetComponent<tk2dTextMesh>();

		text.SetActiveRecursively(true);
		text.transform.localScale	=	baseScale * m_PopScaleAnimation.Evaluate(phase);
		textMesh.color				=	new Color(1f, 1f, 1f, m_PopAlphaAnimation.Evaluate(phase));
		textMesh.Commit();
	}

	void AnimateGoText(GameObject text, Vector3 baseScale, float time)
	{
		if (time < m_GoPopStartTime) // go popping in phase
		{
			// e.g. with the default 1.4 s, at 0.7 s the start curve is read at 0.5.
			text.transform.localScale	=	baseScale * m_GoAnimationStart.Evaluate(time / m_GoPopStartTime);
		}
		else // go popping out phase
		{
			// Read at 0 when popping out begins and at 1 after m_GoPopTime seconds; later times go
			// past 1.
			text.transform.localScale	=	baseScale * m_GoAnimation.Evaluate( (time - m_GoPopStartTime) / m_GoPopTime);	
		}
	}

	void TryPlayTickSound(float time)
	{
		// Plays at most once per window, once its time reaches m_TickDelay.
		if ( ! m_TickSoundPlayed && time >= m_TickDelay )
		{
			m_TickSoundPlayed = true;
			m_TickSound.Play();			
		}
	}

	public void SetTextsByLanguageSettings()
	{
		// m_Countdown1 holds one text and its first child another; each mesh needs Commit for the
		// new text to show.
		tk2dTextMesh go		=	m_Countdown1.transform.GetChild(0).GetComponent<tk2dTextMesh>();
		tk2dTextMesh one	=	m_Countdown1.GetComponent<tk2dTextMesh>();
		tk2dTextMesh two	=	m_Countdown2.GetComponent<tk2dTextMesh>();
		tk2dTextMesh three	=	m_Countdown3.GetComponent<tk2dTextMesh>();

		go.text				=	CTextDB.GetTextByID(317);
		one.text			=	CTextDB.GetTextByID(203);
		two.text			=	CTextDB.GetTextByID(202);
		three.text			=	CTextDB.GetTextByID(201);

		go.Commit();
		one.Commit();
		two.Commit();
		three.Commit();		
	}
}
