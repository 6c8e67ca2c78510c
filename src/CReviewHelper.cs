/*
 * Decides when to prompt the player for an app review, keeping its counters and last prompt time
 * in PlayerPrefs across sessions. The static constructor loads that state on first use, and game
 * events report in through OnAppStart, OnGotoNextLevel and OnShowLevelScore. The first prompt
 * comes either at a fixed level in normal mode or after four fast games. Later prompts need at
 * least two app starts since the first prompt and more than two days since the last one.
 * ShowDialog shows the platform prompt and registers AlertButtonClicked, which stops all future
 * prompts when OK or No is pressed.
 */
using System;
using UnityEngine;

public class CReviewHelper
{
    const string c_AppStartCountName = "ReviewAppStartCount";
    const string c_FastGameCountName = "ReviewFastGameCount";
    const string c_LastShowTimeName = "ReviewLastShowTime";
    const string c_ShownCountName = "ReviewShownCount";
    const string c_DontAskAgainName = "ReviewDontAskAgainName";

    static int m_AppStartCount;
    static int m_FastGameCount;
    static DateTime m_LastShowTime;
    static int m_ShownCount;
    static bool m_DontAskAgain;

    static CReviewHelper()
    {
        m_AppStartCount = PlayerPrefs.GetInt(c_AppStartCountName, 0);
        m_FastGameCount = PlayerPrefs.GetInt(c_FastGameCountName, 0);
        // A missing or unparsable stored time falls back to now, so the two-day gap for repeat
        // prompts counts from this load.
        if (!DateTime.TryParse(PlayerPrefs.GetString(c_LastShowTimeName, string.Empty), out m_LastShowTime))
        {
            m_LastShowTime = DateTime.Now;
        }
        m_ShownCount = PlayerPrefs.GetInt(c_ShownCountName, 0);
        m_DontAskAgain = PlayerPrefs.GetInt(c_DontAskAgainName, 0) == 0 ? false : true;
    }

    public static void OnAppStart()
    {
        m_AppStartCount++;
        PlayerPrefs.SetInt(c_AppStartCountName, m_AppStartCount);
    }

    public static void OnGotoNextLevel(bool fastMode, string actLevelPack, int actLevel)
    {
        if (m_DontAskAgain)
        {
            return;
        }

        // First-prompt trigger in normal mode: reaching level 2 of the pack named "3 tubes".
        if (m_ShownCount == 0 && !fastMode && actLevelPack == "3 tubes" && actLevel == 2)
        {
            ShowDialog();
        }
    }

    public static void OnShowLevelScore(bool fastMode, bool leveldone)
    {
        if (m_DontAskAgain)
        {
            return;
        }

        // Before any prompt, every fast-mode score adds to a persisted counter; the fourth one and
        // each later one call ShowDialog.
        if (m_ShownCount == 0 && fastMode)
        {
            m_FastGameCount++;
            PlayerPrefs.SetInt(c_FastGameCountName, m_FastGameCount);

            if (m_FastGameCount >= 4)
            {
                ShowDialog();
            }
        }
        else if (leveldone || fastMode)
        {
            // Repeat prompts follow a completed level or any fast game. Example: 2 app starts
            // since the first prompt and a last prompt 3 days ago show the dialog again.
            if (m_AppStartCount >= 2 && m_ShownCount > 0 && (DateTime.Now - m_LastShowTime) > TimeSpan.FromDays(2))
            {
                ShowDialog();
            }
        }
    }

    static void ShowDialog()
    {
        // Zeroing the app starts on the first prompt makes the later check for at least 2 starts
        // count only the starts after it.
        if (m_ShownCount == 0)
        {
            m_AppStartCount = 0;
            PlayerPrefs.SetInt(c_AppStartCountName, m_AppStartCount);
        }

        // Before a fixed cutoff date the method returns here. The reset above has already run, but
        // the shown count does not rise, so the first-prompt triggers keep firing.
        if (DateTime.Now < new DateTime(2013, 1, 31))
        {
            return;
        }

        CPlatform.RegisterAlertButtonClicked(AlertButtonClicked);
        CPlatform.AskForReview(
            CTextDB.GetTextByID(TEXT.REVIEWNAG_TITLE),
            string.Empty,
            CTextDB.GetTextByID(TEXT.REVIEWNAG_OK),
            CTextDB.GetTextByID(TEXT.REVIEWNAG_LATER),
            CTextDB.GetTextByID(TEXT.REVIEWNAG_NO));

        // The time is stored as text via ToString and read back by DateTime.TryParse in the static
        // constructor.
        m_ShownCount++;
        m_LastShowTime = DateTime.Now;
        PlayerPrefs.SetInt(c_ShownCountName, m_ShownCount);
        PlayerPrefs.SetString(c_LastShowTimeName, m_LastShowTime.ToString());
    }

    /// <summary>
    /// Shows the prompt with no checks and without touching the counters or the stored time.
    /// </summary>
    public static void ShowDialogTest()
    {
        CPlatform.RegisterAlertButtonClicked(AlertButtonClicked);
        CPlatform.AskForReview(
            CTextDB.GetTextByID(TEXT.REVIEWNAG_TITLE),
            string.Empty,
            CTextDB.GetTextByID(TEXT.REVIEWNAG_OK),
            CTextDB.GetTextByID(TEXT.REVIEWNAG_LATER),
            CTextDB.GetTextByID(TEXT.REVIEWNAG_NO));
    }

    static void AlertButtonClicked(string text)
    {
        // The button is identified by comparing its label with the localized texts. Later changes
        // nothing, and unregistering runs for every button.
        if (text == CTextDB.GetTextByID(TEXT.REVIEWNAG_OK))
        {
            Application.OpenURL("http://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?pageNumber=0&sortOrdering=1&type=Purple+Software&mt=8&id=YOUR_APP_ID");
            m_DontAskAgain = true;
            PlayerPrefs.SetInt(c_DontAskAgainName, m_DontAskAgain ? 1 : 0);
        }
        else if (text == CTextDB.GetTextByID(TEXT.REVIEWNAG_LATER))
        {
        }
        else if (text == CTextDB.GetTextByID(TEXT.REVIEWNAG_NO))
        {
            m_DontAskAgain = true;
            PlayerPrefs.SetInt(c_DontAskAgainName, m_DontAskAgain ? 1 : 0);
        }

        CPlatform.UnregisterAlertButtonClicked(AlertButtonClicked);
    }
}
