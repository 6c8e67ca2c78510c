/*
 * Animates an info bubble in two stages. Two smoke objects slide in from opposite sides, and then
 * the bubble's sprites and texts fade in; hiding fades the info out and then slides the smoke
 * away. Show and Hide are coroutines that start the smoke and fade coroutines with a delay between
 * them, wait for both, and then update m_IsActive and m_IsVisible. m_IsActive blocks a second Show
 * until Hide finishes, and Hide does nothing until Show has completed and set m_IsVisible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CYoursBubble : MonoBehaviour
{
    /// <summary>
    /// Horizontal local offset at which each smoke starts when entering and ends when leaving.
    /// </summary>
    private const float c_SmokeX = 2480.0f;

    public float m_SmokeAnimationLength = 0.3f;
    public float m_FadeAnimationLength = 0.2f;
    public float m_ShowInfoDelay = 0.15f;
    public float m_HideInfoDelay = 0.15f;

    private bool m_IsActive;
    private bool m_IsVisible;

    public GameObject m_SmokeLeft;
    public GameObject m_SmokeRight;
    public List<tk2dSprite> FadeSprites;
    public List<tk2dTextMesh> FadeTexts;
    public GameObject m_InfoLink;
    public AudioSource m_ShowBubbleSound;

    private CPlaneShake m_PlaneShake;

    /// <summary>
    /// The shake component sits on the left smoke. It starts when the smokes meet and stops when
    /// they have slid away.
    /// </summary>
    void Awake()
    {
        m_PlaneShake = m_SmokeLeft.GetComponent<CPlaneShake>();
    }

    private void SetObjects(bool active)
    {
        foreach (tk2dSprite ts in FadeSprites)
            ts.gameObject.SetActiveRecursively(active);

        foreach (tk2dTextMesh tt in FadeTexts)
            tt.gameObject.SetActiveRecursively(active);
    }

    /// <summary>
    /// The do-while runs at least one frame. Phase is clamped so the final frame lands exactly at x
    /// = 0. After the smokes meet, the right smoke is hidden and the left one shakes.
    /// </summary>
    private IEnumerator IntroduceSmoke()
    {
        m_SmokeLeft.SetActiveRecursively(true);
        m_SmokeRight.SetActiveRecursively(true);

        float phase = 0.0f;
        do 
        {
            phase = Mathf.Clamp01(phase + Time.deltaTime / m_SmokeAnimationLength);
            // Left smoke comes in from +c_SmokeX and right smoke from -c_SmokeX, meeting at 0.
            m_SmokeLeft.transform.localPosition = new Vector3((1.0f - phase) * c_SmokeX,
                m_SmokeLeft.transform.position.y, m_SmokeLeft.transform.position.z);

            m_SmokeRight.transform.localPosition = new Vector3(-(1.0f - phase) * c_SmokeX,
                m_SmokeLeft.transform.position.y, m_SmokeLeft.transform.position.z);
            yield return 0; 
        } while (phase < 1.0f);

        m_SmokeRight.SetActiveRecursively(false);
        m_PlaneShake.StartShaking();
    }

    /// <summary>
    /// Re-enables the right smoke and moves both smokes from 0 out to ±c_SmokeX. Both are then
    /// disabled and shaking stops.
    /// </summary>
    private IEnumerator EvadeSmoke()
    {
        m_SmokeRight.SetActiveRecursively(true);

        float phase = 0.0f;
        do
        {
            phase = Mathf.Clamp01(phase + Time.deltaTime / m_SmokeAnimationLength);
            m_SmokeLeft.transform.localPosition = new Vector3(phase * c_SmokeX,
                m_SmokeLeft.transform.position.y, m_SmokeLeft.transform.position.z);

            m_SmokeRight.transform.localPosition = new Vector3( -phase * c_SmokeX,
                m_SmokeLeft.transform.position.y, m_SmokeLeft.transform.position.z);
            yield return 0; 

        } while (phase < 1.0f);

        m_SmokeLeft.SetActiveRecursively(false);
        m_SmokeRight.SetActiveRecursively(false);

        m_PlaneShake.StopShaking();
    }

    /// <summary>
    /// Alpha follows phase directly. For example, with a 0.2 s length and 0.05 s frames, alpha
    /// rises by 0.25 each frame. Each text mesh is committed so that its new colour is applied.
    /// </summary>
    private IEnumerator FadeInInfo()
    {
        SetObjects(true);

        float phase = 0.0f;

        do
        {
            phase = Mathf.Clamp01(phase + Time.deltaTime / m_FadeAnimationLength);

            foreach (tk2dSprite spr in FadeSprites)
			{
                Color clr = spr.color;
                clr.a = phase;
                spr.color = clr;
            }

            foreach (tk2dTextMesh textMesh in FadeTexts)
            {
                Color clr = textMesh.color;
                clr.a = phase;
                textMesh.color = clr;
                textMesh.Commit();
            }

            yield return 0;
        } while (phase < 1.0f);
    }

    /// <summary>
    /// Mirrors FadeInInfo with alpha 1 - phase. The objects are deactivated only after they are
    /// fully transparent.
    /// </summary>
    private IEnumerator FadeOutInfo()
    {
        float phase = 0.0f;

        do
        {
            phase = Mathf.Clamp01(phase + Time.deltaTime / m_FadeAnimationLength);

            foreach (tk2dSprite spr in FadeSprites)
            {
                Color clr = spr.color;
                clr.a = 1.0f - phase;
                spr.color = clr;
            }

            foreach (tk2dTextMesh textMesh in FadeTexts)
            {
                Color clr = textMesh.color;
                clr.a = 1.0f - phase;
                textMesh.color = clr;
                textMesh.Commit();
            }

            yield return 0;
        } while (phase < 1.0f);
        SetObjects(false);
    }

    /// <summary>
    /// The info fade starts m_ShowInfoDelay seconds after the smoke. Yielding on each Coroutine
    /// waits until it ends, so m_IsVisible turns true only after both have ended.
    /// </summary>
    public IEnumerator Show()
    {
        if (m_IsActive)
            yield break;

        m_IsActive = true;
        m_ShowBubbleSound.Play();

        Coroutine smoke = StartCoroutine(IntroduceSmoke());
        yield return new WaitForSeconds(m_ShowInfoDelay);
		
        Coroutine info = StartCoroutine(FadeInInfo());
		yield return smoke;
        yield return info;
        
        m_IsVisible = true;
        m_InfoLink.active = true;
    }

    /// <summary>
    /// The flags are cleared in reverse order. Visibility and the link turn off at once, and
    /// m_IsActive stays true until both animations end, which keeps Show blocked meanwhile.
    /// </summary>
    public IEnumerator Hide()
    {
        if (!m_IsVisible)
            yield break;

        m_IsVisible = false;
        m_InfoLink.active = false;

        m_ShowBubbleSound.Play();

        Coroutine info = StartCoroutine(FadeOutInfo());
        yield return new WaitForSeconds(m_HideInfoDelay);
        Coroutine smoke = StartCoroutine(EvadeSmoke());

        yield return smoke;
        yield return info;

        m_IsActive = false;
    }

    public bool IsActive()
    {
        return m_IsActive;
    }

    public bool IsVisible()
    {
        return m_IsVisible;
    }

    /// <summary>
    /// FadeTexts needs at least three entries, filled by index from the text database.
    /// </summary>
    public void SetTextsByLanguageSettings()
    {
        FadeTexts[0].text = CTextDB.GetTextByID(902);
        FadeTexts[1].text = CTextDB.GetTextByID(904);
        FadeTexts[2].text = CTextDB.GetTextByID(903);

        FadeTexts[0].Commit();
        FadeTexts[1].Commit();
        FadeTexts[2].Commit();
    }
}
