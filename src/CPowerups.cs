/*
 * Slides a row of up to three powerup bottles in and out along y by animating one parent
 * transform, and lays the visible bottles out centred on x. Public calls only pick an action and
 * enable the component. Update then runs one step per frame of invade, evade or reveal until the
 * animation phase reaches its end, and the invade and evade steps disable the component so Update
 * stops. SetupPowerupBottles decides visibility from store counts, game mode and forced flags, and
 * InvadePowerups activates the bottles from those flags. A reveal chains the others: it slides the
 * row out, re-runs setup with the forced flags, then invades.
 */
using UnityEngine;

public class CPowerups : MonoBehaviour
{
	/// <summary>
	/// Vertical travel of the parent between its shown and hidden positions: phase 0 puts it at y =
	/// -622, phase 1 at -622 - 400 = -1022.
	/// </summary>
	const float c_BottleEvadingDistance = 400.0f;
	/// <summary>
	/// Time for a full 0-to-1 phase sweep; each frame moves phase by deltaTime / 0.3, so at 60 fps
	/// about 0.056 per frame.
	/// </summary>
	const float c_BottleInvasionAnimDuration = 0.3f; //sec

    /// <summary>
    /// Animation currently driven by Update; the invade and evade steps set NONE when they finish.
    /// </summary>
    enum EAction
    {
        NONE,
        INVADE,
        EVADE,
        REVEAL,
    }


    public Transform m_PowerupsParentTransform;
    public GameObject m_PowerupRepairBottle;
    public GameObject m_PowerupMagicScrapBottle;
    public GameObject m_PowerupTimeWarpBottle;

    public tk2dTextMesh m_PowerupRepairText;
    public tk2dTextMesh m_PowerupMagicScrapText;
    public tk2dTextMesh m_PowerupTimeWarpText;

    EAction m_Action = EAction.NONE;

    /// <summary>
    /// Cached in Awake from the bottle objects so layout and count updates need no component
    /// lookups.
    /// </summary>
    Transform m_RepairBottleTransform;
    Transform m_MagicScrapBottleTransform;
    Transform m_TimewarpBottleTransform;
    CPowerup m_RepairBottlePowerup;
    CPowerup m_MagicScrapBottlePowerup;
    CPowerup m_TimewarpBottlePowerup;

    /// <summary>
    /// Visibility decided by SetupPowerupBottles; InvadePowerups and UpdateBottlePositions act on
    /// these flags rather than on the objects' active state, because evading deactivates every
    /// bottle.
    /// </summary>
    bool m_RepairBottleVisible = false;
    bool m_MagicScrapBottleVisible = false;
    bool m_TimewarpBottleVisible = false;

    /// <summary>
    /// Set by RevealPowerupForced only for bottles that were inactive, consumed by RevealImpl's
    /// setup call and cleared by InvadePowerups.
    /// </summary>
    bool m_RevealRepairForced = false;
    bool m_RevealTimeForced = false;
    bool m_RevealHintForced = false;
	
	/// <summary>
	/// Caches transforms and CPowerup components, then snaps the parent to phase 1 so the row
	/// starts in the hidden position.
	/// </summary>
	void Awake()
	{
        m_RepairBottleTransform = m_PowerupRepairBottle.transform;
        m_MagicScrapBottleTransform = m_PowerupMagicScrapBottle.transform;
        m_TimewarpBottleTransform = m_PowerupTimeWarpBottle.transform;

        m_RepairBottlePowerup = m_PowerupRepairBottle.GetComponent<CPowerup>();
        m_MagicScrapBottlePowerup = m_PowerupMagicScrapBottle.GetComponent<CPowerup>();
        m_TimewarpBottlePowerup = m_PowerupTimeWarpBottle.GetComponent<CPowerup>();

        SetPowerupsPosition(1.0f);
    }
    
    /// <summary>
    /// Runs only while the component is enabled; each action enables it on start, and the invade
    /// and evade steps disable it on finish.
    /// </summary>
    void Update()
    {
        switch (m_Action)
        {
            case EAction.INVADE:
                InvadeImpl();
                break;
            case EAction.EVADE:
                EvadeImpl();
                break;
            case EAction.REVEAL:
                RevealImpl();
                break;
            default:
                break;
        }
    }


    public bool IsRepairBottleVisible()
    {
        return m_RepairBottleVisible;
    }

    public bool IsTimeWarpBottleVisible()
    {
        return m_TimewarpBottleVisible;
    }

    public bool IsMagicScrapBottleVisible()
    {
        return m_MagicScrapBottleVisible;
    }



    void InvadeImpl()
	{
        // Recovers the current phase from the parent's y by inverting SetPowerupsPosition, so an
        // invade started mid-evade continues from where the row is: y = -822 gives -(-822 + 622) /
        // 400 = 0.5.
        float phase = Mathf.Clamp01( -(m_PowerupsParentTransform.localPosition.y + 622.0f) / c_BottleEvadingDistance);
        phase = Mathf.Clamp01(phase - Time.deltaTime / c_BottleInvasionAnimDuration);
        SetPowerupsPosition(phase);

        // At phase 0 the row is in place; disabling stops Update until the next action.
        if (phase <= 0.0f)
        {
            enabled = false;
            m_Action = EAction.NONE;
        }
    }
	
	void EvadeImpl()
	{
        // Same phase recovery as InvadeImpl, but the phase grows toward 1.
        float phase = Mathf.Clamp01( -(m_PowerupsParentTransform.localPosition.y + 622.0f) / c_BottleEvadingDistance);
        phase = Mathf.Clamp01(phase + Time.deltaTime / c_BottleInvasionAnimDuration);
        SetPowerupsPosition(phase);

        // Once fully out, every bottle is deactivated; the visibility flags stay as they were, so
        // a later InvadePowerups can show the same set again.
        if (phase >= 1.0f)
        {
            enabled = false;
            m_Action = EAction.NONE;

            //hide bottles
            m_PowerupRepairBottle.SetActiveRecursively(false);
            m_PowerupTimeWarpBottle.SetActiveRecursively(false);
            m_PowerupMagicScrapBottle.SetActiveRecursively(false);

            UpdateBottlePositions();
        }
    }

    void RevealImpl()
    {
        // First half of a reveal: the row slides out exactly as when evading, but nothing is
        // hidden.
        float phase = Mathf.Clamp01(-(m_PowerupsParentTransform.localPosition.y + 622.0f) / c_BottleEvadingDistance);
        phase = Mathf.Clamp01(phase + Time.deltaTime / c_BottleInvasionAnimDuration);
        SetPowerupsPosition(phase);

        // Once out, setup keeps the bottles that were already visible and adds the forced ones.
        // InvadePowerups then switches the action to INVADE, so the row slides back in with its
        // new layout while the component stays enabled.
        if (phase >= 1.0f)
        {
            SetupPowerupBottles(false, m_RevealRepairForced, m_RevealTimeForced, m_RevealHintForced);
            InvadePowerups();
        }
    }


    /// <summary>
    /// Decides which bottles show, activates them, spaces the active ones 300 units apart around x
    /// = 0 and refreshes each one's count text. hideBottles true drops bottles whose store count is
    /// 0; false keeps any bottle that is already visible.
    /// </summary>
    public void SetupPowerupBottles(bool hideBottles, bool forceRepair = false, bool forceTime = false, bool forceHint = false)
    {
        int activeBottlesCount = 0;

        bool setUpRepair = false;
        bool setUpHint = false;
        bool setUpTime = false;
	
		
        //if needed
        if (hideBottles)
        {
            m_RepairBottleVisible = (CGameSettings.GameMode == EGameMode.FAST) ? false : (CStore.GetPwrRepairCount() > 0);
            m_MagicScrapBottleVisible = (CStore.GetPwrMagicScrapCount() > 0);
            m_TimewarpBottleVisible = (CStore.GetPwrTimeWarpCount() > 0);
        }
        else
        {
            m_RepairBottleVisible = (CGameSettings.GameMode == EGameMode.FAST) ? false : (m_RepairBottleVisible || (CStore.GetPwrRepairCount() > 0));
            m_MagicScrapBottleVisible = m_MagicScrapBottleVisible || (CStore.GetPwrMagicScrapCount() > 0);
            m_TimewarpBottleVisible = m_TimewarpBottleVisible || (CStore.GetPwrTimeWarpCount() > 0);
        }

        // Final rule per bottle: a force flag always wins, even for repair in FAST mode. Otherwise
        // FAST mode hides repair, and a bottle shows if its store count is above 0, or if it was
        // visible and hideBottles is false. Example: time warp count 0 and previously visible
        // gives visible with hideBottles false, hidden with true.
        m_RepairBottleVisible = forceRepair || ((CGameSettings.GameMode == EGameMode.FAST) ? false : ((m_RepairBottleVisible && !hideBottles) || (CStore.GetPwrRepairCount() > 0)));
        m_MagicScrapBottleVisible = forceHint || ((m_MagicScrapBottleVisible && !hideBottles) || (CStore.GetPwrMagicScrapCount() > 0));
        m_TimewarpBottleVisible = forceTime || ((m_TimewarpBottleVisible && !hideBottles) || (CStore.GetPwrTimeWarpCount() > 0));

        m_PowerupRepairBottle.SetActiveRecursively(m_RepairBottleVisible); //show
        m_PowerupMagicScrapBottle.SetActiveRecursively(m_MagicScrapBottleVisible);
        m_PowerupTimeWarpBottle.SetActiveRecursively(m_TimewarpBottleVisible);

        // Counting reads the active state set just above, so it matches the three visibility
        // flags.
        if (m_PowerupRepairBottle.active)
        {
            activeBottlesCount++;
            setUpRepair = true;
        }

        if (m_PowerupMagicScrapBottle.active)
        {
            activeBottlesCount++;
            setUpHint = true;
        }
        
        if (m_PowerupTimeWarpBottle.active)
        {
            activeBottlesCount++;
            setUpTime = true;
        }
       

        //positions
        Vector3 newPos = new Vector3(300.0f, -622.0f, 85.0f);

        if (activeBottlesCount == 2)
            newPos.x = 450.0f;
        else if (activeBottlesCount == 3)
            newPos.x = 600.0f;

        // Each pass places the first still-pending bottle in the fixed order repair, magic scrap,
        // time warp, so the first of them takes the largest x; only x changes, y and z stay.
        for (int i = 0; i < activeBottlesCount; i++)
        {
            newPos.x -= 300.0f;
            if (setUpRepair)
            {
                setUpRepair = false;
                m_RepairBottleTransform.localPosition = new Vector3(newPos.x, m_RepairBottleTransform.localPosition.y, m_RepairBottleTransform.localPosition.z);
                m_RepairBottlePowerup.UpdateCountText(CStore.GetPwrRepairCount());
            }
            else if (setUpHint)
            {
                setUpHint = false;
                m_MagicScrapBottleTransform.localPosition = new Vector3(newPos.x, m_MagicScrapBottleTransform.localPosition.y, m_MagicScrapBottleTransform.localPosition.z);
                m_MagicScrapBottlePowerup.UpdateCountText(CStore.GetPwrMagicScrapCount());
            }
            else if (setUpTime)
            {
                setUpTime = false;
                m_TimewarpBottleTransform.localPosition = new Vector3(newPos.x, m_TimewarpBottleTransform.localPosition.y, m_TimewarpBottleTransform.localPosition.z);
                m_TimewarpBottlePowerup.UpdateCountText(CStore.GetPwrTimeWarpCount());
            }
        }


    }

    /// <summary>
    /// Activates bottles from the visibility flags, which undoes the deactivation at the end of an
    /// evade, and starts the slide in. Clearing the forced flags here means each forced reveal
    /// applies once.
    /// </summary>
    public void InvadePowerups()
    {
        m_PowerupRepairBottle.SetActiveRecursively(m_RepairBottleVisible);
        m_PowerupTimeWarpBottle.SetActiveRecursively(m_TimewarpBottleVisible);
        m_PowerupMagicScrapBottle.SetActiveRecursively(m_MagicScrapBottleVisible);

        m_Action = EAction.INVADE;
        enabled = true;

        m_RevealRepairForced = false;
        m_RevealTimeForced = false;
        m_RevealHintForced = false;
    }

    /// <summary>
    /// Starts sliding the row out; bottles are deactivated only when the phase reaches 1.
    /// </summary>
    public void EvadePowerups() 
	{
        m_Action = EAction.EVADE;
        enabled = true;
    }

    /// <summary>
    /// Only bottles not currently active count as forced, so asking to reveal a bottle already on
    /// screen does nothing; if no forced bottle remains, the call returns without animating.
    /// </summary>
    public void RevealPowerupForced(bool repair, bool time, bool hint)
    {
        m_RevealRepairForced = repair && !m_PowerupRepairBottle.active;
        m_RevealTimeForced = time && !m_PowerupTimeWarpBottle.active;
        m_RevealHintForced = hint && !m_PowerupMagicScrapBottle.active;
        if (!m_RevealRepairForced && !m_RevealTimeForced && !m_RevealHintForced)
        {
            return; //ok - nothing to do
        }
        RevealPowerup(true);
    }
    /// <summary>
    /// With no bottle active and no force, there is nothing to slide out: the layout is rebuilt,
    /// the parent jumps to phase 1 and the row slides in. Otherwise REVEAL slides the current row
    /// out first, then rebuilds it and slides it in.
    /// </summary>
    public void RevealPowerup(bool forced = false)
    {
        if (!forced && !m_PowerupRepairBottle.active && !m_PowerupMagicScrapBottle.active && !m_PowerupTimeWarpBottle.active)
        {
            SetupPowerupBottles(false);
            SetPowerupsPosition(1.0f);
            InvadePowerups();
        }
        else
        {
            m_Action = EAction.REVEAL;
            enabled = true;
        }
    }

    private void UpdateBottlePositions()
    {
        System.Collections.Generic.List<GameObject> activeBottles = new System.Collections.Generic.List<GameObject>();

        // The bottles InvadePowerups shows again, kept or forced ones included.
        if (m_RepairBottleVisible)
            activeBottles.Add(m_PowerupRepairBottle);
        
        if (m_MagicScrapBottleVisible)
            activeBottles.Add(m_PowerupMagicScrapBottle);

        if (m_TimewarpBottleVisible)
            activeBottles.Add(m_PowerupTimeWarpBottle);

        // Uses the same layout as SetupPowerupBottles. Three bottles start at 300, then each step
        // subtracts 300.
        float xPos = (activeBottles.Count - 1) * 150;

        foreach (GameObject bottle in activeBottles)
        {
            bottle.transform.position = new Vector3(xPos, bottle.transform.position.y, bottle.transform.position.z);

            if (bottle == m_PowerupRepairBottle)
                m_RepairBottleTransform.localPosition = new Vector3(xPos, m_RepairBottleTransform.localPosition.y, m_RepairBottleTransform.localPosition.z);

            if (bottle == m_PowerupMagicScrapBottle)
                m_MagicScrapBottleTransform.localPosition = new Vector3(xPos, m_MagicScrapBottleTransform.localPosition.y, m_MagicScrapBottleTransform.localPosition.z);

            if (bottle == m_PowerupTimeWarpBottle)
                m_TimewarpBottleTransform.localPosition = new Vector3(xPos, m_TimewarpBottleTransform.localPosition.y, m_TimewarpBottleTransform.localPosition.z);

            xPos -= 300;
        }
    }
	
	/// <summary>
	/// Maps phase to the parent's local y: 0 gives -622, 0.5 gives -822, 1 gives -1022, with x and
	/// z forced to 0. The Impl methods read this y back to recover the phase.
	/// </summary>
	void SetPowerupsPosition(float phase)
	{
		var pos = new Vector3(0.0f, ( -phase * c_BottleEvadingDistance ) - 622.0f, 0.0f);
		m_PowerupsParentTransform.localPosition = pos;
	}
}
