/*
 * Draws a full-screen black or white overlay and animates its alpha for fades and flashes. Each
 * public coroutine records the effect and a start time, enables the component and yields a
 * matching Handle coroutine. That coroutine turns elapsed time into a 0..1 phase each frame, maps
 * it to an alpha either linearly or through an AnimationCurve, and writes it to the cached
 * material until the phase reaches 1. While the component is enabled, LateUpdate stretches the
 * overlay to the main camera's view. The zoom fade also shifts CCamera.m_OrthoSizeChange, which
 * ResetZoom undoes.
 */
using UnityEngine;
using System.Collections;

public class CFader : MonoBehaviour
{
    public enum EFadeEffect
    {
        FADE_IN,
        FADE_OUT,
        FADE_OUT_WITH_ZOOM,
        FLASH,
        CRASH_FLASH,
        FADE_IN_LINEAR,
        FADE_OUT_LINEAR
    }

    private Renderer m_Renderer;
    private Material m_Material;

    public CCamera m_Camera;
    public EFadeEffect m_Effect;
    /// <summary>
    /// One shared start time: starting any effect resets it, so a handler still running measures
    /// from the newest start.
    /// </summary>
    private float m_EffectStartTime;

    /// <summary>
    /// Holds how much this fader currently adds to the camera's ortho size change, so that the
    /// amount can be taken back.
    /// </summary>
    private float m_LastZoom = 0.0f;

    public float m_FadeTime;
    public float m_FlashTime;
    public float m_Zoom;
    public AnimationCurve m_FadeInAnimation;
    public AnimationCurve m_FadeOutAnimation;
    public AnimationCurve m_FlashAnimation;
    public AnimationCurve m_CrashAnimation;

    private void Awake()
    {
        m_Renderer = renderer;
        m_Material = renderer.material;
    }

    /// <summary>
    /// Runs only while the component is enabled, which each public effect method ensures before
    /// starting its handler.
    /// </summary>
    void LateUpdate()
    {
        var camera = Camera.main;

        // Orthographic size is half the view height. With size 5 and aspect 1.5 the overlay is
        // scaled to 15 by 10 world units.
        var height = camera.orthographicSize * 2.0f;
        var width = camera.aspect * height;

        transform.localScale = new Vector3(width, height, 1.0f);
    }

    private IEnumerator HandleLinearFadeOut(float targetAlpha, float time)
    {
        m_Renderer.enabled = true;
        float phase;

        do
        {
            // With targetAlpha 0.8 and time 2, half a second in gives phase 0.25 and alpha 0.2.
            phase = Mathf.Clamp01 ((Time.time - m_EffectStartTime) / time);

            var color = new Color (0.0f, 0.0f, 0.0f, targetAlpha * phase);
            m_Material.color = color;
            m_Renderer.material = m_Material;

            // Yielding 0 waits one frame. The do-while writes a colour at least once even if the
            // time has already passed.
            yield return 0;
        } 
        while(phase < 1.0f);

        // The renderer stays on, so the screen remains covered at targetAlpha; only LateUpdate
        // stops.
        enabled = false;
    }

    private IEnumerator HandleLinearFadeIn(float targetAlpha, float time)
    {
        m_Renderer.enabled = true;
        float phase;

        do
        {
            phase = Mathf.Clamp01 ((Time.time - m_EffectStartTime) / time);

            // Runs from targetAlpha down to 0, the reverse of the linear fade out.
            var color = new Color (0.0f, 0.0f, 0.0f, targetAlpha - targetAlpha * phase);
            m_Material.color = color;
            m_Renderer.material = m_Material;

            yield return 0;
        } 
        while(phase < 1.0f);

        enabled = false;
        // The overlay is hidden at the end, since it is fully transparent by then.
        m_Renderer.enabled = false;
    }

    private IEnumerator HandleFadeIn()
    {
        m_Renderer.enabled = true;
        float phase;

        do
        {
            phase = Mathf.Clamp01 ((Time.time - m_EffectStartTime) / m_FadeTime);

            // The curve maps phase to alpha, so its shape sets the fade and its value at 1 is the
            // last alpha drawn before the renderer is hidden.
            var color = new Color (0.0f, 0.0f, 0.0f, m_FadeInAnimation.Evaluate (phase));
            m_Material.color = color;
            m_Renderer.material = m_Material;

            yield return 0;
        } 
        while(phase < 1.0f);

        enabled = false;
        m_Renderer.enabled = false;
    }

    private IEnumerator HandleFadeOut()
    {
        m_Renderer.enabled = true;
        float phase;

        do
        {
            phase = Mathf.Clamp01 ((Time.time - m_EffectStartTime) / m_FadeTime);

            var color = new Color (0.0f, 0.0f, 0.0f, m_FadeOutAnimation.Evaluate (phase));
            m_Material.color = color;
            m_Renderer.material = m_Material;

            yield return 0;
        } 
        while(phase < 1.0f);

        // The renderer is left on so the faded-out screen stays covered.
        enabled = false;
    }

    private IEnumerator HandleFadeOutWithZoom()
    {
        m_Renderer.enabled = true;
        float phase;

        do
        {
            phase = Mathf.Clamp01((Time.time - m_EffectStartTime) / m_FadeTime);

            var color = new Color(0.0f, 0.0f, 0.0f, m_FadeOutAnimation.Evaluate(phase));
            m_Material.color = color;
            m_Renderer.material = m_Material;

            // The previous frame's amount is removed before the new one is added, so the total
            // added is always m_Zoom times phase rather than a growing sum. With m_Zoom 2 at phase
            // 0.5 it is 1.
            m_Camera.m_OrthoSizeChange -= m_LastZoom;
            m_LastZoom = m_Zoom * phase;
            m_Camera.m_OrthoSizeChange += m_LastZoom;

            yield return 0;
        } 
        while(phase < 1.0f);

        // The zoom stays applied after the fade ends until ResetZoom is called.
        enabled = false;
    }

    private IEnumerator HandleFlash()
    {
        m_Renderer.enabled = true;
        float phase;

        do
        {
            // Flashes time themselves with m_FlashTime instead of m_FadeTime and use a white
            // colour.
            phase = Mathf.Clamp01 ((Time.time - m_EffectStartTime) / m_FlashTime);

            var color = new Color (1.0f, 1.0f, 1.0f, m_FlashAnimation.Evaluate (phase));
            m_Material.color = color;
            m_Renderer.material = m_Material;

            yield return 0;
        } 
        while(phase < 1.0f);

        enabled = false;
        m_Renderer.enabled = false;
    }

    private IEnumerator HandleCrashFlash()
    {
        m_Renderer.enabled = true;
        float phase;

        do
        {
            phase = Mathf.Clamp01 ((Time.time - m_EffectStartTime) / m_FlashTime);

            var color = new Color (1.0f, 1.0f, 1.0f, m_CrashAnimation.Evaluate (phase));
            m_Material.color = color;
            m_Renderer.material = m_Material;

            yield return 0;
        } 
        while(phase < 1.0f);

        enabled = false;
        m_Renderer.enabled = false;
    }

    public IEnumerator FadeInLinear(float targetAlpha, float time)
    {
        m_Effect = EFadeEffect.FADE_IN_LINEAR;
        m_EffectStartTime = Time.time;

        enabled = true;
        // Yielding the started coroutine lets a caller wait for the whole effect by yielding this
        // one.
        yield return StartCoroutine(HandleLinearFadeIn(targetAlpha, time));
    }

    public IEnumerator FadeOutLinear(float targetAlpha, float time)
    {
        m_Effect = EFadeEffect.FADE_OUT_LINEAR;
        m_EffectStartTime = Time.time;

        enabled = true;
        yield return StartCoroutine(HandleLinearFadeOut(targetAlpha, time));
    }

    public IEnumerator FadeIn()
    {
        m_Effect = EFadeEffect.FADE_IN;
        m_EffectStartTime = Time.time;

        enabled = true;
        yield return StartCoroutine(HandleFadeIn ());
    }

    public IEnumerator FadeOut()
    {
        m_Effect = EFadeEffect.FADE_OUT;
        m_EffectStartTime = Time.time;

        enabled = true;
        yield return StartCoroutine(HandleFadeOut ());
    }

    public IEnumerator FadeOutWithZoom()
    {
        m_Effect = EFadeEffect.FADE_OUT_WITH_ZOOM;
        m_EffectStartTime = Time.time;

        enabled = true;
        yield return StartCoroutine(HandleFadeOutWithZoom ());
    }

    public IEnumerator Flash()
    {
        m_Effect = EFadeEffect.FLASH;
        m_EffectStartTime = Time.time;

        enabled = true;
        yield return StartCoroutine (HandleFlash ());
    }

    public IEnumerator CrashFlash()
    {
        m_Effect = EFadeEffect.CRASH_FLASH;
        m_EffectStartTime = Time.time;

        enabled = true;
        yield return StartCoroutine (HandleCrashFlash ());
    }

    public void ResetZoom()
    {
        // Removes only this fader's own contribution, leaving any other changes to
        // m_OrthoSizeChange in place.
        m_Camera.m_OrthoSizeChange -= m_LastZoom;
        m_LastZoom = 0.0f;
    }
}
