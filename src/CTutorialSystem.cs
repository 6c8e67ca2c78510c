/*
 * Drives the game's tutorial overlays and keeps tutorial progress across sessions. Static state is
 * loaded once from PlayerPrefs by Init and records whether tutorials are on, which UI arrows may
 * still appear, and counters for the cactus and power-up tutorials. The static Add*, Set* and
 * Reset methods update those fields and PlayerPrefs together. CanShowTutorial reads that state to
 * decide whether a tutorial type may run, and ShowTutorialTexts toggles a type's scene objects and
 * starts or stops the looping coroutine that animates them. ShowPowerupWorker fades a power-up
 * bottle in and then calls ShowTutorialTexts. Until Init runs, s_TutorialsOn is false, so
 * CanShowTutorial refuses every type.
 */
using UnityEngine;
using System.Collections;

public class CTutorialSystem : MonoBehaviour {
    /// <summary>
    /// PlayerPrefs keys. If a string changes, progress stored under the old key is no longer read,
    /// and reads fall back to their defaults.
    /// </summary>
    private const string c_TutorialsOnRegName = "Tutorials On";

    /// <summary>
    /// This string equals GetTutorialShownRegName(ETutorialType.PowerRepair), because the enum name
    /// formats as "PowerRepair". ResetTutorialsShown therefore deletes this key both directly and
    /// in its enum loop.
    /// </summary>
    private const string c_TutorialPowerRepairShownRegName = "Tutorial PowerRepair Shown";

    private const string c_TutorialUIArrowLeftShowRegName = "Tutorial UIArrowLeft Show";
    private const string c_TutorialUIArrowRightShowRegName = "Tutorial UIArrowRight Show";
    private const string c_TutorialUIArrowUpShowRegName = "Tutorial UIArrowUp Show";
    private const string c_TutorialUIArrowDownShowRegName = "Tutorial UIArrowDown Show";

    private const string c_TutorialCactusesDestroyedRegName  = "Tutorial Cactuses Destroyed";
    private const string c_TutorialCactusesHitStreakRegName  = "Tutorial Cactuses Hit Streak";

    private const string c_TutorialRepairShownRegName = "Tutorial Repair Shown";
    private const string c_TutorialTimeWarpShownRegName = "Tutorial TimeWarp Shown";
    private const string c_TutorialHintShownRegName = "Tutorial Hint Shown";



    /// <summary>
    /// ShowUIArrowsWorker divides the seconds elapsed since it started by this period before
    /// evaluating m_ArrowAnimation.
    /// </summary>
    public float m_ArrowAnimationPeriod;
    public AnimationCurve m_ArrowAnimation;

    public GameObject m_UIArrowLeft;
    public GameObject m_UIArrowRight;
    public GameObject m_UIArrowUp;
    public GameObject m_UIArrowDown;

    public CBubbleText m_BubbleText;

    public CPowerups m_Powerups;

    /// <summary>
    /// ShowTutorialTexts enables or disables every object in these arrays together, according to
    /// the tutorial type.
    /// </summary>
    public GameObject[] m_TutorialSwipeObjects;
    public GameObject[] m_TutorialScoreObjects;

    public GameObject[] m_TutorialHealthTexts;
    public GameObject[] m_TutorialHintTexts;
    public GameObject[] m_TutorialTimeWarpTexts;

    public GameObject[] m_TutorialCactusTexts;

    public GameObject[] m_TutorialHelpTexts;

    /// <summary>
    /// ShowPowerupWorker advances its phase from 0 to 1 over this many unscaled seconds.
    /// </summary>
    public float m_PowerupAnimationPeriod;
    public AnimationCurve m_PowerupAlphaAnimation;

    public GameObject m_TutorialHealthBottle;
    public GameObject m_TutorialTimeWarpBottle;
    public GameObject m_TutorialHintBottle;

    /// <summary>
    /// The swipe worker adds deltaTime divided by this period to its phase each frame. It never
    /// wraps the phase, so the curves' wrap modes decide what happens after phase 1.
    /// </summary>
    public float m_SwipeAnimationPeriod;
    public float m_SwipeAnimationRange;
    public AnimationCurve m_SwipeMoveAnimation;
    public AnimationCurve m_SwipeScaleAnimation;
    public AnimationCurve m_SwipeAlphaAnimation;
    public Transform m_SwipeFingerPivot;
    /// <summary>
    /// Set by SetSwipeDirection and read every frame by ShowSwipeTextsWorker, so a change takes
    /// effect on the next frame of a running animation.
    /// </summary>
    private Vector3 m_SwipeDirection;

    public float m_CactusAnimationPeriod;
    public AnimationCurve m_CactusScaleAnimation;
    public AnimationCurve m_CactusAlphaAnimation;
    /// <summary>
    /// ShowCactusTextsWorker animates elements [0] and [1] of each touch array, so each array needs
    /// at least two entries.
    /// </summary>
    public GameObject[] m_TutorialCactusTouch1;
    public GameObject[] m_TutorialCactusTouch2;

    public float m_CactusAnimationFingersPeriod;
    public AnimationCurve m_CactusFingersScaleAnimation;
    public GameObject[] m_TutorialCactusFingers;

    public float m_HelpAnimationPeriod;
    public AnimationCurve m_HelpAnimation;

    public tk2dTextMesh m_SwipeText;
    public tk2dTextMesh m_HelpText;
    public tk2dTextMesh m_CactusText;

    public tk2dTextMesh m_RepairText1;
    public tk2dTextMesh m_RepairText2;
    public tk2dTextMesh m_RepairText3;
    public tk2dTextMesh m_RepairText4;

    public tk2dTextMesh m_HintText1;
    public tk2dTextMesh m_HintText2;
    public tk2dTextMesh m_HintText3;
    public tk2dTextMesh m_HintText4;

    public tk2dTextMesh m_TimewarpText1;
    public tk2dTextMesh m_TimewarpText2;
    public tk2dTextMesh m_TimewarpText3;
    public tk2dTextMesh m_TimewarpText4;

    public tk2dTextMesh m_UpArrowText;
    public tk2dTextMesh m_DownArrowText;
    public tk2dTextMesh m_LeftArrowText;
    public tk2dTextMesh m_RightArrowText;

    // Gameplay
    private bool m_GameplayTutorialEnabled;
    private bool m_CactusTextTutorialEnabled;
    private bool m_BubbleTextTutorialEnabled;
    private bool m_SwipeTutorialEnabled;

    /// <summary>
    /// Records whether ShowUIArrowsWorker is running, so ShowUIArrows can stop it before starting a
    /// new one.
    /// </summary>
    private bool m_ArrowAnimationStarted;

    /// <summary>
    /// These statics are shared by all instances and filled by Init. When a key is missing, each
    /// flag reads as true (GetInt default 1 &gt; 0) and each counter reads as 0.
    /// </summary>
    private static bool s_TutorialsOn;
    private static bool s_UIArrowLeftShow;
    private static bool s_UIArrowRightShow;
    private static bool s_UIArrowUpShow;
    private static bool s_UIArrowDownShow;

    private static int s_TutorialCactusesDestroyed;
    private static int s_TutorialCactusesHitStreak;

    private static int s_TutorialRepairShown;
    private static int s_TutorialTimeWarpShown;
    private static int s_TutorialHintShown;

    private static bool s_Inited = false;
    /// <summary>
    /// Reads PlayerPrefs only once per process. Later calls return early, so values changed in
    /// memory since the first call are not overwritten by stored values.
    /// </summary>
    public static void Init()
    {
        if (s_Inited)
            return;

        s_TutorialsOn = (PlayerPrefs.GetInt(c_TutorialsOnRegName, 1) > 0);
        s_UIArrowLeftShow = (PlayerPrefs.GetInt(c_TutorialUIArrowLeftShowRegName, 1) > 0);
        s_UIArrowRightShow = (PlayerPrefs.GetInt(c_TutorialUIArrowRightShowRegName, 1) > 0);
        s_UIArrowUpShow = (PlayerPrefs.GetInt(c_TutorialUIArrowUpShowRegName, 1) > 0);
        s_UIArrowDownShow = (PlayerPrefs.GetInt(c_TutorialUIArrowDownShowRegName, 1) > 0);

        s_TutorialCactusesDestroyed = PlayerPrefs.GetInt(c_TutorialCactusesDestroyedRegName, 0);
        s_TutorialCactusesHitStreak = PlayerPrefs.GetInt(c_TutorialCactusesHitStreakRegName, 0);

        s_TutorialRepairShown   = PlayerPrefs.GetInt(c_TutorialRepairShownRegName, 0);
        s_TutorialTimeWarpShown = PlayerPrefs.GetInt(c_TutorialTimeWarpShownRegName, 0);
        s_TutorialHintShown     = PlayerPrefs.GetInt(c_TutorialHintShownRegName, 0);

        s_Inited = true;
    }

    /// <summary>
    /// Assigns each mesh its localized string from CTextDB by ID, then calls Commit on every mesh,
    /// then calls CTextDB.ScaleTextToWidth with per-group limits. The repair, hint and time-warp
    /// texts with the same index (1 to 4) share the same pair of limits.
    /// </summary>
    public void SetTextsByLanguageSettings()
    {
        m_SwipeText.text = CTextDB.GetTextByID(1318);
        m_HelpText.text  = CTextDB.GetTextByID(1301);
        m_CactusText.text= CTextDB.GetTextByID(1302);

        m_RepairText1.text = CTextDB.GetTextByID(1310);
        m_RepairText2.text = CTextDB.GetTextByID(1311);
        m_RepairText3.text = CTextDB.GetTextByID(1312);
        m_RepairText4.text = CTextDB.GetTextByID(1313);

        m_HintText1.text = CTextDB.GetTextByID(1314);
        m_HintText2.text = CTextDB.GetTextByID(1315);
        m_HintText3.text = CTextDB.GetTextByID(1316);
        m_HintText4.text = CTextDB.GetTextByID(1317);

        m_TimewarpText1.text = CTextDB.GetTextByID(1306);
        m_TimewarpText2.text = CTextDB.GetTextByID(1307);
        m_TimewarpText3.text = CTextDB.GetTextByID(1308);
        m_TimewarpText4.text = CTextDB.GetTextByID(1309);

        m_UpArrowText.text = CTextDB.GetTextByID(1322);
        m_DownArrowText.text = CTextDB.GetTextByID(1321);
        m_LeftArrowText.text = CTextDB.GetTextByID(1320);
        m_RightArrowText.text = CTextDB.GetTextByID(1319);

        m_SwipeText.Commit();
        m_HelpText.Commit();
        m_CactusText.Commit();

        m_RepairText1.Commit();
        m_RepairText2.Commit();
        m_RepairText3.Commit();
        m_RepairText4.Commit();

        m_HintText1.Commit();
        m_HintText2.Commit();
        m_HintText3.Commit();
        m_HintText4.Commit();

        m_TimewarpText1.Commit();
        m_TimewarpText2.Commit();
        m_TimewarpText3.Commit();
        m_TimewarpText4.Commit();

        m_UpArrowText.Commit();
        m_DownArrowText.Commit();
        m_LeftArrowText.Commit();
        m_RightArrowText.Commit();

        CTextDB.ScaleTextToWidth(m_SwipeText, 1800.0f, 160.0f);
        CTextDB.ScaleTextToWidth(m_HelpText, 1080.0f, 170.0f);
        CTextDB.ScaleTextToWidth(m_CactusText, 1320.0f, 160.0f);

        CTextDB.ScaleTextToWidth(m_RepairText1, 500.0f, 190.0f);
        CTextDB.ScaleTextToWidth(m_HintText1, 500.0f, 190.0f);
        CTextDB.ScaleTextToWidth(m_TimewarpText1, 500.0f, 190.0f);

        CTextDB.ScaleTextToWidth(m_RepairText2, 500.0f, 290.0f);
        CTextDB.ScaleTextToWidth(m_HintText2, 500.0f, 290.0f);
        CTextDB.ScaleTextToWidth(m_TimewarpText2, 500.0f, 290.0f);

        CTextDB.ScaleTextToWidth(m_RepairText3, 600.0f, 320.0f);
        CTextDB.ScaleTextToWidth(m_HintText3, 600.0f, 320.0f);
        CTextDB.ScaleTextToWidth(m_TimewarpText3, 600.0f, 320.0f);

        CTextDB.ScaleTextToWidth(m_RepairText4, 600.0f, 155.0f);
        CTextDB.ScaleTextToWidth(m_HintText4, 600.0f, 155.0f);
        CTextDB.ScaleTextToWidth(m_TimewarpText4, 600.0f, 155.0f);
    }

    /// <summary>
    /// Deletes every progress key so later reads fall back to defaults, and sets the statics to
    /// those same defaults. Afterwards every arrow can show again, every counter is 0, and the
    /// types marked through SetTutorialShown pass CanShowTutorial again. The Tutorials On key and
    /// s_TutorialsOn are left unchanged.
    /// </summary>
    public static void ResetTutorialsShown()
    {
        PlayerPrefs.DeleteKey(c_TutorialUIArrowLeftShowRegName);
        PlayerPrefs.DeleteKey(c_TutorialUIArrowRightShowRegName);
        PlayerPrefs.DeleteKey(c_TutorialUIArrowUpShowRegName);
        PlayerPrefs.DeleteKey(c_TutorialUIArrowDownShowRegName);

        PlayerPrefs.DeleteKey(c_TutorialCactusesDestroyedRegName);
        PlayerPrefs.DeleteKey(c_TutorialCactusesHitStreakRegName);

        PlayerPrefs.DeleteKey(c_TutorialPowerRepairShownRegName);

        PlayerPrefs.DeleteKey(c_TutorialRepairShownRegName);
        PlayerPrefs.DeleteKey(c_TutorialTimeWarpShownRegName);
        PlayerPrefs.DeleteKey(c_TutorialHintShownRegName);
        // Clears the per-type keys written by SetTutorialShown for every value of ETutorialType.
        foreach (ETutorialType type in System.Enum.GetValues(typeof(ETutorialType)))
        {
            PlayerPrefs.DeleteKey(GetTutorialShownRegName(type));
        }

        s_UIArrowLeftShow = s_UIArrowRightShow = s_UIArrowUpShow = s_UIArrowDownShow = true;
        s_TutorialCactusesDestroyed = s_TutorialCactusesHitStreak = 0;

        s_TutorialRepairShown = s_TutorialTimeWarpShown = s_TutorialHintShown = 0;
    }

    /// <summary>
    /// Flips the global switch and stores it at once as 1 or 0.
    /// </summary>
    public static void SwitchTutorialsOn()
    {
        s_TutorialsOn = !s_TutorialsOn;
        PlayerPrefs.SetInt(c_TutorialsOnRegName, s_TutorialsOn ? 1 : 0);
    }

    public static bool GetTutorialsOn()
    {
        return (s_TutorialsOn);
    }

    public static int GetTutorialCactusesDestroyed()
    {
        return s_TutorialCactusesDestroyed;
    }

    public static int GetTutorialCactusesHitStreak()
    {
        return s_TutorialCactusesHitStreak;
    }

    public static int GetTutorialRepairShown()
    {
        return s_TutorialRepairShown;
    }

    public static int GetTutorialTimeWarpShown()
    {
        return s_TutorialTimeWarpShown;
    }

    public static int GetTutorialHintShown()
    {
        return s_TutorialHintShown;
    }

    /// <summary>
    /// The destroyed count stops at 2. From 0 it goes to 1, then to 2, and later calls neither
    /// change it nor write it. Any destroy also ends the hit streak, but the streak is written only
    /// when it was above zero.
    /// </summary>
    public static void AddDestroyedCactus()
    {
        if (s_TutorialCactusesDestroyed < 2)
        {
            PlayerPrefs.SetInt(c_TutorialCactusesDestroyedRegName, ++s_TutorialCactusesDestroyed);
        }

        if (s_TutorialCactusesHitStreak > 0)
        {
            s_TutorialCactusesHitStreak = 0;
            PlayerPrefs.SetInt(c_TutorialCactusesHitStreakRegName, s_TutorialCactusesHitStreak);
        }

        Debug.Log("Cactus hit streak: " + s_TutorialCactusesHitStreak);
    }

    /// <summary>
    /// The streak has no upper bound. Each call stores the new value.
    /// </summary>
    public static void AddCactusHit()
    {
        PlayerPrefs.SetInt(c_TutorialCactusesHitStreakRegName, ++s_TutorialCactusesHitStreak);
        Debug.Log("Cactus hit streak: " + s_TutorialCactusesHitStreak);
    }

    /// <summary>
    /// The cap of 3 matches the bound in CanShowTutorial, so after three shows PowerRepair is
    /// refused. Time warp and hint below stop at 2 by the same rule.
    /// </summary>
    public static void AddTutorialRepairShown()
    {
        if (s_TutorialRepairShown < 3)
        {
            PlayerPrefs.SetInt(c_TutorialRepairShownRegName, ++s_TutorialRepairShown);
        }
    }

    public static void AddTutorialTimeWarpShown()
    {
        if (s_TutorialTimeWarpShown < 2)
        {
            PlayerPrefs.SetInt(c_TutorialTimeWarpShownRegName, ++s_TutorialTimeWarpShown);
        }
    }

    public static void AddTutorialHintShown()
    {
        if (s_TutorialHintShown < 2)
        {
            PlayerPrefs.SetInt(c_TutorialHintShownRegName, ++s_TutorialHintShown);
        }
    }

    /// <summary>
    /// Stored under "Tutorial " + type + " Shown", the pattern of c_TutorialPowerRepairShownRegName.
    /// </summary>
    private static string GetTutorialShownRegName(ETutorialType type)
    {
        return "Tutorial " + type + " Shown";
    }

    /// <summary>
    /// Marks a tutorial without a counter as shown, so CanShowTutorial no longer allows it.
    /// </summary>
    public static void SetTutorialShown(ETutorialType type)
    {
        PlayerPrefs.SetInt(GetTutorialShownRegName(type), 1);
    }

    /// <summary>
    /// Clears one arrow's flag and stores 0. Arrows already on screen stay visible until
    /// ShowUIArrows is called again. A direction not handled by a case changes nothing.
    /// </summary>
    public static void SetUIArrowDontShow(EUIArrowDirection arrowDir)
    {
        switch (arrowDir)
        {
            case EUIArrowDirection.Left:
                s_UIArrowLeftShow = false;
                PlayerPrefs.SetInt(c_TutorialUIArrowLeftShowRegName, 0);
                break;

            case EUIArrowDirection.Right:
                s_UIArrowRightShow = false;
                PlayerPrefs.SetInt(c_TutorialUIArrowRightShowRegName, 0);
                break;

            case EUIArrowDirection.Up:
                s_UIArrowUpShow = false;
                PlayerPrefs.SetInt(c_TutorialUIArrowUpShowRegName, 0);
                break;

            case EUIArrowDirection.Down:
                s_UIArrowDownShow = false;
                PlayerPrefs.SetInt(c_TutorialUIArrowDownShowRegName, 0);
                break;
        }
    }

    public static bool CanShowTutorial(ETutorialType type)
    {
        // When tutorials are off, every type is refused. In FAST mode only Cactus may continue.
        // For example, PowerHint in FAST mode returns false whatever its counter is, while Cactus
        // goes on to the key check at the end.
        if (!s_TutorialsOn || ((CGameSettings.GameMode == EGameMode.FAST) && (type != ETutorialType.Cactus)))

            return false;

        if (type == ETutorialType.PowerRepair)
            return s_TutorialRepairShown < 3;
        else if (type == ETutorialType.PowerTime)
            return s_TutorialTimeWarpShown < 2;
        else if (type == ETutorialType.PowerHint)
            return s_TutorialHintShown < 2;
        
        // Types without a counter are allowed until SetTutorialShown marks them.
        return PlayerPrefs.GetInt(GetTutorialShownRegName(type), 0) == 0;
    }

    public void SetSwipeDirection(Vector3 direction)
    {
        m_SwipeDirection = direction;
    }

    /// <summary>
    /// An arrow appears only when the request, its own flag and the global switch are all true. A
    /// running worker is stopped first and a new one started, so its start time resets and the
    /// pulse begins again from the start of the curve. At most one copy runs.
    /// </summary>
    public void ShowUIArrows(bool state)
    {
        m_UIArrowLeft.SetActive(state && s_UIArrowLeftShow && s_TutorialsOn);
        m_UIArrowRight.SetActive(state && s_UIArrowRightShow && s_TutorialsOn);
        m_UIArrowUp.SetActive(state && s_UIArrowUpShow && s_TutorialsOn);
        m_UIArrowDown.SetActive(state && s_UIArrowDownShow && s_TutorialsOn);

        if (m_ArrowAnimationStarted)
        {
            StopCoroutine("ShowUIArrowsWorker");
            m_ArrowAnimationStarted = false;
        }

        if (state)
        {
            m_ArrowAnimationStarted = true;
            StartCoroutine("ShowUIArrowsWorker");
        }
    }

    /// <summary>
    /// True while a power-up or cactus tutorial is enabled (they share m_GameplayTutorialEnabled)
    /// or while the swipe tutorial is enabled.
    /// </summary>
    public bool IsGameplayTutorialActive()
    {
        return (m_GameplayTutorialEnabled || m_SwipeTutorialEnabled);
    }

    public bool IsBubbleTextTutorialActive()
    {
        return m_BubbleTextTutorialEnabled;
    }

    public bool IsCactusTutorialActive()
    {
        return m_CactusTextTutorialEnabled;
    }

    /// <summary>
    /// Runs until ShowUIArrows stops it. With a period of 2 s, at 3 s elapsed the curve is
    /// evaluated at 1.5, and the curve's wrap mode decides the scale. Only arrows that are active
    /// are rescaled, but all share one scale.
    /// </summary>
    private IEnumerator ShowUIArrowsWorker()
    {
        float startTime = Time.time;
        
        while (true)
        {
            float time = Time.time - startTime;
            float scale = m_ArrowAnimation.Evaluate(time / m_ArrowAnimationPeriod);

            if (m_UIArrowLeft.activeSelf)
                m_UIArrowLeft.transform.localScale = new Vector3(scale, scale, 1.0f);
            if (m_UIArrowRight.activeSelf)
                m_UIArrowRight.transform.localScale = new Vector3(scale, scale, 1.0f);
            if (m_UIArrowUp.activeSelf)
                m_UIArrowUp.transform.localScale = new Vector3(scale, scale, 1.0f);
            if (m_UIArrowDown.activeSelf)
                m_UIArrowDown.transform.localScale = new Vector3(scale, scale, 1.0f);

            // Yielding 0 resumes the loop on the next frame.
            yield return 0;
        }
    }

    #region ShowTutorials
    /// <summary>
    /// Score and HelpItems share m_BubbleTextTutorialEnabled, and hide any bubble texts first when
    /// enabled. PowerRepair, PowerHint, PowerTime and Cactus share m_GameplayTutorialEnabled, so
    /// turning any of them off clears the flag for all of them. Types with an animation start a
    /// looping worker by name that runs until the matching false call.
    /// </summary>
    public void ShowTutorialTexts(ETutorialType type, bool state)
    {
        switch (type)
        {
            case ETutorialType.Swipe:
                m_SwipeTutorialEnabled = state;
                foreach (GameObject go in m_TutorialSwipeObjects)
                    go.SetActive(state);

                if (state)
                {
                    // The worker is started by its name string because StopCoroutine with a string
                    // can stop only coroutines started that way.
                    StartCoroutine("ShowSwipeTextsWorker");
                }
                else
                {
                    StopCoroutine("ShowSwipeTextsWorker");
                }
                
                break;
            
            case ETutorialType.Score:
                m_BubbleTextTutorialEnabled = state;

                if (state)
                    m_BubbleText.ForceHideTexts();

                foreach (GameObject go in m_TutorialScoreObjects)
                    go.SetActive(state);

                break;

            case ETutorialType.PowerRepair:
                m_GameplayTutorialEnabled = state;

                foreach (GameObject go in m_TutorialHealthTexts)
                    go.SetActive(state);

                m_TutorialHealthBottle.SetActive(state);
                break;

            case ETutorialType.PowerHint:
                m_GameplayTutorialEnabled = state;

                foreach (GameObject go in m_TutorialHintTexts)
                    go.SetActive(state);

                m_TutorialHintBottle.SetActive(state);
                break;

            case ETutorialType.PowerTime:
                m_GameplayTutorialEnabled = state;

                foreach (GameObject go in m_TutorialTimeWarpTexts)
                    go.SetActive(state);

                m_TutorialTimeWarpBottle.SetActive(state);
                break;

            case ETutorialType.Cactus:
                m_GameplayTutorialEnabled = state;
                m_CactusTextTutorialEnabled = state;

                foreach (GameObject go in m_TutorialCactusTexts)
                    go.SetActive(state);

                foreach (GameObject go in m_TutorialCactusFingers)
                    go.SetActive(state);

                if (state)
                {
                    StartCoroutine("ShowCactusTextsWorker");
                }
                else
                {
                    StopCoroutine("ShowCactusTextsWorker");
                }

                break;

            case ETutorialType.HelpItems:
                m_BubbleTextTutorialEnabled = state;

                if (state)
                    m_BubbleText.ForceHideTexts();

                foreach (GameObject go in m_TutorialHelpTexts)
                    go.SetActive(state);

                if (state)
                {
                    StartCoroutine("ShowHelpTextsWorker");
                }
                else
                {
                    StopCoroutine("ShowHelpTextsWorker");
                }

                break;
        }
    }

    /// <summary>
    /// Phase is not wrapped. For example, with a 1.5 s period, phase reaches 0.5 after 0.75 s. The
    /// pivot's local position is direction times move curve times range, with z copied from the
    /// current pivot so that only x and y change. The finger colour is read once, and only its
    /// alpha is replaced each frame.
    /// </summary>
    private IEnumerator ShowSwipeTextsWorker()
    {
        // Looks up the child named "SwipeFinger" under the pivot. Its renderer's material receives
        // the alpha.
        Transform fingerTransform = m_SwipeFingerPivot.FindChild("SwipeFinger");
        Renderer fingerRenderer = fingerTransform.renderer;

        Color color = fingerRenderer.material.color;

        float phase = 0.0f;
        while (true)
        {
            phase += Time.deltaTime / m_SwipeAnimationPeriod;

            Vector3 position = m_SwipeDirection * m_SwipeMoveAnimation.Evaluate(phase) * m_SwipeAnimationRange;
            float scale = m_SwipeScaleAnimation.Evaluate(phase);

            color.a = m_SwipeAlphaAnimation.Evaluate(phase);

            position.z = m_SwipeFingerPivot.localPosition.z;
            m_SwipeFingerPivot.localPosition = position;
            m_SwipeFingerPivot.localScale = new Vector3(scale, scale, 1.0f);

            fingerRenderer.material.color = color;
            yield return 0;
        }
    }

    /// <summary>
    /// Two independent phases run here. The touch objects use the cactus period, and the first and
    /// second objects of each pair are evaluated half a phase apart (phase and phase + 0.5). The
    /// fingers use their own period.
    /// </summary>
    private IEnumerator ShowCactusTextsWorker()
    {
        float phase = 0.0f;
        float fingerPhase = 0.0f;
        while (true)
        {
            phase += Time.deltaTime / m_CactusAnimationPeriod;

            SetTutorialCactusTouchObject(m_TutorialCactusTouch1[0], phase);
            SetTutorialCactusTouchObject(m_TutorialCactusTouch1[1], phase + 0.5f);
            SetTutorialCactusTouchObject(m_TutorialCactusTouch2[0], phase);
            SetTutorialCactusTouchObject(m_TutorialCactusTouch2[1], phase + 0.5f);
   
            fingerPhase += Time.deltaTime / m_CactusAnimationFingersPeriod;
            SetTutorialCactusFingers(fingerPhase);

            yield return 0;
        }
    }

    /// <summary>
    /// Builds a new colour on every call with fixed RGB and the curve's alpha, so any earlier
    /// material colour is replaced. The scale curve is evaluated at the same phase.
    /// </summary>
    private void SetTutorialCactusTouchObject(GameObject go, float phase)
    {
        Color color = new Color(0.5529412f, 0.5529412f, 0.5529412f, 1.0f);

        color.a = m_CactusAlphaAnimation.Evaluate(phase);
        go.renderer.material.color = color;

        float animationScale = m_CactusScaleAnimation.Evaluate(phase);
        go.transform.localScale = new Vector3(animationScale, animationScale, 1.0f);
    }

    /// <summary>
    /// All cactus fingers share one scale, taken from the finger curve at the given phase.
    /// </summary>
    private void SetTutorialCactusFingers(float phase)
    {
        float animationScale = m_CactusFingersScaleAnimation.Evaluate(phase);

        foreach (GameObject go in m_TutorialCactusFingers)
            go.transform.localScale = new Vector3(animationScale, animationScale, 1.0f);
    }

    /// <summary>
    /// Only element [1] of m_TutorialHelpTexts pulses, so the array needs at least two entries. The
    /// others are only toggled by ShowTutorialTexts.
    /// </summary>
    private IEnumerator ShowHelpTextsWorker()
    {
        float phase = 0.0f;

        while (true)
        {
            phase += Time.deltaTime / m_HelpAnimationPeriod;

            float scale = m_HelpAnimation.Evaluate(phase);

            m_TutorialHelpTexts[1].transform.localScale = new Vector3(scale, scale, 1.0f);
            yield return 0;
        }
    }

    /// <summary>
    /// Picks the bottle for the power-up type. If the store holds none of that power-up, it forces
    /// a reveal whose single true flag matches the type. The bottle then grows and fades in with
    /// touch disabled, and at the end it becomes touchable and the tutorial texts for the type are
    /// shown.
    /// </summary>
    public IEnumerator ShowPowerupWorker(ETutorialType tutorialType)
    {
        GameObject bottle = null;
        switch(tutorialType)
        {
            case ETutorialType.PowerRepair:
                bottle = m_TutorialHealthBottle;
                if(CStore.GetPwrRepairCount() == 0)
                    m_Powerups.RevealPowerupForced(true, false, false);
                break;

            case ETutorialType.PowerTime:
                bottle = m_TutorialTimeWarpBottle;
                if(CStore.GetPwrTimeWarpCount() == 0)
                    m_Powerups.RevealPowerupForced(false, true, false);
                break;

            case ETutorialType.PowerHint:
                bottle = m_TutorialHintBottle;
                if(CStore.GetPwrMagicScrapCount() == 0)
                    m_Powerups.RevealPowerupForced(false, false, true);
                break;

            default:
                Debug.LogError("ShowPowerupWorker - unknown type!");
                break;
        }

        Transform bottleTransform = bottle.transform;
        Renderer bottleRenderer = bottle.renderer;
        Color bottleColor = bottleRenderer.material.color;
        CTouchCollider bottleCollider = bottle.GetComponent<CTouchCollider>();

        bottle.SetActive(true);
        bottleCollider.m_Touchable = false;

        float phase = 0.0f;
        while (phase < 1.0f)
        {
            // Dividing by timeScale undoes game slow-down so the animation runs in real seconds.
            // For example, at timeScale 0.5 a deltaTime of 0.01 counts as 0.02. At timeScale 0 the
            // raw deltaTime is used, which avoids dividing by zero.
            float realDeltaTime = (Time.timeScale > 0.0f) ? Time.deltaTime / Time.timeScale : Time.deltaTime;
            phase = Mathf.Clamp01(phase + realDeltaTime / m_PowerupAnimationPeriod);
            
            // Scale grows linearly from 100 at phase 0 to 340 at phase 1, for example 220 at phase
            // 0.5.
            float scale = 100.0f + phase * 240.0f;
            bottleTransform.localScale = new Vector3(scale, scale, 1.0f);

            bottleColor.a = m_PowerupAlphaAnimation.Evaluate(phase);
            bottleRenderer.material.color = bottleColor;

            yield return 0;
        }

        // Touch is enabled only after the growth finishes. ShowTutorialTexts then also sets
        // m_GameplayTutorialEnabled.
        bottleCollider.m_Touchable = true;
        ShowTutorialTexts(tutorialType, true);
    }
    #endregion
}
