/*
 * Drives an end-of-game summary screen. Init marks it visible, hides every text in m_Texts, starts
 * a coroutine that fades them in one after another, and fills the labels with localized strings
 * and statistics. Hide stops a running fade and hides the texts again. CanHide is false while the
 * fade runs, and IsActive reports visibility.
 */
using System.Collections;
using UnityEngine;

public class CGameEnd : MonoBehaviour
{
    public CGameLogic m_GameLogic;
    public tk2dTextMesh[] m_Texts;
    public tk2dTextMesh m_CongratulationsText;
    public tk2dTextMesh m_InfoText;
    public tk2dTextMesh m_ItemsCollectedText;
    public tk2dTextMesh m_CoinsGainedText;
    public tk2dTextMesh m_PowerupsText;
    public tk2dTextMesh m_HitsText;
    public tk2dTextMesh m_TimeText;
    public tk2dTextMesh m_KeepSortingText;

    private bool m_Visible;
    private bool m_AnimatingText;

    public float m_FadeTime;
    public float m_WaitTime;

    public void Init(EGameMode gameMode)
    {
        Debug.Log("Init");
        m_Visible = true;
        HideTexts();
        StartCoroutine("AnimateText");

        // StartCoroutine has already run AnimateText to its first yield, so the first text is
        // active before these strings are assigned.
        SetTextsByLanguageSettings(gameMode);
    }

    public void Hide()
    {
        Debug.Log("Hide");
        m_Visible = false;
        if (m_AnimatingText)
        {
            StopCoroutine("AnimateText");
            m_AnimatingText = false;
        }
        HideTexts();
    }

    public bool CanHide()
    {
        return !m_AnimatingText;
    }

    public void SetTextsByLanguageSettings(EGameMode gameMode)
    {
        // FAST mode leaves every label with the text it already holds.
        if (gameMode == EGameMode.FAST)
        {
            return;
        }

        m_CongratulationsText.text = CTextDB.GetTextByID(524);
        m_InfoText.text = CTextDB.GetTextByID(525);
        // Stored statistics are added to the level in progress, e.g. 40 stored items plus 3 from
        // the current level prints 43.
        m_ItemsCollectedText.text = string.Format(CTextDB.GetTextByID(526), CStatistics.GetItemsCollected(gameMode) + m_GameLogic.GetLevelItemsCollected());
        m_CoinsGainedText.text = string.Format(CTextDB.GetTextByID(527), CStatistics.GetTotalScore(gameMode));
        m_PowerupsText.text = string.Format(CTextDB.GetTextByID(528), CStatistics.GetPowerupsUsed(gameMode));
        m_HitsText.text = string.Format(CTextDB.GetTextByID(529), CStatistics.GetShieldHits(gameMode));
        m_TimeText.text = string.Format(CTextDB.GetTextByID(530), CTextFormating.FloatToTime(CStatistics.GetTimeSpent(gameMode) + m_GameLogic.GetActLevelTime()));
        m_KeepSortingText.text = CTextDB.GetTextByID(531);

        m_CongratulationsText.Commit();
        m_InfoText.Commit();
        m_ItemsCollectedText.Commit();
        m_CoinsGainedText.Commit();
        m_PowerupsText.Commit();
        m_HitsText.Commit();
        m_TimeText.Commit();
        m_KeepSortingText.Commit();
    }

    public bool IsActive()
    {
        return m_Visible;
    }

    void HideTexts()
    {
        foreach (tk2dTextMesh text in m_Texts)
        {
            text.gameObject.SetActiveRecursively(false);
        }
    }

    IEnumerator AnimateText()
    {
        m_AnimatingText = true;
        foreach (tk2dTextMesh text in m_Texts)
        {
            text.gameObject.SetActiveRecursively(true);
            Color color = text.color;
            float phase = 0.0f;
            while (phase < 1.0f)
            {
                // Alpha rises by deltaTime/m_FadeTime per frame: with m_FadeTime 0.5 at 60 fps, a
                // text takes about 30 frames. Clamp01 caps it at 1, which ends the loop.
                phase = Mathf.Clamp01(phase + Time.deltaTime / m_FadeTime);
                color.a = phase;
                text.color = color;
                text.Commit();
                yield return 0;
            }
            // Compares by reference, so there is no wait after the last text and m_AnimatingText
            // clears as soon as its fade ends.
            if (text != m_Texts[m_Texts.Length - 1])
            {
                yield return new WaitForSeconds(m_WaitTime);
            }
        }
        m_AnimatingText = false;
    }
}
