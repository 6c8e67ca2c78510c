/*
 * Drives one container on the rotating ellipse. It floats the container up and down and shrinks
 * its shadow as it rises. It shows blinking eyes and a play button only while the container sits
 * in the front arc of the ellipse, and turns the eyes toward the touch point.
 * SetWorldPositionAndScale stores the ellipse position, scale and float amplitude, and FloatThread
 * reads them every frame to lift the container. AddPosOnEllipse re-checks visibility after each
 * move. The fades and blinks are coroutines started and stopped by name, so each show or hide must
 * stop its opposite before starting. Awake must run first, because it caches the child transforms
 * and the shadow's base scale that every other method uses.
 */
using System.Collections;
using UnityEngine;

public class CContainer : CMovingEllipseItem
{
	public tk2dSprite m_PlayButton;
	
	/// <summary>
	/// Looked up by child path in Awake and used without null checks afterwards.
	/// </summary>
	GameObject m_EyeBulbsGO;
	Transform m_EyesTransform;
	Transform m_EyesClosingPlaneTransform;
	Transform m_ShadowTransform;
	
	/// <summary>
	/// The shadow's scale at Awake time. The float animation always shrinks from these values, so
	/// later changes to the shadow's scale are overwritten each frame.
	/// </summary>
	float m_ShadowSizeX;
	float m_ShadowSizeY;
	
	const float c_ShadowHeight = 131;
	/// <summary>
	/// Float amplitude is this fraction of c_ShadowHeight, halved. At scale 1 that gives 131 * 0.17
	/// / 2 = 11.135 units.
	/// </summary>
	const float c_FloatAmplitude = 0.17f;
	const float c_FloatPeriod = 2;
	const float c_ShadowScaleHalfAmplitude = 0.05f;
	
	const float c_EyesOpeningTime = 0.2f;
	const float c_EyesClosingTime = 0.2f;
	const float c_EyesBlinkTime	= 0.1f;
	const float c_EyesCenterPosY = 0.15f;
	const float c_EyesMovingRadius = 0.13f;
	
	const float c_EyeBulbScaleX = 146;
	const float c_EyeBulbScaleY = 54;
	
	/// <summary>
	/// The visibility last applied. UpdateEyesVisibility restarts the fades only when the computed
	/// visibility differs from this, or when forced.
	/// </summary>
	bool m_EyesVisible;
	
    protected void Awake()
    {
        base.Awake();
        m_EyeBulbsGO = transform.FindChild("EyeBulbs").gameObject;
        m_EyesTransform = transform.FindChild("EyeBulbs/Eyes");
        m_EyesClosingPlaneTransform = transform.FindChild("EyeBulbs/EyeClosingPlane");
        m_ShadowTransform = transform.FindChild("Shadow");
        
        m_ShadowSizeX = m_ShadowTransform.localScale.x;
        m_ShadowSizeY = m_ShadowTransform.localScale.y;
        
        // Forced, so the starting state is applied even when it matches the default false. A
        // container outside the front arc is hidden instantly instead of fading.
        UpdateEyesVisibility(true);
    }

    public override void SetWorldPositionAndScale(Vector3 pos, float scale)
    {
        m_PosByEllipse = pos;
        m_ScaleRatio = scale;
        transform.localScale = new Vector3(m_SizeX * scale, m_SizeY * scale, 1.0f);
        // Recomputed on every placement, so a container shown smaller floats proportionally less.
        m_FloatAmplitude = m_ScaleRatio * c_ShadowHeight * c_FloatAmplitude / 2.0f;
        // The lift is A * sin(pi * phase) + A, which ranges from 0 to 2A. The container never dips
        // below its ellipse position. At scale 1 the top of the bob is 22.27 units up.
        Vector3 realPos = m_PosByEllipse + Vector3.up * (m_FloatAmplitude * Mathf.Sin(Mathf.PI * m_FloatPhase) + m_FloatAmplitude);
        // Truncating to int snaps the container to whole world units.
        transform.position = new Vector3((int)realPos.x, (int)realPos.y, (int)realPos.z);
    }

    public override void AddPosOnEllipse(float val)
    {
        base.AddPosOnEllipse(val);
        // Not forced, so a change in visibility caused by rotation fades in or out instead of
        // snapping.
        UpdateEyesVisibility(false);
    }

    public override void TouchPhaseBegan(Vector3 pos)
    {
        MoveEyes(pos);
    }

    public override void TouchPhaseMoved(Vector3 pos)
    {
        MoveEyes(pos);
    }

    public override void TouchPhaseEnded(Vector3 pos)
    {
        SetEyesToDefaultPos();
    }

    protected IEnumerator FloatThread()
	{
        while(true) 
        {
            // The phase grows without bound. sin(pi * t) repeats every 2 seconds of phase.
            m_FloatPhase += Time.deltaTime;
            float floatPhase = Mathf.Sin(Mathf.PI * m_FloatPhase);
            Vector3 realPosition = m_PosByEllipse + Vector3.up * (m_FloatAmplitude * floatPhase + m_FloatAmplitude);
            transform.position = new Vector3((int)realPosition.x, (int)realPosition.y, (int)realPosition.z);
            
            Vector3 shadowPos = m_ShadowTransform.position;
            Vector3 shadowScale = m_ShadowTransform.localScale;
            
            // Subtracting the same lift that was added to the container cancels the bob. The
            // shadow stays at a fixed height below the ellipse point while the container moves
            // above it.
            shadowPos.y = transform.position.y - transform.localScale.y / 2.0f * 701 - (m_FloatAmplitude * floatPhase + m_FloatAmplitude);
            // floatPhase + 1 runs from 0 to 2. The shadow is full size at the bottom of the bob
            // and 1 - 0.05 * 2 = 90% of it at the top.
            shadowScale.x = m_ShadowSizeX - c_ShadowScaleHalfAmplitude * m_ShadowSizeX * (floatPhase + 1);
            shadowScale.y = m_ShadowSizeY - c_ShadowScaleHalfAmplitude * m_ShadowSizeY * (floatPhase + 1);
            
            m_ShadowTransform.position = shadowPos;
            m_ShadowTransform.localScale = shadowScale;
            
            // Yielding 0 resumes the loop on the next frame.
            yield return 0;
        }
	}
    
    protected void UpdateEyesVisibility(bool forceUpdate)
    {
        // Visible only strictly between 4π/3 (about 4.19) and 5π/3 (about 5.24), a 60° arc. A
        // position of 4.5 shows the eyes, and a position exactly at either edge hides them.
        bool isVisible = (m_PosOnEllipse > Mathf.PI * 4 / 3.0f && m_PosOnEllipse < Mathf.PI * 5 / 3.0f);
        
        if (m_EyesVisible != isVisible || forceUpdate)
        {
            if (isVisible)
            {
                ShowEyes();
                ShowPlayButton();
            }
            else
            {
                HideEyes(forceUpdate);
                HidePlayButton(forceUpdate);
            }
            
            m_EyesVisible = isVisible;
        }
    }
    
    void ShowPlayButton()
    {
        // Stopping the opposite fade keeps two coroutines from writing the button's alpha in the
        // same frame.
        StopCoroutine("PlayButtonFadeOut");
        StartCoroutine("PlayButtonFadeIn", c_EyesOpeningTime);
    }
    
    void HidePlayButton(bool instant)
    {
        if (instant)
        {
            m_PlayButton.gameObject.active = false;
            return;
        }
        
        StopCoroutine("PlayButtonFadeIn");
        StartCoroutine("PlayButtonFadeOut", c_EyesClosingTime);
    }
    
    IEnumerator PlayButtonFadeIn(float duration)
    {
        m_PlayButton.gameObject.active = true;
        
        Color clr = Color.white;
        float startTime = Time.time;
        
        while(Time.time - startTime < duration)
        {
            // Alpha rises linearly. For example, 0.1 s into a 0.2 s fade gives alpha 0.5.
            clr.a = (Time.time - startTime) / duration;
            m_PlayButton.color = clr;
            yield return 0;
        }
		
        // The loop exits before elapsed time reaches the duration, so alpha is set to exactly 1
        // here.
        clr.a = 1;
        m_PlayButton.color = clr;
    }

    IEnumerator PlayButtonFadeOut(float duration)
    {
        // The fade-out always starts from alpha 1, whatever alpha a fade-in had reached.
        Color clr = Color.white;
        float startTime = Time.time;
        
        while(Time.time - startTime < duration)
        {
            clr.a = 1 - (Time.time - startTime) / duration;
            m_PlayButton.color = clr;
            yield return 0;
        }
		
        m_PlayButton.gameObject.active = false;
    }
    
    void ShowEyes()
    {
        // Both the blink loop and a running close are stopped. Otherwise a close could deactivate
        // the bulbs after they are shown again.
        StopCoroutine("EyesThread");
        StopCoroutine("EyesThreadClosing");
        m_EyeBulbsGO.SetActiveRecursively(true);
        
        // The eyelid starts fully closed so the opening animates from 0.
        SetEyesOpeningState(0);
        StartCoroutine("EyesThreadOpening", c_EyesOpeningTime);
        StartCoroutine("EyesThread");
    }
    
    void HideEyes(bool instant)
    {
        StopCoroutine("EyesThread");
        StopCoroutine("EyesThreadOpening");
        
        if (instant) 
        {
            m_EyeBulbsGO.SetActiveRecursively(false);
        }
        else
        {
            StartCoroutine("EyesThreadClosing", c_EyesClosingTime);
        }
    }
    
    IEnumerator EyesThreadOpening(float duration)
    {
        float startTime = Time.time;
        
        while(Time.time - startTime < duration)
        {
            SetEyesOpeningState((Time.time - startTime) / duration);
            yield return 0;
        }
		
        SetEyesOpeningState(1);
    }
    
    IEnumerator EyesThreadClosing(float duration)
    {
        float startTime = Time.time;
        
        while(Time.time - startTime < duration)
        {
            SetEyesOpeningState( 1 - (Time.time - startTime) / duration );
            yield return 0;
        }
        
        // Closing ends with the bulbs deactivated, so every blink below reactivates them before
        // opening.
        m_EyeBulbsGO.SetActiveRecursively(false);
    }
    
    /// <summary>
    /// Waits a random 3 to 5 s, then blinks twice. Each blink is a 0.1 s close and a 0.1 s open.
    /// Yielding a started coroutine waits for it to finish, so the steps run in strict sequence.
    /// </summary>
    IEnumerator EyesThread()
    {
        while (true)
        {
            float waitTime = Random.Range(3.0f, 5.0f);

            yield return new WaitForSeconds(waitTime);
            
            yield return StartCoroutine("EyesThreadClosing", c_EyesBlinkTime);
            
            m_EyeBulbsGO.SetActiveRecursively(true);
            SetEyesOpeningState(0);
            
            yield return StartCoroutine("EyesThreadOpening", c_EyesBlinkTime);
            
            yield return StartCoroutine("EyesThreadClosing", c_EyesBlinkTime);
            
            m_EyeBulbsGO.SetActiveRecursively(true);
            SetEyesOpeningState(0);
            
            yield return StartCoroutine("EyesThreadOpening", c_EyesBlinkTime);
        }
    }
    
    /// <summary>
    /// State 0 gives the closing plane its full height of 54, centred at y 0, so it spans -27 to
    /// 27. State 0.5 gives a height of 27 centred at 13.5, which spans 0 to 27. State 1 collapses
    /// it to height 0 at 27. The top edge stays fixed while the lid retracts upward.
    /// </summary>
    void SetEyesOpeningState(float state)
    {
        Vector3 scale = m_EyesClosingPlaneTransform.localScale;
        scale.y = c_EyeBulbScaleY * (1 - state);
        m_EyesClosingPlaneTransform.localScale = scale;
        
        Vector3 pos = m_EyesClosingPlaneTransform.localPosition;
        pos.y = c_EyeBulbScaleY * state / 2;
        m_EyesClosingPlaneTransform.localPosition = pos;
    }
    
    void MoveEyes(Vector3 pos)
    {
        // The eyes' world position is converted to screen space, so the direction is measured
        // against the touch position in screen coordinates.
        Vector3 containerPos = Camera.main.WorldToScreenPoint(new Vector3(m_EyesTransform.position.x, m_EyesTransform.position.y, 0));
        Vector3 direction = (pos-containerPos).normalized;
        direction.z = 0;
        // The eyes' local offset is (0.05, 0.15) plus 0.13 times the unit direction, scaled by
        // (146, 54). A touch straight to the right gives x = (0.05 + 0.13) * 146 = 26.28 and y =
        // 0.15 * 54 = 8.1.
        m_EyesTransform.localPosition = Vector3.Scale(Vector3.right * c_ShadowScaleHalfAmplitude + Vector3.up * c_EyesCenterPosY + direction * c_EyesMovingRadius - Vector3.forward * 0.01f, new Vector3(c_EyeBulbScaleX, c_EyeBulbScaleY, 1.0f));
    }
    
    void SetEyesToDefaultPos()
    {
        // When the touch ends, the eyes go back to the local origin, kept 0.01 in front on z as in
        // MoveEyes.
        m_EyesTransform.localPosition = new Vector3(0, 0, -0.01f);
    }
}
