/*
 * Runs a save-me offer: a bottle grows and fades in, then a three-second countdown runs while the
 * player can press the bottle to save or press skip. The owner calls Show to restart and DoUpdate
 * each frame to advance a START, BOTTLE_ANIMATION, COUNTDOWN state machine. It polls IsDone for
 * the end of the countdown and forwards touches to the OnTouch methods, and OnTouchUp reports the
 * result. Saving is offered only while CanSave holds, and the layer alternator and bottle sprite
 * state reflect that.
 */
using UnityEngine;

public class CSaveMe : MonoBehaviour
{

    public tk2dSprite m_BottleSprite;
    public CLayerAlternator m_Layers;
    public CSpriteButton m_SkipButton;
    public CSpriteButton m_BottleButton;

    public tk2dTextMesh m_SaveText;
    public tk2dTextMesh m_MeText;
    public tk2dTextMesh m_CountdownText;
    public tk2dTextMesh m_SkipText;
    public tk2dTextMesh m_BuyCoinsText;
    public tk2dSprite m_TextBg;

    public float m_BottleAnimationPeriod;
    public AnimationCurve m_BottleAlphaAnimation;


    /// <summary>
    /// Advanced only by DoUpdate; Show merely resets it to START, and the setup itself runs on the
    /// next DoUpdate.
    /// </summary>
    ESaveMeState m_State;
    float m_Timer;
    int m_TimerValue;
    /// <summary>
    /// True while a touch rests on the bottle button; holding it pauses the countdown.
    /// </summary>
    bool m_BottleButtonActive = false;

    public void Show()
    {
        m_State = ESaveMeState.START;
    }

    public void Hide()
    {
        StartCoroutine(m_Layers.FadeOut(0.3f));
    }


  
    public void DoUpdate()
    {
        switch (m_State)
        {
            case ESaveMeState.START:
                {
                    m_Timer = 0.0f;
                    m_Layers.SetAlpha(1.0f);
                    m_BottleButton.SetSpriteState(false);
                    m_BottleSprite.renderer.enabled = true;
                    m_BottleSprite.gameObject.SetActiveRecursively(true);
                    m_State = ESaveMeState.BOTTLE_ANIMATION;
                }
                break;
            case ESaveMeState.BOTTLE_ANIMATION:
                {
                    m_Timer += Time.deltaTime;
                    if (UpdateBottleAnimation(m_Timer))
                    {
                        m_State = ESaveMeState.COUNTDOWN;
                        m_Layers.SetVisible(true);
                        m_Timer = 0.0f;
                        UpdateTexts(true);
                        m_BottleButtonActive = false;
                        m_BottleButton.SetSpriteState(false);
                        m_BottleButton.SetState(false);
                        m_SkipButton.SetState(false);
                    }
                }
                break;
            case ESaveMeState.COUNTDOWN:
                {
                    // The countdown timer advances only while the bottle is not held and the
                    // layers report state 0, so holding the bottle freezes it.
                    if (m_Layers.GetState() == 0.0f && !m_BottleButtonActive)
                    {
                        m_Timer += Time.deltaTime;
                    }
                    UpdateTexts(false);
                    // The argument is false only when the bottle is held but saving is not
                    // possible.
                    m_Layers.ChangeLayer(!m_BottleButtonActive || CanSave());
                    // Blink with a 1-second cycle: (t / 0.25) % 4 is at most 1 for about the first
                    // quarter second of each cycle. For example, t = 0.2 gives 0.8 (lit) and t =
                    // 0.6 gives 2.4 (unlit).
                    bool savePressed = ((m_Timer / 0.25f) % 4.0f) <= 1.0f;
                    m_BottleButton.SetState(CanSave() && m_BottleButtonActive);
                    m_BottleButton.SetSpriteState(m_BottleButtonActive || savePressed);
                }
                break;
        }
    }

    /// <summary>
    /// The countdown ends once its timer exceeds 3 seconds of unpaused time.
    /// </summary>
    public bool IsDone()
    {
        return (m_State == ESaveMeState.COUNTDOWN) && (m_Timer > 3.0f);
    }


    public void SetTextsByLanguageSettings()
    {
        m_SaveText.text = CTextDB.GetTextByID(TEXT.SAVEME_SAVE);
        m_MeText.text = CTextDB.GetTextByID(TEXT.SAVEME_ME);
        m_SkipText.text = CTextDB.GetTextByID(TEXT.SAVEME_SKIP);
        m_BuyCoinsText.text = CTextDB.GetTextByID(TEXT.SHOP_PURCHASE);
        m_SaveText.Commit();
        m_MeText.Commit();
        m_SkipText.Commit();
        m_BuyCoinsText.Commit();
        CTextDB.ScaleTextToWidth(m_MeText, 500.0f, 360.0f);
        if (!string.IsNullOrEmpty(m_SaveText.text))
        {
            CTextDB.ScaleText(m_SaveText, m_MeText);
        }
        CTextDB.ScaleTextBg(m_MeText, m_TextBg, 30.0f, 550, true);
    }

    /// <summary>
    /// Presses skip if it was touched and marks the bottle held if it was touched.
    /// </summary>
    public void OnTouchDown(GameObject touchedGO)
    {
        m_SkipButton.SetState(touchedGO);
        m_Layers.ChangeLayer(!m_BottleButton.IsTouched(touchedGO) || CanSave());
        m_BottleButtonActive = m_BottleButton.IsTouched(touchedGO);
    }

    /// <summary>
    /// Repeats the touch-down logic, so sliding off the bottle releases it and resumes the
    /// countdown.
    /// </summary>
    public void OnTouchMove(GameObject touchedGO)
    {
        m_SkipButton.SetState(touchedGO);
        m_Layers.ChangeLayer(!m_BottleButton.IsTouched(touchedGO) || CanSave());
        m_BottleButtonActive = m_BottleButton.IsTouched(touchedGO);
    }

    /// <summary>
    /// Release clears every press; save is reported only when the touch is released over the bottle
    /// and CanSave still holds.
    /// </summary>
    public void OnTouchUp(GameObject touchedGO, out bool skip, out bool save)
    {
        m_SkipButton.SetState(false);
        m_Layers.ChangeLayer(true);
        m_BottleButtonActive = false;
        skip = m_SkipButton.IsTouched(touchedGO);
        save = m_BottleButton.IsTouched(touchedGO) && CanSave();
    }

    /// <summary>
    /// Saving needs a repair powerup or at least 2000 coins.
    /// </summary>
    bool CanSave()
    {
        return CStore.GetPwrRepairCount() > 0 || CStore.GetCoinsCount() >= 2000;
    }

    bool UpdateBottleAnimation(float time)
    {
        // Phase goes from 0 to 1 over m_BottleAnimationPeriod seconds. Scale runs from 0.3 to 1,
        // so phase 0.5 gives 0.65, and alpha comes from the curve at that phase.
        float phase = Mathf.Clamp01(time / m_BottleAnimationPeriod);
        float scale = 0.3f + 0.7f * phase;
        m_BottleSprite.transform.localScale = new Vector3(scale, scale, 1.0f);
        Color color = m_BottleSprite.color;
        color.a = m_BottleAlphaAnimation.Evaluate(phase); 
        m_BottleSprite.color = color;
        return phase >= 1.0f;
    }

    void UpdateTexts(bool force)
    {
        // Whole seconds left, clamped to 1..3: t = 0 gives 4, clamped to 3; t = 1.5 gives 2; t =
        // 3.2 gives 0, clamped to 1. The text is rebuilt only when that value changes, or when
        // forced at the start of the countdown.
        int clampedTimer = Mathf.Clamp((int)(4.0f - m_Timer), 1, 3);
        if (force || m_TimerValue != clampedTimer)
        {
            m_TimerValue = clampedTimer;
            m_CountdownText.text = m_TimerValue.ToString();
            m_CountdownText.Commit();
        }
    }
}
