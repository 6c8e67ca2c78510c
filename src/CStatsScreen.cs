/*
 * Shows the end-of-game statistics screen. It fills text meshes with per-mode figures, swings an
 * hourglass and a sign as damped oscillators, slides two parallax layers into place and fades in a
 * glass overlay. Start computes the parallax start positions and fills the texts. EnterScreen and
 * ExitScreen switch the animated objects, sound and bubbles on and off. Update drives parallax
 * tracking every frame and the oscillators only between those two calls. A touch on the hourglass
 * or the sign restarts its swing without a jump in angle.
 */
using UnityEngine;
using System.Collections;

public class CStatsScreen : MonoBehaviour
{

    // statistics text
    public tk2dTextMesh m_CoinsGainedCaptionMesh;
    public tk2dTextMesh m_CoinsGainedMesh;
    public tk2dTextMesh m_RecordCaptionMesh;
    public tk2dTextMesh m_RecordMesh;
    public tk2dTextMesh m_OverallProgressCaptionMesh;
    public tk2dTextMesh m_OverallProgressMesh;
    public tk2dTextMesh m_ShieldHitsCaptionMesh;
    public tk2dTextMesh m_ShieldHitsMesh;
    public tk2dTextMesh m_TimeSpentCaptionMesh;
    public tk2dTextMesh m_TimeSpentMesh;
    public tk2dTextMesh m_PowerupsUsedCaptionMesh;
    public tk2dTextMesh m_PowerupsUsedMesh;
    public tk2dTextMesh m_ItemsCollectedCaptionMesh;
    public tk2dTextMesh m_ItemsCollectedMesh;
    public tk2dTextMesh m_ModeNameMesh;

    /// <summary>
    /// Shown by EnterScreen and hidden by ExitScreen, together with the parent object of m_Glass.
    /// </summary>
    public GameObject  m_HourglassSand;
    public GameObject  m_Corner;
    public GameObject  m_Glass;

    public AudioSource m_BubblesSound;
    public CGameLogic  m_GameLogic;
    public CCamera     m_Camera;
    public CAchievements m_Achievements;

    private CShaker          m_MovedInShaker;
    private ParticleEmitter  m_TubeBubbles;
    private CTouchManager    m_TouchManager;

    /// <summary>
    /// Gates HourglassOscUpdate and SignOscUpdate in Update; EnterScreen sets it and ExitScreen
    /// clears it.
    /// </summary>
    private bool m_UpdateObjects = false;

    // for hourglass and sign
    public Transform m_SignTransform;
    public Transform m_HourglassTransform;

    /// <summary>
    /// The hourglass angle offset is 10 * exp(-0.2 * secondsSinceKick) * sin(2π * timer / 2.5). For
    /// example, 2.5 s after a kick the amplitude has decayed to about 6.1.
    /// </summary>
    private const float c_HourglassOscPeriod = 2.5f;
    private const float c_HourglassOscDamping = 0.2f;
    private float m_HourglassOscTimer = 0.0f;
    /// <summary>
    /// Sign of the last frame's change computed as old minus new, so +1 means the angle is
    /// decreasing; AddForce uses it to pick the half of the period to resume in.
    /// </summary>
    private float m_HourglassOscActDir = 0.0f;
    private float m_HourglassOscActAngle = 0.0f;
    private float m_HourglassOscDampStartTime = 0.0f;

    /// <summary>
    /// The sign uses the same model as the hourglass, but with a 5-unit amplitude.
    /// </summary>
    private const float c_SignOscPeriod = 2.5f;
    private const float c_SignOscDamping = 0.2f;
    private float m_SignOscTimer = 0.0f;
    private float m_SignOscActDir = 0.0f;
    private float m_SignOscActAngle = 0.0f;
    private float m_SignOscDampStartTime = 0.0f;

    // paralax scroling
    private float     m_ParalaxRange;
    private Transform m_ParalaxMiddleLayer;
    private Vector3   m_ParalaxMiddleLayerFinalPos;
    private Vector3   m_ParalaxMiddleLayerStartPos;
    private Transform m_ParalaxFrontLayer;
    private Vector3   m_ParalaxFrontLayerFinalPos;
    private Vector3   m_ParalaxFrontLayerStartPos;
    /// <summary>
    /// True while the ParalaxMoveIn coroutine runs, so that ParalaxUpdate does not overwrite the
    /// layer positions it is animating.
    /// </summary>
    bool              m_ParalaxMovedIn;



    // Use this for initialization
    void Start()
    {

        m_TouchManager        = GetComponent<CTouchManager>();
        m_TubeBubbles         = GameObject.Find("Background/background_stats/tube/bubliny_ve_zkumavce").GetComponent<ParticleEmitter>();
        m_MovedInShaker       = GameObject.Find("MovedInShaker").GetComponent<CShaker>();

        m_ParalaxRange        = m_Camera.GetCameraInterpolationRange().x;
        m_ParalaxMiddleLayer  = GameObject.Find("Background/background_stats/paralax_middle_layer").transform;
        m_ParalaxFrontLayer   = GameObject.Find("Background/background_stats/paralax_front_layer").transform;

        // Final positions are the layer positions set in the scene; the start copies are then
        // shifted right. For example, with a range of 10 the middle layer starts at +5 and the
        // front layer at +10.
        m_ParalaxMiddleLayerStartPos =
        m_ParalaxMiddleLayerFinalPos = m_ParalaxMiddleLayer.position;

        m_ParalaxFrontLayerStartPos =
        m_ParalaxFrontLayerFinalPos  = m_ParalaxFrontLayer.position;

        m_ParalaxMiddleLayerStartPos.x += m_ParalaxRange / 2.0f;
        m_ParalaxFrontLayerStartPos.x  += m_ParalaxRange;

        m_ParalaxMiddleLayer.position = m_ParalaxMiddleLayerStartPos;
        m_ParalaxFrontLayer.position  = m_ParalaxFrontLayerStartPos;

        CInterpolations.InterpolateParticleEmitter(m_TubeBubbles, 1.0f, 40);

        // fill the texts with statistics
        UpdateStatisticsTexts();


        // corner position
        float cameraXsize = m_Camera.GetZoomOutCameraSize().x;
        // Places the corner's parent at the x size of the zoomed-out camera.
        m_Corner.transform.parent.localPosition = new Vector3(cameraXsize, 0, 0);

    }

	// Update is called once per frame
	void Update ()
	{
        ParalaxUpdate();

        if (m_UpdateObjects)
        {
            HourglassOscUpdate();
            SignOscUpdate();
        }
	}

    public IEnumerator ExitScreen()
    {
        m_BubblesSound.Stop();
        m_UpdateObjects = false;
        // Stopping by name matches the string-based StartCoroutine in EnterScreen. Clearing the
        // flag hands the layers back to ParalaxUpdate wherever the move-in left them.
        StopCoroutine("ParalaxMoveIn");
        m_ParalaxMovedIn = false;
        m_TubeBubbles.enabled = false;
        m_HourglassSand.SetActiveRecursively(false);
        m_GameLogic.SetPauseButtonPopping(true, 1.0f);
        m_Glass.transform.parent.gameObject.SetActiveRecursively(false);
        yield return 0;
    }

    public IEnumerator EnterScreen()
    {
        m_BubblesSound.Play();
        m_UpdateObjects       = true;
        // Kicks both oscillators so they are already swinging when the screen appears.
        HourglassOscAddForce();
        SignOscAddForce();
        m_TubeBubbles.enabled = true;
        m_HourglassSand.SetActiveRecursively(true);
        StartCoroutine("ParalaxMoveIn");
        m_GameLogic.SetPauseButtonPopping(false, 0.0f);

        // A mode not listed here leaves the previous text in place, which is still committed and
        // scaled below.
        switch (CGameSettings.GameMode)
        {
            case EGameMode.CLASSIC: m_ModeNameMesh.text = CTextDB.GetTextByID(101); break;
            case EGameMode.KIDS:    m_ModeNameMesh.text = CTextDB.GetTextByID(115); break;
            case EGameMode.FAST:    m_ModeNameMesh.text = CTextDB.GetTextByID(102); break;
        }
        m_ModeNameMesh.Commit();
        CTextDB.ScaleTextToWidth(m_ModeNameMesh, 400, 160);

        m_Glass.transform.parent.gameObject.SetActiveRecursively(true);
        // The glass, corner and mode name start fully transparent; ParalaxMoveIn fades them in.
        SetGlassAlpha(0);

        yield return 0;
    }

    public void UpdateStatisticsTexts()
    {
        if (CGameSettings.GameMode == EGameMode.FAST)
        {
            // Whole percent of this level pack's items collected in the current run. For example,
            // 37 of 120 gives 30.83, which floors to 30. The value shown is the larger of this and
            // the stored best.
            float progress  = Mathf.FloorToInt(100.0f * m_GameLogic.GetLevelItemsCollected() / CItemsDB.GetLevelPackItemsCount("SuddenDeath"));
            float maxProgress = Mathf.Max(progress, CStatistics.GetBestProgress());

            m_RecordMesh.text          = CStatistics.GetBestRound(CGameSettings.GameMode).ToString();
            m_OverallProgressMesh.text = maxProgress + "%";
            m_ShieldHitsMesh.text      = CStatistics.GetShieldHits(CGameSettings.GameMode).ToString();
            // Stored time plus the time of the level in progress, so the figure includes the
            // current run.
            m_TimeSpentMesh.text       = CTextFormating.FloatToTime(CStatistics.GetTimeSpent(CGameSettings.GameMode) + m_GameLogic.GetActLevelTime());
            m_PowerupsUsedMesh.text    = CStatistics.GetPowerupsUsed(CGameSettings.GameMode).ToString();
            m_ItemsCollectedMesh.text  = (CStatistics.GetItemsCollected(CGameSettings.GameMode) + m_GameLogic.GetLevelItemsCollected()).ToString();
            
        }
        else
        {

            // The non-FAST branch never writes the record text and the FAST branch never writes
            // the coins text; the visibility toggles below hide whichever one is stale.
            m_CoinsGainedMesh.text     = CStatistics.GetTotalScore(CGameSettings.GameMode).ToString();
            // Completed levels are clamped to 0..46 and then turned into an integer percentage.
            // For example, 23 gives 50% and 45 gives 97%, because 4500 / 46 truncates.
            int levels                 = Mathf.Clamp(CStatistics.GetLevelsDone(CGameSettings.GameMode), 0, 46);
            m_OverallProgressMesh.text = (100 * levels / 46).ToString() + "%";
            m_ShieldHitsMesh.text      = CStatistics.GetShieldHits(CGameSettings.GameMode).ToString();
            m_TimeSpentMesh.text       = CTextFormating.FloatToTime(CStatistics.GetTimeSpent(CGameSettings.GameMode) + m_GameLogic.GetActLevelTime());
            m_PowerupsUsedMesh.text    = CStatistics.GetPowerupsUsed(CGameSettings.GameMode).ToString();
            m_ItemsCollectedMesh.text  = (CStatistics.GetItemsCollected(CGameSettings.GameMode) + m_GameLogic.GetLevelItemsCollected()).ToString();
        }

        m_CoinsGainedMesh.Commit();
        m_RecordMesh.Commit();
        m_OverallProgressMesh.Commit();
        m_ShieldHitsMesh.Commit();
        m_TimeSpentMesh.Commit();
        m_PowerupsUsedMesh.Commit();
        m_ItemsCollectedMesh.Commit();

        // Coins are shown outside FAST mode, and the record only in FAST mode, each with its
        // caption.
        m_CoinsGainedMesh.gameObject.SetActiveRecursively(!(CGameSettings.GameMode == EGameMode.FAST));
        m_CoinsGainedCaptionMesh.gameObject.SetActiveRecursively(!(CGameSettings.GameMode == EGameMode.FAST));
        m_RecordMesh.gameObject.SetActiveRecursively(CGameSettings.GameMode == EGameMode.FAST);
        m_RecordCaptionMesh.gameObject.SetActiveRecursively(CGameSettings.GameMode == EGameMode.FAST);
    }

    // ***************************
    // *** Touch Event Handlers ***
    // ***************************

    private GameObject GetTouchedObject(Vector3 pos)
    {
        // Casts from the game logic camera through the screen point; the touch manager's raycast
        // writes the hit object, which stays null when nothing is hit.
        Ray ray          = m_GameLogic.camera.ScreenPointToRay(pos);
        GameObject hitObj = null;

        m_TouchManager.Raycast(ray, out hitObj);

        return hitObj;
    }

    public void TouchPhaseBegan(Vector3 pos)
    {

        GameObject touchedObject = GetTouchedObject(pos);

        if (touchedObject != null)
        {
            // Matches by object name. A hourglass tap is also reported to achievements before the
            // swing restarts.
            if (touchedObject.name == "hourglass_main")
            {
                m_Achievements.HourglassTap();
                HourglassOscAddForce();
            }
            if (touchedObject.name == "sign_main")
            {
                SignOscAddForce();
            }
        }
    }

    public void TouchPhaseMoved(Vector3 pos)
    {
        
    }

    public void TouchPhaseEnded(Vector3 pos)
    {
        
    }

    // #####################
    // ### OTHER METHODS ###
    // #####################

    private void HourglassOscAddForce()
    {
        // Fraction of a period at which the sine equals the current angle divided by the
        // amplitude. Because the damping clock restarts below, the next update continues from the
        // same angle. For example, an angle of 5 that is decreasing gives asin(0.5)/2π = 1/12, so
        // the timer is 1.25 - 0.208 = 1.042 and sin(2π * 1.042 / 2.5) = 0.5.
        float angle = Mathf.Asin(m_HourglassOscActAngle / 10.0f) / (2 * Mathf.PI);

        if (m_HourglassOscActDir > 0)
        {
            // A decreasing angle resumes in the falling half of the sine, using sin(π - x) = sin
            // x.
            m_HourglassOscTimer = -angle * c_HourglassOscPeriod + c_HourglassOscPeriod * 0.5f;
        }
        else 
        {
            m_HourglassOscTimer = angle * c_HourglassOscPeriod;
        }

        // Reset to 0 here, so a second kick before the next update takes the rising branch.
        // SignOscAddForce does not reset its direction.
        m_HourglassOscActDir       = 0;
        m_HourglassOscDampStartTime = Time.time;
    }

    private void HourglassOscUpdate()
    {

        float sine   = Mathf.Sin(2 * Mathf.PI * m_HourglassOscTimer / c_HourglassOscPeriod);
        float damp   = Mathf.Exp(-c_HourglassOscDamping * (Time.time - m_HourglassOscDampStartTime));
        float oldAng = m_HourglassOscActAngle;

        m_HourglassOscActAngle = damp * 10.0f * sine;
        m_HourglassOscActDir   = Mathf.Sign(oldAng - m_HourglassOscActAngle);

        // The rasp plays at either extreme of a swing while the amplitude factor is still above
        // 0.15, which is about the first 9.5 s after a kick, and only if it is not already
        // playing.
        if (!m_GameLogic.m_BottleRaspSound.isPlaying && damp > 0.15f)
        {
            if ((sine > 0.95 && m_HourglassOscActDir == 1) || (sine < -0.95 && m_HourglassOscActDir == -1))
            {
                m_GameLogic.m_BottleRaspSound.Play();
            }
        }

        // Rotates by the change since last frame, so the angle is an offset added to the rotation
        // the object had in the scene.
        m_HourglassTransform.RotateAround(m_HourglassTransform.position, Vector3.forward, oldAng - m_HourglassOscActAngle);
        m_HourglassOscTimer += Time.deltaTime;
    }

    private void SignOscAddForce()
    {
        float angle = Mathf.Asin(m_SignOscActAngle / 5.0f) / (2 * Mathf.PI);

        if (m_SignOscActDir > 0)
        {
            m_SignOscTimer = -angle * c_SignOscPeriod + c_SignOscPeriod * 0.5f;
        }
        else
        {
            m_SignOscTimer = angle * c_SignOscPeriod;
        }

        m_SignOscDampStartTime = Time.time;
    }

    private void SignOscUpdate()
    {
        float sine   = Mathf.Sin(2 * Mathf.PI * m_SignOscTimer / c_SignOscPeriod);
        float damp   = Mathf.Exp(-c_SignOscDamping * (Time.time - m_SignOscDampStartTime));
        float oldAng = m_SignOscActAngle;

        m_SignOscActAngle = damp * 5.0f * sine;
        m_SignOscActDir   = Mathf.Sign(oldAng - m_SignOscActAngle);

        m_SignTransform.RotateAround(m_SignTransform.position, Vector3.forward, oldAng - m_SignOscActAngle);
        m_SignOscTimer += Time.deltaTime;
    }

    private void SetGlassAlpha(float alpha)
    {

        // The corner's material colour, including its RGB, is copied onto the glass with the new
        // alpha.
        Color glassColor    = m_Corner.renderer.material.color;
        glassColor.a        = alpha;
        m_Corner.renderer.material.color = glassColor;
        m_Glass.renderer.material.color  = glassColor;

        Color modeNameColor = m_ModeNameMesh.color;
        modeNameColor.a     = alpha;
        m_ModeNameMesh.color = modeNameColor;
        m_ModeNameMesh.Commit();
    }

    void ParalaxUpdate()
    {

        // Follows Camera.main rather than m_Camera.
        Vector3 cameraPos = Camera.main.transform.position;

        if (cameraPos.x > 0 && !m_ParalaxMovedIn)
        {
            // Camera x as a fraction of the range; x equal to the range puts the layers at their
            // final positions. For example, a range of 10 with the camera at x = 5 places them
            // halfway. When x is 0 or less they stay where they were.
            float intr = cameraPos.x / m_ParalaxRange;
            m_ParalaxMiddleLayer.position = m_ParalaxMiddleLayerStartPos + intr * (m_ParalaxMiddleLayerFinalPos - m_ParalaxMiddleLayerStartPos);
            m_ParalaxFrontLayer.position  = m_ParalaxFrontLayerStartPos  + intr * (m_ParalaxFrontLayerFinalPos - m_ParalaxFrontLayerStartPos);
        }
    }

    private IEnumerator ParalaxMoveIn()
    {

        m_ParalaxMovedIn = true;


        // wait for loading in the scene
        yield return new WaitForSeconds(0.1f);
        // Timeline from here: the middle layer eases in during 0 to 0.3 s, the front layer during
        // 0.1 to 0.4 s, and the shaker fires after 0.2 s. The glass alpha (t - 0.3) / 0.1 is
        // negative before 0.3 s and reaches 1 at 0.4 s.
        float startTime    = Time.time;

        while(Time.time - startTime <= 0.4f)
        {
            float actPhase = Time.time - startTime;

            if (actPhase <= 0.3f)
            {
                m_ParalaxMiddleLayer.position = m_ParalaxMiddleLayerStartPos + CInterpolations.InterpolateFactor(actPhase, 0.3f, (int)CInterpolations.EASE_TYPE.IN_OUT_SIN) * (m_ParalaxMiddleLayerFinalPos - m_ParalaxMiddleLayerStartPos);
            }

            if (actPhase > 0.1f)
            {
                m_ParalaxFrontLayer.position = m_ParalaxFrontLayerStartPos + CInterpolations.InterpolateFactor(actPhase - 0.1f, 0.3f, (int)CInterpolations.EASE_TYPE.IN_OUT_SIN) * (m_ParalaxFrontLayerFinalPos - m_ParalaxFrontLayerStartPos); 
            }

            // Fires whenever the shaker component is not enabled, checked on each frame past 0.2
            // s.
            if (actPhase > 0.2f && !m_MovedInShaker.enabled)
            {
                m_MovedInShaker.OneShot();
            }

            SetGlassAlpha( (actPhase - 0.3f) / 0.1f);


            yield return 0;
        }

        // The loop can end short of 0.4 s, so the final alpha and positions are set exactly here.
        SetGlassAlpha(1);
        m_ParalaxMiddleLayer.position = m_ParalaxMiddleLayerFinalPos;
        m_ParalaxFrontLayer.position  = m_ParalaxFrontLayerFinalPos; 


        m_ParalaxMovedIn = false;
    }

    public void SetTextsByLanguageSettings()
    {
        // set texts
        m_CoinsGainedCaptionMesh.text     = CTextDB.GetTextByID(701);
        // Only the coins caption and the mode name are scaled to width below. The mode name is set
        // to the same text as the FAST case, and EnterScreen replaces it per mode.
        m_RecordCaptionMesh.text          = CTextDB.GetTextByID(702);
        m_PowerupsUsedCaptionMesh.text    = CTextDB.GetTextByID(703);
        m_TimeSpentCaptionMesh.text       = CTextDB.GetTextByID(704);
        m_OverallProgressCaptionMesh.text = CTextDB.GetTextByID(705);
        m_ItemsCollectedCaptionMesh.text  = CTextDB.GetTextByID(706);
        m_ShieldHitsCaptionMesh.text      = CTextDB.GetTextByID(707);
        m_ModeNameMesh.text               = CTextDB.GetTextByID(102);

        m_CoinsGainedCaptionMesh.Commit();
        m_RecordCaptionMesh.Commit();
        m_PowerupsUsedCaptionMesh.Commit();
        m_TimeSpentCaptionMesh.Commit();
        m_OverallProgressCaptionMesh.Commit();
        m_ItemsCollectedCaptionMesh.Commit();
        m_ShieldHitsCaptionMesh.Commit();
        m_ModeNameMesh.Commit();

        // scale texts
        CTextDB.ScaleTextToWidth(m_CoinsGainedCaptionMesh, 660, 120); 
        CTextDB.ScaleTextToWidth(m_ModeNameMesh, 400, 160);
    }
}
