/*
 * Runs a Unity game in which items fly toward the player, who swipes each one into one of several
 * pipes while timed obstacles, powerups, tutorials and the pause, game-over and round-end screens
 * come and go. CGameLogic is a state machine: Update dispatches on m_GameState every frame, the
 * touch handlers dispatch on the same state, and coroutines play each animated transition and set
 * the next state when they finish. InitLevel asks CItemsDB for the level's item list and rolls
 * obstacle and bonus positions as item indices in advance; AddNewFlyingObject then walks that list
 * one index at a time and fires an obstacle when its index comes up. Two CFlyingObject instances,
 * primary and secondary, are shared by the play, split, drag and bullet-time code, while crash,
 * score and timing fields build up until SaveStats hands them to CStatistics. Classic and FAST
 * modes share this flow but differ in scoring, level progression and what a crash does.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Implements IInput, so touches arrive through the OnTouchDown/Move/Up overloads. The
/// single-position overloads carry the main touch; the overloads taking an index carry further
/// fingers, and only the cactus zap uses those.
/// </summary>
public class CGameLogic : MonoBehaviour, IInput
{
	/// <summary>
	/// Read only through GetUnlockWall. Together with the pack, the level and CStore.GetUnlocked,
	/// it decides whether the unlock screen blocks progress.
	/// </summary>
	public COnlineConfiguration m_OnlineConfiguration;
	/// <summary>
	/// Overlays for one, two and three crash hits. FadeInCrash picks one by m_CrashHits,
	/// FadeOutCrash fades whichever is active, and AnimateScanner and HideCrashesAndScanner handle
	/// all three.
	/// </summary>
	public GameObject m_CrashObjects1;
	public GameObject m_CrashObjects2;
	public GameObject m_CrashObjects3;
	public GameObject m_ScoreText01;
	public GameObject m_ScoreText02;
	public GameObject m_ScoreText01Shadow;
	public GameObject m_ScoreText02Shadow;
	public ParticleSystem m_DragDust;
	public GameObject m_DragTrail;
	public GameObject m_CrashEffectPrefab;
	public GameObject m_LightningEffectPrefab;
	public GameObject m_TimeWarpEffectPrefab;
	public ParticleSystem m_AirParticles;
	public ParticleSystem m_SandStorm;
	public GameObject m_CactusExplosionPrefab;
	public ParticleSystem m_CactusEffect;
	public GameObject m_SplitParticlePrefab;
	public Camera m_MainScreenCamera;
	public CBackground m_GameplayBackground;
	public CInput m_Input;
	public CZap m_Zap;
	public CBulletTime m_BulletTime;
	public ParticleSystem m_RainParticle;
	public CFader m_Fader;
	public CCountdown m_Countdown;
	public CHelpSystem m_HelpSystem;
	public CGameEnd m_GameEnd;
	public CAchievements m_Achievements;
	public CChallengesOverlay m_ChallengesOverlay;
	public CRewardsOverlay m_RewardsOverlay;
	public CTapjoyHelper m_Tapjoy;
	public CSaveMe m_SaveMe;
	public CAdvertising m_Advertising;

	/// <summary>
	/// Obstacle banner texts. StartObstacle picks one of them into m_ObstacleInfoText, and
	/// SetAllTextByActLanguageSettings fills in their strings.
	/// </summary>
	public GameObject m_SplitTextGO;
	public GameObject m_SpeedTextGO;
	public GameObject m_SandstormTextGO;
	public GameObject m_EarthquakeGO;
	public GameObject m_SwapGO;
	public GameObject m_BlackoutGO;
	public GameObject m_BonusTextGO;
	public GameObject m_BonusTextSplitGO;
	/// <summary>
	/// Blinking obstacle indicator: played when an obstacle starts, paused along with the game, and
	/// stopped when the obstacle ends or the level is reset.
	/// </summary>
	public CLightBlinker m_ObstacleInformer;
	public GameObject m_ScannerGO;
	public GameObject m_QuitButton;
	public GameObject m_ReplayButton;
	public GameObject m_ResumeButton;
	public GameObject m_SkipButton;
	public AudioSource m_ButtonClick;
	public AudioSource m_PauseButtonClick;
	public AudioSource m_RepairSound;
	public AudioSource m_HintSound;
	public AudioSource m_TimeWarpSound;
	public AudioSource m_TimeWarpStartSound;
	public AudioSource m_TimeWarpEndSound;
	public AudioSource m_LightningSound;
	public AudioSource m_ItemThrowSound;
	/// <summary>
	/// In classic mode this is indexed by m_CrashHits - 1, and FAST mode always plays element 2, so
	/// it needs at least three entries.
	/// </summary>
	public AudioSource[] m_CrashSounds;
	public AudioSource m_ObstacleSound;
	public AudioSource m_ShowBubbleSound;
	public AudioSource m_BonusItemSound;
	public AudioSource m_PowerupSound;
	public AudioSource m_CactusExplosion;
	public AudioSource m_CactusSwarm;
	public AudioSource m_BottleRaspSound;
	public tk2dTextMesh m_FinalRoundText1;
	public tk2dTextMesh m_FinalRoundText2;
	public tk2dTextMesh m_NextLevelAchievedText1;
	public tk2dTextMesh m_NextLevelAchievedText2;
	/// <summary>
	/// Evaluated over a normalised 0..1 phase: the blink curve gives the progress circle's alpha,
	/// and the pop curve gives the extra scale factor for the menu buttons.
	/// </summary>
	public AnimationCurve m_ProgressBlinkAnimation;
	public AnimationCurve m_PauseButtonPopAnimation;
	public AnimationCurve m_SwapAnimation;
	public AnimationCurve m_SwapScaleAnimation;

	/// <summary>
	/// Found by scene path in Init rather than assigned in the inspector, so those objects must
	/// exist before Init runs.
	/// </summary>
	private CCargoScreen m_CargoScreen;
	private CStatsScreen m_StatsScreen;
	private CSettingsScreen m_SettingsScreen;
	private CStoreScreen m_StoreScreen;

	/// <summary>
	/// Components on this same GameObject or found by name in Awake; every later method assumes
	/// they are non-null.
	/// </summary>
	private CCorridors m_Corridors;
	private CCamera m_Camera;
	private CBubbleText m_BubbleText;
	private CMusic m_MusicComponent;
	private CSound m_SoundComponent;
	private CLensFlare m_LensFlare;
	private GameObject m_CreationPlane;
	private CShaker m_SceneShaker;
	private CShaker m_CrashShaker;
	private CShaker m_EarthquakeLightShaker;
	private CTouchManager m_TouchManager;
	private CPowerups m_Powerups;
	private CUnlockScreen m_UnlockScreen;
	private CTutorialSystem m_TutorialSystem;
	/// <summary>
	/// Set while a tutorial overlay is on screen, so the code that cleans up later (crash, correct
	/// throw, repair tutorial) knows to hide it.
	/// </summary>
	private bool m_TutorialSwipeShowing = false;
	private bool m_TutorialPowerRepairShowing = false;
	private bool m_TutorialPowerTimeShowing = false;
	private bool m_TutorialPowerHintShowing = false;

	private tk2dTextMesh m_ScoreText01_TextMesh;
	private tk2dTextMesh m_ScoreText02_TextMesh;
	private tk2dTextMesh m_ScoreText01Shadow_TextMesh;
	private tk2dTextMesh m_ScoreText02Shadow_TextMesh;
	private tk2dTextMesh m_SplitText_TextMesh;
	private tk2dTextMesh m_SpeedText_TextMesh;
	private tk2dTextMesh m_SandstormText_TextMesh;
	private tk2dTextMesh m_Earthquake_TextMesh;
	private tk2dTextMesh m_Swap_TextMesh;
	private tk2dTextMesh m_Blackout_TextMesh;

	/// <summary>
	/// States read by Update and the touch handlers. GS_PAUSED_ANIMATION and GS_WAIT have no case
	/// in any of them, so they freeze game logic and input while a coroutine finishes a transition.
	/// </summary>
	enum EGameState
	{
		GS_MAINSCREEN,
		GS_PAUSED_ANIMATION,
		GS_START,
		GS_START_NEXT_SD,
		GS_PLAYING,
		GS_PAUSED,
		GS_PIPESWAP,
		GS_GAMEOVER,
		GS_LEVELDONE,
		GS_OBSTACLE_START,
		GS_ITEM_HELP,
		GS_ITEM_HELP_TUTORIAL,
		GS_UNLOCK,
		GS_WAIT,
		GS_POWERUP_TUTORIAL,
		GS_SAVE_ME,
	};

	/// <summary>
	/// Starts frozen. Awake moves it to GS_MAINSCREEN unless level selection is on, and Start uses
	/// the result to pick the main screen or gameplay.
	/// </summary>
	private EGameState m_GameState = EGameState.GS_PAUSED_ANIMATION;
	private CLevelDefinition m_ActLevelDefinition;
	/// <summary>
	/// Records the screen positions of the current drag; ResolveItemAbandoning asks it which
	/// corridor the swipe gesture pointed at.
	/// </summary>
	private CDragHistory m_DragHistory = new CDragHistory();
	private GameObject m_TouchedGO;
	/// <summary>
	/// Placeholder values only; InitLevel or DoResetGame overwrite both before they are read in
	/// play.
	/// </summary>
	private string m_ActLevelPack = "2 tubes";
	private int m_ActLevel = 1;
	/// <summary>
	/// Per-level score in FAST mode. It is added into m_TotalScoreSD when each FAST level ends and
	/// then cleared.
	/// </summary>
	private int m_LevelScoreSD = 0;
	/// <summary>
	/// Running FAST total across the levels of one run. It is multiplied by the pipe count when
	/// saved; for example, 40 points with 3 pipes are saved as 120.
	/// </summary>
	private int m_TotalScoreSD = 0;
	/// <summary>
	/// Index of the next item to spawn from CItemsDB's level list. Obstacle and bonus tables are
	/// keyed by this index, and it is incremented once per spawned object.
	/// </summary>
	private int m_LevelItemIndex = 0;
	/// <summary>
	/// Classic per-pipe round score. The saved and awarded value is this times GetPipesCount.
	/// </summary>
	private int m_LevelTotalScore = 0;
	private int m_LevelItemsSorted = 0;
	/// <summary>
	/// Number of crash hits in classic mode, from 0 to 3. At 3 the game is over; the repair powerup
	/// sets it back to 0.
	/// </summary>
	private int m_CrashHits = 0;
	/// <summary>
	/// Set by DoResetGame and cleared by InitLevel. While set, stats are not saved on replay or
	/// quit, and Resume restarts the level instead of continuing it.
	/// </summary>
	private bool m_DoResetGame = false;
	/// <summary>
	/// Arms the delayed second time-warp sound, which PowerupTimeWarpUpdate plays once
	/// c_TimeWarpStartSoundDelay has passed.
	/// </summary>
	private bool m_StartTimeWarpStartSound = false;
	/// <summary>
	/// Allows fight-for-life bullet time only once per level; InitLevel clears it.
	/// </summary>
	private bool m_FightForLifeOccurred = false;
	private Vector2 m_TouchPosBegin = new Vector2();
	private bool m_AdBannerCreated = false;
	private GUIStyle m_GUIstyle = new GUIStyle();

	/// <summary>
	/// Time reference for state timing such as the per-pipe label reveal in GS_START_NEXT_SD.
	/// Pauses and item help push it forward by their length.
	/// </summary>
	private float m_GameNewStateTime;
	private float m_NormalFlyingTime;
	private float m_SpeedTutorialTime;
	/// <summary>
	/// Level play time, built from scaled deltaTime in GS_PLAYING only, so time warp and speed
	/// obstacles stretch or shrink it.
	/// </summary>
	private float m_ActLevelTime;
	/// <summary>
	/// Value of m_ActLevelTime when the last item was spawned; the next spawn measures its interval
	/// from here for the music uplifter estimate.
	/// </summary>
	private float m_ItemCreatedTime;

	/// <summary>
	/// Sliding window of the last ten spawn intervals. m_LastTenItemIndex is the last filled slot,
	/// and -1 means the window is empty.
	/// </summary>
	private float[] m_LastTenItemsTime = new float[10];
	private int m_LastTenItemIndex = -1;
	/// <summary>
	/// Drag state: the corridor the dragged object was last over and that corridor's pipe. Both
	/// reset on every spawn so a new drag starts clean.
	/// </summary>
	private int m_LastCorridorId = -1;
	private bool m_UplifterStarted = false;

	/// <summary>
	/// The only two flying-object slots. Secondary is used only for the second half of a split;
	/// both are updated every frame while playing.
	/// </summary>
	private CFlyingObject m_PrimaryFO;
	private CFlyingObject m_SecondaryFO;
	private CPipe m_LastPipeActive = null;
	/// <summary>
	/// Bonus type for each item index, sized to the level's item count by GenerateBonusItems.
	/// </summary>
	private EBonusTypes[] m_ItemBonuses;

	/// <summary>
	/// State of the obstacle banner animation run by UpdateObstacleStart; the end scale is captured
	/// from the text's scale before it is shrunk.
	/// </summary>
	private EObstacleTypes m_ObstacleInfo;
	private tk2dTextMesh m_ObstacleInfoText;
	private float m_ObstacleInfoProgressTime;
	private Vector3 m_ObstacleInfoEndScale;
	private bool m_ObstacleInfoShakeStarted = false;

	/// <summary>
	/// Item indices where a split obstacle fires, sorted ascending, with m_SplitCounter pointing at
	/// the next one not yet used.
	/// </summary>
	private int[] m_SplitIndices;
	private int m_SplitCounter = 0;
	/// <summary>
	/// How many split halves are still on screen. The level only moves to the next item when this
	/// reaches zero.
	/// </summary>
	private int m_SplitObjectsOnScreen = 0;

	private int[] m_PipeSwapIndices;
	private int m_PipeSwapCounter = 0;

	private GameObject m_SandstormGO;
	/// <summary>
	/// Each obstacle type uses the same pattern: a sorted table of item indices, a counter for the
	/// next unused entry, an active flag and a progress timer that its update method advances.
	/// </summary>
	private int[] m_SandstormIndices;
	private int m_SandstormCounter = 0;
	private bool m_SandstormActive = false;
	/// <summary>
	/// Advanced by deltaTime / timeScale, which is real seconds, so the sandstorm lasts the same
	/// wall-clock time whatever the time scale.
	/// </summary>
	private float m_SandstormProgressTime;

	private bool m_SpeedActive = false;
	private bool m_SpeedInited = false;
	private int[] m_SpeedIndices;
	private int m_SpeedCounter = 0;
	private float m_SpeedProgressTime;

	private int[] m_BlackoutIndices;
	private int m_BlackoutCounter = 0;
	private bool m_BlackoutActive = false;
	private float m_BlackoutProgressTime;
	/// <summary>
	/// Length of the blackout's fade-in and fade-out phase, also used as the hold time for the
	/// final-round and next-level banners and as a wait in AnimateRoundEnd.
	/// </summary>
	private const float c_BlackoutPoppingTime = 1.5f;

	/// <summary>
	/// Set false when an earthquake is armed; UpdateEarthquake swaps the shakers on the first frame
	/// and then sets it.
	/// </summary>
	private bool m_EarthquakeInited = false;
	private bool m_EarthquakeActive = false;
	private int[] m_EarthquakeIndices;
	private int m_EarthquakeCounter = 0;
	private float m_EarthquakeProgressTime;

	/// <summary>
	/// The state the game was in when paused, so unpausing can return to the countdown states or go
	/// on to a fresh countdown.
	/// </summary>
	private EGameState m_PausedInState = EGameState.GS_START;
	private float m_PausedTime = 0;
	/// <summary>
	/// True when GS_START is entered after a pause. ChangeGameState then restarts the countdown
	/// even on later FAST levels, and UpdateLevelStart shifts timers instead of spawning an item.
	/// </summary>
	private bool m_CountdownAfterPause = false;

	/// <summary>
	/// Bottle objects taken from CPowerups in Init; touch handling compares touched objects against
	/// them by reference.
	/// </summary>
	private GameObject m_PowerupTimeWarpBottle;
	private GameObject m_PowerupRepairBottle;
	private GameObject m_PowerupMagicScrapBottle;

	/// <summary>
	/// Powerup flags and start times. The update methods compare Time.time with these start times,
	/// and pauses and item help push them forward.
	/// </summary>
	private bool m_PowerupTimeWarpActive = false;
	private bool m_PowerupMagicScrapActive = false;

	private float m_PowerupTimeWarpStartTime;
	private float m_PowerupMagicScrapStartTime;

	private ParticleEmitter m_PowerupTimeWarpBubbles;
	private ParticleEmitter m_PowerupMagicScrapBubbles;

	private GameObject m_TimeWarpEffect;

	/// <summary>
	/// Slope seen last frame, so HandleLensFlare fires only when the slope crosses the threshold,
	/// not on every frame above it.
	/// </summary>
	private float m_LastAcceleration = 0;
	/// <summary>
	/// One full blink cycle of the progress circle lasts this many seconds.
	/// </summary>
	private const float c_ProgressBlinkPeriod = 1.0f;
	private float m_ProgressBlinkingStartTime;

	/// <summary>
	/// Flow flags for the help-items tutorial on level 2 of the two-tube packs. Waiting for items
	/// blocks a second pipe tap; the pipe-used flag makes the next Resume go on to the next round.
	/// </summary>
	private bool m_TutorialHelpWaitForItems = false;
	private bool m_TutorialHelpPipeUsed = false;

	//Pause button
	public GameObject m_PauseButton;
	/// <summary>
	/// Pause button state: the sprite swaps between normal and pressed ids on touch, and the
	/// transform slides between the start and end positions.
	/// </summary>
	private tk2dSprite m_PauseButtonSprite;
	private int m_PauseButtonNormalSpriteId;
	private int m_PauseButtonOverSpriteId;
	private Transform m_PauseButtonTransform;
	/// <summary>
	/// Hidden position, c_PauseButtonEvadingDistance above the end position; the end position is
	/// wherever the button sits in the scene when Init runs.
	/// </summary>
	private Vector3 m_PauseButtonStartPos;
	private Vector3 m_PauseButtonEndPos;
	/// <summary>
	/// The three menu buttons pop every c_PauseButtonPopsTime seconds, each pop lasts
	/// c_PauseButtonPopTime, and the pops are staggered by c_PauseButtonPopDelayTime.
	/// </summary>
	private const float c_PauseButtonPopsTime = 2.5f;
	private const float c_PauseButtonPopTime = 0.6f;
	private const float c_PauseButtonPopDelayTime = 0.15f;
	private const float c_PauseButtonPopScale1 = 0.25f;
	private const float c_PauseButtonPopScale2 = 0.5f;
	/// <summary>
	/// UpdateTimeScale starts from 1.0, subtracts this for time warp and adds c_ObstacleSpeedFaster
	/// for the speed obstacle: 0.5 with warp only, 1.5 with speed only, 1.0 with both.
	/// </summary>
	private const float c_TimeWarpSlower = 0.5f;
	private const float c_ObstacleSpeedFaster = 0.5f;
	/// <summary>
	/// Also used as the length of each phase of the obstacle and round banners and as the pause
	/// button slide time.
	/// </summary>
	private const float c_PauseButtonInvasionAnimDuration = 0.3f;
	private const float c_PauseButtonEvadingDistance = 400f;
	/// <summary>
	/// Also used as the delay between the main score text and its shadow, and as a wait between
	/// round-end steps.
	/// </summary>
	private const float c_CrashFadeTime = 0.2f;

	/// <summary>
	/// Twelve-step progress indicator. AddNewFlyingObject picks sprite ids from the list by level
	/// progress and uses index 11 at level end, so the list needs at least twelve names.
	/// </summary>
	public GameObject m_ProgressCircle;
	public List<string> m_ProgressCircleSpriteNames;
	private tk2dSprite m_ProgressCircleSprite;
	private List<int> m_ProgressCircleSpriteIds;

	private CPowerup m_RepairBottlePowerup;
	private CPowerup m_TimewarpBottlePowerup;
	private CPowerup m_MagicScrapBottlePowerup;

	/// <summary>
	/// Background slope at which the lens flare starts; the flare phase grows from 0 at this slope
	/// to 1 at twice this slope.
	/// </summary>
	private const float c_LensFlareRatio = 0.25f;
	private bool m_ItemScore01Shown = false;
	/// <summary>
	/// Fight-for-life starts when either flying object is this many seconds or fewer from crashing.
	/// </summary>
	private const float c_FightForLifeStart = 0.8f;

	/// <summary>
	/// FAST-mode lightning interval, drawn again after each strike from this range of seconds.
	/// </summary>
	private const float c_MinLightningTime = 5.0f;
	private const float c_MaxLightningTime = 12.0f;
	private float m_NextLightningTime;

	/// <summary>
	/// Delay, in scaled seconds, between the first and second time-warp sounds.
	/// </summary>
	private const float c_TimeWarpStartSoundDelay = 0.5f;

	private const float c_ScanTime = 0.5f;

	/// <summary>
	/// Time of the next menu button pop; only TimePauseButtonsPop reads it, in the menu states.
	/// </summary>
	private float m_PauseButtonNextPopTime;
	private bool m_PauseButtonPopEnabled = false;

	/// <summary>
	/// Order matters. Components are looked up first, then the static databases load, then Init
	/// builds the level objects and sets localised texts, which needs CTextDB loaded before it.
	/// </summary>
	private void Awake()
	{
		//Setup
		Application.targetFrameRate = 60;

		m_Camera = GetComponent<CCamera>();
		m_BubbleText = GetComponent<CBubbleText>();
		m_Corridors = GetComponent<CCorridors>();
		// GameObject.Find returns null when no object has this name, and the GetComponent call on
		// it then throws, so the scene must contain objects with these exact names.
		m_MusicComponent = GameObject.Find("Music").GetComponent<CMusic>();
		m_SoundComponent = GameObject.Find("Sounds").GetComponent<CSound>();
		m_LensFlare = GameObject.Find("LensFlare").GetComponent<CLensFlare>();
		m_SceneShaker = GameObject.Find("SceneShaker").GetComponent<CShaker>();
		m_CrashShaker = GameObject.Find("CrashShaker").GetComponent<CShaker>();
		m_EarthquakeLightShaker = GameObject.Find("EarthquakeLightShaker").GetComponent<CShaker>();
		m_TouchManager = GetComponent<CTouchManager>();
		m_Powerups = GetComponent<CPowerups>();
		m_UnlockScreen = GetComponent<CUnlockScreen>();
		m_TutorialSystem = GetComponent<CTutorialSystem>();

		//Load settings and data
		CSettings.Load();
		CTextDB.Init();
		CStore.Load();
		CTutorialSystem.Init();
		CRewardsOverlay.Init();

		// Builds flying objects, caches components and sets localised texts; it needs the
		// databases loaded above.
		Init();

		// Applies the loaded music setting only after CSettings.Load has run.
		m_MusicComponent.SetMusic(CSettings.Music);

		// With level selection on, the state stays GS_PAUSED_ANIMATION, and Start goes straight to
		// gameplay.
		if (!CGameSettings.LevelSelection)
		{
			ChangeGameState(EGameState.GS_MAINSCREEN);
		}
	}

	/// <summary>
	/// Same transition as PlayNextRound, but it starts a fixed level pack at level 1 instead of
	/// moving on.
	/// </summary>
	private IEnumerator RestartWebGameplay()
	{
		// Slides the pause button back in while the bubble hides and the camera zooms in.
		StartCoroutine(InvadePauseButton());

		m_TutorialSystem.ShowUIArrows(false);
		// Both coroutines start at once and are then awaited in turn, so the wait lasts as long as
		// the longer of the two.
		Coroutine hideBubble = StartCoroutine(m_BubbleText.HideBubbleWithWait());
		Coroutine zoomIn = StartCoroutine(m_Camera.CameraZoom(false));
		yield return hideBubble;
		yield return zoomIn;

		// Music resumes only after the zoom ends, so it does not play over the menu-to-game
		// transition.
		m_MusicComponent.PauseMusic(false);

		//Setup new game
		CGameSettings.StartLevelPack = "web 2 tubes";
		CGameSettings.StartLevel = 1;
		InitLevel(CGameSettings.StartLevelPack, CGameSettings.StartLevel);
		StartCoroutine(StartPipeIntroducing(false, false));
	}

	/// <summary>
	/// Start runs after every Awake, so m_GameState already reflects the level-selection choice
	/// made there.
	/// </summary>
	private void Start()
	{
		m_GUIstyle.alignment = TextAnchor.MiddleRight;
		m_GUIstyle.normal.textColor = Color.red;
		m_GUIstyle.fontSize = 30;

		// Bullet time must be initialised before any state that calls UpdateBulletTime, which
		// Update does every frame.
		m_BulletTime.Init();

		if (m_GameState == EGameState.GS_MAINSCREEN)
		{
			SwitchToMainScreen();
		}
		else
		{
			SwitchToGameplay();
		}
	}

	/// <summary>
	/// Turns off the gameplay camera and turns on the menu camera, then lets CMain fade the menu
	/// in.
	/// </summary>
	public void SwitchToMainScreen()
	{
		ChangeGameState(EGameState.GS_MAINSCREEN);

		//Setup cameras
		m_Camera.gameObject.SetActive(false);
		m_MainScreenCamera.gameObject.SetActive(true);

		//Music
		m_MusicComponent.MenuMusic(true);

		//Switch screens
		m_MainScreenCamera.GetComponent<CMain>().FadeIn();
		m_Powerups.SetupPowerupBottles(true, false, false, false);
	}

	/// <summary>
	/// Order matters. FAST mode regenerates its level pack before InitLevel reads it, InitHUD
	/// places the pause button before the unlock branch may move it, and pipes are only introduced
	/// when no unlock wall is shown.
	/// </summary>
	public void SwitchToGameplay()
	{
		//Music
		m_MusicComponent.MenuMusic(false);

		//Setup cameras
		m_MainScreenCamera.gameObject.SetActive(false);
		m_Camera.gameObject.SetActive(true);
		m_Camera.camera.orthographicSize = 768;

		// The background mode is true for FAST mode and false for classic.
		m_GameplayBackground.SwitchMode(CGameSettings.GameMode == EGameMode.FAST);

		//Setup HUD
		InitHUD();

		if (CGameSettings.GameMode == EGameMode.FAST)
		{
			CLevelDefinitions.GenerateSuddenDeathLevelPack();
		}

		// A fresh session clears all level and FAST totals before the first level loads.
		ResetSDStatsOnStart();

		InitLevel(CGameSettings.StartLevelPack, CGameSettings.StartLevel);
		StartCoroutine(m_Fader.FadeIn());
		// The unlock wall blocks level 5 of the three-tube pack when the game is not unlocked and
		// online configuration enables it. Pipes, powerups and the pause button are forced away,
		// and Update polls CStore.GetUnlocked to continue.
		if (m_ActLevelPack == "3 tubes" && m_ActLevel == 5 && !CStore.GetUnlocked() && m_OnlineConfiguration.GetUnlockWall())
		{
			m_TutorialSystem.ShowUIArrows(false);
			StartCoroutine(m_UnlockScreen.Init(true));
			ChangeGameState(EGameState.GS_UNLOCK);
			m_Corridors.ForceEvadePipes();
			m_Powerups.EvadePowerups();
			m_PauseButtonTransform.position = m_PauseButtonStartPos;
			m_PauseButton.SetActive(false);
			m_Camera.SetCameraZoom(true);
			m_MusicComponent.PauseMusic(true);
		}
		else
		{
			StartCoroutine(StartPipeIntroducing(false, false));
		}

		// Rain particles emit and render only in FAST mode.
		m_RainParticle.enableEmission = (CGameSettings.GameMode == EGameMode.FAST);
		m_RainParticle.renderer.enabled = (CGameSettings.GameMode == EGameMode.FAST);

		m_Camera.SetCameraPosition(EScreenType.ST_GAME);
	}

	public CShaker GetEarthquakeLightShaker()
	{
		return m_EarthquakeLightShaker;
	}

	/// <summary>
	/// The flags say why the round ended; each mode's saver decides which counters change for each
	/// reason.
	/// </summary>
	private void SaveStats(bool replay, bool quit, bool gameover, bool leveldone)
	{
		if (CGameSettings.GameMode == EGameMode.FAST)
		{
			SaveFastStats(replay, quit, gameover, leveldone);
		}
		else
		{
			SaveClassicStats(replay, quit, gameover, leveldone);
		}
	}

	/// <summary>
	/// Classic stats. On a finished level the stored progress becomes the level after the current
	/// one, and the level-done count only increases when the stored value actually changes, so
	/// finishing the same level twice counts once.
	/// </summary>
	private void SaveClassicStats(bool replay, bool quit, bool gameover, bool leveldone)
	{
		if (leveldone)
		{
			string nextLevelPack;
			int nextLevel;
			GetNextLevel(out nextLevelPack, out nextLevel);
			// For example, finishing level 3 of a pack whose next level is 4: if stats already
			// hold level 4, nothing is added or changed.
			if (CStatistics.GetActLevelPack(CGameSettings.GameMode) != nextLevelPack || CStatistics.GetActLevel(CGameSettings.GameMode) != nextLevel)
			{
				CStatistics.AddLevelDone(CGameSettings.GameMode);
				CStatistics.SetActLevelPack(CGameSettings.GameMode, nextLevelPack);
				CStatistics.SetActLevel(CGameSettings.GameMode, nextLevel);
			}
		}

		// Score is stored per round as the per-pipe total times the pipe count.
		if (leveldone)
		{
			CStatistics.AddTotalScore(CGameSettings.GameMode, m_LevelTotalScore * m_ActLevelDefinition.GetPipesCount());
			CStatistics.CheckOrSetBestRound(CGameSettings.GameMode, m_LevelTotalScore * m_ActLevelDefinition.GetPipesCount());
		}

		// Items sorted and time spent are added on every kind of exit, including replay and quit,
		// so partial rounds still count.
		if (replay || quit || gameover || leveldone)
		{
			CStatistics.AddItemsCollected(CGameSettings.GameMode, m_LevelItemsSorted);
			CStatistics.AddTimeSpent(CGameSettings.GameMode, m_ActLevelTime);
		}

		CStatistics.Save(CGameSettings.GameMode);
	}

	/// <summary>
	/// Skipping a round advances progress like a finished level but adds no score, items or time;
	/// it saves only when the stored level changes.
	/// </summary>
	private void SaveClassicStatsOnSkipRound()
	{
		string nextLevelPack;
		int nextLevel;
		GetNextLevel(out nextLevelPack, out nextLevel);
		if (CStatistics.GetActLevelPack(CGameSettings.GameMode) != nextLevelPack || CStatistics.GetActLevel(CGameSettings.GameMode) != nextLevel)
		{
			CStatistics.AddLevelDone(CGameSettings.GameMode);
			CStatistics.SetActLevelPack(CGameSettings.GameMode, nextLevelPack);
			CStatistics.SetActLevel(CGameSettings.GameMode, nextLevel);
			CStatistics.Save(CGameSettings.GameMode);
		}
	}

	/// <summary>
	/// FAST stats. Best progress is the percentage of the FAST pack's items collected, rounded
	/// down; for example, 37 of 120 items gives 30.
	/// </summary>
	private void SaveFastStats(bool replay, bool quit, bool gameover, bool leveldone)
	{
		if (gameover || leveldone)
		{
			CStatistics.CheckOrSetBestProgress(Mathf.FloorToInt(100.0f * GetLevelItemsCollected() / CItemsDB.GetLevelPackItemsCount("SuddenDeath")));
			CStatistics.AddTotalScore(EGameMode.FAST, m_TotalScoreSD * m_ActLevelDefinition.GetPipesCount());
			CStatistics.CheckOrSetBestRound(EGameMode.FAST, m_TotalScoreSD * m_ActLevelDefinition.GetPipesCount());
		}

		if (replay || quit || gameover || leveldone)
		{
			CStatistics.AddItemsCollected(EGameMode.FAST, m_LevelItemsSorted);
			CStatistics.AddTimeSpent(EGameMode.FAST, m_ActLevelTime);
		}

		CStatistics.Save(EGameMode.FAST);
	}

	public int GetLevelItemsCollected()
	{
		return m_LevelItemsSorted;
	}

	/// <summary>
	/// Per-frame dispatcher. The accelerometer tilt is applied in every state; game logic runs only
	/// for the states listed; bullet time and progress blinking update in every state.
	/// </summary>
	private void Update()
	{
		//Accelerometer
		m_GameplayBackground.SetSlope(Input.acceleration.y);
		// The cargo screen light tilts four times as much as the background slope.
		m_CargoScreen.SetLightSlope(m_GameplayBackground.GetSlope() * 4.0f);

		//Game logic
		switch (m_GameState)
		{
			case EGameState.GS_START:
				UpdateLevelStart();
				break;

			case EGameState.GS_START_NEXT_SD:
				UpdateSDLevelStart();
				break;

			// Order of a play frame: effects, then both flying objects move, then fight-for-life
			// is checked, then finished objects are replaced, then obstacles and powerups tick,
			// and finally play time accumulates.
			case EGameState.GS_PLAYING:
				HandleLensFlare();
				UpdateLightning();

				m_PrimaryFO.UpdateFO();
				m_SecondaryFO.UpdateFO();

				UpdateFightForLife();

				// Finished objects are not replaced during bullet time or while the zap is
				// enabled; they stay finished until both end, and then the next frame spawns the
				// replacement.
				if (!m_BulletTime.IsActive() && !m_Zap.enabled)
				{
					// Each finished object calls AddNewFlyingObject. During a split the first call
					// only decrements m_SplitObjectsOnScreen and returns, and the second one
					// spawns the next item.
					if (m_PrimaryFO.IsFinished())
					{
						m_PrimaryFO.SetActive(false);
						AddNewFlyingObject();
					}

					if (m_SecondaryFO.IsFinished())
					{
						m_SecondaryFO.SetActive(false);
						AddNewFlyingObject();
					}
				}

				SandstormUpdate();
				SpeedUpdate();
				UpdateEarthquake();
				UpdateBlackout();
				PowerupTimeWarpUpdate();
				PowerupMagicScrapUpdate();

				// Scaled deltaTime, so play time runs slower under time warp and faster during the
				// speed obstacle.
				m_ActLevelTime += Time.deltaTime;

				break;

			case EGameState.GS_PIPESWAP:
				break;

			case EGameState.GS_GAMEOVER:
				TimePauseButtonsPop();
				break;

			case EGameState.GS_LEVELDONE:
				TimePauseButtonsPop();
				break;

			case EGameState.GS_PAUSED:
				TimePauseButtonsPop();
				break;

			case EGameState.GS_OBSTACLE_START:
				UpdateObstacleStart();
				break;

			// Leaves the unlock screen as soon as a purchase or unlock is recorded. GS_WAIT blocks
			// further polling while the round transition runs.
			case EGameState.GS_UNLOCK:
				if (CStore.GetUnlocked())
				{
					ChangeGameState(EGameState.GS_WAIT);
					if (m_UnlockScreen.IsFromMainMenu())
					{
						StartCoroutine(ReplayRound());
					}
					else
					{
						StartCoroutine(PlayNextRound());
					}
				}
				break;

			// Save-me runs its own update; reaching done without a choice counts as a dismissal
			// and ends the game.
			case EGameState.GS_SAVE_ME:
				m_SaveMe.DoUpdate();
				if (m_SaveMe.IsDone())
				{
					DismissSaveMe();
				}
				break;
		}

		// Runs in every state, so bullet time and the progress blink keep animating in menus and
		// transitions.
		m_BulletTime.UpdateBulletTime();
		ProgressBlinkingUpdate();
	}

	/// <summary>
	/// Prepares the banner animation for one obstacle type: it picks the matching text, remembers
	/// its authored scale as the target, shrinks it to 50 and makes it fully opaque.
	/// </summary>
	private void StartObstacle(EObstacleTypes obstacleType)
	{
		m_ObstacleInfo = obstacleType;

		switch (obstacleType)
		{
			case EObstacleTypes.OT_BLACKOUT:
				m_ObstacleInfoText = m_Blackout_TextMesh;
				break;

			case EObstacleTypes.OT_EARTHQUAKE:
				m_ObstacleInfoText = m_Earthquake_TextMesh;
				break;

			case EObstacleTypes.OT_SANDSTORM:
				m_ObstacleInfoText = m_SandstormText_TextMesh;
				break;

			case EObstacleTypes.OT_SPEED:
				m_ObstacleInfoText = m_SpeedText_TextMesh;
				break;

			case EObstacleTypes.OT_SPLIT:
				m_ObstacleInfoText = m_SplitText_TextMesh;
				break;

			case EObstacleTypes.OT_SWAP:
				m_ObstacleInfoText = m_Swap_TextMesh;
				break;
		}

		// Clears the shake flag so UpdateObstacleStart starts shaking again in its hold phase.
		m_ObstacleInfoShakeStarted = false;

		m_ObstacleInfoProgressTime = 0;
		// Read before the scale is overwritten on the next line, so the authored size is kept for
		// the restore at the end.
		m_ObstacleInfoEndScale = m_ObstacleInfoText.scale;
		m_ObstacleInfoText.gameObject.SetActive(true);
		m_ObstacleInfoText.scale = new Vector3(50f, 50, 1);
		Color clr = m_ObstacleInfoText.color;
		clr.a = 1.0f;
		m_ObstacleInfoText.color = clr;
		m_ObstacleInfoText.Commit();
	}

	/// <summary>
	/// Banner timeline driven by m_ObstacleInfoProgressTime: 0 to 0.3 s grow and zoom in, 0.3 to
	/// 1.3 s shake, 1.3 to 1.6 s blow up to 1000 while fading and zooming back, and after that
	/// restore the text and continue play.
	/// </summary>
	private void UpdateObstacleStart()
	{
		if (m_ObstacleInfoProgressTime <= c_PauseButtonInvasionAnimDuration)
		{
			// Linear 0..1 progress of the growth phase; for example, 0.15 s gives t = 0.5, halfway
			// from scale 50 to the authored scale.
			float t = m_ObstacleInfoProgressTime / c_PauseButtonInvasionAnimDuration;
			Vector3 startScale = new Vector3(50f, 50, 1);
			m_ObstacleInfoText.scale = startScale + (m_ObstacleInfoEndScale - startScale) * t;
			m_ObstacleInfoText.Commit();
			// A negative change shrinks the camera's orthographic size, so the view zooms in by up
			// to 368 units while the banner grows.
			m_Camera.m_ObstacleOrthoSizeChange = -368f * t;
		}
		else if (m_ObstacleInfoProgressTime > c_PauseButtonInvasionAnimDuration && m_ObstacleInfoProgressTime <= c_PauseButtonInvasionAnimDuration + 1.0f)
		{
			// The flag makes StartShaking run once at the start of the hold phase rather than
			// every frame.
			if (!m_ObstacleInfoShakeStarted)
			{
				m_ObstacleInfoShakeStarted = true;
				m_ObstacleInfoText.GetComponent<CPlaneShake>().StartShaking();
			}
		}
		else if (m_ObstacleInfoProgressTime > c_PauseButtonInvasionAnimDuration + 1.0f && m_ObstacleInfoProgressTime <= 1.6f)
		{
			// Entering the exit phase stops the shake once before the text grows and fades.
			if (m_ObstacleInfoShakeStarted)
			{
				m_ObstacleInfoShakeStarted = false;
				m_ObstacleInfoText.GetComponent<CPlaneShake>().StopShaking();
			}
			// Exit progress: at 1.45 s, t = (1.45 - 1.3) / 0.3 = 0.5, so the text is halfway to
			// scale 1000 with alpha 0.5.
			float t = (m_ObstacleInfoProgressTime - (c_PauseButtonInvasionAnimDuration + 1.0f)) / c_PauseButtonInvasionAnimDuration;
			Color clr = m_ObstacleInfoText.color;
			Vector3 endScale = new Vector3(1000, 1000, 1);
			m_ObstacleInfoText.scale = m_ObstacleInfoEndScale + (endScale - m_ObstacleInfoEndScale) * t;
			clr.a = 1.0f - t;
			m_ObstacleInfoText.color = clr;
			m_ObstacleInfoText.Commit();
			m_Camera.m_ObstacleOrthoSizeChange = -368f * (1.0f - t);
		}
		else
		{
			// Final frame: the camera zoom and the text are restored and the text is hidden, so
			// the same banner can be shown again later.
			m_Camera.m_ObstacleOrthoSizeChange = 0;
			Color clr = m_ObstacleInfoText.color;
			clr.a = 1.0f;
			m_ObstacleInfoText.scale = m_ObstacleInfoEndScale;
			m_ObstacleInfoText.Commit();
			m_ObstacleInfoText.gameObject.SetActive(false);
			// ChangeGameState only has side effects for GS_START, so setting PLAYING here and
			// replacing it below is harmless.
			ChangeGameState(EGameState.GS_PLAYING);
			if (m_ObstacleInfo != EObstacleTypes.OT_SPLIT)
			{
				m_ObstacleInformer.Play();
			}

			// The delayed banner now does what AddNewFlyingObject does for obstacles without a
			// banner: swap the pipes, show a powerup tutorial, or spawn the item.
			if (m_ObstacleInfo == EObstacleTypes.OT_SWAP)
			{
				ChangeGameState(EGameState.GS_PIPESWAP);
				m_GameNewStateTime = Time.time;
				StartCoroutine(DoPipeSwap());
			}
			else if (m_ObstacleInfo == EObstacleTypes.OT_SPEED && CTutorialSystem.CanShowTutorial(ETutorialType.PowerTime))
			{
				ChangeGameState(EGameState.GS_POWERUP_TUTORIAL);
				StartCoroutine(m_TutorialSystem.ShowPowerupWorker(ETutorialType.PowerTime));
				CTutorialSystem.AddTutorialTimeWarpShown();
				// Returns without advancing the progress time; the state has already left
				// GS_OBSTACLE_START, so this method is not called again.
				return;
			}
			else if (m_ObstacleInfo == EObstacleTypes.OT_BLACKOUT && CTutorialSystem.CanShowTutorial(ETutorialType.PowerHint))
			{
				ChangeGameState(EGameState.GS_POWERUP_TUTORIAL);
				StartCoroutine(m_TutorialSystem.ShowPowerupWorker(ETutorialType.PowerHint));
				CTutorialSystem.AddTutorialHintShown();
				return;
			}
			else
			{
				// afterObstacleInfo skips the split-count bookkeeping, so the item at the
				// obstacle's index spawns at once.
				AddNewFlyingObject(false, true);
			}
		}

		// Scaled deltaTime, so the banner runs faster during a speed obstacle.
		m_ObstacleInfoProgressTime += Time.deltaTime;
	}

	public CCorridors GetCorridors()
	{
		return m_Corridors;
	}

	public CBubbleText GetBubbleText()
	{
		return m_BubbleText;
	}

	public CCargoScreen GetCargoScreenComponent()
	{
		return m_CargoScreen;
	}

	/// <summary>
	/// Resume or restart after the pause menu. Resume returns to the countdown, and restart
	/// rebuilds the level with fresh totals; in FAST mode it also regenerates the pack and goes
	/// back to level 1.
	/// </summary>
	private IEnumerator UnpauseGame(bool resume)
	{
		// Waits for the unpause animation, including the camera zoom, before reinitialising or
		// restarting the countdown.
		yield return StartCoroutine(Pause(false, resume));
		if (!resume)
		{
			ResetSDStatsOnStart();
			if (CGameSettings.GameMode == EGameMode.FAST)
			{
				CLevelDefinitions.GenerateSuddenDeathLevelPack();
				m_ActLevel = 1;
			}
			InitLevel(m_ActLevelPack, m_ActLevel);
			StartCoroutine(StartPipeIntroducing(true, false));
		}
		else
		{
			// If the pause happened during a countdown state, Pause(false) has already put that
			// state back, so there is nothing left to do.
			if (m_PausedInState == EGameState.GS_START || m_PausedInState == EGameState.GS_START_NEXT_SD)
			{
				yield break;
			}

			// Entering GS_START with this flag set restarts the countdown. After it,
			// UpdateLevelStart shifts the object and powerup timers by the paused time instead of
			// spawning an item.
			m_GameNewStateTime = Time.time;
			m_CountdownAfterPause = true;
			ChangeGameState(EGameState.GS_START);
		}
	}

	/// <summary>
	/// Fades a flying object to transparent over the given time in Time.time, one step per frame.
	/// Objects whose GetState returns false are left alone.
	/// </summary>
	private IEnumerator FadeOutFlyingObject(CFlyingObject fo, float time)
	{
		if (!fo.GetState())
		{
			yield break;
		}

		// Coin animation stops while the object is hidden; FadeInFlyingObject turns it back on.
		fo.SetCoinAnimState(false);
		float startTime = Time.time;
		while (Time.time - startTime < time)
		{
			float t = (Time.time - startTime) / time;
			fo.SetAlpha(1.0f - t);
			yield return 0;
		}
		fo.SetAlpha(0.0f);
	}

	/// <summary>
	/// Reverse of FadeOutFlyingObject. Alpha is set to exactly 1 after the loop, and the coin
	/// animation is switched back on.
	/// </summary>
	private IEnumerator FadeInFlyingObject(CFlyingObject fo, float time)
	{
		if (!fo.GetState())
		{
			yield break;
		}

		float startTime = Time.time;
		while (Time.time - startTime < time)
		{
			float t = (Time.time - startTime) / time;
			fo.SetAlpha(t);
			yield return 0;
		}
		fo.SetAlpha(1.0f);
		fo.SetCoinAnimState(true);
	}

	/// <summary>
	/// Fades the currently visible crash overlay. The first active one of the three is chosen, and
	/// each child renderer's material alpha is lowered every frame.
	/// </summary>
	private IEnumerator FadeOutCrash(float time)
	{
		GameObject crashObjects = null;

		if (m_CrashObjects1.activeSelf)
			crashObjects = m_CrashObjects1;
		else if (m_CrashObjects2.activeSelf)
			crashObjects = m_CrashObjects2;
		else if (m_CrashObjects3.activeSelf)
			crashObjects = m_CrashObjects3;

		if (crashObjects != null)
		{
			float startTime = Time.time;
			while (Time.time - startTime < time)
			{
				float t = (Time.time - startTime) / time;
				for (int i = 0; i < crashObjects.transform.childCount; i++)
				{
					Renderer rend = crashObjects.transform.GetChild(i).renderer;
					Color clr = rend.material.color;
					clr.a = 1.0f - t;
					rend.material.color = clr;
				}
				yield return 0;
			}
			// After hiding the overlay, each child's alpha is put back to 1 so the overlay appears
			// fully opaque the next time it is activated.
			crashObjects.SetActive(false);
			for (int i = 0; i < crashObjects.transform.childCount; i++)
			{
				Renderer rend = crashObjects.transform.GetChild(i).renderer;
				Color clr = rend.material.color;
				clr.a = 1.0f;
				rend.material.color = clr;
			}
		}
	}

	/// <summary>
	/// Fades in the overlay that matches the current crash count. It relies on m_CrashHits being 1
	/// to 3 whenever it is above 0, because the switch has no other case.
	/// </summary>
	private IEnumerator FadeInCrash(float time)
	{
		if (m_CrashHits > 0)
		{
			GameObject crashObjects = null;

			switch (m_CrashHits)
			{
				case 1:
					crashObjects = m_CrashObjects1;
					break;

				case 2:
					crashObjects = m_CrashObjects2;
					break;

				case 3:
					crashObjects = m_CrashObjects3;
					break;
			}

			crashObjects.SetActive(true);

			float startTime = Time.time;
			while (Time.time - startTime < time)
			{
				float t = (Time.time - startTime) / time;
				for (int i = 0; i < crashObjects.transform.GetChildCount(); i++)
				{
					Renderer rend = crashObjects.transform.GetChild(i).renderer;
					Color clr = rend.material.color;
					clr.a = t;
					rend.material.color = clr;
				}
				yield return 0;
			}
		}
	}

	/// <summary>
	/// Runs the pause (state true) or unpause (state false) transition. Pausing is refused once the
	/// round has ended or when already paused.
	/// </summary>
	private IEnumerator Pause(bool state, bool resume)
	{
		// Game over and level done have their own menus, so pause and unpause do nothing in those
		// states.
		if (m_GameState == EGameState.GS_GAMEOVER || m_GameState == EGameState.GS_LEVELDONE)
		{
			yield break;
		}

		if (state && m_GameState == EGameState.GS_PAUSED)
		{
			yield break;
		}

		if (state)
		{
			m_PauseButtonClick.Play();

			// Normal time scale while paused, so menu animations are not slowed or sped up by time
			// warp or the speed obstacle; UpdateLevelStart sets it again on resume.
			Time.timeScale = 1;
			m_SoundComponent.SetPitch(1);
			m_MusicComponent.SetPitch(1);
			m_ObstacleInformer.Pause(true);

			m_RepairBottlePowerup.Pause(true);
			m_TimewarpBottlePowerup.Pause(true);
			m_MagicScrapBottlePowerup.Pause(true);

			SetEffectVisibility(m_TimeWarpEffect, false);

			// The state is saved first. A pause during the countdown resets the countdown;
			// otherwise the pause start time is recorded for the timer shifts on resume.
			m_PausedInState = m_GameState;
			if (m_PausedInState == EGameState.GS_START || m_PausedInState == EGameState.GS_START_NEXT_SD)
			{
				m_Countdown.Reset();
			}
			else
			{
				m_PausedTime = Time.time;
			}
			// Blocks input and game logic until the camera zoom below finishes and GS_PAUSED is
			// set.
			ChangeGameState(EGameState.GS_PAUSED_ANIMATION);

			m_LensFlare.StopEffect();
			m_CrashShaker.enabled = false;
			if (m_EarthquakeActive)
			{
				m_EarthquakeLightShaker.Stop();
			}

			// Pipes, powerups, the pause button and both flying objects leave the screen, and
			// crash overlays fade, so the pause menu is shown over an empty play field.
			StartCoroutine(m_Corridors.EvadePipes(false, false, true));
			m_Powerups.EvadePowerups();
			StartCoroutine(EvadePauseButton());
			StartCoroutine(FadeOutFlyingObject(m_PrimaryFO, 0.1f));
			StartCoroutine(FadeOutFlyingObject(m_SecondaryFO, 0.1f));
			m_PrimaryFO.OnPaused();
			m_SecondaryFO.OnPaused();
			StartCoroutine(FadeOutCrash(c_CrashFadeTime));
			m_TutorialSystem.ShowUIArrows(true);

			m_BubbleText.ShowBubble(EBubbleType.PAUSE_GAME);
			m_ShowBubbleSound.Play();

			m_SceneShaker.Stop();

			// GS_PAUSED is set only after the zoom-out ends, so menu touches are ignored during
			// the animation.
			yield return StartCoroutine(m_Camera.CameraZoom(true));
			ChangeGameState(EGameState.GS_PAUSED);
			m_CargoScreen.CenterCarusel();
			m_StatsScreen.UpdateStatisticsTexts();

			SetPauseButtonPopping(true, 1.0f);
		}
		else
		{
			// Pushes the state timer forward by the pause length so timed state logic picks up
			// where it left off.
			m_GameNewStateTime += (Time.time - m_PausedTime);

			if (m_PausedInState == EGameState.GS_START)
			{
				ChangeGameState(EGameState.GS_START);
			}
			else if (m_PausedInState == EGameState.GS_START_NEXT_SD)
			{
				ChangeGameState(EGameState.GS_START_NEXT_SD);
			}
			else
			{
				ChangeGameState(EGameState.GS_PAUSED_ANIMATION);
			}
			m_TutorialSystem.ShowUIArrows(false);
			m_Powerups.SetupPowerupBottles(false, false, false, false);

			// Pipes and powerups come back only on resume. A restart leaves them to InitLevel and
			// StartPipeIntroducing.
			if (resume)
			{
				StartCoroutine(m_Corridors.InvadePipes(false, m_BlackoutActive));
				m_Powerups.InvadePowerups();
			}
			// Popping stops only after the zoom-in finishes.
			StartCoroutine(InvadePauseButton());
			yield return StartCoroutine(m_Camera.CameraZoom(false));

			SetPauseButtonPopping(false, 0.0f);
		}

		// Music follows the pause state once the transition animation has finished.
		m_MusicComponent.PauseMusic(state);
	}

	/// <summary>
	/// Slides the pause button linearly from its hidden position to its on-screen position over
	/// c_PauseButtonInvasionAnimDuration, then snaps it exactly to the end.
	/// </summary>
	private IEnumerator InvadePauseButton()
	{
		float animStartTime = Time.time;
		m_PauseButton.SetActive(true);
		while (Time.time - animStartTime < c_PauseButtonInvasionAnimDuration)
		{
			m_PauseButtonTransform.position = m_PauseButtonStartPos + (m_PauseButtonEndPos - m_PauseButtonStartPos) * (Time.time - animStartTime) / c_PauseButtonInvasionAnimDuration;
			yield return 0;
		}
		m_PauseButtonTransform.position = m_PauseButtonEndPos;
	}

	/// <summary>
	/// Reverse slide to the hidden position; the button is deactivated afterwards so it cannot be
	/// touched.
	/// </summary>
	private IEnumerator EvadePauseButton()
	{
		float animStartTime = Time.time;
		while (Time.time - animStartTime < c_PauseButtonInvasionAnimDuration)
		{
			m_PauseButtonTransform.position = m_PauseButtonEndPos + (m_PauseButtonStartPos - m_PauseButtonEndPos) * (Time.time - animStartTime) / c_PauseButtonInvasionAnimDuration;
			yield return 0;
		}
		m_PauseButtonTransform.position = m_PauseButtonStartPos;
		m_PauseButton.SetActive(false);
	}

	/// <summary>
	/// Sweeps a scanner bar up the screen over c_ScanTime while any crash overlay fades out; this
	/// is the repair powerup's visual. It is started by name so Crash can stop it by name.
	/// </summary>
	private IEnumerator AnimateScanner()
	{
		GameObject[] crashes = new GameObject[] { m_CrashObjects1, m_CrashObjects2, m_CrashObjects3 };

		float phase = 0f;
		m_ScannerGO.SetActive(true);
		do
		{
			// Phase advances by frame time and is clamped, so the loop always ends on a frame with
			// phase exactly 1.
			phase = Mathf.Clamp01(phase + Time.deltaTime / c_ScanTime);
			// The bar moves from y = -800 at phase 0 to y = 800 at phase 1.
			m_ScannerGO.transform.position = new Vector3(m_ScannerGO.transform.position.x, -800f + 1600f * phase, m_ScannerGO.transform.position.z);
			// Height follows a sine arch: 200 at both ends and 1400 at phase 0.5.
			m_ScannerGO.transform.localScale = new Vector3(m_ScannerGO.transform.localScale.x, 200.0f + 1200f * Mathf.Sin(phase * Mathf.PI), m_ScannerGO.transform.localScale.z);
			float alpha = 1.0f - phase;
			foreach (GameObject crashObjects in crashes)
			{
				if (crashObjects.activeSelf)
				{
					for (int i = 0; i < crashObjects.transform.childCount; i++)
					{
						Renderer renderer = crashObjects.transform.GetChild(i).renderer;
						renderer.material.color = new Color(1.0f, 1.0f, 1.0f, alpha);
					}
				}
			}
			yield return 0;
		} while (phase < 1f);

		HideCrashesAndScanner();
	}

	/// <summary>
	/// Hides the scanner and all three crash overlays and sets each child's alpha back to 1, so a
	/// later crash shows its overlay fully opaque.
	/// </summary>
	private void HideCrashesAndScanner()
	{
		m_ScannerGO.SetActive(false);
		GameObject[] crashes = new GameObject[] { m_CrashObjects1, m_CrashObjects2, m_CrashObjects3 };
		foreach (GameObject crashObjects in crashes)
		{
			crashObjects.SetActive(false);
			for (int i = 0; i < crashObjects.transform.childCount; i++)
			{
				Renderer renderer = crashObjects.transform.GetChild(i).renderer;
				renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			}

		}
	}

	public bool IsPaused()
	{
		return (m_GameState == EGameState.GS_PAUSED);
	}

	/// <summary>
	/// The object stored here in m_TouchedGO is what OnTouchMove and OnTouchUp compare against, so
	/// highlights and drags follow the object first pressed.
	/// </summary>
	public void OnTouchDown(Vector3 pos)
	{
		m_TouchedGO = GetTouchedGO(pos);

		switch (m_GameState)
		{
			case EGameState.GS_START:
			case EGameState.GS_START_NEXT_SD:
				// During countdown states only the pause button reacts to a touch down; it
				// switches to the pressed sprite unless a gameplay tutorial is running.
				if (!m_TutorialSystem.IsGameplayTutorialActive() && m_TouchedGO == m_PauseButton)
				{
					m_PauseButtonSprite.spriteId = m_PauseButtonOverSpriteId;
				}
				break;

			case EGameState.GS_PLAYING:

				// Starts a new drag history and remembers where the touch began in world space;
				// drags and throws are measured from this point.
				m_DragHistory.Reset();
				m_DragHistory.AddPosition(pos);
				m_TouchPosBegin = camera.ScreenToWorldPoint(pos);

				bool trickyCactusInSecondLevel = (CTutorialSystem.CanShowTutorial(ETutorialType.Cactus) && m_ActLevelPack == "3 tubes" && m_ActLevel == 2 && m_LevelItemIndex == 1);
				// First item of level 2 of the three-tube pack during the cactus tutorial: the
				// touch is dropped so the cactus cannot be grabbed and must be zapped with a
				// second finger.
				if (trickyCactusInSecondLevel)
				{
					m_TouchedGO = null;
				}
				else if (CheckCactusTouch(m_TouchedGO))
				{
					// A poked cactus is handled in CheckCactusTouch, and the touch is cleared so
					// no drag follows.
					m_TouchedGO = null;
				}
				else if (CheckSplitTouch(m_TouchedGO))
				{
					// Touching a splitter object splits the primary object in two.
					m_PrimaryFO.DoSplit();
				}
				else if (m_BulletTime.IsActive())
				{
					// During bullet time only cactus and split touches count; the rest of the
					// chain is skipped.
					return;
				}
				else if (!m_TutorialSystem.IsGameplayTutorialActive() && m_TouchedGO == m_PauseButton)
				{
					m_PauseButtonSprite.spriteId = m_PauseButtonOverSpriteId;
				}
				else if (m_TouchedGO == m_PowerupRepairBottle && m_CrashHits > 0)
				{
					// The repair bottle only highlights when there is damage to repair.
					m_RepairBottlePowerup.SetHighlight(true);
				}
				else if (m_TouchedGO == m_PowerupTimeWarpBottle)
				{
					m_TimewarpBottlePowerup.SetHighlight(true);
				}
				else if (m_TouchedGO == m_PowerupMagicScrapBottle)
				{
					m_MagicScrapBottlePowerup.SetHighlight(true);
				}
				else if (!m_TutorialSystem.IsGameplayTutorialActive() && CHelpSystem.WasPipeTouched(m_TouchedGO))
				{
					// ShowItemHelp is started by name so OnTouchUp in GS_ITEM_HELP can stop it by
					// name. The touched collider belongs to a child of the pipe, so the parent is
					// passed.
					StopCoroutine("ExitItemHelp");
					StartCoroutine("ShowItemHelp", m_TouchedGO.transform.parent.gameObject);
				}
				break;

			// Menu states send the touch to the bubble, all four side screens and camera dragging;
			// each decides for itself whether it was hit.
			case EGameState.GS_GAMEOVER:
				m_BubbleText.OnTouchDown(m_TouchedGO);
				m_CargoScreen.TouchPhaseBegan(pos);
				m_StatsScreen.TouchPhaseBegan(pos);
				m_SettingsScreen.TouchPhaseBegan(pos);
				m_StoreScreen.TouchPhaseBegan(pos);
				m_Camera.InitDraging(pos);
				break;

			case EGameState.GS_PAUSED:
				m_BubbleText.OnTouchDown(m_TouchedGO);
				m_CargoScreen.TouchPhaseBegan(pos);
				m_StatsScreen.TouchPhaseBegan(pos);
				m_SettingsScreen.TouchPhaseBegan(pos);
				m_StoreScreen.TouchPhaseBegan(pos);
				m_Camera.InitDraging(pos);
				break;

			case EGameState.GS_LEVELDONE:
				// On the result screen of level 2 in the two-tube packs, the first pipe tap opens
				// the help-items tutorial. The wait flag blocks a second tap until
				// ExitTutorialItemHelp clears it.
				if (!m_TutorialHelpWaitForItems)
				{
					if (m_ActLevelPack == "2 tubes" || m_ActLevelPack == "kids 2 tubes")
					{
						if (m_ActLevel == 2 && CHelpSystem.WasPipeTouched(m_TouchedGO))
						{
							m_TutorialHelpWaitForItems = true;
							m_TutorialSystem.ShowTutorialTexts(ETutorialType.HelpItems, false);
							StartCoroutine(ShowTutorialItemHelp(m_TouchedGO.transform.parent.gameObject));
							ChangeGameState(EGameState.GS_ITEM_HELP_TUTORIAL);
							return;
						}
					}
				}
				m_BubbleText.OnTouchDown(m_TouchedGO);
				m_CargoScreen.TouchPhaseBegan(pos);
				m_StatsScreen.TouchPhaseBegan(pos);
				m_SettingsScreen.TouchPhaseBegan(pos);
				m_StoreScreen.TouchPhaseBegan(pos);
				m_Camera.InitDraging(pos);
				break;

			case EGameState.GS_UNLOCK:
				m_UnlockScreen.OnTouchDown(pos);
				break;

			case EGameState.GS_SAVE_ME:
				m_SaveMe.OnTouchDown(m_TouchedGO);
				break;
		}
	}

	/// <summary>
	/// Handles releases. In play it throws or drops a dragged object and uses the bottles; in menus
	/// it handles buttons and camera waypoints by object name.
	/// </summary>
	public void OnTouchUp(Vector3 pos)
	{
		// Resolved again at release, so a button only fires when the finger is lifted over it.
		GameObject touchedGO = GetTouchedGO(pos);

		switch (m_GameState)
		{
			case EGameState.GS_START:
			case EGameState.GS_START_NEXT_SD:
				if (!m_TutorialSystem.IsGameplayTutorialActive() && touchedGO == m_PauseButton)
				{
					m_PauseButtonSprite.spriteId = m_PauseButtonNormalSpriteId;
					StartCoroutine(Pause(true, false));
				}
				else
				{
					// Any release away from the pause button during the countdown ends the
					// countdown early.
					m_Countdown.FinishCountdown();
				}
				break;

			case EGameState.GS_PLAYING:
				Vector2 actPos = camera.ScreenToWorldPoint(pos);

				// A release on empty space cancels ordinary bullet time; fight-for-life bullet
				// time cannot be cancelled this way.
				if (touchedGO == null && m_BulletTime.IsActive() && !m_BulletTime.IsFightForLife())
				{
					m_BulletTime.Cancel();
				}

				if (DragFlyingObject(pos))
				{
					// A throw needs more than 10 world units of movement from the touch start; for
					// example, a move of (6, 8) has a squared length of 100, which is not above
					// 100, so the object is not thrown.
					if ((actPos - m_TouchPosBegin).sqrMagnitude > 10.0f * 10.0f)
					{
						CFlyingObject touchedFO = null;
						if (m_TouchedGO == m_PrimaryFO.GetGameObject())
						{
							touchedFO = m_PrimaryFO;
						}
						else if (m_TouchedGO == m_SecondaryFO.GetGameObject())
						{
							touchedFO = m_SecondaryFO;
						}

						int targetCorridorId;
						bool trickyItem;
						// ResolveItemAbandoning returns true on every path, so any drag long
						// enough reaches the throw sound and the bullet-time choice.
						if (ResolveItemAbandoning(touchedFO, out targetCorridorId, out trickyItem))
						{
							m_ItemThrowSound.Play();

							// A negative corridor means the item went into a wrong pipe or none;
							// no bullet time follows.
							if (targetCorridorId < 0)
							{
								//wrong push
							}
							else if (m_LevelItemIndex >= CItemsDB.GetLevelItemsCount())
							{
								m_BulletTime.StartBulletTime(touchedFO, targetCorridorId, EBulletTimeMode.LAST_ITEM);
							}
							else if (m_BulletTime.IsFightForLife())
							{
								m_BulletTime.StartBulletTime(touchedFO, targetCorridorId, EBulletTimeMode.FIGHT_FOR_LIFE);
							}
							else if (trickyItem)
							{
								m_BulletTime.StartBulletTime(touchedFO, targetCorridorId, EBulletTimeMode.BEST_MOVE);
							}
							// After a throw the switch is left, so the same release cannot also
							// use a bottle.
							break;
						}
					}
				}

				// Releases on nothing, or during bullet time, stop here.
				if (!touchedGO)
					return;

				if (m_BulletTime.IsActive())
					return;

				if (!m_TutorialSystem.IsGameplayTutorialActive() && touchedGO == m_PauseButton)
				{
					m_PauseButtonSprite.spriteId = m_PauseButtonNormalSpriteId;
					StartCoroutine(Pause(true, false));
				}
				else if (touchedGO == m_PowerupTimeWarpBottle)
				{
					// Each bottle tap clears its highlight, then tries to start the powerup, which
					// may buy it with coins when none are owned, and logs the use.
					m_TimewarpBottlePowerup.SetHighlight(false);
					PowerupTimeWarpStart(false);
					m_Achievements.TimewarpUsed(CGameSettings.GameMode);
					CEventHelper.LogPowerupUsed("TimeWarp", m_ActLevelPack, m_ActLevel);
				}
				else if (touchedGO == m_PowerupRepairBottle)
				{
					m_RepairBottlePowerup.SetHighlight(false);
					// Repair is only used when there is damage; otherwise the tap only clears the
					// highlight.
					if (m_CrashHits > 0)
					{
						PowerupRepairStart(false);
						m_Achievements.RepairUsed(CGameSettings.GameMode);
						CEventHelper.LogPowerupUsed("Repair", m_ActLevelPack, m_ActLevel);
					}
				}
				else if (touchedGO == m_PowerupMagicScrapBottle)
				{
					m_MagicScrapBottlePowerup.SetHighlight(false);
					PowerupMagicScrapStart(false);
					m_Achievements.HintUsed(CGameSettings.GameMode);
					CEventHelper.LogPowerupUsed("Hint", m_ActLevelPack, m_ActLevel);
				}
				break;

			case EGameState.GS_PAUSED:
				// The carousel only gets the touch end if it is rotating; the other screens always
				// get it.
				if (m_CargoScreen.IsCaruselRotating())
				{
					m_CargoScreen.TouchPhaseEnded(pos);
				}
				m_BubbleText.OnTouchUp(touchedGO);
				m_StatsScreen.TouchPhaseEnded(pos);
				m_SettingsScreen.TouchPhaseEnded(pos);
				m_StoreScreen.TouchPhaseEnded(pos);

				// A release that ends a camera drag is not treated as a tap.
				if (m_Camera.DragMoveStop())
					break;

				if (!touchedGO)
					break;

				if (!m_TutorialSystem.IsGameplayTutorialActive() && touchedGO == m_PauseButton)
				{
					m_PauseButtonSprite.spriteId = m_PauseButtonNormalSpriteId;
					StartCoroutine(Pause(true, false));
				}
				else if (touchedGO.name == "ResumeButton")
				{
					// After a reset, Resume restarts the level with fresh totals instead of
					// continuing the round that was paused.
					m_BubbleText.HideBubble();
					m_ButtonClick.Play();
					if (!m_DoResetGame)
					{
						StartCoroutine(FadeInCrash(c_CrashFadeTime));
						StartCoroutine(UnpauseGame(true));
					}
					else
					{
						StartCoroutine(UnpauseGame(false));
					}
				}
				else if (touchedGO.name == "ReplayButton")
				{
					CEventHelper.LogLevelReplay("Paused", m_ActLevelPack, m_ActLevel);
					m_Achievements.ExitLevel(CGameSettings.GameMode, m_ActLevelPack, m_ActLevel);

					// After a reset, replay and quit do not save, so the reset statistics are not
					// filled with the aborted round.
					if (!m_DoResetGame)
					{
						SaveStats(true, false, false, false);
					}
					m_BubbleText.HideBubble();
					m_ButtonClick.Play();
					StartCoroutine(UnpauseGame(false));
				}
				else if (touchedGO.name == "QuitButton")
				{
					CEventHelper.LogLevelQuit("Paused", m_ActLevelPack, m_ActLevel);
					m_Achievements.ExitLevel(CGameSettings.GameMode, m_ActLevelPack, m_ActLevel);

					if (!m_DoResetGame)
					{
						SaveStats(false, true, false, false);
					}
					StartCoroutine(QuitGame());
					m_ButtonClick.Play();
				}
				else if (touchedGO.name == "waypoint_left")
				{
					m_Camera.InterpolateCameraPos(EScreenType.ST_STATS);
				}
				else if (touchedGO.name == "waypoint_right")
				{
					m_Camera.InterpolateCameraPos(EScreenType.ST_STORE);
				}
				else if (touchedGO.name == "waypoint_up")
				{
					m_Camera.InterpolateCameraPos(EScreenType.ST_SETTINGS);
				}
				else if (touchedGO.name == "waypoint_down")
				{
					m_Camera.InterpolateCameraPos(EScreenType.ST_CARGO);
				}

				break;

			case EGameState.GS_GAMEOVER:
				if (m_CargoScreen.IsCaruselRotating())
				{
					m_CargoScreen.TouchPhaseEnded(pos);
				}
				m_BubbleText.OnTouchUp(touchedGO);
				m_StatsScreen.TouchPhaseEnded(pos);
				m_SettingsScreen.TouchPhaseEnded(pos);
				m_StoreScreen.TouchPhaseEnded(pos);

				if (m_Camera.DragMoveStop())
					break;

				m_BubbleText.OnTouchUp(touchedGO);

				if (!touchedGO)
					break;

				// Game-over menu. Replay restarts the same level, quit returns to the main menu,
				// and skip buys the next level with coins.
				if (touchedGO.name == "ReplayButton")
				{
					CEventHelper.LogLevelReplay("Gameover", m_ActLevelPack, m_ActLevel);
					StartCoroutine(ReplayRound());
					m_ButtonClick.Play();
				}
				else if (touchedGO.name == "QuitButton")
				{
					CEventHelper.LogLevelQuit("Gameover", m_ActLevelPack, m_ActLevel);

					if (!m_DoResetGame)
					{
						SaveStats(false, true, false, false);
					}
					StartCoroutine(QuitGame());
					m_ButtonClick.Play();
				}
				else if (touchedGO.name == "SkipRoundButton" || touchedGO.name == "SkipRoundArea")
				{
					// Skipping needs strictly more than 5000 coins and costs 5000; with exactly
					// 5000 the tap is only logged as a wish to buy coins.
					if (CStore.GetCoinsCount() > 5000)
					{
						CEventHelper.LogSkipRound("Skip");
						CStore.SubCoins(5000);
						SaveClassicStatsOnSkipRound();
						StartCoroutine(PlayNextRound());
						m_PowerupSound.Play();
					}
					else
					{
						CEventHelper.LogSkipRound("BuyCoins");
					}
				}
				else if (touchedGO.name == "waypoint_left")
				{
					m_Camera.InterpolateCameraPos(EScreenType.ST_STATS);
				}
				else if (touchedGO.name == "waypoint_right")
				{
					m_Camera.InterpolateCameraPos(EScreenType.ST_STORE);
				}
				else if (touchedGO.name == "waypoint_up")
				{
					m_Camera.InterpolateCameraPos(EScreenType.ST_SETTINGS);
				}
				else if (touchedGO.name == "waypoint_down")
				{
					m_Camera.InterpolateCameraPos(EScreenType.ST_CARGO);
				}
				break;

			case EGameState.GS_LEVELDONE:
				if (m_CargoScreen.IsCaruselRotating())
				{
					m_CargoScreen.TouchPhaseEnded(pos);
				}

				m_BubbleText.OnTouchUp(touchedGO);
				m_StatsScreen.TouchPhaseEnded(pos);
				m_SettingsScreen.TouchPhaseEnded(pos);
				m_StoreScreen.TouchPhaseEnded(pos);

				if (m_Camera.DragMoveStop())
					break;

				m_BubbleText.OnTouchUp(touchedGO);

				if (!touchedGO)
					break;

				//OnTouch events
				if (touchedGO.name == "ResumeButton")
				{
					// Resume on the result screen passes through several tutorial and gate checks;
					// the first that applies shows its step and breaks out, and only if none
					// applies does the next round start.
					m_ButtonClick.Play();

					// First Resume after level 1 of a two-tube pack shows the score tutorial
					// instead of going on.
					if (!m_DoResetGame && !m_TutorialSystem.IsBubbleTextTutorialActive() && CTutorialSystem.CanShowTutorial(ETutorialType.Score))
					{
						if (m_ActLevelPack == "2 tubes" || m_ActLevelPack == "kids 2 tubes")
						{
							if (m_ActLevel == 1)
							{
								m_TutorialSystem.ShowTutorialTexts(ETutorialType.Score, true);
								break;
							}
						}
					}

					if (!m_DoResetGame)
					{
						if (m_ActLevelPack == "2 tubes" || m_ActLevelPack == "kids 2 tubes")
						{
							if (m_ActLevel == 2)
							{
								// Once the player has opened pipe help, the next Resume closes the
								// tutorial, removes the helper pipe and goes on to the next round.
								if (m_TutorialHelpPipeUsed)
								{
									m_Camera.SetDraggingEnabled(true);
									m_TutorialSystem.ShowTutorialTexts(ETutorialType.HelpItems, false);
									if (m_Corridors.GetPipeByOrderIndex(0).activeSelf)
									{
										StartCoroutine(m_Corridors.EvadePipe(0, false, false, false));
									}
									StartCoroutine(PlayNextRound());
									break;
								}

								// Otherwise the first Resume brings in pipe 0 and hides the menu
								// buttons so the player must tap a pipe to see its items.
								if (CTutorialSystem.CanShowTutorial(ETutorialType.HelpItems) && !m_TutorialSystem.IsBubbleTextTutorialActive())
								{
									m_Camera.SetDraggingEnabled(false);
									m_TutorialSystem.ShowUIArrows(false);
									StartCoroutine(m_BubbleText.HidePauseMenuButtons());
									m_TutorialSystem.ShowTutorialTexts(ETutorialType.HelpItems, true);
									StartCoroutine(m_Corridors.InvadePipe(0, false, false));
									break;
								}
							}
						}
					}

					// Leaving level 4 of the three-tube pack hits the unlock wall when the game is
					// locked and the online configuration enables it.
					if (m_ActLevelPack == "3 tubes" && m_ActLevel == 4 && !CStore.GetUnlocked() && m_OnlineConfiguration.GetUnlockWall())
					{
						m_TutorialSystem.ShowUIArrows(false);
						StartCoroutine(m_UnlockScreen.Init(false));
						ChangeGameState(EGameState.GS_UNLOCK);
						break;
					}

					if (!m_DoResetGame)
					{
						// After the final level of a pack line the game-end panel is shown once;
						// the next Resume tap, with the panel active, goes on to the next round.
						if (m_ActLevelPack == "7 tubes" && m_ActLevel == 1 || m_ActLevelPack == "kids 3 tubes" && m_ActLevel == 10)
						{
							if (!m_GameEnd.IsActive())
							{
								m_BubbleText.ForceHideTexts();
								m_GameEnd.Init(CGameSettings.GameMode);
								break;
							}
						}
						StartCoroutine(PlayNextRound());
					}
					else
					{
						StartCoroutine(ReplayRound());
					}
				}
				else if (touchedGO.name == "ReplayButton")
				{
					CEventHelper.LogLevelReplay("Leveldone", m_ActLevelPack, m_ActLevel);
					StartCoroutine(ReplayRound());
					m_ButtonClick.Play();
				}
				else if (touchedGO.name == "QuitButton")
				{
					CEventHelper.LogLevelQuit("Leveldone", m_ActLevelPack, m_ActLevel);

					if (!m_DoResetGame)
					{
						SaveStats(false, true, false, false);
					}
					StartCoroutine(QuitGame());
					m_ButtonClick.Play();
				}
				else if (touchedGO.name == "waypoint_left")
				{
					m_Camera.InterpolateCameraPos(EScreenType.ST_STATS);
				}
				else if (touchedGO.name == "waypoint_right")
				{
					m_Camera.InterpolateCameraPos(EScreenType.ST_STORE);
				}
				else if (touchedGO.name == "waypoint_up")
				{
					m_Camera.InterpolateCameraPos(EScreenType.ST_SETTINGS);
				}
				else if (touchedGO.name == "waypoint_down")
				{
					m_Camera.InterpolateCameraPos(EScreenType.ST_CARGO);
				}
				else if (touchedGO.name == "AppStoreButton")
				{
					Application.OpenURL(@"https://itunes.apple.com/app/sortee/id560499811");
				}
				else if (touchedGO.name == "ChallengeButton")
				{
					if (m_Camera.IsCameraZoomedOut())
					{
						m_ChallengesOverlay.Enter();
					}
				}
				else
				{
					// Unknown objects leave here, so the tutorial cleanup below only runs after a
					// named button did something.
					break;
				}

				// Any button handled above ends the score tutorial on level 1 and the help-items
				// tutorial on level 2 if one of them is still showing.
				if (m_ActLevelPack == "2 tubes" || m_ActLevelPack == "kids 2 tubes")
				{
					if (m_ActLevel == 1 && m_TutorialSystem.IsBubbleTextTutorialActive())
					{
						m_TutorialSystem.ShowTutorialTexts(ETutorialType.Score, false);
					}
				}

				if (m_ActLevelPack == "2 tubes" || m_ActLevelPack == "kids 2 tubes")
				{
					if (m_ActLevel == 2 && m_TutorialSystem.IsBubbleTextTutorialActive())
					{
						m_Camera.SetDraggingEnabled(true);
						m_TutorialSystem.ShowTutorialTexts(ETutorialType.HelpItems, false);
						if (m_Corridors.GetPipeByOrderIndex(0).activeSelf)
						{
							StartCoroutine(m_Corridors.EvadePipe(0, false, false, false));
						}
					}
				}

				// Any handled button also hides the game-end panel if it is showing.
				if (m_GameEnd.IsActive())
				{
					m_GameEnd.Hide();
				}
				break;

			case EGameState.GS_ITEM_HELP:
				// Any release closes item help. GS_WAIT blocks touches until ExitItemHelp sets
				// GS_PLAYING.
				StopCoroutine("ShowItemHelp");
				ChangeGameState(EGameState.GS_WAIT);
				StartCoroutine(ExitItemHelp());
				break;

			case EGameState.GS_ITEM_HELP_TUTORIAL:
				// Ignored until the help items are fully shown and the wait flag is set.
				if (m_TutorialHelpWaitForItems)
				{
					ChangeGameState(EGameState.GS_WAIT);
					StartCoroutine(ExitTutorialItemHelp());
				}
				break;

			case EGameState.GS_UNLOCK:
				// The unlock screen reports through quitGame whether the player left; on quit the
				// gameplay music stops before returning to the menu.
				bool quitGame;
				m_UnlockScreen.OnTouchUp(pos, out quitGame);
				if (quitGame)
				{
					m_MusicComponent.StopGameplayMusic();
					StartCoroutine(QuitGame());
				}
				break;

			case EGameState.GS_POWERUP_TUTORIAL:
				// Tutorial bottles give their powerup free and resume play. Repair spawns through
				// the normal path; time warp and hint pass afterObstacleInfo so the item at the
				// current index spawns at once.
				if (touchedGO != null)
				{
					if (touchedGO.name == "tutorial_bottle_health")
					{
						PowerupRepairStart(true);
						m_TutorialSystem.ShowTutorialTexts(ETutorialType.PowerRepair, false);
						ChangeGameState(EGameState.GS_PLAYING);
						AddNewFlyingObject();
					}
					if (touchedGO.name == "tutorial_bottle_time")
					{
						PowerupTimeWarpStart(true);
						m_TutorialSystem.ShowTutorialTexts(ETutorialType.PowerTime, false);
						ChangeGameState(EGameState.GS_PLAYING);
						AddNewFlyingObject(false, true);
					}
					if (touchedGO.name == "tutorial_bottle_hint")
					{
						PowerupMagicScrapStart(true);
						m_TutorialSystem.ShowTutorialTexts(ETutorialType.PowerHint, false);
						ChangeGameState(EGameState.GS_PLAYING);
						AddNewFlyingObject(false, true);
					}
				}
				break;

			case EGameState.GS_SAVE_ME:
				// Save-me reports the choice through two out flags. Yes repairs all damage and
				// resumes; dismiss ends the game.
				bool dismiss, yesIWant;
				m_SaveMe.OnTouchUp(touchedGO, out dismiss, out yesIWant);

				if (yesIWant)
				{
					m_SaveMe.Hide();
					PowerupRepairStart(false);
					ChangeGameState(EGameState.GS_PLAYING);
				}
				else if (dismiss)
				{
					DismissSaveMe();
				}
				break;
		}
	}

	/// <summary>
	/// Tracks the finger between down and up: it keeps a dragged flying object moving, moves
	/// highlights between bottles and the pause button, and forwards moves to menu screens.
	/// </summary>
	public void OnTouchMove(Vector3 pos)
	{
		GameObject actTouchedGO = null; //there is a problem with bullettime: touchedFO object is always taken when actTouchedGO is called therefore we have to prevent call of GetTouchGO() method when bullettime is active
		// The raycast is skipped while a flying object is held, so actTouchedGO stays null during
		// drags.
		if (m_TouchedGO != m_PrimaryFO.GetGameObject() && m_TouchedGO != m_SecondaryFO.GetGameObject())
		{
			actTouchedGO = GetTouchedGO(pos);
		}

		switch (m_GameState)
		{
			case EGameState.GS_START:
			case EGameState.GS_START_NEXT_SD:
				if (!m_TutorialSystem.IsGameplayTutorialActive() && actTouchedGO == m_PauseButton)
				{
					m_PauseButtonSprite.spriteId = m_PauseButtonOverSpriteId;
				}
				else
				{
					m_PauseButtonSprite.spriteId = m_PauseButtonNormalSpriteId;
				}
				break;

			case EGameState.GS_PLAYING:
				if (DragFlyingObject(pos))
				{
					return;
				}

				// When the finger slides to a different object, the old target's highlight is
				// cleared and the new target's highlight is set.
				if (m_TouchedGO != actTouchedGO)
				{
					if (m_TouchedGO == m_PauseButton)
					{
						m_PauseButtonSprite.spriteId = m_PauseButtonNormalSpriteId;
					}
					if (m_TouchedGO == m_PowerupRepairBottle)
					{
						m_RepairBottlePowerup.SetHighlight(false);
					}
					if (m_TouchedGO == m_PowerupTimeWarpBottle)
					{
						m_TimewarpBottlePowerup.SetHighlight(false);
					}
					if (m_TouchedGO == m_PowerupMagicScrapBottle)
					{
						m_MagicScrapBottlePowerup.SetHighlight(false);
					}
					if (!m_TutorialSystem.IsGameplayTutorialActive() && actTouchedGO == m_PauseButton)
					{
						m_PauseButtonSprite.spriteId = m_PauseButtonOverSpriteId;
					}
					if (actTouchedGO == m_PowerupRepairBottle)
					{
						m_RepairBottlePowerup.SetHighlight(true);
					}
					if (actTouchedGO == m_PowerupTimeWarpBottle)
					{
						m_TimewarpBottlePowerup.SetHighlight(true);
					}
					if (actTouchedGO == m_PowerupMagicScrapBottle)
					{
						m_MagicScrapBottlePowerup.SetHighlight(true);
					}

					// The tracked object is updated, but never to a flying object, so a drag can
					// only start from a touch down.
					if (actTouchedGO != m_PrimaryFO.GetGameObject()
						&& actTouchedGO != m_SecondaryFO.GetGameObject())
					{
						m_TouchedGO = actTouchedGO;
					}
				}
				break;

			// Menu states forward moves to the carousel (only while it is touched), the other
			// screens and camera dragging.
			case EGameState.GS_GAMEOVER:
				m_BubbleText.OnTouchMove(actTouchedGO);
				if (m_CargoScreen.IsCaruselTouched())
				{
					m_CargoScreen.TouchPhaseMoved(pos);
				}

				m_StatsScreen.TouchPhaseMoved(pos);
				m_SettingsScreen.TouchPhaseMoved(pos);
				m_StoreScreen.TouchPhaseMoved(pos);
				m_Camera.DragMove(pos);
				break;
			case EGameState.GS_LEVELDONE:
				m_BubbleText.OnTouchMove(actTouchedGO);
				if (m_CargoScreen.IsCaruselTouched())
				{
					m_CargoScreen.TouchPhaseMoved(pos);
				}
				m_StatsScreen.TouchPhaseMoved(pos);
				m_SettingsScreen.TouchPhaseMoved(pos);
				m_StoreScreen.TouchPhaseMoved(pos);
				m_Camera.DragMove(pos);
				break;
			case EGameState.GS_PAUSED:
				m_BubbleText.OnTouchMove(actTouchedGO);
				if (m_CargoScreen.IsCaruselTouched())
				{
					m_CargoScreen.TouchPhaseMoved(pos);
				}
				m_StatsScreen.TouchPhaseMoved(pos);
				m_SettingsScreen.TouchPhaseMoved(pos);
				m_StoreScreen.TouchPhaseMoved(pos);
				m_Camera.DragMove(pos);
				break;

			case EGameState.GS_UNLOCK:
				m_UnlockScreen.OnTouchMove(pos);
				break;

			case EGameState.GS_SAVE_ME:
				m_SaveMe.OnTouchMove(actTouchedGO);
				break;
		}
	}

	/// <summary>
	/// Second-finger touch down. It starts a zap from the first finger to the second when the first
	/// finger is not holding the primary object and the primary object is a touchable cactus.
	/// </summary>
	public void OnTouchDown(Vector3 pos, int index)
	{
		Vector3 touchPos;
		if (index == 1 &&
			m_GameState != EGameState.GS_PAUSED &&
			m_TouchedGO != m_PrimaryFO.GetGameObject() &&
			m_PrimaryFO.IsCactus() &&
			m_PrimaryFO.CanTouch() &&
			m_Input.TryGetTouchPosition(0, out touchPos))
		{
			// Both touch points are converted with depth 500 so the zap sits in the same plane as
			// the flying objects.
			Vector3 from = CInput.GetScreenPosition(touchPos, 500.0f);
			Vector3 to = CInput.GetScreenPosition(pos, 500.0f);
			m_Zap.StartZap(m_PrimaryFO, from, to);
		}
	}

	/// <summary>
	/// Keeps the zap between the two fingers while it is enabled and hides it when the cactus
	/// conditions no longer hold.
	/// </summary>
	public void OnTouchMove(Vector3 pos, int index)
	{
		Vector3 touchPos;
		if (index == 1 &&
			m_Zap.enabled &&
			m_Input.TryGetTouchPosition(0, out touchPos))
		{
			Vector3 from = CInput.GetScreenPosition(touchPos, 500.0f);
			Vector3 to = CInput.GetScreenPosition(pos, 500.0f);
			bool zapCactus = (m_TouchedGO != m_PrimaryFO.GetGameObject() &&
							m_PrimaryFO.IsCactus() &&
							m_PrimaryFO.CanTouch());
			m_Zap.UpdateZap(m_PrimaryFO, from, to, zapCactus);
			if (!zapCactus)
			{
				m_Zap.HideZap();
			}
		}
	}

	/// <summary>
	/// Lifting the second finger always hides the zap.
	/// </summary>
	public void OnTouchUp(Vector3 pos, int index)
	{
		if (index == 1)
		{
			m_Zap.HideZap();
		}
	}

	/// <summary>
	/// Result-screen to next-level transition: the button comes back, the bubble hides and the
	/// camera zooms in at the same time, then the music resumes and the level advances.
	/// </summary>
	private IEnumerator PlayNextRound()
	{
		StartCoroutine(InvadePauseButton());
		m_TutorialSystem.ShowUIArrows(false);
		Coroutine hideBubble = StartCoroutine(m_BubbleText.HideBubbleWithWait());
		Coroutine zoomIn = StartCoroutine(m_Camera.CameraZoom(false));
		yield return hideBubble;
		yield return zoomIn;
		m_MusicComponent.PauseMusic(false);

		// The next level is loaded only after the animations end, so InitLevel does not run while
		// the result screen is still visible.
		GotoNextLevel();
		m_Tapjoy.HideBanner();
	}

	/// <summary>
	/// Restarts the current level. Stats are saved as a replay, the totals are cleared, and FAST
	/// mode draws a new pack and goes back to level 1.
	/// </summary>
	private IEnumerator ReplayRound()
	{
		SaveStats(true, false, false, false);

		ResetSDStatsOnStart();
		if (CGameSettings.GameMode == EGameMode.FAST) //Replay pressed
		{
			CLevelDefinitions.GenerateSuddenDeathLevelPack();
			m_ActLevel = 1;
		}

		StartCoroutine(InvadePauseButton());
		m_TutorialSystem.ShowUIArrows(false);
		Coroutine hideBubble = StartCoroutine(m_BubbleText.HideBubbleWithWait());
		Coroutine zoomIn = StartCoroutine(m_Camera.CameraZoom(false));
		yield return hideBubble;
		yield return zoomIn;
		m_MusicComponent.PauseMusic(false);

		InitLevel(m_ActLevelPack, m_ActLevel);
		// atOnce brings all pipes in together instead of introducing them one by one.
		StartCoroutine(StartPipeIntroducing(true, false));
		m_Tapjoy.HideBanner();
	}

	/// <summary>
	/// Leaves gameplay for the main menu: the store is saved before the fade, and the fader and
	/// camera zoom are reset so the next game starts clean.
	/// </summary>
	private IEnumerator QuitGame()
	{
		m_TutorialSystem.ShowUIArrows(false);
		Coroutine hideBubble = StartCoroutine(m_BubbleText.HideBubbleWithWait());

		yield return hideBubble;

		CStore.Save();

		Coroutine fade = StartCoroutine(m_Fader.FadeOutWithZoom());
		yield return fade;
		// The zoom and fader are reset after the fade completes, and the sandstorm particles are
		// turned off so they do not carry over.
		m_Camera.SetCameraZoom(false);
		m_Fader.ResetZoom();
		m_Fader.enabled = false;
		SandstormStop();
		SwitchToMainScreen();
		m_Tapjoy.HideBanner();
	}

	/// <summary>
	/// Moves between gameplay and the side screens. Leaving gameplay toward a screen marks that
	/// direction's arrow as no longer needed, then the old screen exits and the new one enters.
	/// </summary>
	public void ChangeScreen(EScreenType fromScreen, EScreenType toScreen)
	{
		if (fromScreen == EScreenType.ST_GAME)
		{
			if (toScreen == EScreenType.ST_CARGO)
			{
				CTutorialSystem.SetUIArrowDontShow(EUIArrowDirection.Down);
			}
			else if (toScreen == EScreenType.ST_SETTINGS)
			{
				CTutorialSystem.SetUIArrowDontShow(EUIArrowDirection.Up);
			}
			else if (toScreen == EScreenType.ST_STATS)
			{
				CTutorialSystem.SetUIArrowDontShow(EUIArrowDirection.Left);
			}
			else if (toScreen == EScreenType.ST_STORE)
			{
				CTutorialSystem.SetUIArrowDontShow(EUIArrowDirection.Right);
			}

			m_TutorialSystem.ShowUIArrows(true);
		}

		// Exit and enter run as separate coroutines, so the two screens animate at the same time.
		switch (fromScreen)
		{
			case EScreenType.ST_GAME:
				m_Tapjoy.HideBanner();
				break;

			case EScreenType.ST_CARGO:
				StartCoroutine(m_CargoScreen.ExitScreen());
				break;

			case EScreenType.ST_SETTINGS:
				StartCoroutine(m_SettingsScreen.ExitScreen());
				break;

			case EScreenType.ST_STATS:
				StartCoroutine(m_StatsScreen.ExitScreen());
				break;

			case EScreenType.ST_STORE:
				StartCoroutine(m_StoreScreen.ExitScreen());
				break;
		}

		switch (toScreen)
		{
			case EScreenType.ST_GAME:
				m_TutorialSystem.ShowUIArrows(true);
				break;

			case EScreenType.ST_CARGO:
				StartCoroutine(m_CargoScreen.EnterScreen());
				break;

			case EScreenType.ST_SETTINGS:
				StartCoroutine(m_SettingsScreen.EnterScreen());
				break;

			case EScreenType.ST_STATS:
				StartCoroutine(m_StatsScreen.EnterScreen());
				break;

			case EScreenType.ST_STORE:
				StartCoroutine(m_StoreScreen.EnterScreen());
				break;
		}
	}

	/// <summary>
	/// One-time setup from Awake. The databases load before the corridors, the two flying objects
	/// wrap named scene objects, and the bottle, pause button, progress circle, banner and screen
	/// components are cached.
	/// </summary>
	private void Init()
	{
		CItemsDB.Init();
		CLevelDefinitions.Init();

		m_Corridors.Init(camera);

		CHelpSystem.InitItems();

		// The flying objects are built around scene objects found by name: an object, its score
		// text and its bonus text.
		m_PrimaryFO = new CFlyingObject(GameObject.Find("flying_object"), GameObject.Find("item_score"), m_BonusTextGO, this);
		m_SecondaryFO = new CFlyingObject(GameObject.Find("flying_object_split"), GameObject.Find("item_score_split"), m_BonusTextSplitGO, this);

		m_PowerupTimeWarpBottle = m_Powerups.m_PowerupTimeWarpBottle;
		m_PowerupRepairBottle = m_Powerups.m_PowerupRepairBottle;
		m_PowerupMagicScrapBottle = m_Powerups.m_PowerupMagicScrapBottle;

		m_RepairBottlePowerup = m_PowerupRepairBottle.GetComponent<CPowerup>();
		m_TimewarpBottlePowerup = m_PowerupTimeWarpBottle.GetComponent<CPowerup>();
		m_MagicScrapBottlePowerup = m_PowerupMagicScrapBottle.GetComponent<CPowerup>();

		m_PowerupTimeWarpBubbles = m_TimewarpBottlePowerup.transform.FindChild("powerup_time_bubbles").GetComponent<ParticleEmitter>();
		m_PowerupMagicScrapBubbles = m_MagicScrapBottlePowerup.transform.FindChild("powerup_scrap_bubbles").GetComponent<ParticleEmitter>();

		//Prepare pause button stuffs
		m_PauseButtonSprite = m_PauseButton.GetComponent<tk2dSprite>();
		// The pressed sprite id is looked up by name once; touch code swaps between the two ids.
		m_PauseButtonNormalSpriteId = m_PauseButtonSprite.spriteId;
		m_PauseButtonOverSpriteId = m_PauseButtonSprite.GetSpriteIdByName("pauza2_press");

		m_PauseButtonTransform = m_PauseButton.transform;
		m_PauseButtonEndPos = m_PauseButtonTransform.position;
		// The hidden position is c_PauseButtonEvadingDistance above where the button is placed in
		// the scene.
		m_PauseButtonStartPos = m_PauseButtonEndPos + Vector3.up * c_PauseButtonEvadingDistance;

		// Sprite ids are resolved once in list order, so list position 0..11 maps to the progress
		// steps.
		m_ProgressCircleSprite = m_ProgressCircle.GetComponent<tk2dSprite>();
		m_ProgressCircleSpriteIds = new List<int>();
		foreach (string spriteName in m_ProgressCircleSpriteNames)
		{
			m_ProgressCircleSpriteIds.Add(m_ProgressCircleSprite.GetSpriteIdByName(spriteName));
		}

		m_SplitText_TextMesh = m_SplitTextGO.GetComponent<tk2dTextMesh>();
		m_SpeedText_TextMesh = m_SpeedTextGO.GetComponent<tk2dTextMesh>();
		m_SandstormText_TextMesh = m_SandstormTextGO.GetComponent<tk2dTextMesh>();
		m_Earthquake_TextMesh = m_EarthquakeGO.GetComponent<tk2dTextMesh>();
		m_Swap_TextMesh = m_SwapGO.GetComponent<tk2dTextMesh>();
		m_Blackout_TextMesh = m_BlackoutGO.GetComponent<tk2dTextMesh>();

		//Screens
		m_CargoScreen = GameObject.Find("Background/background_cargo").GetComponent<CCargoScreen>();
		m_StatsScreen = GameObject.Find("Background/background_stats").GetComponent<CStatsScreen>();
		m_SettingsScreen = GameObject.Find("Background/background_settings").GetComponent<CSettingsScreen>();
		m_StoreScreen = GameObject.Find("Background/background_store").GetComponent<CStoreScreen>();

		//Round end
		m_ScoreText01_TextMesh = m_ScoreText01.GetComponent<tk2dTextMesh>();
		m_ScoreText02_TextMesh = m_ScoreText02.GetComponent<tk2dTextMesh>();
		m_ScoreText01Shadow_TextMesh = m_ScoreText01Shadow.GetComponent<tk2dTextMesh>();
		m_ScoreText02Shadow_TextMesh = m_ScoreText02Shadow.GetComponent<tk2dTextMesh>();

		// Air particles only appear outside FAST mode.
		m_AirParticles.gameObject.SetActive(!(CGameSettings.GameMode == EGameMode.FAST));

		m_CreationPlane = GameObject.Find("others/item_zasleh");

		// Texts are set last because they need the text meshes cached above.
		SetAllTextByActLanguageSettings();
	}

	/// <summary>
	/// Puts the pause button in place at once, without the slide animation.
	/// </summary>
	private void InitHUD()
	{
		m_PauseButton.SetActive(true);
		m_PauseButtonTransform.position = m_PauseButtonEndPos;
	}

	/// <summary>
	/// FAST mode between levels: no result screen. Pipes leave, the next level loads at once, and
	/// the state timer restarts.
	/// </summary>
	private IEnumerator PipeSuddenDeathEnd()
	{
		ChangeGameState(EGameState.GS_PAUSED_ANIMATION);
		yield return StartCoroutine(m_Corridors.EvadePipes(false, true, false));
		GotoNextLevel();
		m_GameNewStateTime = Time.time;
	}

	/// <summary>
	/// Brings the pipes in for a new round, optionally after the next-level banner, then enters
	/// GS_START, which restarts the countdown when ChangeGameState allows it.
	/// </summary>
	private IEnumerator StartPipeIntroducing(bool atOnce, bool showNextLevelAchievment)
	{
		if (showNextLevelAchievment)
		{
			m_Corridors.ForceEvadePipes();
			yield return StartCoroutine(ShowNextLevelAchievedText());
		}

		// Pipes are placed at their invasion start positions first, whichever entry animation
		// follows.
		m_Corridors.SetPipesToInvasionStartPos();
		if (atOnce)
		{
			yield return StartCoroutine(m_Corridors.InvadePipes(false, m_BlackoutActive));
		}
		else
		{
			// Level 1 of the seven-tube pack shows the final-round banner before the pipes come
			// in.
			if (m_ActLevelPack == "7 tubes" && m_ActLevel == 1)
			{
				m_Corridors.ForceEvadePipes();
				yield return StartCoroutine(ShowFinalRoundText());
			}
			yield return StartCoroutine(m_Corridors.IntroducePipes());
		}
		// The state timer is restarted here so the countdown and GS_START_NEXT_SD timing begin
		// when the pipes are in place.
		ChangeGameState(EGameState.GS_START);
		m_GameNewStateTime = Time.time;
		yield return 0;
	}

	/// <summary>
	/// Final-round banner with two texts: 0.3 s grow while zooming in, 1.5 s shake, 0.3 s blow-up
	/// and fade while zooming back, then the texts are restored and hidden.
	/// </summary>
	private IEnumerator ShowFinalRoundText()
	{
		float phase = 0f;

		Vector3 endScale1 = m_FinalRoundText1.scale;
		Vector3 endScale2 = m_FinalRoundText2.scale;

		// Both texts grow from scale 50 to their authored scales, then from there to 1000.
		Vector3 startScale = new Vector3(50, 50, 1);
		Vector3 finalEndScale = new Vector3(1000, 1000, 1);

		Vector3 startPosition1 = m_FinalRoundText1.transform.position;
		Vector3 startPosition2 = m_FinalRoundText2.transform.position;

		m_FinalRoundText1.gameObject.SetActive(true);
		m_FinalRoundText2.gameObject.SetActive(true);
		do
		{
			phase = Mathf.Clamp01(phase + Time.deltaTime / c_PauseButtonInvasionAnimDuration);
			m_FinalRoundText1.scale = startScale + (endScale1 - startScale) * phase;
			m_FinalRoundText2.scale = startScale + (endScale2 - startScale) * phase;

			// Position scales with size, so the texts start near the origin and move out to their
			// authored spots; for example, at half the end height each text sits at half its
			// authored position.
			m_FinalRoundText1.transform.position = startPosition1 * (m_FinalRoundText1.scale.y / endScale1.y);
			m_FinalRoundText2.transform.position = startPosition2 * (m_FinalRoundText2.scale.y / endScale2.y);

			m_FinalRoundText1.Commit();
			m_FinalRoundText2.Commit();


			m_Camera.m_ObstacleOrthoSizeChange = -368f * phase;
			yield return 0;
		} while (phase < 1f);

		m_FinalRoundText1.GetComponent<CPlaneShake>().StartShaking();
		m_FinalRoundText2.GetComponent<CPlaneShake>().StartShaking();

		// The hold reuses the blackout popping time of 1.5 s.
		yield return new WaitForSeconds(c_BlackoutPoppingTime);

		phase = 0f;
		Color color = m_FinalRoundText1.color;

		do
		{
			phase = Mathf.Clamp01(phase + Time.deltaTime / c_PauseButtonInvasionAnimDuration);



			m_FinalRoundText1.scale = endScale1 + (finalEndScale - endScale1) * phase;
			m_FinalRoundText2.scale = endScale2 + (finalEndScale - endScale2) * phase;



			// The zoom returns from -368 to 0 as the texts fade.
			m_Camera.m_ObstacleOrthoSizeChange = -368f * (1.0f - phase);
				
			color.a = 1.0f - phase;

			m_FinalRoundText1.color = color;
			m_FinalRoundText2.color = color;

			m_FinalRoundText1.transform.position = startPosition1 * (m_FinalRoundText1.scale.y / endScale1.y);
			m_FinalRoundText2.transform.position = startPosition2 * (m_FinalRoundText2.scale.y / endScale2.y);

			m_FinalRoundText1.Commit();
			m_FinalRoundText2.Commit();

			yield return 0;
		} while (phase < 1f);

		m_FinalRoundText1.GetComponent<CPlaneShake>().StopShaking();
		m_FinalRoundText2.GetComponent<CPlaneShake>().StopShaking();

		// The texts are hidden and their authored colour, scale and position put back, so the
		// banner can run again.
		color.a = 1.0f;
		m_FinalRoundText1.gameObject.SetActive(false);
		m_FinalRoundText1.color = color;
		m_FinalRoundText1.scale = endScale1;
		m_FinalRoundText1.transform.position = startPosition1;
		m_FinalRoundText1.Commit();

		m_FinalRoundText2.gameObject.SetActive(false);
		m_FinalRoundText2.color = color;
		m_FinalRoundText2.scale = endScale2;
		m_FinalRoundText2.transform.position = startPosition2;
		m_FinalRoundText2.Commit();
	}

	/// <summary>
	/// Same timeline as ShowFinalRoundText, with the next-level texts; it runs before a new classic
	/// pack starts.
	/// </summary>
	private IEnumerator ShowNextLevelAchievedText()
	{
		float phase = 0f;

		Vector3 endScale1 = m_NextLevelAchievedText1.scale;
		Vector3 endScale2 = m_NextLevelAchievedText2.scale;

		Vector3 startScale = new Vector3(50, 50, 1);
		Vector3 finalEndScale = new Vector3(1000, 1000, 1);

		Vector3 startPosition1 = m_NextLevelAchievedText1.transform.position;
		Vector3 startPosition2 = m_NextLevelAchievedText2.transform.position;

		m_NextLevelAchievedText1.gameObject.SetActive(true);
		m_NextLevelAchievedText2.gameObject.SetActive(true);
		do
		{
			phase = Mathf.Clamp01(phase + Time.deltaTime / c_PauseButtonInvasionAnimDuration);
			m_NextLevelAchievedText1.scale = startScale + (endScale1 - startScale) * phase;
			m_NextLevelAchievedText2.scale = startScale + (endScale2 - startScale) * phase;
			
			m_NextLevelAchievedText1.transform.position = startPosition1 * (m_NextLevelAchievedText1.scale.y / endScale1.y);
			m_NextLevelAchievedText2.transform.position = startPosition2 * (m_NextLevelAchievedText2.scale.y / endScale2.y);

			m_NextLevelAchievedText1.Commit();
			m_NextLevelAchievedText2.Commit();

			m_Camera.m_ObstacleOrthoSizeChange = -368f * phase;
			yield return 0;
		} while (phase < 1f);

		m_NextLevelAchievedText1.GetComponent<CPlaneShake>().StartShaking();
		m_NextLevelAchievedText2.GetComponent<CPlaneShake>().StartShaking();

		yield return new WaitForSeconds(c_BlackoutPoppingTime);

		phase = 0f;
		Color color = m_NextLevelAchievedText1.color;

		do
		{
			phase = Mathf.Clamp01(phase + Time.deltaTime / c_PauseButtonInvasionAnimDuration);

			m_NextLevelAchievedText1.scale = endScale1 + (finalEndScale - endScale1) * phase;
			m_NextLevelAchievedText2.scale = endScale2 + (finalEndScale - endScale2) * phase;

			m_Camera.m_ObstacleOrthoSizeChange = -368f * (1.0f - phase);

			color.a = 1.0f - phase;

			m_NextLevelAchievedText1.color = color;
			m_NextLevelAchievedText2.color = color;

			m_NextLevelAchievedText1.transform.position = startPosition1 * (m_NextLevelAchievedText1.scale.y / endScale1.y);
			m_NextLevelAchievedText2.transform.position = startPosition2 * (m_NextLevelAchievedText2.scale.y / endScale2.y);

			m_NextLevelAchievedText1.Commit();
			m_NextLevelAchievedText2.Commit();

			yield return 0;
		} while (phase < 1f);

		m_NextLevelAchievedText1.GetComponent<CPlaneShake>().StopShaking();
		m_NextLevelAchievedText2.GetComponent<CPlaneShake>().StopShaking();

		color.a = 1.0f;
		m_NextLevelAchievedText1.gameObject.SetActive(false);
		m_NextLevelAchievedText1.color = color;
		m_NextLevelAchievedText1.scale = endScale1;
		m_NextLevelAchievedText1.transform.position = startPosition1;
		m_NextLevelAchievedText1.Commit();

		m_NextLevelAchievedText2.gameObject.SetActive(false);
		m_NextLevelAchievedText2.color = color;
		m_NextLevelAchievedText2.scale = endScale2;
		m_NextLevelAchievedText2.transform.position = startPosition2;
		m_NextLevelAchievedText2.Commit();
	}

	/// <summary>
	/// Clears every per-level and FAST total; called at session start, on replay and on restart
	/// from the pause menu.
	/// </summary>
	private void ResetSDStatsOnStart()
	{
		m_ActLevelTime = 0;
		m_LevelTotalScore = 0;
		m_LevelItemsSorted = 0;
		m_LevelScoreSD = 0;
		m_TotalScoreSD = 0;
	}

	/// <summary>
	/// Builds one level: it stops leftover obstacles and powerups, loads the definition, generates
	/// items, obstacles and bonuses, resets per-level state and picks the music. It leaves the game
	/// in GS_PAUSED_ANIMATION for the pipe intro.
	/// </summary>
	private void InitLevel(string levelPack, int lvl)
	{
		// Loading a level ends the reset mode, so stats are saved again from now on.
		m_DoResetGame = false;

		m_Corridors.ResetTexts();
		m_Achievements.InitLevel(CGameSettings.GameMode, levelPack, lvl);
		KillAllObstacles();
		KillAllPowerups();

		CStatistics.Load();

		CLevelPackDefinition levelPackDef = CLevelDefinitions.GetLevelPackDefinition(levelPack);
		// Out-of-range levels are clamped to the pack's last level; for example, level 12 in a
		// 10-level pack loads level 10.
		if (lvl > levelPackDef.GetLevelsCount())
		{
			lvl = levelPackDef.GetLevelsCount();
		}

		m_ActLevelPack = levelPack;
		m_ActLevel = lvl;

		m_ActLevelDefinition = CLevelDefinitions.GetLevelDefinition(m_ActLevelPack, m_ActLevel);

		m_Corridors.SetCorridorsCount(m_ActLevelDefinition.GetPipesCount());
		m_Corridors.SetupCorridorTypes(m_ActLevelDefinition);

		// Obstacles may add cactuses to the list, so they are generated after the items, and
		// bonuses, sized to the final item count, come last.
		CItemsDB.GenerateRandomlyItems(m_ActLevelPack, m_ActLevel, CGameSettings.GameMode == EGameMode.FAST);
		if (CGameSettings.GenerateObstacles)
		{
			GenerateObstacles();
		}
		GenerateBonusItems();

		m_LevelItemIndex = 0;

		m_NormalFlyingTime = m_ActLevelDefinition.GetObjectFlyTime();
		// Fly time for the tricky cactus of the cactus tutorial.
		m_SpeedTutorialTime = 0.5f;

		m_PrimaryFO.SetActive(false);
		m_SecondaryFO.SetActive(false);
		m_SplitObjectsOnScreen = 0;

		m_CrashHits = 0;
		HideCrashesAndScanner();

		// Classic clears its per-level totals here; FAST keeps them across the levels of a run,
		// and they are cleared at run start, on replay and on restart.
		if (CGameSettings.GameMode != EGameMode.FAST)
		{
			m_LevelTotalScore = 0;
			m_ActLevelTime = 0;
			m_LevelItemsSorted = 0;
		}
		m_CreationPlane.renderer.enabled = false;

		// Frozen until StartPipeIntroducing sets GS_START.
		ChangeGameState(EGameState.GS_PAUSED_ANIMATION);
		m_GameNewStateTime = Time.time;
		m_CountdownAfterPause = false;

		//powerups
		m_PowerupTimeWarpActive = false;
		m_PowerupMagicScrapActive = false;

		m_Powerups.SetupPowerupBottles(false, false, false, false);
		m_Powerups.InvadePowerups();

		//Progress circle
		m_ProgressCircle.renderer.enabled = false;

		m_CargoScreen.RemoveItems();

		if (CGameSettings.GameMode != EGameMode.FAST)
		{
			// Classic alternates two tracks by level: level 1 plays track 0, level 2 track 1,
			// level 3 track 0 again. FAST always plays track 2.
			m_MusicComponent.PlayGameplayTrack((lvl - 1) % 2);
		}
		else
		{
			m_MusicComponent.PlayGameplayTrack(2);
		}

		// Resets the spawn-interval window and the uplifter so each level can start its music lift
		// again.
		m_LastTenItemIndex = -1;
		for (int i = 0; i < 10; i++)
		{
			m_LastTenItemsTime[i] = 0;
		}

		m_UplifterStarted = false;
		m_ObstacleInformer.Stop(true);

		m_FightForLifeOccurred = false;
		SetPauseButtonPopping(false, 0.0f);
	}

	public float GetActLevelTime()
	{
		return m_ActLevelTime;
	}

	/// <summary>
	/// Builds the per-item bonus table: all entries start as none, and FAST mode stops there.
	/// </summary>
	private void GenerateBonusItems()
	{
		m_ItemBonuses = new EBonusTypes[CItemsDB.GetLevelItemsCount()];
		for (int i = 0; i < CItemsDB.GetLevelItemsCount(); i++)
		{
			m_ItemBonuses[i] = EBonusTypes.BT_NONE;
		}

		if (CGameSettings.GameMode == EGameMode.FAST)
		{
			return;
		}

		// Each kind places the level's defined count minus what was already picked up on this
		// level, so collected bonuses are not offered again; for example, 3 coins defined with 2
		// picked up places 1.
		GenerateBonusItems(m_ActLevelDefinition.GetBonusCoinsCount() - CStatistics.GetActLevelCoinsPickedUp(CGameSettings.GameMode), EBonusTypes.BT_COINS);
		GenerateBonusItems(m_ActLevelDefinition.GetBonusRepairCount() - CStatistics.GetActLevelRepairsPickedUp(CGameSettings.GameMode), EBonusTypes.BT_REPAIR);
		GenerateBonusItems(m_ActLevelDefinition.GetBonusTimewarpCount() - CStatistics.GetActLevelTimewarpsPickedUp(CGameSettings.GameMode), EBonusTypes.BT_TIMEWARP);
		GenerateBonusItems(m_ActLevelDefinition.GetBonusHintCount() - CStatistics.GetActLevelHintsPickedUp(CGameSettings.GameMode), EBonusTypes.BT_HINT);
	}

	/// <summary>
	/// Places count bonuses of one type on random free, non-cactus items; a count of zero or less
	/// places nothing.
	/// </summary>
	private void GenerateBonusItems(int count, EBonusTypes bonusType)
	{
		int index;
		for (int i = 0; i < count;)
		{
			// The integer Range excludes its maximum, so indices run from 1 to item count - 3; for
			// example, 20 items give 1..17, and the first and last two items never carry a bonus.
			index = UnityEngine.Random.Range(1, CItemsDB.GetLevelItemsCount() - 2);
			// A rejected index does not advance i, so the loop keeps drawing until count bonuses
			// are placed.
			if (CItemsDB.GetLevelItem(index).Contains("cactus"))
				continue;
			if (m_ItemBonuses[index] != EBonusTypes.BT_NONE)
				continue;

			m_ItemBonuses[index] = bonusType;
			i++;
		}
	}

	/// <summary>
	/// Rolls the item indices where each obstacle type fires. Cactuses are added first, then each
	/// type draws random indices from its own range, rejecting any that collide, and sorts its
	/// table.
	/// </summary>
	private void GenerateObstacles()
	{
		bool trickyCactusInSecondLevel = (CTutorialSystem.CanShowTutorial(ETutorialType.Cactus) && m_ActLevelPack == "3 tubes" && m_ActLevel == 2);

		CItemsDB.AddCactusesToLevelItems(m_ActLevelDefinition.GetCactusesCount());
		// For the cactus tutorial on level 2 of the three-tube pack, a cactus is put at item index
		// 0.
		if (trickyCactusInSecondLevel)
		{
			CItemsDB.AddCactusToFirstIndex();
		}

		m_SplitIndices = null;
		m_SplitCounter = 0;
		if (m_ActLevelDefinition.GetSplitCount() > 0)
		{
			m_SplitIndices = new int[m_ActLevelDefinition.GetSplitCount()];

			for (int i = 0; i < m_ActLevelDefinition.GetSplitCount(); i++)
			{
				// This start value is replaced by the first draw of the loop below.
				int index = 2 + i * 2;

				do
				{
					// Split indices come from 1 to item count - 3 and must pass IsSplitIndexOk.
					index = UnityEngine.Random.Range(1, CItemsDB.GetLevelItemsCount() - 2);
				}
				while (!IsSplitIndexOk(index));

				m_SplitIndices[i] = index;
			}

			// Tables are sorted ascending so AddNewFlyingObject only compares the next pending
			// index through its counter.
			Array.Sort(m_SplitIndices, delegate(int i1, int i2)
			{
				return i1.CompareTo(i2);
			});
		}

		m_PipeSwapIndices = null;
		m_PipeSwapCounter = 0;
		if (m_ActLevelDefinition.GetSwapCount() > 0)
		{
			m_PipeSwapIndices = new int[m_ActLevelDefinition.GetSwapCount()];

			for (int i = 0; i < m_ActLevelDefinition.GetSwapCount(); i++)
			{
				int index = 1;

				do
				{
					// Swaps fall between 20% and 50% of the list; for example, 30 items give
					// indices 6..14 (the maximum is excluded).
					index = UnityEngine.Random.Range(Mathf.CeilToInt(0.2f * CItemsDB.GetLevelItemsCount()), Mathf.CeilToInt(0.5f * CItemsDB.GetLevelItemsCount()));
				}
				while (!IsSwapIndexOk(index));

				m_PipeSwapIndices[i] = index;
			}

			Array.Sort(m_PipeSwapIndices, delegate(int i1, int i2)
			{
				return i1.CompareTo(i2);
			});
		}

		m_SandstormActive = false;
		m_SandstormIndices = null;
		m_SandstormCounter = 0;
		if (m_ActLevelDefinition.GetSandstormCount() > 0)
		{
			m_SandstormIndices = new int[m_ActLevelDefinition.GetSandstormCount()];

			for (int i = 0; i < m_ActLevelDefinition.GetSandstormCount(); i++)
			{
				int index = 1;

				do
				{
					// Sandstorm, speed and earthquake use 20% to 80%; for 30 items that is 6..23.
					index = UnityEngine.Random.Range(Mathf.CeilToInt(0.2f * CItemsDB.GetLevelItemsCount()), Mathf.CeilToInt(0.8f * CItemsDB.GetLevelItemsCount()));
				}
				while (!IsSandIndexOk(index));

				m_SandstormIndices[i] = index;
			}

			Array.Sort(m_SandstormIndices, delegate(int i1, int i2)
			{
				return i1.CompareTo(i2);
			});
		}

		m_SpeedActive = false;
		m_SpeedIndices = null;
		m_SpeedCounter = 0;
		if (m_ActLevelDefinition.GetSpeedCount() > 0)
		{
			m_SpeedIndices = new int[m_ActLevelDefinition.GetSpeedCount()];

			for (int i = 0; i < m_ActLevelDefinition.GetSpeedCount(); i++)
			{
				int index = 1;

				do
				{
					index = UnityEngine.Random.Range(Mathf.CeilToInt(0.2f * CItemsDB.GetLevelItemsCount()), Mathf.CeilToInt(0.8f * CItemsDB.GetLevelItemsCount()));
				}
				while (!IsSpeedIndexOk(index));

				m_SpeedIndices[i] = index;
			}

			Array.Sort(m_SpeedIndices, delegate(int i1, int i2)
			{
				return i1.CompareTo(i2);
			});
		}

		m_EarthquakeActive = false;
		m_EarthquakeIndices = null;
		m_EarthquakeCounter = 0;
		if (m_ActLevelDefinition.GetEarthquakeCount() > 0)
		{
			m_EarthquakeIndices = new int[m_ActLevelDefinition.GetEarthquakeCount()];

			for (int i = 0; i < m_ActLevelDefinition.GetEarthquakeCount(); i++)
			{
				int index = 1;

				do
				{
					index = UnityEngine.Random.Range(Mathf.CeilToInt(0.2f * CItemsDB.GetLevelItemsCount()), Mathf.CeilToInt(0.8f * CItemsDB.GetLevelItemsCount()));
				}
				while (!IsEarthIndexOk(index));

				m_EarthquakeIndices[i] = index;
			}

			Array.Sort(m_EarthquakeIndices, delegate(int i1, int i2)
			{
				return i1.CompareTo(i2);
			});
		}

		m_BlackoutActive = false;
		m_BlackoutIndices = null;
		m_BlackoutCounter = 0;
		if (m_ActLevelDefinition.GetBlackoutCount() > 0)
		{
			m_BlackoutIndices = new int[m_ActLevelDefinition.GetBlackoutCount()];

			for (int i = 0; i < m_ActLevelDefinition.GetBlackoutCount(); i++)
			{
				int index = 1;

				do
				{
					// Blackouts only fall between 60% and 80% of the list; for 30 items that is
					// 18..23.
					index = UnityEngine.Random.Range(Mathf.CeilToInt(0.6f * CItemsDB.GetLevelItemsCount()), Mathf.CeilToInt(0.8f * CItemsDB.GetLevelItemsCount()));
				}
				while (!IsBlackoutIndexOk(index));

				m_BlackoutIndices[i] = index;
			}

			Array.Sort(m_BlackoutIndices, delegate(int i1, int i2)
			{
				return i1.CompareTo(i2);
			});
		}
	}

	/// <summary>
	/// True when any obstacle table already uses this index. Null tables are skipped, and a split
	/// also blocks the index after it, since a split fills two consecutive items.
	/// </summary>
	private bool IsItemIndexContainsObstacle(int index)
	{
		//Blackout
		if (m_BlackoutIndices != null && Array.IndexOf(m_BlackoutIndices, index) != -1)
		{
			return true;
		}

		//Earthquake
		if (m_EarthquakeIndices != null && Array.IndexOf(m_EarthquakeIndices, index) != -1)
		{
			return true;
		}

		//Speed
		if (m_SpeedIndices != null && Array.IndexOf(m_SpeedIndices, index) != -1)
		{
			return true;
		}

		//Sandstorm
		if (m_SandstormIndices != null && Array.IndexOf(m_SandstormIndices, index) != -1)
		{
			return true;
		}

		//Swap
		if (m_PipeSwapIndices != null && Array.IndexOf(m_PipeSwapIndices, index) != -1)
		{
			return true;
		}

		//Split
		if (m_SplitIndices != null)
		{
			if (Array.IndexOf(m_SplitIndices, index) != -1)
			{
				return true;
			}

			// A split at index - 1 fills this index with its second half.
			if (Array.IndexOf(m_SplitIndices, index - 1) != -1)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Split-specific checks: no obstacle here, no other split at this index or next to it, and
	/// neither this item nor the next may be a cactus.
	/// </summary>
	private bool IsSplitIndexOk(int index)
	{
		if (IsItemIndexContainsObstacle(index))
		{
			return false;
		}

		//Split
		for (int i = 0; i < m_SplitIndices.Length; i++)
		{
			// Slots not filled yet still hold 0, so a candidate of 1 is rejected through the index
			// - 1 test.
			if (m_SplitIndices[i] == index || m_SplitIndices[i] == index - 1 || m_SplitIndices[i] == index + 1)
			{
				return false;
			}
		}

		//Cactus
		if (CItemsDB.GetLevelItem(index).Contains("cactus") || CItemsDB.GetLevelItem(index + 1).Contains("cactus"))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Swap, sandstorm, speed, earthquake and blackout only need the index to be free of every
	/// obstacle.
	/// </summary>
	private bool IsSwapIndexOk(int index)
	{
		if (IsItemIndexContainsObstacle(index))
		{
			return false;
		}

		return true;
	}

	private bool IsSandIndexOk(int index)
	{
		if (IsItemIndexContainsObstacle(index))
		{
			return false;
		}

		return true;
	}

	private bool IsSpeedIndexOk(int index)
	{
		if (IsItemIndexContainsObstacle(index))
		{
			return false;
		}

		return true;
	}

	private bool IsEarthIndexOk(int index)
	{
		if (IsItemIndexContainsObstacle(index))
		{
			return false;
		}

		return true;
	}

	private bool IsBlackoutIndexOk(int index)
	{
		if (IsItemIndexContainsObstacle(index))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Spawns the next flying object or handles what comes instead: split bookkeeping, level end,
	/// powerup tutorials and obstacle starts. secondary spawns the second half of a split;
	/// afterObstacleInfo skips the split count after a banner or tutorial.
	/// </summary>
	public void AddNewFlyingObject(bool secondary = false, bool afterObstacleInfo = false)
	{
		// Each spawn clears drag tracking so a pipe animated by the last drag is not reused.
		m_LastCorridorId = -1;
		m_LastPipeActive = null;

		if (!secondary && !afterObstacleInfo)
		{
			// Each finished split half lowers the count; while one half is still flying, only the
			// hints are refreshed and nothing new spawns.
			if (m_SplitObjectsOnScreen > 0)
			{
				m_SplitObjectsOnScreen--;
			}

			if (m_SplitObjectsOnScreen > 0)
			{
				m_Corridors.UpdateHintsForPipes(m_PrimaryFO, m_SecondaryFO);
				return;
			}
		}

		float flyTime = m_NormalFlyingTime;

		// Progress steps in twelfths: floor(index / count × 12) - 1. For 30 items, index 5 gives
		// floor(2) - 1 = 1; indices 0..2 give -1, so the circle stays hidden for the first
		// twelfth.
		int progressCircleIndex = Mathf.FloorToInt((float)m_LevelItemIndex / CItemsDB.GetLevelItemsCount() * 12f) - 1;
		if (progressCircleIndex >= 0)
		{
			// The blink phase restarts when the circle first appears.
			if (!m_ProgressCircle.renderer.enabled)
			{
				m_ProgressBlinkingStartTime = Time.time;
				m_ProgressCircle.renderer.enabled = true;
			}
			m_ProgressCircleSprite.spriteId = m_ProgressCircleSpriteIds[progressCircleIndex];
		}
		// All items used: full circle, effects stopped, and the round ends. Classic enters
		// GS_LEVELDONE; FAST lets ShowLevelScore decide between continuing and ending.
		if (m_LevelItemIndex >= CItemsDB.GetLevelItemsCount()) //level end
		{
			m_ProgressCircleSprite.spriteId = m_ProgressCircleSpriteIds[11];
			m_SceneShaker.Stop();
			KillAllPowerups();
			KillAllObstacles();
			if (CGameSettings.GameMode != EGameMode.FAST)
			{
				ChangeGameState(EGameState.GS_LEVELDONE);
				ShowLevelScore(true);
			}
			else
			{
				ShowLevelScore(true);
			}
			return;
		}

		//Obstacles
		bool speedObstactle = (m_ActLevelDefinition.GetSpeedCount() > 0 && m_SpeedCounter < m_SpeedIndices.Length && m_SpeedIndices[m_SpeedCounter] == m_LevelItemIndex);
		// Each check needs the definition count first because the table is null when that obstacle
		// is absent, then matches the next pending index against the current item.
		bool splitObstacle = (m_ActLevelDefinition.GetSplitCount() > 0 && m_SplitCounter < m_SplitIndices.Length && m_SplitIndices[m_SplitCounter] == m_LevelItemIndex);
		bool pipeSwapObstacle = (m_ActLevelDefinition.GetSwapCount() > 0 && m_PipeSwapCounter < m_PipeSwapIndices.Length && m_PipeSwapIndices[m_PipeSwapCounter] == m_LevelItemIndex);
		bool sandstormObstacle = (m_ActLevelDefinition.GetSandstormCount() > 0 && m_SandstormCounter < m_SandstormIndices.Length && m_SandstormIndices[m_SandstormCounter] == m_LevelItemIndex);
		bool earthquakeObstacle = (m_ActLevelDefinition.GetEarthquakeCount() > 0 && m_EarthquakeCounter < m_EarthquakeIndices.Length && m_EarthquakeIndices[m_EarthquakeCounter] == m_LevelItemIndex);
		bool blackoutObstacle = (m_ActLevelDefinition.GetBlackoutCount() > 0 && m_BlackoutCounter < m_BlackoutIndices.Length && m_BlackoutIndices[m_BlackoutCounter] == m_LevelItemIndex);

		// At exactly two crashes, the first time this is allowed, spawning stops for the repair
		// tutorial; the tutorial bottle's touch resumes spawning.
		if (m_CrashHits == 2 && CTutorialSystem.CanShowTutorial(ETutorialType.PowerRepair))
		{
			if (m_TutorialSwipeShowing)
			{
				m_TutorialSwipeShowing = false;
				m_TutorialSystem.ShowTutorialTexts(ETutorialType.Swipe, false);
			}
			ChangeGameState(EGameState.GS_POWERUP_TUTORIAL);
			StartCoroutine(m_TutorialSystem.ShowPowerupWorker(ETutorialType.PowerRepair));
			CTutorialSystem.AddTutorialRepairShown();
			return;
		}

		EObstacleTypes obstacleType = EObstacleTypes.OT_NONE;
		bool obstacleAfterFlyingObject = false;

		// Level 4 of the two-tube packs opens with the time-warp tutorial. Once the free bottle
		// sets the powerup active, the follow-up call passes this check.
		if (m_ActLevelPack == "2 tubes" || m_ActLevelPack == "kids 2 tubes")
		{
			if (m_ActLevel == 4 && m_LevelItemIndex == 0 && !m_PowerupTimeWarpActive)
			{
				ChangeGameState(EGameState.GS_POWERUP_TUTORIAL);
				StartCoroutine(m_TutorialSystem.ShowPowerupWorker(ETutorialType.PowerTime));
				return;
			}
		}

		if (m_ActLevelPack == "2 tubes" || m_ActLevelPack == "kids 2 tubes")
		{
			// Level 5 opens the same way with the hint tutorial.
			if (m_ActLevel == 5 && m_LevelItemIndex == 0 && !m_PowerupMagicScrapActive)
			{
				ChangeGameState(EGameState.GS_POWERUP_TUTORIAL);
				StartCoroutine(m_TutorialSystem.ShowPowerupWorker(ETutorialType.PowerHint));
				return;
			}
		}

		// Several obstacles can share an index; each one starts, but the last type checked becomes
		// obstacleType.
		if (speedObstactle)
		{
			m_SpeedProgressTime = 0;
			m_SpeedActive = true;
			m_SpeedInited = false;

			// Only the first info-count occurrences of a type get the banner; for example, with a
			// speed info count of 1 the first speed obstacle shows the banner and the second
			// starts at once.
			if (m_ActLevelDefinition.GetSpeedInfoCount() > m_SpeedCounter)
			{
				obstacleAfterFlyingObject = true;
			}

			// Advancing the counter right away means the follow-up spawn at this same index does
			// not start the obstacle again.
			m_SpeedCounter++;

			obstacleType = EObstacleTypes.OT_SPEED;
		}

		if (splitObstacle)
		{
			// Two halves must finish before the next item; the second half comes from a secondary
			// spawn.
			m_SplitObjectsOnScreen = 2;

			if (m_ActLevelDefinition.GetSplitInfoCount() > m_SplitCounter)
			{
				obstacleAfterFlyingObject = true;
			}
			m_SplitCounter++;

			obstacleType = EObstacleTypes.OT_SPLIT;
		}

		if (pipeSwapObstacle)
		{
			if (m_ActLevelDefinition.GetSwapInfoCount() > m_PipeSwapCounter)
			{
				obstacleAfterFlyingObject = true;
			}

			m_PipeSwapCounter++;

			obstacleType = EObstacleTypes.OT_SWAP;
		}

		if (sandstormObstacle)
		{
			m_SandstormProgressTime = 0;
			m_SandstormActive = true;

			if (m_ActLevelDefinition.GetSandstormInfoCount() > m_SandstormCounter)
			{
				obstacleAfterFlyingObject = true;
			}
			m_SandstormCounter++;

			m_SandStorm.gameObject.SetActive(true);

			obstacleType = EObstacleTypes.OT_SANDSTORM;
		}

		if (earthquakeObstacle)
		{
			m_EarthquakeProgressTime = 0;
			m_EarthquakeActive = true;

			if (m_ActLevelDefinition.GetEarthquakeInfoCount() > m_EarthquakeCounter)
			{
				obstacleAfterFlyingObject = true;
			}
			m_EarthquakeCounter++;

			m_EarthquakeInited = false;

			obstacleType = EObstacleTypes.OT_EARTHQUAKE;
		}

		if (blackoutObstacle)
		{
			m_BlackoutProgressTime = 0;

			if (m_ActLevelDefinition.GetBlackoutInfoCount() > m_BlackoutCounter)
			{
				obstacleAfterFlyingObject = true;
			}
			m_BlackoutCounter++;

			m_BlackoutActive = true;

			obstacleType = EObstacleTypes.OT_BLACKOUT;
		}

		// FAST mode never shows obstacle banners.
		if (CGameSettings.GameMode == EGameMode.FAST)
		{
			obstacleAfterFlyingObject = false;
		}

		//if obstacle is present
		if (obstacleType != EObstacleTypes.OT_NONE)
		{
			// Obstacle found: the sound plays, achievements are told, and then either the banner
			// takes over or the obstacle starts at once.
			m_ObstacleSound.Play();

			switch (obstacleType)
			{
				case EObstacleTypes.OT_SANDSTORM:
				case EObstacleTypes.OT_EARTHQUAKE:
				case EObstacleTypes.OT_SWAP:
				case EObstacleTypes.OT_SPLIT:
				case EObstacleTypes.OT_SPEED:
				case EObstacleTypes.OT_BLACKOUT:
					m_Achievements.ObstacleStarted(CGameSettings.GameMode, obstacleType);
					break;
			}

			// The banner path returns here, and UpdateObstacleStart does the rest after the
			// banner.
			if (obstacleAfterFlyingObject)
			{
				ChangeGameState(EGameState.GS_OBSTACLE_START);
				CGameLogic.Vibrate();
				m_ObstacleSound.Play();
				StartObstacle(obstacleType);

				return;
			}

			// Splits skip the indicator here; the secondary spawn plays a one-shot indicator and
			// vibration instead.
			if (obstacleType != EObstacleTypes.OT_SPLIT)
			{
				CGameLogic.Vibrate();
				m_ObstacleSound.Play();
				m_ObstacleInformer.Play();
			}

			if (obstacleType == EObstacleTypes.OT_SWAP)
			{
				ChangeGameState(EGameState.GS_PIPESWAP);
				m_GameNewStateTime = Time.time;
				StartCoroutine(DoPipeSwap());
			}
			else if (speedObstactle && CTutorialSystem.CanShowTutorial(ETutorialType.PowerTime))
			{
				ChangeGameState(EGameState.GS_POWERUP_TUTORIAL);
				StartCoroutine(m_TutorialSystem.ShowPowerupWorker(ETutorialType.PowerTime));
				CTutorialSystem.AddTutorialTimeWarpShown();
			}
			else if (blackoutObstacle && CTutorialSystem.CanShowTutorial(ETutorialType.PowerHint))
			{
				ChangeGameState(EGameState.GS_POWERUP_TUTORIAL);
				StartCoroutine(m_TutorialSystem.ShowPowerupWorker(ETutorialType.PowerHint));
				CTutorialSystem.AddTutorialHintShown();
			}
			else
			{
				// Follow-up call that spawns the item at the current index; the obstacle counters
				// are already past it.
				AddNewFlyingObject(false, true);
			}

			return;
		}

		// First item of level 1 of the two-tube packs while the swipe tutorial is allowed.
		bool trickyCactusTutorial = (CTutorialSystem.CanShowTutorial(ETutorialType.Swipe)
			&& (m_ActLevelPack == "2 tubes" || m_ActLevelPack == "kids 2 tubes")
			&& m_ActLevel == 1
			&& m_LevelItemIndex == 0);

		// First item of level 2 of the three-tube pack while the cactus tutorial is allowed; it
		// flies at the slower tutorial time.
		bool trickyCactusInSecondLevel = (CTutorialSystem.CanShowTutorial(ETutorialType.Cactus) && m_ActLevelPack == "3 tubes" && m_ActLevel == 2 && m_LevelItemIndex == 0);


		string objectName = CItemsDB.GetLevelItem(m_LevelItemIndex);
		// Tricky items are named by the level definition; throwing one correctly starts best-move
		// bullet time.
		bool trickyItem = CLevelDefinitions.GetLevelDefinition(m_ActLevelPack, m_ActLevel).IsTrickyItem(objectName);

		if (trickyCactusInSecondLevel)
		{
			flyTime = m_SpeedTutorialTime;
		}

		if (!secondary)
		{
			// The primary object is told whether it is part of a split, and gets the bonus rolled
			// for this index.
			m_PrimaryFO.Setup(objectName, flyTime, trickyItem, (m_SplitObjectsOnScreen > 0), m_ItemBonuses[m_LevelItemIndex]);
			if (trickyCactusTutorial && !m_TutorialSwipeShowing)
			{
				m_TutorialSwipeShowing = true;
				// The swipe hint points right (+x) when corridor 0 is the correct tube for this
				// item, otherwise left.
				m_TutorialSystem.SetSwipeDirection(new Vector3(m_Corridors.IsRightTube(0, m_PrimaryFO) ? 1 : -1, 0, 0));
				m_TutorialSystem.ShowTutorialTexts(ETutorialType.Swipe, true);
				CTutorialSystem.SetTutorialShown(ETutorialType.Swipe);
			}

			// While the hint powerup is active, hints are restarted so they point at the new item.
			if (m_PowerupMagicScrapActive)
			{
				m_Corridors.StopHintsForPipes();
				m_Corridors.StartHintsForPipes(m_PrimaryFO);
			}

			// The cactus tutorial shows for a cactus while fewer than two cactuses were destroyed
			// or two hits in a row were made, except on the scripted first item of level 2 of the
			// three-tube pack.
			bool cactusTutorialCondition = m_PrimaryFO.IsCactus() && CTutorialSystem.CanShowTutorial(ETutorialType.Cactus)
					&& (CTutorialSystem.GetTutorialCactusesDestroyed() < 2 || CTutorialSystem.GetTutorialCactusesHitStreak() >= 2)
					&& (CGameSettings.GameMode == EGameMode.FAST
						|| m_ActLevelPack != "3 tubes"
						|| (m_ActLevel == 2 && m_LevelItemIndex > 0)
						|| m_ActLevel > 2);

			if (!trickyCactusInSecondLevel && cactusTutorialCondition)
			{
				m_TutorialSystem.ShowTutorialTexts(ETutorialType.Cactus, true);
			}
		}
		else
		{
			// The second half takes its item from the same index and copies the primary object's
			// state.
			m_SecondaryFO.Setup(objectName, flyTime, trickyItem, false, m_ItemBonuses[m_LevelItemIndex]);
			m_SecondaryFO.Split(false);
			m_SecondaryFO.CopyState(m_PrimaryFO);
			m_ObstacleInformer.PlayOneShot();
			CGameLogic.Vibrate();

			if (m_PowerupMagicScrapActive)
			{
				m_Corridors.StartHintsForPipes(m_SecondaryFO);
			}
		}

		// Incremented only for real spawns, so obstacle checks and level end compare against the
		// next item.
		m_LevelItemIndex++;

		if (!secondary)
		{
			// Started by name; it flashes the creation plane for the new item.
			StartCoroutine("ItemCreation");
		}
		else
		{
			// Split particles are created 500 units forward and played; the instance is not
			// stored.
			GameObject particles = Instantiate(m_SplitParticlePrefab, Vector3.forward * 500, Quaternion.identity) as GameObject;
			particles.transform.GetChild(0).particleSystem.Play();
		}

		//Uplifter
		if (!m_UplifterStarted)
		{
			// Music uplifter: the remaining time is estimated from recent spawn intervals, and the
			// lift plays once when about 11 seconds or less are left.
			if (m_LevelItemIndex > 0)
			{
				if (m_LastTenItemIndex < 9)
				{
					m_LastTenItemIndex++;
				}
				else
				{
					// When the window is full, the oldest interval drops out and slot 9 is reused.
					ShiftItemTimes();
				}

				// The interval is play time since the previous spawn.
				m_LastTenItemsTime[m_LastTenItemIndex] = m_ActLevelTime - m_ItemCreatedTime;

				// Only positive entries count, so unused slots (still 0) do not lower the average.
				float overallTime = 0.0f;
				int actualItemCount = 0;
				for (int i = 0; i < 10; i++)
				{
					if (m_LastTenItemsTime[i] > 0)
					{
						overallTime += m_LastTenItemsTime[i];
						actualItemCount++;
					}
				}
				// With no positive entries this is 0 / 0, which is NaN in float arithmetic, and
				// the comparison below is then false.
				float avgTime = overallTime / actualItemCount;

				int itemRest = CItemsDB.GetLevelItemsCount() - m_LevelItemIndex;

				float time = itemRest * avgTime;

				// For example, an average of 1.2 s with 9 items left gives 10.8 s, which starts
				// the uplifter.
				if (time <= 11.0f)
				{
					m_MusicComponent.PlayUplifter();
					m_UplifterStarted = true;
				}
			}
		}

		// Stamps this spawn for the next interval.
		m_ItemCreatedTime = m_ActLevelTime;
	}

	/// <summary>
	/// Flashes the creation plane over 0.5 s: alpha rises 0 to 1 in the first half and falls back
	/// to 0 in the second.
	/// </summary>
	private IEnumerator ItemCreation()
	{
		float duration = 0.5f;
		float startTime = Time.time;
		m_CreationPlane.renderer.enabled = true;
		tk2dSprite renderer = m_CreationPlane.GetComponent<tk2dSprite>();
		while (Time.time - startTime < duration)
		{
			Color clr = renderer.color;
			float t = (Time.time - startTime) / duration;
			// For example, t = 0.75 gives 1 - 0.25 × 2 = 0.5.
			if (t <= 0.5f)
			{
				clr.a = t * 2f;
			}
			else
			{
				clr.a = 1.0f - (t - 0.5f) * 2f;
			}
			renderer.color = clr;
			yield return 0;
		}
		m_CreationPlane.renderer.enabled = false;
	}

	/// <summary>
	/// Shifts slots 1..9 down by one; slot 9 keeps its old value until the caller overwrites it.
	/// </summary>
	private void ShiftItemTimes()
	{
		for (int i = 1; i < 10; i++)
		{
			m_LastTenItemsTime[i - 1] = m_LastTenItemsTime[i];
		}
	}

	/// <summary>
	/// Shows one pipe label every 0.5 s, then starts play; for example, 4 pipes take 2 s.
	/// </summary>
	private void UpdateSDLevelStart()
	{
		float time = Time.time - m_GameNewStateTime;
		int textIndex = Mathf.FloorToInt(time / 0.5f);
		if (textIndex < m_ActLevelDefinition.GetPipesCount())
		{
			m_Corridors.SetPipeTextFullAlpha(textIndex);
		}
		else
		{
			ChangeGameState(EGameState.GS_PLAYING);
			AddNewFlyingObject();
		}
	}

	/// <summary>
	/// Countdown state. The countdown runs while active; when it ends, play starts, and the time
	/// scale, powerups and the time-warp effect come back.
	/// </summary>
	private void UpdateLevelStart()
	{
		if (m_Countdown.IsActive())
		{
			m_Countdown.DoUpdate();
		}
		else
		{
			ChangeGameState(EGameState.GS_PLAYING);
			// The first lightning strike comes 5 to 12 s after play starts.
			m_NextLightningTime = Time.time + UnityEngine.Random.Range(c_MinLightningTime, c_MaxLightningTime);
			if (!m_SceneShaker.enabled)
			{
				m_SceneShaker.Start();
			}
			if (m_EarthquakeActive)
			{
				m_EarthquakeLightShaker.Start();
			}

			// After a pause, the object and powerup timers move forward by the paused time so
			// nothing advanced during the pause, and both objects fade back in. A fresh start
			// spawns the first item instead.
			if (m_CountdownAfterPause)
			{
				m_PrimaryFO.IncreaseStateTime(Time.time - m_PausedTime);
				m_SecondaryFO.IncreaseStateTime(Time.time - m_PausedTime);
				m_PowerupTimeWarpStartTime += Time.time - m_PausedTime;
				m_PowerupMagicScrapStartTime += Time.time - m_PausedTime;

				m_MusicComponent.UnpauseUplifter();

				StartCoroutine(FadeInFlyingObject(m_PrimaryFO, 0.1f));
				StartCoroutine(FadeInFlyingObject(m_SecondaryFO, 0.1f));
				m_PrimaryFO.OnUnpaused();
				m_SecondaryFO.OnUnpaused();
			}
			else
			{
				AddNewFlyingObject();
			}
			// The time scale is applied again because Pause set it to 1.
			UpdateTimeScale();
			m_RepairBottlePowerup.Pause(false);
			m_TimewarpBottlePowerup.Pause(false);
			m_MagicScrapBottlePowerup.Pause(false);
			m_ObstacleInformer.Pause(false);

			SetEffectVisibility(m_TimeWarpEffect, true);
		}
	}

	/// <summary>
	/// Builds the time scale from 1.0 using the active effects and sets music and sound pitch to
	/// match.
	/// </summary>
	private void UpdateTimeScale()
	{
		Time.timeScale = 1.0f;
		if (m_PowerupTimeWarpActive)
		{
			Time.timeScale -= c_TimeWarpSlower;
		}
		if (m_SpeedActive)
		{
			Time.timeScale += c_ObstacleSpeedFaster;
		}
		m_MusicComponent.SetPitch(Time.timeScale);
		m_SoundComponent.SetPitch(Time.timeScale);
	}

	/// <summary>
	/// Pipe swap: waits for the pipe texts to move, then stops the indicator and spawns the item at
	/// the swap's index.
	/// </summary>
	private IEnumerator DoPipeSwap()
	{
		yield return StartCoroutine(m_Corridors.MovePipeTexts(m_SwapAnimation, m_SwapScaleAnimation));
		m_ObstacleInformer.Stop(false);

	    ChangeGameState(EGameState.GS_PLAYING);
		AddNewFlyingObject(false, true);
	}

	/// <summary>
	/// Ends the sandstorm after c_SandstormDuration real seconds and stops the indicator.
	/// </summary>
	private void SandstormUpdate()
	{
		if (!m_SandstormActive)
		{
			return;
		}

		if (m_SandstormProgressTime >= CGameSettings.c_SandstormDuration)
		{
			SandstormStop();
			m_ObstacleInformer.Stop(false);
		}

		// Dividing by the time scale turns scaled frame time into real seconds.
		m_SandstormProgressTime += Time.deltaTime / Time.timeScale;
	}

	private void SandstormStop()
	{
		m_SandStorm.gameObject.SetActive(false);
		m_SandstormActive = false;

		m_Achievements.ObstacleFinished(CGameSettings.GameMode, EObstacleTypes.OT_SANDSTORM);
	}

	/// <summary>
	/// Speed obstacle. The first frame raises the time scale and plays the start sound; it ends
	/// after c_SpeedDuration real seconds.
	/// </summary>
	private void SpeedUpdate()
	{
		if (!m_SpeedActive)
		{
			return;
		}

		// Done on the first frame because the time scale changes only once the obstacle is active.
		if (!m_SpeedInited)
		{
			UpdateTimeScale();
			if (CSettings.Music)
			{
				m_TimeWarpStartSound.Play();
			}

			m_SpeedInited = true;
		}

		if (m_SpeedProgressTime >= CGameSettings.c_SpeedDuration)
		{
			SpeedStop();
			if (CSettings.Music)
			{
				m_TimeWarpEndSound.Play();
			}
			m_ObstacleInformer.Stop(false);
		}

		m_SpeedProgressTime += Time.deltaTime / Time.timeScale;
	}

	private void SpeedStop()
	{
		m_SpeedActive = false;
		UpdateTimeScale();

		m_Achievements.ObstacleFinished(CGameSettings.GameMode, EObstacleTypes.OT_SPEED);
	}

	/// <summary>
	/// Earthquake. The first frame swaps the scene shaker for the light shaker; at the end the
	/// scene shaker comes back.
	/// </summary>
	private void UpdateEarthquake()
	{
		if (!m_EarthquakeActive)
		{
			return;
		}

		if (!m_EarthquakeInited)
		{
			m_SceneShaker.Stop();
			m_EarthquakeLightShaker.Start();
			m_EarthquakeInited = true;
		}

		if (m_EarthquakeProgressTime >= CGameSettings.c_EarthquakeDuration)
		{
			EarthquakeStop();
			m_SceneShaker.Start();
			m_ObstacleInformer.Stop(false);
		}

		// Real-second progress, like the other obstacles.
		m_EarthquakeProgressTime += Time.deltaTime / Time.timeScale;
	}

	private void EarthquakeStop()
	{
		m_EarthquakeActive = false;
		m_EarthquakeLightShaker.Stop();

		m_Achievements.ObstacleFinished(CGameSettings.GameMode, EObstacleTypes.OT_EARTHQUAKE);
	}

	/// <summary>
	/// Blackout. Pipe labels fade out in six 0.25 s steps with a pulsing size, stay dark, then fade
	/// back in six steps over the last 1.5 s, and stop once the duration is exceeded.
	/// </summary>
	private void UpdateBlackout()
	{
		if (!m_BlackoutActive)
		{
			return;
		}

		// Each step lasts 0.25 s; six steps fill c_BlackoutPoppingTime of 1.5 s.
		float BlackoutCounterBaseTime = 0.25f;
		if (m_BlackoutProgressTime < c_BlackoutPoppingTime)
		{
			// counter is the step number, and counterTimeBase the time inside the step; for
			// example, at 0.6 s counter is 2.4 and counterTimeBase 0.1, so the third step (0.66 to
			// 0.49) is 40% done.
			float counter = m_BlackoutProgressTime / BlackoutCounterBaseTime;
			float counterTimeBase = m_BlackoutProgressTime - Mathf.Floor(counter) * BlackoutCounterBaseTime;
			if (counter < 1.0f)
			{
				// Each step goes from one visibility level to the next, while the scale switches
				// between 1 to 2 and 2 to 1.
				m_Corridors.EffectPipeTexts(1.0f, 0.83f, counterTimeBase, BlackoutCounterBaseTime);
				m_Corridors.ScalePipeTexts(1.0f, 2.0f, counterTimeBase, BlackoutCounterBaseTime);
			}
			else if (counter >= 1.0f && counter < 2.0f)
			{
				m_Corridors.EffectPipeTexts(0.83f, 0.66f, counterTimeBase, BlackoutCounterBaseTime);
				m_Corridors.ScalePipeTexts(2.0f, 1.0f, counterTimeBase, BlackoutCounterBaseTime);
			}
			else if (counter >= 2.0f && counter < 3.0f)
			{
				m_Corridors.EffectPipeTexts(0.66f, 0.49f, counterTimeBase, BlackoutCounterBaseTime);
				m_Corridors.ScalePipeTexts(1.0f, 2.0f, counterTimeBase, BlackoutCounterBaseTime);
			}
			else if (counter >= 3.0f && counter < 4.0f)
			{
				m_Corridors.EffectPipeTexts(0.49f, 0.33f, counterTimeBase, BlackoutCounterBaseTime);
				m_Corridors.ScalePipeTexts(2.0f, 1.0f, counterTimeBase, BlackoutCounterBaseTime);
			}
			else if (counter >= 4.0f && counter < 5.0f)
			{
				m_Corridors.EffectPipeTexts(0.33f, 0.16f, counterTimeBase, BlackoutCounterBaseTime);
				m_Corridors.ScalePipeTexts(1.0f, 2.0f, counterTimeBase, BlackoutCounterBaseTime);
			}
			else
			{
				m_Corridors.EffectPipeTexts(0.16f, 0f, counterTimeBase, BlackoutCounterBaseTime);
				m_Corridors.ScalePipeTexts(2.0f, 1.0f, counterTimeBase, BlackoutCounterBaseTime);
			}
		}
		else if (m_BlackoutProgressTime > CGameSettings.c_BlackoutDuration - c_BlackoutPoppingTime && m_BlackoutProgressTime < CGameSettings.c_BlackoutDuration)
		{
			// Fade-in time counts from 1.5 s before the end and uses the same steps in reverse.
			float elapsed = m_BlackoutProgressTime - (CGameSettings.c_BlackoutDuration - c_BlackoutPoppingTime);
			float counter = elapsed / BlackoutCounterBaseTime;
			float counterTimeBase = elapsed - Mathf.Floor(counter) * BlackoutCounterBaseTime;
			if (counter < 1.0f)
			{
				m_Corridors.EffectPipeTexts(0f, 0.16f, counterTimeBase, BlackoutCounterBaseTime);
				m_Corridors.ScalePipeTexts(1.0f, 2.0f, counterTimeBase, BlackoutCounterBaseTime);
			}
			else if (counter >= 1.0f && counter < 2.0f)
			{
				m_Corridors.EffectPipeTexts(0.16f, 0.33f, counterTimeBase, BlackoutCounterBaseTime);
				m_Corridors.ScalePipeTexts(2.0f, 1.0f, counterTimeBase, BlackoutCounterBaseTime);
			}
			else if (counter >= 2.0f && counter < 3.0f)
			{
				m_Corridors.EffectPipeTexts(0.33f, 0.49f, counterTimeBase, BlackoutCounterBaseTime);
				m_Corridors.ScalePipeTexts(1.0f, 2.0f, counterTimeBase, BlackoutCounterBaseTime);
			}
			else if (counter >= 3.0f && counter < 4.0f)
			{
				m_Corridors.EffectPipeTexts(0.49f, 0.66f, counterTimeBase, BlackoutCounterBaseTime);
				m_Corridors.ScalePipeTexts(2.0f, 1.0f, counterTimeBase, BlackoutCounterBaseTime);
			}
			else if (counter >= 4.0f && counter < 5.0f)
			{
				m_Corridors.EffectPipeTexts(0.66f, 0.83f, counterTimeBase, BlackoutCounterBaseTime);
				m_Corridors.ScalePipeTexts(1.0f, 2.0f, counterTimeBase, BlackoutCounterBaseTime);
			}
			else
			{
				m_Corridors.EffectPipeTexts(0.83f, 1f, counterTimeBase, BlackoutCounterBaseTime);
				m_Corridors.ScalePipeTexts(2.0f, 1.0f, counterTimeBase, BlackoutCounterBaseTime);
			}
		}
		else if (m_BlackoutProgressTime > CGameSettings.c_BlackoutDuration)
		{
			// Past the duration the blackout stops and the labels return to full visibility and
			// size.
			BlackoutStop();
			m_ObstacleInformer.Stop(false);
		}

		// Real-second progress, like the other obstacles.
		m_BlackoutProgressTime += Time.deltaTime / Time.timeScale;
	}

	/// <summary>
	/// Puts the label effect and scale back to 1.
	/// </summary>
	private void BlackoutStop()
	{
		m_BlackoutActive = false;
		m_Corridors.EffectPipeTexts(1, 1, 1, 1);
		m_Corridors.ScalePipeTexts(1, 1, 1, 1);

		m_Achievements.ObstacleFinished(CGameSettings.GameMode, EObstacleTypes.OT_BLACKOUT);
	}

	/// <summary>
	/// Moves a held flying object and animates the pipe it is over; returns false when no flying
	/// object is held or the corridor is unknown.
	/// </summary>
	private bool DragFlyingObject(Vector2 actPos)
	{
		CFlyingObject flyingObject;

		if (m_TouchedGO == m_PrimaryFO.GetGameObject())
		{
			flyingObject = m_PrimaryFO;
		}
		else if (m_TouchedGO == m_SecondaryFO.GetGameObject())
		{
			flyingObject = m_SecondaryFO;
		}
		else
		{
			// Not holding a flying object: the history is cleared so no throw is read from this
			// touch.
			m_DragHistory.Reset();
			return false;
		}

		m_DragHistory.AddPosition(actPos);

		// Offset from the touch start in world space; the object gets it as its drag offset.
		actPos = camera.ScreenToWorldPoint(actPos);
		Vector2 posDelta = actPos - m_TouchPosBegin;
		// The corridor is chosen by the object's own screen position, not the finger's.
		Vector2 posOnScreen = camera.WorldToScreenPoint(flyingObject.GetGameObject().transform.position);

		flyingObject.SetDragDeltaPos(posDelta);

		int actCorridorId = m_Corridors.GetCorridorIdByTouchPos(posOnScreen);
		if (actCorridorId == -1)
		{
			Debug.LogError("Unknown corridor");
			return false;
		}

		bool corridorIdHasChanged = false;
		// On a corridor change, the pipe last pulled returns to rest and the new corridor's pipe
		// becomes the active one.
		if (m_LastCorridorId != actCorridorId)
		{
			if (m_LastPipeActive)
			{
				m_LastPipeActive.ReturnToStartPos();
			}

			m_LastPipeActive = m_Corridors.GetCorridorTargetPipe(actCorridorId).GetComponent<CPipe>();

			corridorIdHasChanged = true;
		}

		// Pipes react only after 5 world units of movement.
		if (posDelta.sqrMagnitude > 5.0f * 5.0f)
		{
			if (m_LastCorridorId == -1)
			{
				m_LastPipeActive = m_Corridors.GetCorridorTargetPipe(actCorridorId).GetComponent<CPipe>();
			}

			// Pull amount is the object's distance from the origin over the pipe's distance minus
			// 200, times 0.26 and capped at 0.26; for example, pipe 700, object 250: 0.26 × 250 /
			// 500 = 0.13.
			float pipeDist = m_LastPipeActive.GetTargetPosForItems().magnitude;
			float pipeClosingDist = pipeDist - 200.0f;
			float objectDist = flyingObject.GetGameObject().transform.position.magnitude;

			float t = 0.26f * (objectDist / pipeClosingDist);

			if (t > 0.26f)
			{
				t = 0.26f;
			}

			// A new pipe is sent to its start pose with this amount; the same pipe follows it
			// unless it is still returning.
			if (corridorIdHasChanged)
			{
				m_LastPipeActive.GoToStartPos(t);
			}
			else if (!m_LastPipeActive.IsGoingToStartPos())
			{
				m_LastPipeActive.SetSuckInAnimationPos(t);
			}
		}

		m_LastCorridorId = actCorridorId;
		return true;
	}

	/// <summary>
	/// Decides where a released object goes. The gesture's corridor wins, then the last hovered
	/// one; special objects are never sent. A correct pipe scores, and a wrong pipe during the
	/// swipe tutorial brings the same item back.
	/// </summary>
	private bool ResolveItemAbandoning(CFlyingObject touchedFO, out int targetCorridorId, out bool trickyItem)
	{
		targetCorridorId = -1;
		trickyItem = false;

		int gestureCorridorId = m_DragHistory.GetCorridor(m_Corridors);

		int transferCorridorId = (gestureCorridorId >= 0) ? gestureCorridorId : m_LastCorridorId;
		// Special objects stay where they are, so targetCorridorId stays -1.
		if (touchedFO.IsSpecial())
		{
			transferCorridorId = -1;
		}

		if (transferCorridorId != -1)
		{
			// Fading toward the pipe happens for both right and wrong corridors; rightCorridor
			// decides how the object treats it.
			bool rightCorridor = m_Corridors.IsRightTube(transferCorridorId, touchedFO);
			GameObject targetPipe = m_Corridors.GetCorridorTargetPipe(transferCorridorId);
			touchedFO.SetFlyingObjectFadingOut(targetPipe, CGameSettings.c_FlyingMaximalVelocity, rightCorridor);

			// Correct sort: the score and sorted count rise, the swipe tutorial ends and
			// achievements are told.
			if (rightCorridor)
			{
				targetCorridorId = transferCorridorId;
				trickyItem = touchedFO.IsTricky();

				m_LevelItemsSorted++;

				AddItemScore(touchedFO, targetPipe);

				m_TutorialSystem.ShowTutorialTexts(ETutorialType.Swipe, false);
				m_TutorialSwipeShowing = false;
				m_Achievements.ItemSorted(CGameSettings.GameMode, touchedFO.GetRawItemScore(), m_BulletTime.IsFightForLife());
			}
			else
			{
				// During the swipe tutorial a wrong throw steps the index back, so the same item
				// spawns again.
				if (m_TutorialSwipeShowing)
				{
					m_LevelItemIndex--;
				}
			}
		}
		// Every path returns true; failures show up as targetCorridorId = -1.
		return true;
	}

	/// <summary>
	/// Returns true when the touched flying object is a cactus; it calls SetFlyingObjectToScreen on
	/// it and counts a hit for the cactus tutorial.
	/// </summary>
	private bool CheckCactusTouch(GameObject go)
	{
		if (go == null)
		{
			return false;
		}

		CFlyingObject flyingObject;

		if (m_TouchedGO == m_PrimaryFO.GetGameObject())
		{
			flyingObject = m_PrimaryFO;
		}
		else if (m_TouchedGO == m_SecondaryFO.GetGameObject())
		{
			flyingObject = m_SecondaryFO;
		}
		else
		{
			return false;
		}

		if (flyingObject.IsCactus())
		{
			flyingObject.SetFlyingObjectToScreen();
			CTutorialSystem.AddCactusHit();
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns true when the touched flying object is a splitter.
	/// </summary>
	private bool CheckSplitTouch(GameObject go)
	{
		if (go == null)
		{
			return false;
		}

		CFlyingObject flyingObject;

		if (m_TouchedGO == m_PrimaryFO.GetGameObject())
		{
			flyingObject = m_PrimaryFO;
		}
		else if (m_TouchedGO == m_SecondaryFO.GetGameObject())
		{
			flyingObject = m_SecondaryFO;
		}
		else
		{
			return false;
		}

		if (flyingObject.IsSplitter())
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Scores a correctly sorted item: the score goes into both the FAST and classic accumulators,
	/// then any bonus is granted.
	/// </summary>
	private void AddItemScore(CFlyingObject fo, GameObject pipe)
	{
		m_LevelScoreSD += fo.GetItemScore();
		m_LevelTotalScore += fo.GetItemScore();

		EBonusTypes bonusType = fo.GetBonusType();
		AddItemScoreAnim(pipe, false, (bonusType == EBonusTypes.BT_COINS));

		// Coins are only counted in stats here. Powerup bonuses add one to the store, update the
		// bottle's count, and reveal the bottle when this is the first one and the bottle is
		// hidden.
		switch (bonusType)
		{
			case EBonusTypes.BT_COINS:
				CStatistics.AddActLevelCoinsPickedUp(CGameSettings.GameMode, 1);
				break;

			case EBonusTypes.BT_REPAIR:
				CStore.AddPwrRepair(1);
				CStatistics.AddActLevelRepairsPickedUp(CGameSettings.GameMode, 1);
				m_RepairBottlePowerup.ChangeCount();
				m_RepairBottlePowerup.UpdateCountText(CStore.GetPwrRepairCount());
				if (CStore.GetPwrRepairCount() == 1 && !m_Powerups.IsRepairBottleVisible())
				{
					m_Powerups.RevealPowerup(false);
				}
				break;

			case EBonusTypes.BT_TIMEWARP:
				CStore.AddPwrTimeWarp(1);
				CStatistics.AddActLevelTimewarpsPickedUp(CGameSettings.GameMode, 1);
				m_TimewarpBottlePowerup.ChangeCount();
				m_TimewarpBottlePowerup.UpdateCountText(CStore.GetPwrTimeWarpCount());
				if (CStore.GetPwrTimeWarpCount() == 1 && !m_Powerups.IsTimeWarpBottleVisible())
				{
					m_Powerups.RevealPowerup(false);
				}
				break;

			case EBonusTypes.BT_HINT:
				CStore.AddPwrMagicScrap(1);
				CStatistics.AddActLevelHintsPickedUp(CGameSettings.GameMode, 1);
				m_MagicScrapBottlePowerup.ChangeCount();
				m_MagicScrapBottlePowerup.UpdateCountText(CStore.GetPwrMagicScrapCount());
				if (CStore.GetPwrMagicScrapCount() == 1 && !m_Powerups.IsMagicScrapBottleVisible())
				{
					m_Powerups.RevealPowerup(false);
				}
				break;
		}
	}

	/// <summary>
	/// Picks a free score text slot and its base colour: yellow for coin bonuses, white otherwise,
	/// starting transparent.
	/// </summary>
	private void AddItemScoreAnim(GameObject pipe, bool roundEnd, bool bonusScore)
	{
		Color baseClr = bonusScore ? new Color(1.0f, 1.0f, 0.0f, 0.0f) : new Color(1.0f, 1.0f, 1.0f, 0.0f);

		// Slot 0 is used unless it is busy; overlapping scores go to slot 1.
		if (!m_ItemScore01Shown)
		{
			m_ScoreText01_TextMesh.color = baseClr;
			m_ScoreText01Shadow_TextMesh.color = baseClr;
			StartCoroutine(ShowItemScore(pipe, 0, roundEnd));
		}
		else
		{
			m_ScoreText02_TextMesh.color = baseClr;
			m_ScoreText02Shadow_TextMesh.color = baseClr;
			StartCoroutine(ShowItemScore(pipe, 1, roundEnd));
		}
	}

	/// <summary>
	/// The main text starts at once and its shadow c_CrashFadeTime later.
	/// </summary>
	private IEnumerator ShowItemScore(GameObject pipe, int scoreGO, bool roundEnd)
	{
		StartCoroutine(ShowItemScoreMesh(pipe, scoreGO, false, roundEnd));
		yield return new WaitForSeconds(c_CrashFadeTime);
		StartCoroutine(ShowItemScoreMesh(pipe, scoreGO, true, roundEnd));
	}

	/// <summary>
	/// Flies one score text out of a pipe, showing the running classic score. It starts at the
	/// pipe's target, moves against the pipe's direction mirrored in x, wobbles, grows and fades.
	/// </summary>
	private IEnumerator ShowItemScoreMesh(GameObject pipe, int scoreGO, bool shadow, bool roundEnd)
	{
		CPipe pipeComp = pipe.GetComponent<CPipe>();

		tk2dTextMesh textGO;
		if (scoreGO == 0)
		{
			m_ItemScore01Shown = true;
			if (!shadow)
			{
				textGO = m_ScoreText01_TextMesh;
			}
			else
			{
				textGO = m_ScoreText01Shadow_TextMesh;
			}
		}
		else
		{
			if (!shadow)
			{
				textGO = m_ScoreText02_TextMesh;
			}
			else
			{
				textGO = m_ScoreText02Shadow_TextMesh;
			}
		}


		textGO.gameObject.SetActive(true);
		textGO.text = m_LevelTotalScore.ToString();

		// Round-end texts are set to z = 98.
		Vector3 startPos = pipeComp.GetTargetPosForItems();
		if (roundEnd)
		{
			startPos.z = 98;
		}
		textGO.transform.position = startPos;
		// The direction points back from the pipe target toward the origin with x mirrored; z is
		// cleared so the text stays in its plane.
		Vector3 flyDirection = -pipeComp.GetTargetPosForItems().normalized;
		flyDirection.x = -flyDirection.x;
		flyDirection.z = 0;


		Color clr = textGO.color;

		// Main text: 500 units/s, wobble 100, scale 100 growing by 200 per second. The shadow is
		// slower, smaller and drawn at 30% alpha.
		float flyTime = 0.8f;
		float flyVelocity = 500.0f;
		float flyAmlitude = 100f;
		float startScale = 100f;
		float scaleAdditive = 200f;

		if (shadow)
		{
			flyTime = 0.8f;
			flyVelocity = 300.0f;
			flyAmlitude = 50f;
			startScale = 75f;
			scaleAdditive = 150f;
		}

		float lastSinValue = 0.0f;
		float startTime = Time.time;
		while (Time.time - startTime < flyTime)
		{
			float actTime = Time.time - startTime;
			// The sine period is 70% of the fly time, and only its change since the last frame is
			// applied, so the wobble does not drift.
			float actSinValue = Mathf.Sin(2.0f * Mathf.PI * actTime / (flyTime * 0.7f));

			textGO.transform.Translate(flyVelocity * flyDirection * Time.deltaTime);
			textGO.transform.Translate(flyAmlitude * (actSinValue - lastSinValue) * Time.deltaTime, flyAmlitude * (actSinValue - lastSinValue) * Time.deltaTime, 0.0f);
			// For example, the main text at 0.4 s is at scale 100 + 200 × 0.4 = 180.
			textGO.scale = new Vector3(startScale + scaleAdditive * actTime, startScale + scaleAdditive * actTime, 1);

			// Alpha rises over the first 40% of the flight and falls over the remaining 60%.
			if (Time.time - startTime < flyTime * 0.4f)
			{
				clr.a = (actTime / (flyTime * 0.4f));
				if (shadow)
				{
					clr.a *= 0.3f;
				}
			}
			else
			{
				clr.a = 1.0f - (actTime - flyTime * 0.4f) / (flyTime * 0.6f);
				if (shadow)
				{
					clr.a *= 0.3f;
				}
			}
			textGO.color = clr;
			textGO.Commit();

			yield return 0;
		}
		textGO.gameObject.SetActive(false);

		// Frees slot 0 for the next score.
		if (scoreGO == 0)
		{
			m_ItemScore01Shown = false;
		}
	}

	/// <summary>
	/// An empty next pack means the next level of the same pack; otherwise level 1 of the named
	/// pack.
	/// </summary>
	private void GetNextLevel(out string nextLevelPack, out int nextLevel)
	{
		nextLevelPack = m_ActLevelDefinition.GetNextLevelPack();
		if (nextLevelPack == string.Empty)
		{
			nextLevelPack = m_ActLevelPack;
			nextLevel = m_ActLevel + 1;
		}
		else
		{
			nextLevel = 1;
		}
	}

	/// <summary>
	/// Goes to the next level, or back to the menu when the next pack is the "--menu--" marker.
	/// </summary>
	private void GotoNextLevel()
	{
		string nextLevelPack;
		int nextLevel;
		GetNextLevel(out nextLevelPack, out nextLevel);

		if (nextLevelPack == "--menu--")
		{
			m_MusicComponent.StopGameplayMusic();
			SwitchToMainScreen();
			return;
		}

		// Classic clears per-level pickups so the new level offers its full bonus counts.
		if (CGameSettings.GameMode != EGameMode.FAST)
		{
			CEventHelper.LogGameplayProgress(m_ActLevelPack, m_ActLevel);
			CStatistics.SetActLevelCoinsPickedUp(CGameSettings.GameMode, 0);
			CStatistics.SetActLevelRepairsPickedUp(CGameSettings.GameMode, 0);
			CStatistics.SetActLevelTimeWarpsPickedUp(CGameSettings.GameMode, 0);
			CStatistics.SetActLevelHintsPickedUp(CGameSettings.GameMode, 0);
			CStatistics.SaveLevelStats(CGameSettings.GameMode);
		}

		CReviewHelper.OnGotoNextLevel(CGameSettings.GameMode == EGameMode.FAST, m_ActLevelPack, m_ActLevel);
		InitLevel(nextLevelPack, nextLevel);
		// The next-level banner only shows in classic mode when a new pack starts at level 1.
		bool showNextLevelAchievment = (CGameSettings.GameMode != EGameMode.FAST) && (nextLevel == 1);
		StartCoroutine(StartPipeIntroducing(false, showNextLevelAchievment));
	}

	public void InstantiateCrashEffect(Vector3 position)
	{
		Instantiate(m_CrashEffectPrefab, position, Quaternion.identity);
	}

	/// <summary>
	/// Counts the destroyed cactus. On the scripted first item of level 2 of the three-tube pack it
	/// only closes the tutorial; elsewhere it also closes an active cactus tutorial and reports the
	/// achievement.
	/// </summary>
	public void OnCactusZap()
	{
		CTutorialSystem.AddDestroyedCactus();

		if (m_ActLevelPack == "3 tubes" && m_ActLevel == 2 && m_LevelItemIndex == 1)
		{
			m_TutorialSystem.ShowTutorialTexts(ETutorialType.Cactus, false);
		}
		else
		{
			if (m_TutorialSystem.IsCactusTutorialActive())
			{
				m_TutorialSystem.ShowTutorialTexts(ETutorialType.Cactus, false);
			}

			m_Achievements.CactusDestroyed(CGameSettings.GameMode);
		}
	}

	public void InstantiateCactusExplosionEffect(Vector3 position)
	{
		Instantiate(m_CactusExplosionPrefab, position, Quaternion.identity);
	}

	/// <summary>
	/// Handles a crash. FAST mode goes straight to the save-me offer; classic adds a hit, shows its
	/// overlay, and ends the game at three.
	/// </summary>
	public void Crash()
	{
		CStatistics.AddShieldHits(CGameSettings.GameMode);

		m_Achievements.Crash(CGameSettings.GameMode);

		// Any pipe pulled by the current drag returns to rest, and the touch is dropped.
		if (m_LastCorridorId != -1)
		{
			m_LastPipeActive.ReturnToStartPos();
		}

		m_TouchedGO = null;

		m_CrashShaker.OneShot();
		Vibrate();

		StartCoroutine(m_Fader.CrashFlash());

		if (m_TutorialSystem.IsCactusTutorialActive())
			m_TutorialSystem.ShowTutorialTexts(ETutorialType.Cactus, false);

		// FAST mode uses the third sound and overlay and stops here until save-me is answered.
		if (CGameSettings.GameMode == EGameMode.FAST)
		{
			m_CrashSounds[2].Play();
			m_CrashObjects3.SetActive(true);
			m_SceneShaker.Stop();

			ChangeGameState(EGameState.GS_SAVE_ME);
			m_SaveMe.Show();
			return;
		}

		m_CrashHits++;

		// A running repair scan is stopped and the overlays reset before the new overlay shows.
		StopCoroutine("AnimateScanner");
		HideCrashesAndScanner();

		// Sound index follows the hit count: hit 1 plays element 0, hit 3 plays element 2.
		m_CrashSounds[m_CrashHits - 1].Play();

		switch (m_CrashHits)
		{
			case 1:
				m_CrashObjects1.SetActive(true);
				break;
			case 2:
				m_CrashObjects2.SetActive(true);
				break;
			case 3:
				m_CrashObjects3.SetActive(true);
				if (m_BulletTime.IsFightForLife())
				{
					m_BulletTime.StopFightForLife();
				}
				break;
		}

		// Three hits: game over with no score counted.
		if (m_CrashHits >= 3) // Game Over
		{
			if (m_TutorialSwipeShowing)
			{
				m_TutorialSwipeShowing = false;
				m_TutorialSystem.ShowTutorialTexts(ETutorialType.Swipe, false);
			}

			ChangeGameState(EGameState.GS_GAMEOVER);
			m_SceneShaker.Stop();
			KillAllPowerups();
			KillAllObstacles();
			ShowLevelScore(false);
		}
	}

	/// <summary>
	/// Round-end sequence: powerups leave, pipes suck in, the bubble shows, scores count pipe by
	/// pipe, a best score or record may show, then the camera zooms out, an optional rewarded ad
	/// runs, coins are awarded and the menu appears.
	/// </summary>
	private IEnumerator AnimateRoundEnd(bool countScore, bool levelDone, bool bestScore, bool record, int score)
	{
		m_Powerups.EvadePowerups();
		yield return new WaitForSeconds(1.0f);

		StartCoroutine(FadeOutCrash(c_CrashFadeTime));

		// Pipes start their suck-in before the result bubble appears.
		for (int i = 0; i < m_ActLevelDefinition.GetPipesCount(); i++)
		{
			CPipe pipe = m_Corridors.GetPipeByOrderIndex(i).GetComponent<CPipe>();
			pipe.SuckInAnimate(true);
		}

		yield return new WaitForSeconds(0.5f);

		if (levelDone)
		{
			// Level 1 of the "web 6 tubes" pack uses its own end bubble.
			m_BubbleText.ShowBubble((m_ActLevelPack == "web 6 tubes" && m_ActLevel == 1) ? EBubbleType.WEB_GAME_END : EBubbleType.ROUND_END);
		}
		else
		{
			m_BubbleText.ShowBubble(EBubbleType.GAME_OVER);
		}
		m_ShowBubbleSound.Play();

		// A 1.5 s wait before the score count.
		yield return new WaitForSeconds(c_BlackoutPoppingTime);

		m_MusicComponent.RoundEndMusic(true);

		// Without score counting (game over), the bubble only changes its text and the pipes
		// leave.
		if (!countScore)
		{
			m_BubbleText.ChangeRoundEndText(countScore, levelDone, 0, 0.4f);
			for (int i = 0; i < m_ActLevelDefinition.GetPipesCount(); i++)
			{
				CPipe pipe = m_Corridors.GetPipeByOrderIndex(i).GetComponent<CPipe>();
				StartCoroutine(pipe.EvadeAnimation(false, false));
			}
			yield return new WaitForSeconds(0.4f);
		}
		else if (m_LevelTotalScore == 0)
		{
			// A level done with zero score shows 0 and the pipes leave without a count.
			m_BubbleText.ChangeRoundEndText(countScore, levelDone, m_LevelTotalScore, 0.4f);
			for (int i = 0; i < m_ActLevelDefinition.GetPipesCount(); i++)
			{
				CPipe pipe = m_Corridors.GetPipeByOrderIndex(i).GetComponent<CPipe>();
				pipe.SuckInAnimate(false);
			}
			yield return new WaitForSeconds(c_CrashFadeTime);
			for (int i = 0; i < m_ActLevelDefinition.GetPipesCount(); i++)
			{
				CPipe pipe = m_Corridors.GetPipeByOrderIndex(i).GetComponent<CPipe>();
				StartCoroutine(pipe.EvadeAnimation(false, false));
			}
			yield return new WaitForSeconds(0.4f);
		}
		else
		{
			// With a score, each pipe adds the per-pipe score in turn; for example, 3 pipes at 40
			// show 40, then 40 to 80, then 80 to 120.
			m_BubbleText.ShowCoinsRain();

			for (int i = 0; i < m_ActLevelDefinition.GetPipesCount(); i++)
			{
				CPipe pipe = m_Corridors.GetPipeByOrderIndex(i).GetComponent<CPipe>();

				pipe.SuckInAnimate(false);
				AddItemScoreAnim(pipe.gameObject, true, false);
				yield return new WaitForSeconds(c_CrashFadeTime);

				if (i == 0)
				{
					m_BubbleText.ChangeRoundEndText(countScore, levelDone, m_LevelTotalScore, 0.4f);
				}
				else
				{
					m_BubbleText.ChangeRoundEndScoreText(i * m_LevelTotalScore, (i + 1) * m_LevelTotalScore, 0.4f);
				}

				yield return new WaitForSeconds(c_CrashFadeTime);
				StartCoroutine(pipe.EvadeAnimation(false, false));
				yield return new WaitForSeconds(0.4f);
			}
			m_BubbleText.HideCoinsRain();
		}

		// FAST results also count the coin total up by the score before continuing.
		if (CGameSettings.GameMode == EGameMode.FAST && m_LevelTotalScore > 0)
		{
			yield return new WaitForSeconds(1.0f);
			yield return StartCoroutine(m_BubbleText.ChangeRoundEndTextSDEnd(CStore.GetCoinsCount(), CStore.GetCoinsCount() + m_ActLevelDefinition.GetPipesCount() * m_LevelTotalScore, 0.4f));
			yield return new WaitForSeconds(0.6f);
		}

		// Best classic rounds are reported to the classic leaderboard through CPlatform when
		// authenticated; FAST records report this run's score.
		if (bestScore)
		{
			if (CPlatform.IsGamecenterAuthenticated())
			{
				CPlatform.ReportScore(CPlatform.GetLeaderboardIdentifier(ELeaderboards.CLASSIC), CStatistics.GetTotalScore(EGameMode.CLASSIC));
			}
			yield return StartCoroutine(m_BubbleText.FadeInBestScore());
		}
		else
		{
			if (record)
			{
				if (CPlatform.IsGamecenterAuthenticated())
				{
					CPlatform.ReportScore(CPlatform.GetLeaderboardIdentifier(ELeaderboards.FAST), score);
				}

				yield return StartCoroutine(m_BubbleText.FadeInNewRecord());
			}
		}

		// The pause button slides away while the camera zooms out to the menu.
		StartCoroutine(EvadePauseButton());
		yield return StartCoroutine(m_Camera.CameraZoom(true));

		m_MusicComponent.RoundEndMusic(false);
		m_MusicComponent.PauseMusic(true);

		// Rewarded video: if one starts, the code waits while it plays, then polls the reward
		// callback for up to 10 × 0.5 s before going on.
		bool done = false;
		int totalScore = m_LevelTotalScore * m_ActLevelDefinition.GetPipesCount();
		// The callback adds the reward coins and counts the shown total up from the current coins
		// plus this round's score.
		if (m_Advertising.HandleAds(CAdvertising.EAdType.RewardedVideo, (int coins) => {
			if (coins > 0)
			{
				int startScore = CStore.GetCoinsCount() + totalScore;
				m_BubbleText.ChangeRoundEndScoreText(startScore, startScore + coins, 0.4f);
				CStore.AddCoins(coins);
				CStore.Save();
			}
			done = true;
		}))
		{
			while (m_Advertising.m_SponsorPay.IsVideoWatching())
			{
				yield return new WaitForSeconds(0.5f);
			}

			for (int i = 0; i < 10; i++)
			{
				if (done)
				{
					Debug.Log("User was rewarded");
					break;
				}

				Debug.Log("Waiting");
				yield return new WaitForSeconds(0.5f);
			}
		}

		// The round's coins are added only when the score counts, that is, on a classic level done
		// or at the end of a FAST run.
		if (countScore)
		{
			CStore.AddCoins(totalScore);
			CStore.Save();
		}

		m_CargoScreen.CenterCarusel();
		m_StatsScreen.UpdateStatisticsTexts();

		m_BubbleText.ShowPauseMenuButtonExtern();
		m_TutorialSystem.ShowUIArrows(true);

		// Review prompts are told a result screen was shown, then the banner ad is shown.
		CReviewHelper.OnShowLevelScore(CGameSettings.GameMode == EGameMode.FAST, levelDone);
		m_Tapjoy.ShowBanner();
	}

	/// <summary>
	/// Ends a round. Classic checks the best score, animates and saves; FAST either continues to
	/// its next level or shows the final result.
	/// </summary>
	private void ShowLevelScore(bool levelDone)
	{
		// The time-warp start sound plays here only when music is enabled.
		m_MusicComponent.StopGameplayMusic();
		if (CSettings.Music)
		{
			m_TimeWarpStartSound.Play();
		}

		SandstormStop();

		m_PrimaryFO.SetActive(false);
		m_SecondaryFO.SetActive(false);

		if (CGameSettings.GameMode != EGameMode.FAST)
		{
			int actLevelTotalScore = m_LevelTotalScore * m_ActLevelDefinition.GetPipesCount();
			// Compared before SaveStats, because saving updates the stored best round.
			bool bestScore = CStatistics.GetBestRound(CGameSettings.GameMode) < actLevelTotalScore;

			m_Achievements.EndLevel(EGameMode.CLASSIC, m_ActLevelPack, m_ActLevel, levelDone, actLevelTotalScore);

			// Game over passes countScore = false, so no coins are given.
			StartCoroutine(AnimateRoundEnd(levelDone, levelDone, levelDone && bestScore, false, actLevelTotalScore));
			// Classic progress, items and time are saved now; the item and time counters are then
			// cleared for the next round.
			SaveStats(false, false, !levelDone, levelDone);

			m_LevelItemsSorted = 0;
			m_ActLevelTime = 0;
		}
		else
		{
			// FAST adds the level score to the run total.
			m_TotalScoreSD += m_LevelScoreSD;
			m_LevelScoreSD = 0;

			if (m_ActLevelDefinition.IsLast())
			{
				ChangeGameState(EGameState.GS_GAMEOVER);
			}

			// A finished FAST level that is not the last one continues the run without a result
			// screen.
			bool sameLevel = (levelDone && !m_ActLevelDefinition.IsLast());
			if (sameLevel)
			{
				CEventHelper.LogFastModePlay(m_LevelItemIndex, m_ActLevelPack, m_ActLevel);

				StartCoroutine(PipeSuddenDeathEnd());
				SaveStats(false, false, false, false);
			}
			else
			{
				int actTotalScore = m_TotalScoreSD * m_ActLevelDefinition.GetPipesCount();
				// The run total is compared with the stored best before saving to decide whether
				// this is a record.
				bool record = CStatistics.GetBestRound(CGameSettings.GameMode) < actTotalScore;

				m_Achievements.EndLevel(EGameMode.FAST, m_ActLevelPack, m_ActLevel, levelDone, actTotalScore);

				// sameLevel is false on this branch, so FAST results always show the game-over
				// bubble.
				StartCoroutine(AnimateRoundEnd(true, levelDone && sameLevel, false, record, actTotalScore));
				SaveStats(false, false, true, false);

				m_LevelItemsSorted = 0;
				m_ActLevelTime = 0;
			}
		}

		m_CargoScreen.CenterCarusel();
		m_StatsScreen.UpdateStatisticsTexts();

		// Menu buttons start popping after one second.
		SetPauseButtonPopping(true, 1);

		// On level 2 of the two-tube packs the help-items tutorial flags are reset so its pipe tap
		// is available on this result screen.
		if (CTutorialSystem.CanShowTutorial(ETutorialType.HelpItems))
		{
			if (m_ActLevelPack == "2 tubes" || m_ActLevelPack == "kids 2 tubes")
			{
				if (m_ActLevel == 2)
				{
					m_TutorialHelpPipeUsed = false;
					m_TutorialHelpWaitForItems = false;
				}
			}
		}
	}

	/// <summary>
	/// Hit test: the touch manager's raycast first; during play it falls back to the flying
	/// objects' touch areas and picks the nearer object when both are hit.
	/// </summary>
	private GameObject GetTouchedGO(Vector3 pos)
	{
		Ray ray;
		ray = camera.ScreenPointToRay(pos);

		GameObject actTouchedGO;

		if (m_TouchManager.Raycast(ray, out actTouchedGO))
			return actTouchedGO;

		if (m_GameState == EGameState.GS_PLAYING)
		{
			Vector2 touchPos = camera.ScreenToWorldPoint(pos);

			bool isPrimaryTouched = m_PrimaryFO.IsPointInArea(touchPos);
			bool isSecondaryTouched = m_SecondaryFO.IsPointInArea(touchPos);

			// When both areas contain the point, squared distances to the centres decide, so equal
			// distances go to the secondary object.
			if (isPrimaryTouched && isSecondaryTouched)
			{
				Vector2 primaryPos = m_PrimaryFO.GetGameObject().transform.position;
				Vector2 secondaryPos = m_SecondaryFO.GetGameObject().transform.position;
				if ((primaryPos - touchPos).sqrMagnitude < (secondaryPos - touchPos).sqrMagnitude)
				{
					return m_PrimaryFO.GetGameObject();
				}
				else
				{
					return m_SecondaryFO.GetGameObject();
				}
			}
			else if (isPrimaryTouched)
			{
				return m_PrimaryFO.GetGameObject();
			}
			else if (isSecondaryTouched)
			{
				return m_SecondaryFO.GetGameObject();
			}
		}

		return null;
	}

	/// <summary>
	/// Starts time warp unless it is already on. A free start comes from the tutorial; otherwise an
	/// owned bottle is used, or, with none owned, 2500 coins are spent, and with too few coins
	/// nothing happens.
	/// </summary>
	private void PowerupTimeWarpStart(bool free)
	{
		if (m_PowerupTimeWarpActive)
			return;

		if (free)
		{
			m_TimewarpBottlePowerup.QuickBuy(CStore.GetPwrTimeWarpCount());
		}
		else
		{
			if (CStore.GetPwrTimeWarpCount() <= 0)
			{
				// At least 2500 coins are needed; for example, 2499 does nothing.
				if (CStore.GetCoinsCount() >= 2500)
				{
					CStore.SubCoins(2500);

					m_PowerupSound.Play();
					m_TimewarpBottlePowerup.QuickBuy(0);
				}
				else
				{
					return;
				}
			}
			else
			{
				CStore.SubPwrTimeWarp(1);
				m_TimewarpBottlePowerup.UpdateCountText(CStore.GetPwrTimeWarpCount());
			}
		}

		// The second warp sound follows after the delay, through m_StartTimeWarpStartSound.
		m_TimeWarpSound.Play();
		m_StartTimeWarpStartSound = true;

		// The start time is set before the time scale is applied, so the duration check in
		// PowerupTimeWarpUpdate counts from here.
		m_PowerupTimeWarpActive = true;
		m_PowerupTimeWarpStartTime = Time.time;
		UpdateTimeScale();

		m_TimewarpBottlePowerup.StartPulsing();
		m_PowerupTimeWarpBubbles.emit = true;

		// The visual effect is created at z = 500 and kept so pause can hide it and the end can
		// destroy it.
		m_TimeWarpEffect = Instantiate(m_TimeWarpEffectPrefab, new Vector3(0, 0, 500), Quaternion.identity) as GameObject;

		CStatistics.AddPowerupUsed(CGameSettings.GameMode);
	}

	/// <summary>
	/// Repairs all damage: crash hits go back to 0 and the scanner clears the overlays. It costs an
	/// owned bottle or 2000 coins, and unlike the other powerups it has no active check.
	/// </summary>
	private void PowerupRepairStart(bool free)
	{
		if (free)
		{
			m_RepairBottlePowerup.QuickBuy(CStore.GetPwrRepairCount());
		}
		else
		{
			if (CStore.GetPwrRepairCount() <= 0)
			{
				if (CStore.GetCoinsCount() >= 2000)
				{
					CStore.SubCoins(2000);

					m_PowerupSound.Play();
					m_RepairBottlePowerup.QuickBuy(0);
				}
				else
				{
					return;
				}
			}
			else
			{
				CStore.SubPwrRepair(1);
				m_RepairBottlePowerup.UpdateCountText(CStore.GetPwrRepairCount());
			}
		}

		m_CrashHits = 0;

		m_RepairSound.Play();
		m_RepairBottlePowerup.PulseOneShot();
		CStatistics.AddPowerupUsed(CGameSettings.GameMode);

		// Started by name so a later crash can stop it by name.
		StartCoroutine("AnimateScanner");
	}

	/// <summary>
	/// Starts the hint powerup unless it is already on; it costs an owned bottle or 3000 coins and
	/// shows hints for each touchable flying object.
	/// </summary>
	private void PowerupMagicScrapStart(bool free)
	{
		if (m_PowerupMagicScrapActive)
			return;

		if (free)
		{
			m_MagicScrapBottlePowerup.QuickBuy(CStore.GetPwrMagicScrapCount());
		}
		else
		{
			if (CStore.GetPwrMagicScrapCount() <= 0)
			{
				if (CStore.GetCoinsCount() >= 3000)
				{
					CStore.SubCoins(3000);

					m_PowerupSound.Play();
					m_MagicScrapBottlePowerup.QuickBuy(0);
				}
				else
				{
					return;
				}
			}
			else
			{
				CStore.SubPwrMagicScrap(1);
				m_MagicScrapBottlePowerup.UpdateCountText(CStore.GetPwrMagicScrapCount());
			}
		}

		m_HintSound.Play();

		m_PowerupMagicScrapActive = true;
		m_PowerupMagicScrapStartTime = Time.time;

		m_MagicScrapBottlePowerup.StartPulsing();
		m_PowerupMagicScrapBubbles.emit = true;
		if (m_PrimaryFO.CanTouch())
		{
			m_Corridors.StartHintsForPipes(m_PrimaryFO);
		}
		if (m_SecondaryFO.CanTouch())
		{
			m_Corridors.StartHintsForPipes(m_SecondaryFO);
		}

		CStatistics.AddPowerupUsed(CGameSettings.GameMode);
	}

	/// <summary>
	/// Ends time warp when the elapsed scaled time reaches the duration times the current time
	/// scale, which is the duration in real seconds; for example, at scale 0.5 and a 10 s duration
	/// it ends after 5 scaled seconds.
	/// </summary>
	private void PowerupTimeWarpUpdate()
	{
		if (!m_PowerupTimeWarpActive)
		{
			return;
		}

		float dtime = Time.time - m_PowerupTimeWarpStartTime;
		if (dtime >= CGameSettings.c_TimeWarpDuration * Time.timeScale)
		{
			if (CSettings.Music)
			{
				m_TimeWarpEndSound.Play();
			}
			m_PowerupTimeWarpActive = false;
			// The time scale is reset and bullet time is told, so its timing follows the new
			// scale.
			UpdateTimeScale();
			m_BulletTime.OnTimeScaleChanged();

			m_MusicComponent.SetPitch(1);
			m_SoundComponent.SetPitch(1);

			m_TimewarpBottlePowerup.StopPulsing();
			m_PowerupTimeWarpBubbles.emit = false;

			if (m_TimeWarpEffect != null)
			{
				Destroy(m_TimeWarpEffect);
				m_TimeWarpEffect = null;
			}
		}
		else
		{
			// The second start sound plays once, after the delay.
			if (m_StartTimeWarpStartSound && dtime >= c_TimeWarpStartSoundDelay)
			{
				m_StartTimeWarpStartSound = false;
				if (CSettings.Music)
				{
					m_TimeWarpStartSound.Play();
				}
			}
		}
	}

	/// <summary>
	/// Keeps pipe hints updated and stops them after c_MagicScrapDuration of Time.time. That is
	/// scaled time, so under time warp at 0.5 it lasts twice as long in real time.
	/// </summary>
	private void PowerupMagicScrapUpdate()
	{
		if (!m_PowerupMagicScrapActive)
		{
			return;
		}

		m_Corridors.UpdateHints();

		float dtime = Time.time - m_PowerupMagicScrapStartTime;
		if (dtime >= CGameSettings.c_MagicScrapDuration)
		{
			m_MagicScrapBottlePowerup.StopPulsing();
			m_Corridors.StopHintsForPipes();

			m_PowerupMagicScrapActive = false;
			m_PowerupMagicScrapBubbles.emit = false;
		}
	}

	/// <summary>
	/// While visible, the progress circle's alpha follows the blink curve over a 1 s cycle,
	/// measured from when it appeared.
	/// </summary>
	private void ProgressBlinkingUpdate()
	{
		if (m_ProgressCircle.renderer.enabled)
		{
			float alpha = m_ProgressBlinkAnimation.Evaluate(((Time.time - m_ProgressBlinkingStartTime) % c_ProgressBlinkPeriod) / c_ProgressBlinkPeriod);
			m_ProgressCircle.renderer.material.color = new Color(1f, 1f, 1f, alpha);
		}
	}

	/// <summary>
	/// Ends every active obstacle through its own stop method, so achievements are told, then stops
	/// the indicator.
	/// </summary>
	private void KillAllObstacles()
	{
		if (m_EarthquakeActive)
		{
			EarthquakeStop();
		}
		if (m_SpeedActive)
		{
			SpeedStop();
		}
		if (m_SandstormActive)
		{
			SandstormStop();
		}
		if (m_BlackoutActive)
		{
			BlackoutStop();
		}
		m_ObstacleInformer.Stop(true);
	}

	/// <summary>
	/// Turns off both timed powerups and their effects and forces the time scale and pitch back to
	/// 1.
	/// </summary>
	private void KillAllPowerups()
	{
		m_MagicScrapBottlePowerup.StopPulsing();
		m_PowerupMagicScrapBubbles.emit = false;
		m_Corridors.StopHintsForPipes();
		m_PowerupMagicScrapActive = false;

		m_PowerupTimeWarpActive = false;
		m_PowerupTimeWarpBubbles.emit = false;
		Time.timeScale = 1f;
		m_MusicComponent.SetPitch(1);
		m_SoundComponent.SetPitch(1);
		m_TimewarpBottlePowerup.StopPulsing();
		if (m_TimeWarpEffect != null)
		{
			Destroy(m_TimeWarpEffect);
			m_TimeWarpEffect = null;
		}
	}

	/// <summary>
	/// Starts the lens flare from the left or right when the slope crosses ±0.25, and sets its
	/// phase from how far past the threshold it is.
	/// </summary>
	void HandleLensFlare()
	{
		float slope = m_GameplayBackground.GetSlope();
		if (slope >= c_LensFlareRatio && m_LastAcceleration < c_LensFlareRatio)
		{
			m_LensFlare.StartEffect(ELensFlareStart.LEFT);
		}

		if (slope <= -c_LensFlareRatio && m_LastAcceleration > -c_LensFlareRatio)
		{
			m_LensFlare.StartEffect(ELensFlareStart.RIGHT);
		}

		// For example, a slope of 0.375 gives (0.375 - 0.25) / 0.25 = 0.5; below the threshold the
		// phase is negative.
		m_LensFlare.SetPhase((Mathf.Abs(slope) - c_LensFlareRatio) / c_LensFlareRatio);

		m_LastAcceleration = slope;
	}

	/// <summary>
	/// FAST-mode lightning at random intervals: each strike creates the effect, plays thunder and
	/// flashes the screen, then schedules the next strike 5 to 12 s later.
	/// </summary>
	private void UpdateLightning()
	{
		if (CGameSettings.GameMode == EGameMode.FAST && Time.time > m_NextLightningTime)
		{
			m_NextLightningTime += UnityEngine.Random.Range(c_MinLightningTime, c_MaxLightningTime);

			// Integer Range excludes its maximum: x runs from -700 to 699, and the rotation from
			// -15 to 14 degrees.
			Vector3 layer = new Vector3(UnityEngine.Random.Range(-700, 700), 600.0f, 50.0f);
			Quaternion rot = Quaternion.Euler(0, 0, UnityEngine.Random.Range(-15, 15));
			GameObject.Instantiate(m_LightningEffectPrefab, layer, rot);

			m_LightningSound.Play();
			StartCoroutine(m_Fader.Flash());
		}
	}

	/// <summary>
	/// Once per level, at two or more crashes, starts fight-for-life bullet time when either object
	/// is 0.8 s or less from crashing.
	/// </summary>
	private void UpdateFightForLife()
	{
		if (!m_FightForLifeOccurred && !m_BulletTime.IsFightForLife() && !m_BulletTime.IsActive() && m_CrashHits >= 2)
		{
			if (m_PrimaryFO.GetCrashTime() - Time.time <= c_FightForLifeStart || m_SecondaryFO.GetCrashTime() - Time.time <= c_FightForLifeStart)
			{
				m_FightForLifeOccurred = true;
				m_BulletTime.StartFightForLife();
			}
		}
	}

	/// <summary>
	/// Shows or hides an effect object; null effects are ignored.
	/// </summary>
	private void SetEffectVisibility(GameObject effect, bool visible)
	{
		if (effect != null)
		{
			effect.SetActive(visible);
		}
	}

	/// <summary>
	/// Turns menu button popping on or off; when on, the first pop comes after the given delay.
	/// </summary>
	public void SetPauseButtonPopping(bool enabled, float delay = 0)
	{
		m_PauseButtonPopEnabled = enabled;
		if (enabled)
		{
			m_PauseButtonNextPopTime = Time.time + delay;
		}
	}

	/// <summary>
	/// Pops the menu buttons every c_PauseButtonPopsTime while enabled; it is called only from menu
	/// states.
	/// </summary>
	private void TimePauseButtonsPop()
	{
		if (m_PauseButtonPopEnabled && Time.time > m_PauseButtonNextPopTime)
		{
			m_PauseButtonNextPopTime = Time.time + c_PauseButtonPopsTime;
			StartCoroutine(PopPauseButtons());
		}
	}

	/// <summary>
	/// Pops quit, then replay 0.15 s later, then resume (twice the scale) and skip together after
	/// another 0.15 s, and waits for all four.
	/// </summary>
	private IEnumerator PopPauseButtons()
	{
		Coroutine popPlus = StartCoroutine(PopPauseButton(m_QuitButton, c_PauseButtonPopScale1));
		yield return new WaitForSeconds(c_PauseButtonPopDelayTime);
		Coroutine popMinus = StartCoroutine(PopPauseButton(m_ReplayButton, c_PauseButtonPopScale1));
		yield return new WaitForSeconds(c_PauseButtonPopDelayTime);
		Coroutine popMiddle = StartCoroutine(PopPauseButton(m_ResumeButton, c_PauseButtonPopScale2));
		Coroutine popSkip = StartCoroutine(PopPauseButton(m_SkipButton, c_PauseButtonPopScale1));

		yield return popPlus;
		yield return popMinus;
		yield return popMiddle;
		yield return popSkip;
	}

	/// <summary>
	/// Scales a button by 1 + curve(phase) × scale over 0.6 s, then restores its exact original
	/// scale; for example, a curve value of 1 with scale 0.25 gives 1.25 times.
	/// </summary>
	private IEnumerator PopPauseButton(GameObject button, float scale)
	{
		float startTime = Time.time;
		float phase = 0f;
		Vector3 baseScale = button.transform.localScale;
		do
		{
			phase = Mathf.Clamp01((Time.time - startTime) / c_PauseButtonPopTime);
			button.transform.localScale = baseScale * (1.0f + m_PauseButtonPopAnimation.Evaluate(phase) * scale);
			yield return 0;
		} while (phase < 1f);

		button.transform.localScale = baseScale;
	}

	/// <summary>
	/// Declining save-me: the panel hides, powerups and obstacles stop, and the round ends as game
	/// over.
	/// </summary>
	private void DismissSaveMe()
	{
		m_SaveMe.Hide();
		KillAllPowerups();
		KillAllObstacles();
		ChangeGameState(EGameState.GS_GAMEOVER);
		ShowLevelScore(false);
	}

	/// <summary>
	/// Central state setter. Entering GS_START restarts the countdown in classic mode, on FAST
	/// level 1 and after a pause; later FAST levels start without one.
	/// </summary>
	private void ChangeGameState(EGameState newState)
	{
		if (newState == EGameState.GS_START)
		{
			if (CGameSettings.GameMode != EGameMode.FAST || m_ActLevel == 1 || m_CountdownAfterPause)
			{
				m_Countdown.Restart();
			}
		}

		m_GameState = newState;
	}

	/// <summary>
	/// Wipes stats, store and tutorial progress. The reset flag stops the running round from being
	/// saved, and the current level is taken from the freshly reset statistics, or from the FAST
	/// start pack at level 1.
	/// </summary>
	public void DoResetGame()
	{
		m_DoResetGame = true;
		CStatistics.Reset();
		CStore.Reset();
		CTutorialSystem.ResetTutorialsShown();

		m_ActLevelTime = 0;
		m_LevelItemsSorted = 0;

		if (CGameSettings.GameMode == EGameMode.FAST)
		{
			m_ActLevelPack = CGameSettings.StartLevelPack;
			m_ActLevel = 1;
		}
		else
		{
			m_ActLevelPack = CStatistics.GetActLevelPack(CGameSettings.GameMode);
			m_ActLevel = CStatistics.GetActLevel(CGameSettings.GameMode);
		}

		m_StatsScreen.UpdateStatisticsTexts();

		m_Achievements.Reset();
		CPlatform.ResetAchievements();
	}

	/// <summary>
	/// Sets every localised text from CTextDB by id, commits the meshes, fits them to width, then
	/// has each subsystem update its own texts.
	/// </summary>
	public void SetAllTextByActLanguageSettings()
	{
		m_MainScreenCamera.GetComponent<CMain>().SetTextsByLanguageSettings();

		m_SandstormText_TextMesh.text = CTextDB.GetTextByID(1201);
		m_Earthquake_TextMesh.text = CTextDB.GetTextByID(1202);
		m_Swap_TextMesh.text = CTextDB.GetTextByID(1203);
		m_SplitText_TextMesh.text = CTextDB.GetTextByID(1204);
		m_SpeedText_TextMesh.text = CTextDB.GetTextByID(1205);
		m_Blackout_TextMesh.text = CTextDB.GetTextByID(1206);
		m_NextLevelAchievedText1.text = CTextDB.GetTextByID(532);
		m_NextLevelAchievedText2.text = CTextDB.GetTextByID(533);
		m_FinalRoundText1.text = CTextDB.GetTextByID(535);
		m_FinalRoundText2.text = CTextDB.GetTextByID(536);

		m_SandstormText_TextMesh.Commit();
		m_Earthquake_TextMesh.Commit();
		m_Swap_TextMesh.Commit();
		m_SplitText_TextMesh.Commit();
		m_SpeedText_TextMesh.Commit();
		m_Blackout_TextMesh.Commit();
		m_NextLevelAchievedText1.Commit();
		m_NextLevelAchievedText2.Commit();
		m_FinalRoundText1.Commit();
		m_FinalRoundText2.Commit();

		// Next-level text 2 is scaled to match text 1, so both lines share one size.
		CTextDB.ScaleTextToWidth(m_SandstormText_TextMesh, 860, 250);
		CTextDB.ScaleTextToWidth(m_Earthquake_TextMesh, 860, 250);
		CTextDB.ScaleTextToWidth(m_Swap_TextMesh, 860, 250);
		CTextDB.ScaleTextToWidth(m_SplitText_TextMesh, 860, 250);
		CTextDB.ScaleTextToWidth(m_SpeedText_TextMesh, 860, 250);
		CTextDB.ScaleTextToWidth(m_Blackout_TextMesh, 860, 250);
		CTextDB.ScaleTextToWidth(m_NextLevelAchievedText1, 760, 140);
		CTextDB.ScaleText(m_NextLevelAchievedText2, m_NextLevelAchievedText1);
		CTextDB.ScaleTextToWidth(m_FinalRoundText1, 760, 275);
		CTextDB.ScaleTextToWidth(m_FinalRoundText2, 760, 250);

		m_Corridors.SetPipeTexts();
		m_Countdown.SetTextsByLanguageSettings();
		m_BubbleText.SetTextsByLanguageSettings();
		m_BulletTime.SetTextsByLanguageSettings();
		m_SettingsScreen.SetTextsByLanguageSettings();
		m_StatsScreen.SetTextsByLanguageSettings();
		m_StoreScreen.SetTextsByLanguageSettings();
		m_GameEnd.SetTextsByLanguageSettings(CGameSettings.GameMode);
		m_TutorialSystem.SetTextsByLanguageSettings();
		m_UnlockScreen.SetTextsByLanguageSettings();
		m_ChallengesOverlay.SetTextsByLanguageSettings();
		m_RewardsOverlay.SetTextsByLanguageSettings();
		m_SaveMe.SetTextsByLanguageSettings();
	}

	/// <summary>
	/// Pipe help during play: it enters GS_ITEM_HELP, records the start time, dims the flying
	/// objects and animates the pipe, then shows its items.
	/// </summary>
	public IEnumerator ShowItemHelp(GameObject pipeGO)
	{
		m_TutorialSystem.ShowUIArrows(false);
		ChangeGameState(EGameState.GS_ITEM_HELP);
		m_ShowBubbleSound.Play();
		// The start time lets ExitItemHelp move all timers forward by the help's length.
		m_PausedTime = Time.time;

		pipeGO.GetComponent<CPipe>().SetSuckInAnimationPos(c_CrashFadeTime);
		pipeGO.GetComponent<CPipe>().SuckInAnimate(false);
		StartCoroutine(pipeGO.GetComponent<CPipe>().ScalePipeText(1.2f, 0.1f));
		StartCoroutine(FadeOutFlyingObject(m_PrimaryFO, c_CrashFadeTime));
		StartCoroutine(FadeOutFlyingObject(m_SecondaryFO, c_CrashFadeTime));
		m_PrimaryFO.OnPaused();
		m_SecondaryFO.OnPaused();

		yield return StartCoroutine(m_HelpSystem.ShowHelpItems(pipeGO.GetComponent<CPipe>()));
	}

	/// <summary>
	/// Hides the help items, fades the objects back, returns to play, and moves state, object and
	/// powerup timers forward by the time spent in help.
	/// </summary>
	public IEnumerator ExitItemHelp()
	{
		yield return StartCoroutine(m_HelpSystem.HideHelpItems());

		StartCoroutine(FadeInFlyingObject(m_PrimaryFO, 0.1f));
		StartCoroutine(FadeInFlyingObject(m_SecondaryFO, 0.1f));
		m_PrimaryFO.OnUnpaused();
		m_SecondaryFO.OnUnpaused();
		ChangeGameState(EGameState.GS_PLAYING);
		m_GameNewStateTime += (Time.time - m_PausedTime);
		m_PrimaryFO.IncreaseStateTime(Time.time - m_PausedTime);
		m_SecondaryFO.IncreaseStateTime(Time.time - m_PausedTime);
		m_PowerupTimeWarpStartTime += Time.time - m_PausedTime;
		m_PowerupMagicScrapStartTime += Time.time - m_PausedTime;
	}

	/// <summary>
	/// Same pipe animation as ShowItemHelp, but the state, flying objects and timers are left alone
	/// because it runs on the result screen.
	/// </summary>
	public IEnumerator ShowTutorialItemHelp(GameObject pipeGO)
	{
		m_ShowBubbleSound.Play();

		pipeGO.GetComponent<CPipe>().SetSuckInAnimationPos(c_CrashFadeTime);
		pipeGO.GetComponent<CPipe>().SuckInAnimate(false);
		StartCoroutine(pipeGO.GetComponent<CPipe>().ScalePipeText(1.2f, 0.1f));

		StartCoroutine(m_HelpSystem.ShowHelpItems(pipeGO.GetComponent<CPipe>()));

		yield return new WaitForSeconds(0.05f); //for m_TutorialHelpWaitForItems = true to have enough time to be evaluated in OnTouchDown
	}

	/// <summary>
	/// Closes the tutorial help. The first time, it shows the menu buttons again and marks the pipe
	/// as used, so the next Resume goes on to the next round; then it returns to GS_LEVELDONE.
	/// </summary>
	public IEnumerator ExitTutorialItemHelp()
	{
		yield return StartCoroutine(m_HelpSystem.HideHelpItems());
		yield return new WaitForSeconds(c_CrashFadeTime);

		m_TutorialSystem.ShowTutorialTexts(ETutorialType.HelpItems, true);
		if (!m_TutorialHelpPipeUsed)
		{
			m_TutorialHelpPipeUsed = true;
			yield return StartCoroutine(m_BubbleText.ShowPauseMenuButtons());
		}
		m_TutorialHelpWaitForItems = false;
		ChangeGameState(EGameState.GS_LEVELDONE);
	}

	public CFlyingObject GetPrimaryFO()
	{
		return m_PrimaryFO;
	}

	public CFlyingObject GetSecondaryFO()
	{
		return m_SecondaryFO;
	}

	/// <summary>
	/// Pauses the primary object during the scripted tutorials: the swipe tutorial's first item on
	/// level 1, and the first item on level 2 of the three-tube pack, which also shows the cactus
	/// tutorial.
	/// </summary>
	public void Event_FlyingObjectTutorial()
	{
		bool trickyCactusTutorialCondition = (m_TutorialSwipeShowing || CTutorialSystem.CanShowTutorial(ETutorialType.Swipe))
			&& (m_ActLevelPack == "2 tubes" || m_ActLevelPack == "kids 2 tubes")
			&& m_ActLevel == 1
			&& m_LevelItemIndex == 1;

		bool trickyCactusInSecondLevel = CTutorialSystem.CanShowTutorial(ETutorialType.Cactus)
			&& m_ActLevelPack == "3 tubes"
			&& m_ActLevel == 2
			&& m_LevelItemIndex == 1;

		if (trickyCactusTutorialCondition)
		{
			m_PrimaryFO.PauseFlying(true);
		}
		if (trickyCactusInSecondLevel)
		{
			m_PrimaryFO.PauseFlying(true);
			m_TutorialSystem.ShowTutorialTexts(ETutorialType.Cactus, true);
		}
	}

	/// <summary>
	/// Returns true only for a fixed list of device generations, one of them compared by raw
	/// integer value.
	/// </summary>
	public static bool CanVibrate()
	{
		return (iPhone.generation == iPhoneGeneration.iPhone ||
				iPhone.generation == iPhoneGeneration.iPhone3G ||
				iPhone.generation == iPhoneGeneration.iPhone3GS ||
				iPhone.generation == iPhoneGeneration.iPhone4 ||
				iPhone.generation == iPhoneGeneration.iPhone4S ||
				iPhone.generation == iPhoneGeneration.iPhone5 ||
				(int)iPhone.generation == 10001);
	}

	/// <summary>
	/// Vibrates through Handheld only when vibration is enabled in settings.
	/// </summary>
	public static void Vibrate()
	{
		if (CSettings.Vibrations)
		{
			Handheld.Vibrate();
		}
	}

	public CMusic GetMusicComponent()
	{
		return m_MusicComponent;
	}

	public CSound GetSoundComponent()
	{
		return m_SoundComponent;
	}

	public CCamera GetCamera()
	{
		return m_Camera;
	}

	public string GetActLevelPack()
	{
		return m_ActLevelPack;
	}

	public int GetActLevel()
	{
		return m_ActLevel;
	}

	/// <summary>
	/// Reads the current level definition, so it needs InitLevel to have run.
	/// </summary>
	public bool IsLastLevel()
	{
		return m_ActLevelDefinition.IsLast();
	}
}
