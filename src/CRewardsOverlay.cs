/*
 * Runs a rewards overlay that gives out three power-ups, each on its own real-time cooldown, plus
 * a one-time coin reward behind a like button. Enter takes over input from the current screen,
 * slides the smoke in and marks the overlay active. While it is active, Update pins the overlay to
 * the camera and shows either the claim button or a countdown for each reward. OnTouchUp claims a
 * reward by stamping its static timer with UTC now and saving that to PlayerPrefs. A touch that
 * hits nothing calls Exit, which hands input back to the previous screen and hides everything.
 * Init must load the static timers before the overlay is used.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CRewardsOverlay : MonoBehaviour, IInput
{
	/// <summary>
	/// Horizontal offset the two smoke objects slide in from or out to; the coroutines interpolate
	/// between this and zero as phase goes from 0 to 1.
	/// </summary>
	private const float c_SmokeX = 2480f;
	private const string c_RepairTimerRegName = "RewardsRepairTimer";
	private const string c_TimeWarpTimerRegName = "RewardsTimeWarpTimer";
	private const string c_HintTimerRegName = "RewardsHintTimer";
	private const string c_LikeClickedRegName = "RewardsLikeClicked";
	/// <summary>
	/// Cooldowns are measured from each reward's last claim stamp in UpdateRewardText.
	/// </summary>
	private static readonly TimeSpan c_RepairCooldown = TimeSpan.FromHours(6);
	private static readonly TimeSpan c_TimeWarpCooldown = TimeSpan.FromHours(12);
	private static readonly TimeSpan c_HintCooldown = TimeSpan.FromHours(24);

	public CMain m_Main;
	public CInput m_Input;
	public CTouchManager m_TouchManager;
	public AudioSource m_PowerupSound;
	public AudioSource m_ShowBubbleSound;

	public CLayer m_LikeLayer;
	public tk2dTextMesh m_LikeText;
	public Transform m_LikePriceText;
	public Transform m_LikeCoin;
	public tk2dTextMesh m_RepairGetText;
	public tk2dTextMesh m_RepairNextText;
	public tk2dTextMesh m_RepairTimerText;
	public tk2dTextMesh m_TimeWarpGetText;
	public tk2dTextMesh m_TimeWarpNextText;
	public tk2dTextMesh m_TimeWarpTimerText;
	public tk2dTextMesh m_HintGetText;
	public tk2dTextMesh m_HintNextText;
	public tk2dTextMesh m_HintTimerText;

	public CTouchCollider m_LikeButton;
	public CTouchCollider m_GetRepairButton;
	public CTouchCollider m_GetTimeWarpButton;
	public CTouchCollider m_GetHintButton;

	public tk2dSprite m_RepairIcon;
	public tk2dSprite m_TimeWarpIcon;
	public tk2dSprite m_HintIcon;

	public GameObject m_SmokeLeft;
	public GameObject m_SmokeRight;
	private CPlaneShake m_PlaneShake;
	private const float c_SmokeAnimationLength = 0.2f;

	/// <summary>
	/// Static, so the values loaded by Init are shared by every instance; before Init they hold
	/// DateTime.MinValue, which makes every reward look claimable.
	/// </summary>
	private static DateTime m_RepairTimer;
	private static DateTime m_TimeWarpTimer;
	private static DateTime m_HintTimer;
	private static bool m_LikeClicked;

	private bool m_Active;
	private IInput m_ParentScreen;
	private int m_RepairIconSpriteId;
	private int m_RepairIconOverSpriteId;
	private int m_TimeWarpIconSpriteId;
	private int m_TimeWarpIconOverSpriteId;
	private int m_HintIconSpriteId;
	private int m_HintIconOverSpriteId;


	/// <summary>
	/// A missing key defaults to UtcNow, so on a fresh install each cooldown starts now and the
	/// first reward unlocks only after the full wait; that stamp is then saved so later launches
	/// keep the same start. A stored value that does not parse also falls back to now, but it is
	/// not rewritten.
	/// </summary>
	public static void Init()
	{
		if (!DateTime.TryParse(PlayerPrefs.GetString(c_RepairTimerRegName, DateTime.UtcNow.ToString()), out m_RepairTimer))
		{
			m_RepairTimer = DateTime.UtcNow;
		}
		if (!DateTime.TryParse(PlayerPrefs.GetString(c_TimeWarpTimerRegName, DateTime.UtcNow.ToString()), out m_TimeWarpTimer))
		{
			m_TimeWarpTimer = DateTime.UtcNow;
		}
		if (!DateTime.TryParse(PlayerPrefs.GetString(c_HintTimerRegName, DateTime.UtcNow.ToString()), out m_HintTimer))
		{
			m_HintTimer = DateTime.UtcNow;
		}
		if (!PlayerPrefs.HasKey(c_RepairTimerRegName))
		{
			PlayerPrefs.SetString(c_RepairTimerRegName, m_RepairTimer.ToString());
		}
		if (!PlayerPrefs.HasKey(c_TimeWarpTimerRegName))
		{
			PlayerPrefs.SetString(c_TimeWarpTimerRegName, m_TimeWarpTimer.ToString());
		}
		if (!PlayerPrefs.HasKey(c_HintTimerRegName))
		{
			PlayerPrefs.SetString(c_HintTimerRegName, m_HintTimer.ToString());
		}
		// Any nonzero stored int counts as clicked.
		m_LikeClicked = PlayerPrefs.GetInt(c_LikeClickedRegName, 0) != 0;
	}

	#region MonoBehaviour functions
	void Awake()
	{
		// The shake component is on the left smoke, the one that stays visible after
		// IntroduceSmoke.
		m_PlaneShake = m_SmokeLeft.GetComponent<CPlaneShake>();
		// The current sprite ids are cached as the normal look before any highlight changes them;
		// SetHighlights switches each icon between its normal and selected id.
		m_RepairIconSpriteId = m_RepairIcon.spriteId;
		m_RepairIconOverSpriteId = m_RepairIcon.GetSpriteIdByName("lahev_healtselect");
		m_TimeWarpIconSpriteId = m_TimeWarpIcon.spriteId;
		m_TimeWarpIconOverSpriteId = m_TimeWarpIcon.GetSpriteIdByName("lahev_timeselect");
		m_HintIconSpriteId = m_HintIcon.spriteId;
		m_HintIconOverSpriteId = m_HintIcon.GetSpriteIdByName("lahev_hintselect");
	}

	void Update ()
	{
		// The reward texts and claim buttons are shown or hidden only here, so they catch up
		// within one frame after a claim or an expiring cooldown.
		if (m_Active)
		{
			FixPosition();

			UpdateRewardText(c_RepairCooldown, m_RepairTimer, m_RepairGetText, m_RepairNextText, m_RepairTimerText, m_GetRepairButton);
			UpdateRewardText(c_TimeWarpCooldown, m_TimeWarpTimer, m_TimeWarpGetText, m_TimeWarpNextText, m_TimeWarpTimerText, m_GetTimeWarpButton);
			UpdateRewardText(c_HintCooldown, m_HintTimer, m_HintGetText, m_HintNextText, m_HintTimerText, m_GetHintButton);
		}
	}
	#endregion
	#region Public functions
	/// <summary>
	/// Commit is called before the widths are measured, so scaling and placement work on the new
	/// strings. The three get labels share one text id and the three next labels share another.
	/// </summary>
	public void SetTextsByLanguageSettings()
	{	
		m_LikeText.text = CTextDB.GetTextByID(905);
		m_RepairGetText.text = CTextDB.GetTextByID(906);
		m_RepairNextText.text = CTextDB.GetTextByID(907);
		m_TimeWarpGetText.text = CTextDB.GetTextByID(906);
		m_TimeWarpNextText.text = CTextDB.GetTextByID(907);
		m_HintGetText.text = CTextDB.GetTextByID(906);
		m_HintNextText.text = CTextDB.GetTextByID(907);

		m_LikeText.Commit();
		m_RepairGetText.Commit();
		m_RepairNextText.Commit();
		m_TimeWarpGetText.Commit();
		m_TimeWarpNextText.Commit();
		m_HintGetText.Commit();
		m_HintNextText.Commit();

		CTextDB.ScaleTextToWidth(m_RepairGetText, 1300, 175);
		CTextDB.ScaleTextToWidth(m_TimeWarpGetText, 1300, 175);
		CTextDB.ScaleTextToWidth(m_HintGetText, 1300, 175);

		// The timer is shifted left by the width of its next label; for example, a label 100 wide
		// puts the timer at x 243.
		SetHorizontalPosition(m_RepairTimerText.transform, 343 - CTextDB.GetTextWidth(m_RepairNextText));
		SetHorizontalPosition(m_TimeWarpTimerText.transform, 343 - CTextDB.GetTextWidth(m_TimeWarpNextText));
		SetHorizontalPosition(m_HintTimerText.transform, 343 - CTextDB.GetTextWidth(m_HintNextText));
		SetHorizontalPosition(m_LikePriceText, 340 - CTextDB.GetTextWidth(m_LikeText));
		// The price text and the coin both move left by the like label's width, so they keep a
		// fixed gap from each other.
		SetHorizontalPosition(m_LikeCoin, 80 - CTextDB.GetTextWidth(m_LikeText));
	}

	public void Enter()
	{
		CEventHelper.LogRewards("Enter");
		// Saves the screen that had input, so Exit can give it back.
		m_ParentScreen = m_Input.m_CurrentScreen;
		m_Input.m_CurrentScreen = this;	
		StartCoroutine(IntroduceSmoke());
		m_Active = true;
		// Once the like flag is set, the button stays hidden, including on later visits, because
		// the flag is kept in PlayerPrefs.
		m_LikeButton.gameObject.SetActiveRecursively(!m_LikeClicked);
		m_LikeLayer.SetVisible(!m_LikeClicked);
		// Only the icons are turned on here; the next Update decides which texts and buttons
		// appear.
		m_RepairIcon.gameObject.SetActiveRecursively(true);
		m_HintIcon.gameObject.SetActiveRecursively(true);
		m_TimeWarpIcon.gameObject.SetActiveRecursively(true);
		// Snaps to the camera at once instead of waiting for the next Update.
		FixPosition();
	}

	public void Exit()
	{
		CEventHelper.LogRewards("Exit");
		// m_Active is cleared first so that Update does not turn back on the texts and buttons
		// hidden below.
		m_Active = false;
		StartCoroutine(EvadeSmoke());
		m_Input.m_CurrentScreen = m_ParentScreen;
		m_LikeButton.gameObject.SetActiveRecursively(false);
		m_LikeLayer.SetVisible(false);
		m_RepairIcon.gameObject.SetActiveRecursively(false);
		m_RepairGetText.gameObject.SetActiveRecursively(false);
		m_RepairNextText.gameObject.SetActiveRecursively(false);
		m_RepairTimerText.gameObject.SetActiveRecursively(false);
		m_GetRepairButton.gameObject.SetActiveRecursively(false);
		m_TimeWarpIcon.gameObject.SetActiveRecursively(false);
		m_TimeWarpGetText.gameObject.SetActiveRecursively(false);
		m_TimeWarpNextText.gameObject.SetActiveRecursively(false);
		m_TimeWarpTimerText.gameObject.SetActiveRecursively(false);
		m_GetTimeWarpButton.gameObject.SetActiveRecursively(false);
		m_HintIcon.gameObject.SetActiveRecursively(false);
		m_HintGetText.gameObject.SetActiveRecursively(false);
		m_HintNextText.gameObject.SetActiveRecursively(false);
		m_HintTimerText.gameObject.SetActiveRecursively(false);
		m_GetHintButton.gameObject.SetActiveRecursively(false);
	}
	#endregion
	#region Private methods
	/// <summary>
	/// Works from the stored claim time: the reward is claimable once elapsed time exceeds the
	/// cooldown, otherwise the remainder is shown. Example: cooldown 6h, 1h30m elapsed gives
	/// timeLeft 4h30m and the text "04:30:00 ".
	/// </summary>
	void UpdateRewardText(TimeSpan cooldown, DateTime lastGetTime, tk2dTextMesh getText, tk2dTextMesh nextText, tk2dTextMesh timerText, CTouchCollider button)
	{
		TimeSpan timePassed = DateTime.UtcNow - lastGetTime;
		// The comparison is strict, so at exactly the cooldown the reward stays locked.
		bool getRewardActive = timePassed > cooldown;
		getText.gameObject.SetActiveRecursively(getRewardActive);
		button.gameObject.SetActiveRecursively(getRewardActive);
		nextText.gameObject.SetActiveRecursively(!getRewardActive);
		timerText.gameObject.SetActiveRecursively(!getRewardActive);
		if (!getRewardActive)
		{
			TimeSpan timeLeft = cooldown - timePassed;
			// Only the Hours, Minutes and Seconds components are formatted; the trailing space is
			// part of the string.
			timerText.text = string.Format("{0:00}:{1:00}:{2:00} ", timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
			timerText.Commit();
		}
	}

	private IEnumerator IntroduceSmoke()
	{
		m_ShowBubbleSound.Play();
		m_SmokeLeft.SetActiveRecursively(true);
		m_SmokeRight.SetActiveRecursively(true);
		float phase = 0;

		do{
			// Phase advances by frame time over 0.2s; at about 0.0167s per frame that is roughly
			// 0.083 per frame, so the slide takes about 12 frames, and Clamp01 makes the last step
			// land exactly on 1.
			phase = Mathf.Clamp01(phase + Time.deltaTime / c_SmokeAnimationLength);
			m_SmokeLeft.transform.localPosition = new Vector3((1 - phase) * c_SmokeX, m_SmokeLeft.transform.position.y, m_SmokeLeft.transform.position.z);
			m_SmokeRight.transform.localPosition = new Vector3(-(1 - phase) * c_SmokeX, m_SmokeLeft.transform.position.y, m_SmokeLeft.transform.position.z);
			yield return 0;

		}while(phase < 1f);
		// After the slide only the left smoke stays visible, and it starts shaking.
		m_SmokeRight.SetActiveRecursively(false);
		m_PlaneShake.StartShaking();
	}

	private IEnumerator EvadeSmoke()
	{
		m_ShowBubbleSound.Play();
		// The right smoke is turned back on because IntroduceSmoke hid it at the end of its slide.
		m_SmokeRight.SetActiveRecursively(true);
		float phase = 0;

		do{
			phase = Mathf.Clamp01(phase + Time.deltaTime / c_SmokeAnimationLength);
			// The reverse of the intro: both smokes move from the centre out to plus or minus
			// c_SmokeX.
			m_SmokeLeft.transform.localPosition = new Vector3(phase * c_SmokeX, m_SmokeLeft.transform.position.y, m_SmokeLeft.transform.position.z);
			m_SmokeRight.transform.localPosition = new Vector3(-phase * c_SmokeX, m_SmokeLeft.transform.position.y, m_SmokeLeft.transform.position.z);
			yield return 0;

		}while(phase < 1f);
		m_SmokeLeft.SetActiveRecursively(false);
		m_SmokeRight.SetActiveRecursively(false);
		m_PlaneShake.StopShaking();
	}

	/// <summary>
	/// Returns null when the raycast hits no collider; OnTouchUp reads null as a tap outside the
	/// overlay.
	/// </summary>
	GameObject GetTouchedGO(Vector3 pos)
	{
		Ray mousePosRay = Camera.main.ScreenPointToRay(pos);
		GameObject hitGO;
		if (m_TouchManager.Raycast(mousePosRay, out hitGO))
		{
			return hitGO;
		}
		return null;
	}
	
	void SetHighlights(GameObject highlighted)
	{
		Debug.Log("SetHighlights " + (highlighted == null ? "null" : highlighted.name));
		// An icon gets its selected sprite only while its own claim button is under the touch; a
		// null argument restores all three icons.
		m_RepairIcon.spriteId = (highlighted == m_GetRepairButton.gameObject) ? m_RepairIconOverSpriteId : m_RepairIconSpriteId;
		m_TimeWarpIcon.spriteId = (highlighted == m_GetTimeWarpButton.gameObject) ? m_TimeWarpIconOverSpriteId : m_TimeWarpIconSpriteId;
		m_HintIcon.spriteId = (highlighted == m_GetHintButton.gameObject) ? m_HintIconOverSpriteId : m_HintIconSpriteId;
	}

	void FixPosition()
	{
		Vector3 camPos = Camera.main.transform.position;
		// Only x and y follow the camera; the overlay keeps its own z.
		transform.position = new Vector3(camPos.x, camPos.y, transform.position.z);
	}

	void SetHorizontalPosition(Transform objectTransform, float x)
	{
		objectTransform.localPosition = new Vector3(x, objectTransform.localPosition.y, objectTransform.localPosition.z);
	}
	#endregion
	#region IInput
	public void OnTouchDown(Vector3 pos)
	{
		GameObject hitGO = GetTouchedGO(pos);
		SetHighlights(hitGO);
	}

	/// <summary>
	/// The indexed overloads are empty, so only the single-pointer overloads drive this overlay.
	/// </summary>
	public void OnTouchDown(Vector3 pos, int index)
	{}

	public void OnTouchMove(Vector3 pos)
	{
		GameObject hitGO = GetTouchedGO(pos);
		SetHighlights(hitGO);
	}

	public void OnTouchMove(Vector3 pos, int index)
	{}
	
	public void OnTouchUp(Vector3 pos)
	{
		GameObject hitGO = GetTouchedGO(pos);
		SetHighlights(null);
		// A tap that hits no collider closes the overlay; null then matches none of the buttons
		// below.
		if (hitGO == null)
		{
			Exit();
		}
		if (hitGO == m_LikeButton.gameObject)
		{
			CEventHelper.LogRewards("Like");
			m_LikeClicked = true;
			// The flag is saved at once, so the coin reward is granted only once per stored
			// preferences.
			PlayerPrefs.SetInt(c_LikeClickedRegName, 1);
			m_LikeButton.gameObject.SetActiveRecursively(!m_LikeClicked);
			m_LikeLayer.SetVisible(!m_LikeClicked);
			// Opens an external page in the browser before the coins are added.
			Application.OpenURL("http://cs-cz.facebook.com/ExampleDeveloperPage");
			CStore.AddCoins(CStore.c_LikeReward);
			// Refreshes the main texts so the new coin total is shown.
			m_Main.SetTexts();
		}
		else if (hitGO == m_GetRepairButton.gameObject)
		{
			CEventHelper.LogRewards("Repair");
			// Stamping now restarts the 6-hour cooldown; on the next Update the claim button is
			// hidden and the timer appears.
			m_RepairTimer = DateTime.UtcNow;
			PlayerPrefs.SetString(c_RepairTimerRegName, m_RepairTimer.ToString());
			CStore.AddPwrRepair(1);
			m_PowerupSound.Play();
		}
		else if (hitGO == m_GetTimeWarpButton.gameObject)
		{
			CEventHelper.LogRewards("TimeWarp");
			m_TimeWarpTimer = DateTime.UtcNow;
			PlayerPrefs.SetString(c_TimeWarpTimerRegName, m_TimeWarpTimer.ToString());
			CStore.AddPwrTimeWarp(1);
			m_PowerupSound.Play();
		}
		else if (hitGO == m_GetHintButton.gameObject)
		{
			CEventHelper.LogRewards("Hint");
			m_HintTimer = DateTime.UtcNow;
			PlayerPrefs.SetString(c_HintTimerRegName, m_HintTimer.ToString());
			// The hint reward is granted through AddPwrMagicScrap.
			CStore.AddPwrMagicScrap(1);
			m_PowerupSound.Play();
		}
	}

	public void OnTouchUp(Vector3 pos, int index)
	{}
	#endregion
}
