/*
 * Drives the overlay shown for a paused game, a round end, a game over and a web game end. Two
 * smoke planes sweep in around the reference position, the texts for the bubble type fade in, and
 * buttons fly out along a fixed path; hiding runs the same steps in reverse. ShowBubble stores the
 * bubble type, and every later step branches on it: which buttons fly, which texts fade and which
 * colliders become touchable. Score counters, best-score and new-record badges, a falling coin
 * rain and a send-challenge button are driven by separate public calls while the bubble is up.
 * Start must run first, because it caches the colliders, sprites and sprite ids that all of these
 * use.
 */
using UnityEngine;
using System.Collections;

public class CBubbleText : MonoBehaviour 
{
	public CChallengesOverlay m_Challenges;
	public CLayer m_SkipRoundLayer;
	public CLayerAlternator m_GameOverLayer;
	public CGameLogic m_GameLogic;
	public GameObject m_CoinPrefab;
	
	public GameObject m_LeftSmokeGO;
	public GameObject m_RightSmokeGO;
	public GameObject m_ResumeButtonGO;
	public GameObject m_ReplayButtonGO;
	public GameObject m_QuitButtonGO;
	public GameObject m_SkipButtonGO;
	public GameObject m_AppStoreButtonGO;
	
	public GameObject m_PauseText;
	public GameObject m_RoundFinished1Text;
	public GameObject m_RoundFinished2Text;
	public GameObject m_CoinsGainedText;
	public GameObject m_YourBalanceText;
	public GameObject m_CoinObject;
	public GameObject m_TotalScoreText;
	public tk2dTextMesh m_BestScore1Text;
	public tk2dTextMesh m_BestScore2Text;
	public tk2dTextMesh m_BestScore3Text;
	public tk2dSprite m_BestScoreTextBg;
	public tk2dTextMesh m_NewRecord1Text;
	public tk2dTextMesh m_NewRecord2Text;
	public tk2dTextMesh m_NewRecord3Text;
	public tk2dSprite m_NewRecordTextBg;
	public tk2dTextMesh m_SkipRoundText;
	public tk2dTextMesh m_BuyCoinsText;
	public tk2dTextMesh m_SkipRoundPriceText;
	
	public CTouchCollider m_SkipRoundArea;
	
	public CLayer m_ChallengeButton;
	public GameObject m_ChallengeButtonCollider;
	public tk2dTextMesh m_ChallengeText1;
	public tk2dTextMesh m_ChallengeText2;
	
	public AnimationCurve m_ButtonAnimation;
	public AnimationCurve m_ButtonRotationAnimation;
	public AnimationCurve m_ButtonHideAnimation;
	public AnimationCurve m_ButtonHideRotationAnimation;
	
	public AudioSource m_CoinsAudio;
	
	/// <summary>
	/// Cached own transform. The smoke planes are placed and snapped relative to its position.
	/// </summary>
	private Transform m_ReferenceTransform;
	
	private CTouchCollider m_ResumeButtonCollider;
	private CTouchCollider m_ReplayButtonCollider;
	private CTouchCollider m_QuitButtonCollider;
	private CTouchCollider m_SkipButtonCollider;
	private CTouchCollider m_AppStoreCollider;
	
	private tk2dSprite m_ResumeButtonSprite;
	private tk2dSprite m_ReplayButtonSprite;
	private tk2dSprite m_QuitButtonSprite;
	private tk2dSprite m_SkipButtonSprite;
	private tk2dSprite m_ChallengeButtonSprite;
	private tk2dSprite m_AppStoreButtonSprite;
	
	/// <summary>
	/// Written only by ShowBubble. Hiding reads it too, so the hide path always matches the last
	/// bubble shown.
	/// </summary>
	private EBubbleType m_BubbleType;
	
	/// <summary>
	/// Object under the current touch, or null after touch up. UpdateButtons compares each button
	/// against it to pick the pressed sprite.
	/// </summary>
	private GameObject m_TouchedGO;
	
	/// <summary>
	/// Scales captured in Start and restored by ResetPauseButtonsScale each time the buttons are
	/// shown.
	/// </summary>
	private Vector3 m_QuitButtonScale;	
	private Vector3 m_ReplayButtonScale;
	private Vector3 m_ResumeButtonScale;
	private Vector3 m_SkipButtonScale;
	
	/// <summary>
	/// Each pair holds a button's normal sprite id (read at Start) and its pressed id (looked up by
	/// name). UpdateButtons switches between the two.
	/// </summary>
	private int m_ResumeButtonSpriteId;
	private int m_ResumeButtonOverSpriteId;
	
	private int m_ReplayButtonSpriteId;
	private int m_ReplayButtonOverSpriteId;
	
	private int m_QuitButtonSpriteId;
	private int m_QuitButtonOverSpriteId;
	
	private int m_SkipButtonSpriteId;
	private int m_SkipButtonOverSpriteId;
	
	private int m_ChallengeButtonSpriteId;
	private int m_ChallengeButtonOverSpriteId;
	
	private int m_AppStoreButtonSpriteId;
	private int m_AppStoreButtonOverSpriteId;
	
	/// <summary>
	/// Set for the span from ShowPauseMenuButtons starting to HidePauseMenuButtons starting.
	/// ShowSendChallengeButton acts only while it is true.
	/// </summary>
	private bool m_ShowingPauseButtons;
	
	/// <summary>
	/// Guards the challenge button so its FadeIn and FadeOut each start at most once per show and
	/// hide.
	/// </summary>
	private bool m_ShowingSendChallengeButton;
	
	/// <summary>
	/// Set by ForceHideTexts and cleared by ShowBubble. While true, HideTexts fades only the coin,
	/// the coins-gained text and the score.
	/// </summary>
	private bool m_ForceHiddenTexts;
	
	/// <summary>
	/// Coin rain state: one sprite per coin, a coin count for each of five columns, and a fall
	/// speed per column. Coins are stored column after column, so walking the counts in order walks
	/// the sprite array.
	/// </summary>
	private tk2dSprite[] m_CoinsRainSprites;
	private int[] m_CoinsRainColumnsCount;
	private float[] m_CoinsRainColumnsSpeeds;
	
	/// <summary>
	/// Each smoke plane starts this far from the reference x, plus half its start width, on its own
	/// side.
	/// </summary>
	private const float c_SmokeStartPosX = 1024.0f;
	
	private const int c_SmokeStartWidth = 1006;
	private const int c_SmokeStartHeight = 748;
	
	/// <summary>
	/// End size of each smoke plane. Both planes interpolate linearly between the start size and
	/// this size.
	/// </summary>
	private const int c_SmokeEndWidth = 2011;
	private const int c_SmokeEndHeight = 1496;
	
	/// <summary>
	/// Four waypoints for the flying buttons. Button i travels from point i to point i+1, so at
	/// most three buttons fit on the path.
	/// </summary>
	private const int c_PauseMenuButtonsPoint1X = -459;
	private const int c_PauseMenuButtonsPoint1Y = 603;
	
	private const int c_PauseMenuButtonsPoint2X = -633;
	private const int c_PauseMenuButtonsPoint2Y = 376;
	
	private const int c_PauseMenuButtonsPoint3X = -704;
	private const int c_PauseMenuButtonsPoint3Y = 120;
	
	private const int c_PauseMenuButtonsPoint4X = -719;
	private const int c_PauseMenuButtonsPoint4Y = -167;
	
	/// <summary>
	/// Duration of the smoke sweep in each direction.
	/// </summary>
	private const float c_SmokeInvasionTime = 0.2f;
	
	private const float c_ObjectFadeInTime = 0.2f;
	
	/// <summary>
	/// Scaled by c_ButtonAnimationLength / 3 in ShowPauseMenuButtons. That gives 0.15 * 1 / 3 =
	/// 0.05 s between one button starting and the next.
	/// </summary>
	private const float c_ButtonEmergeTime = 0.15f;
	private const float c_ButtonAnimationLength = 1.0f;
	
	/// <summary>
	/// The hide animation lasts this fraction of the show animation's length.
	/// </summary>
	private const float c_ButtonHideRatio = 0.5f;
	
	/// <summary>
	/// ShowCoinsRain puts c_CoinsRainCount / 5 coins in each of five columns. Only a multiple of
	/// five gives every coin a position.
	/// </summary>
	private const int c_CoinsRainCount = 15;
	
	
	// Use this for initialization
	void Start () 
	{		
		// Caches the button scales, colliders, sprites and both sprite ids per button. Every show,
		// hide and touch path reads these caches.
		m_ReferenceTransform = transform;
		
		m_QuitButtonScale = m_QuitButtonGO.transform.localScale;	
		m_ReplayButtonScale = m_ReplayButtonGO.transform.localScale;
		m_ResumeButtonScale = m_ResumeButtonGO.transform.localScale;
		m_SkipButtonScale = m_SkipButtonGO.transform.localScale;
		
		
		m_QuitButtonCollider = m_QuitButtonGO.GetComponent<CTouchCollider>();
		m_ReplayButtonCollider = m_ReplayButtonGO.GetComponent<CTouchCollider>();
		m_ResumeButtonCollider = m_ResumeButtonGO.GetComponent<CTouchCollider>();
		m_SkipButtonCollider = m_SkipButtonGO.GetComponent<CTouchCollider>();
		m_AppStoreCollider = m_AppStoreButtonGO.GetComponent<CTouchCollider>();
		
		m_QuitButtonSprite = m_QuitButtonGO.GetComponent<tk2dSprite>();
		m_ReplayButtonSprite = m_ReplayButtonGO.GetComponent<tk2dSprite>();
		m_ResumeButtonSprite = m_ResumeButtonGO.GetComponent<tk2dSprite>();
		m_SkipButtonSprite = m_SkipButtonGO.GetComponent<tk2dSprite>();
		m_ChallengeButtonSprite = m_ChallengeButton.GetComponent<tk2dSprite>();
		m_AppStoreButtonSprite = m_AppStoreButtonGO.GetComponent<tk2dSprite>();
		
		m_QuitButtonSpriteId = m_QuitButtonSprite.spriteId;
		m_ReplayButtonSpriteId = m_ReplayButtonSprite.spriteId;
		m_ResumeButtonSpriteId = m_ResumeButtonSprite.spriteId;
		m_SkipButtonSpriteId = m_SkipButtonSprite.spriteId;
		m_ChallengeButtonSpriteId = m_ChallengeButtonSprite.spriteId;
		m_AppStoreButtonSpriteId = m_AppStoreButtonSprite.spriteId;
		
		// Pressed-state ids are found by name in each sprite's collection. UpdateButtons swaps
		// them in while the button is touched.
		m_QuitButtonOverSpriteId = m_QuitButtonSprite.GetSpriteIdByName("button_quit2");
		m_ReplayButtonOverSpriteId = m_ReplayButtonSprite.GetSpriteIdByName("button_replay2");
		m_ResumeButtonOverSpriteId = m_ResumeButtonSprite.GetSpriteIdByName("button_play2");
		m_SkipButtonOverSpriteId = m_SkipButtonSprite.GetSpriteIdByName("button_skip2");
		m_ChallengeButtonOverSpriteId = m_ChallengeButtonSprite.GetSpriteIdByName("button_chall2");
		m_AppStoreButtonOverSpriteId = m_AppStoreButtonSprite.GetSpriteIdByName("button_appstore2");
		
		// OnTouch handlers compare CStore.GetCoinsCount() against this same 5000.
		m_SkipRoundPriceText.text = 5000.ToString();
		m_SkipRoundPriceText.Commit();
	}
	
	/// <summary>
	/// Resets the smoke before starting any coroutine. The smoke, button and text coroutines then
	/// run at the same time.
	/// </summary>
	public void ShowBubble(EBubbleType bubbleType)
	{
		m_ForceHiddenTexts = false;
		
		m_BubbleType = bubbleType;
		
		// Must come before MoveSmokeToCenter. That coroutine moves the planes by velocity from
		// wherever they are, so it relies on the start positions and scales set here.
		SetupAnimStart();
		
		StartCoroutine("MoveSmokeToCenter");
		
		// Only PAUSE_GAME shows its buttons automatically. Other bubble types need a
		// ShowPauseMenuButtonExtern call.
		if(bubbleType == EBubbleType.PAUSE_GAME)
		{
			StartCoroutine("ShowPauseMenuButtons");
		}
		
		StartCoroutine("FadeinAllObjects");
	}
	
	/// <summary>
	/// Turns off every button's touch before the animation starts, so nothing can be pressed while
	/// it plays. Both coroutines start without waiting, so this returns at once.
	/// </summary>
	public void HideBubble()
	{
		m_ResumeButtonCollider.m_Touchable = false;
		m_ReplayButtonCollider.m_Touchable = false;
		m_QuitButtonCollider.m_Touchable = false;
		m_SkipButtonCollider.m_Touchable = false;
		m_SkipRoundArea.m_Touchable = false;
		m_AppStoreCollider.m_Touchable = false;
		
		StartCoroutine("MoveSmokeAway");
		StartCoroutine("HidePauseMenuButtons");
	}
	
	/// <summary>
	/// Same as HideBubble, but the caller can yield on it. The smoke sweep and the button hide run
	/// together, and this finishes only after the buttons, then the smoke, are done.
	/// </summary>
	public IEnumerator HideBubbleWithWait()
	{
		m_ResumeButtonCollider.m_Touchable = false;
		m_ReplayButtonCollider.m_Touchable = false;
		m_QuitButtonCollider.m_Touchable = false;
		m_SkipButtonCollider.m_Touchable = false;
		m_SkipRoundArea.m_Touchable = false;
		m_AppStoreCollider.m_Touchable = false;
		
		Coroutine moveCoroutine = StartCoroutine("MoveSmokeAway");
		yield return StartCoroutine("HidePauseMenuButtons");
		yield return moveCoroutine;
	}
	
	/// <summary>
	/// With levelEnd, the round-finished texts are hidden. Otherwise, when showScore is set, the
	/// game-over layer is hidden. With showScore, the score texts, coin and app store sprite get
	/// full alpha, and the score counts up from 0 to firstScore over time seconds.
	/// </summary>
	public void ChangeRoundEndText(bool showScore, bool levelEnd, int firstScore, float time)
	{
		if(levelEnd)
		{
			m_RoundFinished1Text.renderer.enabled = false;
			m_RoundFinished2Text.renderer.enabled = false;
		}
		else if(showScore)
		{
			m_GameOverLayer.SetVisible(false);
		}
		
		if(showScore)
		{
			m_CoinsGainedText.renderer.enabled = true;
			tk2dTextMesh tm = m_CoinsGainedText.GetComponent<tk2dTextMesh>();
			Color color = tm.color;
			color.a = 1.0f;
			tm.color = color;
			tm.Commit();
			
			m_TotalScoreText.renderer.enabled = true;
			tm = m_TotalScoreText.GetComponent<tk2dTextMesh>();
			color = tm.color;
			color.a = 1.0f;
			tm.color = color;
			tm.Commit();
		
			m_CoinObject.renderer.enabled = true;
			m_CoinObject.GetComponent<CSpriteAnim>().StartAnim(false);
			color = m_CoinObject.GetComponent<tk2dSprite>().color;
			color.a = 1.0f;
			m_CoinObject.GetComponent<tk2dSprite>().color = color;
			
			color = m_AppStoreButtonSprite.color;
			color.a = 1.0f;
			m_AppStoreButtonSprite.color = color;
			
			// Counts from 0. The later ChangeRoundEndTextSDEnd or ChangeRoundEndScoreText calls
			// continue from a value the caller gives.
			StartCoroutine(RoundEndScoreCounter(0, firstScore, time));
		}
	}
	
	/// <summary>
	/// Swaps the coins-gained label for the balance label and sets the score text to startVal.
	/// After a 0.5 s pause it plays the bonus sound and counts to endVal.
	/// </summary>
	public IEnumerator ChangeRoundEndTextSDEnd(int startVal, int endVal, float time)
	{
		m_CoinsGainedText.renderer.enabled = false;
		m_YourBalanceText.renderer.enabled = true;
			
		tk2dTextMesh tm = m_YourBalanceText.GetComponent<tk2dTextMesh>();
		Color color = tm.color;
		color.a = 1.0f;
		tm.color = color;
		tm.Commit();
		
		
		tm = m_TotalScoreText.GetComponent<tk2dTextMesh>();
		tm.text = startVal.ToString();
		tm.Commit();
		
		yield return new WaitForSeconds(0.5f);
		
		m_GameLogic.m_BonusItemSound.Play();
		
		StartCoroutine(RoundEndScoreCounter(startVal, endVal, time));
	}
	
	public void ChangeRoundEndScoreText(int startVal, int endVal, float time)
	{
		StartCoroutine(RoundEndScoreCounter(startVal, endVal, time));
	}
	
	/// <summary>
	/// Grows the text scale to 1.3 times over 0.1 s, then shrinks it back over 0.1 s. The last
	/// assignment restores the exact start scale, since the final loop frame stops short of phase
	/// 1.
	/// </summary>
	IEnumerator RoundEndScorePop(tk2dTextMesh totalScoreTextMesh)
	{
		float popHalfTime = 0.1f;
		float popEnlarger = 0.3f;
		
		Vector3 startTextScale = totalScoreTextMesh.scale;
		float startTime = Time.time;
		while(Time.time - startTime < popHalfTime)
		{
			float phase = (Time.time - startTime) / popHalfTime;
			totalScoreTextMesh.scale = startTextScale + startTextScale * popEnlarger * phase;
			totalScoreTextMesh.Commit();
			yield return 0;
		}
		
		startTime = Time.time;
		while(Time.time - startTime < popHalfTime)
		{
			float phase = (Time.time - startTime) / popHalfTime;
			totalScoreTextMesh.scale = startTextScale + startTextScale * popEnlarger * (1.0f - phase);
			totalScoreTextMesh.Commit();
			yield return 0;
		}
		
		totalScoreTextMesh.scale = startTextScale;
		totalScoreTextMesh.Commit();
	}
	
	/// <summary>
	/// Shows startVal + floor((endVal - startVal) * elapsed / time) each frame. Example: 0 to 1000
	/// over 2 s shows 250 at 0.5 s. After the loop the exact endVal is written. With time zero or
	/// below, the loop is skipped and endVal appears at once.
	/// </summary>
	IEnumerator RoundEndScoreCounter(int startVal, int endVal, float time)
	{
		tk2dTextMesh totalScoreTextMesh = m_TotalScoreText.GetComponent<tk2dTextMesh>();
		// Started by name with an argument, so the pop runs alongside the counting.
		StartCoroutine("RoundEndScorePop", totalScoreTextMesh);

		float startTime = Time.time;
		
		while(Time.time - startTime < time)
		{
			float phase = (Time.time - startTime) / time;
			int val = startVal + Mathf.FloorToInt((endVal - startVal) * phase);
			
			totalScoreTextMesh.text = val.ToString();
			totalScoreTextMesh.Commit();
			
			yield return 0;
		}
		
		totalScoreTextMesh.text = endVal.ToString();
		totalScoreTextMesh.Commit();
	}
	
	/// <summary>
	/// Returns the Coroutine so the caller can yield until every button has landed.
	/// </summary>
	public Coroutine ShowPauseMenuButtonExtern()
	{
		return StartCoroutine("ShowPauseMenuButtons");
	}
	
	/// <summary>
	/// Shows both smoke planes at start size, one on each side of the reference position. Example:
	/// with the reference at x 0, the left plane sits at -1527 and the right at 1527, from 1024 +
	/// 1006 / 2 using integer division.
	/// </summary>
	void SetupAnimStart()
	{
		m_LeftSmokeGO.renderer.enabled = true;
		m_RightSmokeGO.renderer.enabled = true;
		
		m_LeftSmokeGO.transform.localScale = new Vector3(
			c_SmokeStartWidth,
			c_SmokeStartHeight,
			1.0f
			);
	
		m_RightSmokeGO.transform.localScale = new Vector3(
			c_SmokeStartWidth,
			c_SmokeStartHeight,
			1.0f
			);
		
		Vector3 pos = m_LeftSmokeGO.transform.position;
		
		pos.x = m_ReferenceTransform.position.x - (c_SmokeStartPosX + c_SmokeStartWidth/2);
		pos.y = m_ReferenceTransform.position.y;
		
		m_LeftSmokeGO.transform.position = pos;
		
		pos = m_RightSmokeGO.transform.position;		
		pos.x = m_ReferenceTransform.position.x + (c_SmokeStartPosX + c_SmokeStartWidth/2);
		pos.y = m_ReferenceTransform.position.y;
		
		m_RightSmokeGO.transform.position = pos;
	}
	
	IEnumerator MoveSmokeToCenter()
	{
		// Covers 1527 units in 0.2 s, so 7635 units per second.
		float translationVelocity = (c_SmokeStartPosX + c_SmokeStartWidth/2) / c_SmokeInvasionTime;
		float startTime = Time.time;
		while(Time.time - startTime < c_SmokeInvasionTime)
		{
			float phase = (Time.time - startTime) / c_SmokeInvasionTime;
			
			m_LeftSmokeGO.transform.localScale = new Vector3(
				c_SmokeStartWidth + (c_SmokeEndWidth - c_SmokeStartWidth) * phase,
				c_SmokeStartHeight + (c_SmokeEndHeight - c_SmokeStartHeight) * phase,
				1.0f
				);
				
			// Translate moves along the plane's own axes. The sweep's final placement does not
			// depend on it, because the left plane is snapped to the reference x afterwards.
			m_LeftSmokeGO.transform.Translate(-translationVelocity * Time.deltaTime, 0.0f, 0.0f);
			
			m_RightSmokeGO.transform.localScale = new Vector3(
				c_SmokeStartWidth + (c_SmokeEndWidth - c_SmokeStartWidth) * phase,
				c_SmokeStartHeight + (c_SmokeEndHeight - c_SmokeStartHeight) * phase,
				1.0f
				);
				
			m_RightSmokeGO.transform.Translate(translationVelocity * Time.deltaTime, 0.0f, 0.0f);
			
			yield return 0;
		}
		
		// Snaps to the exact end state, because frame timing never lands on phase 1. Only the left
		// plane stays visible and starts shaking.
		Vector3 pos = m_LeftSmokeGO.transform.position;
		pos.x = m_ReferenceTransform.position.x;
		
		m_LeftSmokeGO.transform.position = pos;
		
		m_LeftSmokeGO.transform.localScale = new Vector3(
			c_SmokeEndWidth,
			c_SmokeEndHeight,
			1.0f
			);
	
		m_RightSmokeGO.renderer.enabled = false;
		
		m_LeftSmokeGO.GetComponent<CPlaneShake>().StartShaking();

		yield return 0;
	}
	
	/// <summary>
	/// Starts the text fade-out first. The shake stops before the planes move, and the right plane
	/// is shown again. Both planes then shrink back toward start size while moving. Positions are
	/// not restored here; SetupAnimStart does that on the next show.
	/// </summary>
	IEnumerator MoveSmokeAway()
	{
		HideTexts();
		
		float translationVelocity = (c_SmokeStartPosX + c_SmokeStartWidth/2) / c_SmokeInvasionTime;
		float startTime = Time.time;
		
		m_LeftSmokeGO.GetComponent<CPlaneShake>().StopShaking();	
		m_RightSmokeGO.renderer.enabled = true;
		
		while(Time.time - startTime < c_SmokeInvasionTime)
		{
			float phase = (Time.time - startTime) / c_SmokeInvasionTime;
			
			m_LeftSmokeGO.transform.localScale = new Vector3(
				c_SmokeEndWidth + (c_SmokeStartWidth - c_SmokeEndWidth) * phase,
				c_SmokeEndHeight + (c_SmokeStartHeight - c_SmokeEndHeight) * phase,
				1.0f
				);
			
			m_LeftSmokeGO.transform.Translate(translationVelocity * Time.deltaTime, 0.0f, 0.0f);
			
			m_RightSmokeGO.transform.localScale = new Vector3(
				c_SmokeEndWidth + (c_SmokeStartWidth - c_SmokeEndWidth) * phase,
				c_SmokeEndHeight + (c_SmokeStartHeight - c_SmokeEndHeight) * phase,
				1.0f
				);
			
			m_RightSmokeGO.transform.Translate(-translationVelocity * Time.deltaTime, 0.0f, 0.0f);
			
			yield return 0;
		}
		
		m_LeftSmokeGO.renderer.enabled = false;
		m_RightSmokeGO.renderer.enabled = false;

		yield return 0;
	}
	
	/// <summary>
	/// Texts appear 0.1 s after the smoke starts.
	/// </summary>
	IEnumerator FadeinAllObjects()
	{
		yield return new WaitForSeconds(0.1f);
		
		ShowTexts();
	}
	
	/// <summary>
	/// Chooses the buttons for the bubble type and stacks them on the first waypoint. They are
	/// released one after another along the curve path and become touchable only after the whole
	/// animation ends.
	/// </summary>
	public IEnumerator ShowPauseMenuButtons()
	{
		m_ShowingPauseButtons = true;
		
		ResetPauseButtonsScale();
		
		// The challenge button appears here only if m_Challenges reports it ready. Otherwise a
		// later ShowSendChallengeButton call can show it while the buttons are up.
		if(m_BubbleType == EBubbleType.ROUND_END && m_Challenges.DataLoadedAndCanChallenge())
		{
			m_ShowingSendChallengeButton = true;
			
			StartCoroutine(m_ChallengeButton.FadeIn(c_ObjectFadeInTime, false));
		}
		
		GameObject[] buttons;
		
		
		// Game over and web game end replace resume with skip, and drop skip in FAST mode or on
		// the last level. HidePauseMenuButtons repeats this choice, so the two lists must stay in
		// step.
		if(m_BubbleType == EBubbleType.GAME_OVER || m_BubbleType == EBubbleType.WEB_GAME_END)
		{
			if(CGameSettings.GameMode == EGameMode.FAST || m_GameLogic.IsLastLevel())
			{
				buttons = new GameObject[]
				{
					m_QuitButtonGO,
					m_ReplayButtonGO
				};		
			}
			else
			{
		
				buttons = new GameObject[]
				{
					m_QuitButtonGO,
					m_ReplayButtonGO,
					m_SkipButtonGO
				};
			}
		}
		else
		{
			buttons = new GameObject[]
			{
				m_QuitButtonGO,
				m_ReplayButtonGO,
				m_ResumeButtonGO
			};
		}
		
		
		Vector3[] buttonPositions = new Vector3[4]
		{
			new Vector3(c_PauseMenuButtonsPoint1X, c_PauseMenuButtonsPoint1Y, 96.0f),	
			new Vector3(c_PauseMenuButtonsPoint2X, c_PauseMenuButtonsPoint2Y, 96.0f),
			new Vector3(c_PauseMenuButtonsPoint3X, c_PauseMenuButtonsPoint3Y, 96.0f),
			new Vector3(c_PauseMenuButtonsPoint4X, c_PauseMenuButtonsPoint4Y, 96.0f)
		};
		
		// Renderers set here are overridden each frame by the loop below for the buttons in the
		// list. Resume, skip and app store outside the list keep these settings.
		if(m_BubbleType == EBubbleType.GAME_OVER || m_BubbleType == EBubbleType.WEB_GAME_END)
		{
			m_ResumeButtonGO.renderer.enabled = false;
		}
		else
		{
			m_ResumeButtonGO.renderer.enabled = true;
		}
		m_ReplayButtonGO.renderer.enabled = true;
		m_QuitButtonGO.renderer.enabled = true;
		m_SkipButtonGO.renderer.enabled = CGameSettings.GameMode != EGameMode.FAST && !m_GameLogic.IsLastLevel() && m_BubbleType == EBubbleType.GAME_OVER;
		m_AppStoreButtonGO.renderer.enabled = m_BubbleType == EBubbleType.WEB_GAME_END;
		
		foreach(GameObject button in buttons)
		{
			button.transform.position = buttonPositions[0];
		}
		
		bool skipRoundFadingIn = false;
		
		// For three buttons: emergeTime is 0.05 s and the total is 1.0 s. For two buttons, the
		// total is 0.667 s.
		float emergeTime = c_ButtonEmergeTime * c_ButtonAnimationLength / 3.0f;
		float animationLength = (c_ButtonAnimationLength / 3.0f) * buttons.Length;
		float startTime = Time.time;
		while(Time.time - startTime < animationLength)
		{
			float time = Time.time - startTime;
			
			// Index of the newest released button. Example: at 0.07 s it is 1, so buttons 0 and 1
			// move and show.
			int buttonIndex = Mathf.Min(buttons.Length - 1, (int)(time / emergeTime));
			
			for(int i = 0; i <= buttonIndex; i++)
			{
				// Each button's curve time starts at its own release time and is scaled by a 1/3 s
				// segment. Example: button 1 at 0.2 s gets (0.2 - 0.05) / 0.333 = 0.45.
				float phase = (time - emergeTime * i) / (c_ButtonAnimationLength / 3.0f);
				
				float positionPhase = m_ButtonAnimation.Evaluate(phase);
				float rotationPhase = m_ButtonRotationAnimation.Evaluate(phase);
				
				Vector3 fromPos = buttonPositions[i];
				Vector3 toPos = buttonPositions[i+1];
				buttons[i].transform.position = fromPos + (toPos - fromPos) * positionPhase;
				buttons[i].transform.rotation = Quaternion.Euler(0.0f, 0.0f, rotationPhase * 360.0f);
			}
			
			for(int i = 0; i < buttons.Length; i++)
			{
				buttons[i].renderer.enabled = i <= buttonIndex;
			}
		
			// The skip-round layer fades in once, after the first third of a second, and only for
			// a skippable game over. Its touch area becomes active at the same moment.
			if(!skipRoundFadingIn && (CGameSettings.GameMode != EGameMode.FAST && !m_GameLogic.IsLastLevel() && m_BubbleType == EBubbleType.GAME_OVER)  && time > c_ButtonAnimationLength / 3.0f)
			{
				skipRoundFadingIn = true;
				StartCoroutine(m_SkipRoundLayer.FadeIn(c_ObjectFadeInTime, false));		
				m_SkipRoundArea.m_Touchable = true;
			}
			
			yield return 0; 
		}
		
		// Touch is enabled only after the loop, and only for the buttons this bubble type shows.
		m_ResumeButtonCollider.m_Touchable = !(m_BubbleType == EBubbleType.GAME_OVER || m_BubbleType == EBubbleType.WEB_GAME_END);
		m_ReplayButtonCollider.m_Touchable = true;
		m_QuitButtonCollider.m_Touchable = true;
		m_SkipButtonCollider.m_Touchable = m_BubbleType == EBubbleType.GAME_OVER && CGameSettings.GameMode != EGameMode.FAST && !m_GameLogic.IsLastLevel();
		m_AppStoreCollider.m_Touchable = m_BubbleType == EBubbleType.WEB_GAME_END;
	}
	
	/// <summary>
	/// Turns off every collider, then sends the buttons off along the path. The first button in the
	/// list moves fastest and disappears first. At the end all button renderers are turned off.
	/// </summary>
	public IEnumerator HidePauseMenuButtons()
	{
		m_ShowingPauseButtons = false;
		HideSendChallengeButton();
		
		GameObject[] buttons;
		
		if(m_BubbleType == EBubbleType.GAME_OVER || m_BubbleType == EBubbleType.WEB_GAME_END)
		{
			if(CGameSettings.GameMode == EGameMode.FAST || m_GameLogic.IsLastLevel())
			{
				buttons = new GameObject[]
				{
					m_QuitButtonGO,
					m_ReplayButtonGO
				};	
			}
			else
			{
				
				buttons = new GameObject[]
				{
					m_QuitButtonGO,
					m_ReplayButtonGO,
					m_SkipButtonGO
				};
			}
		}
		else
		{
			buttons = new GameObject[]
			{
				m_QuitButtonGO,
				m_ReplayButtonGO,
				m_ResumeButtonGO
			};
		}
		
		
		Vector3[] buttonPositions = new Vector3[]
		{
			new Vector3(c_PauseMenuButtonsPoint1X, c_PauseMenuButtonsPoint1Y, 96.0f),	
			new Vector3(c_PauseMenuButtonsPoint2X, c_PauseMenuButtonsPoint2Y, 96.0f),
			new Vector3(c_PauseMenuButtonsPoint3X, c_PauseMenuButtonsPoint3Y, 96.0f),
			new Vector3(c_PauseMenuButtonsPoint4X, c_PauseMenuButtonsPoint4Y, 96.0f)
		};
		
		m_ResumeButtonCollider.m_Touchable = false;
		m_ReplayButtonCollider.m_Touchable = false;
		m_QuitButtonCollider.m_Touchable = false;
		m_SkipButtonCollider.m_Touchable = false;
		m_SkipRoundArea.m_Touchable = false;
		m_AppStoreCollider.m_Touchable = false;
		
		// For three buttons: (1 / 3) * 3 * 0.5 = 0.5 s.
		float animationLength = (c_ButtonAnimationLength / 3.0f) * buttons.Length * c_ButtonHideRatio;
		float startTime = Time.time;
		while(Time.time - startTime < animationLength)
		{
			for(int i = 0; i < buttons.Length; i++)
			{
				GameObject button = buttons[i];
				
				// The speed factor falls with the index. For three buttons, button 0 runs 1.667
				// times as fast, button 1 runs 1.333 times, and button 2 runs 1.0 times. Button 0
				// reaches phase 1 at 0.3 s and is hidden from then on.
				float phase = (1.0f + (buttons.Length - i - 1) / 3.0f) * ((Time.time - startTime) / animationLength);

				float positionPhase = m_ButtonHideAnimation.Evaluate(phase);
				float rotationPhase = m_ButtonHideRotationAnimation.Evaluate(phase);
				
				// While the curve value is at most 1, motion is measured from the first waypoint.
				// Above 1 it extrapolates from the button's own waypoint.
				Vector3 fromPos = buttonPositions[ positionPhase > 1.0f ? i : 0];
				Vector3 toPos = buttonPositions[i+1];
				
				buttons[i].transform.position = fromPos + (toPos - fromPos) * positionPhase;
				buttons[i].transform.rotation = Quaternion.Euler(0.0f, -180f, rotationPhase * 740.0f);
				
				button.renderer.enabled = phase <= 1.0f;
			}
			
			// Every button moves each frame.
			yield return 0;
		}
		
		m_ResumeButtonGO.renderer.enabled = false;
		m_ReplayButtonGO.renderer.enabled = false;
		m_QuitButtonGO.renderer.enabled = false;
		m_SkipButtonGO.renderer.enabled = false;
	}
	
	/// <summary>
	/// Puts a shaking object back at its rest position and fades its material alpha from 0 to 1.
	/// Shaking restarts only once the object is fully visible.
	/// </summary>
	IEnumerator FadeinObject(GameObject go)
	{
		CLineShake lineShakeComponent = go.GetComponent<CLineShake>();	
		if(lineShakeComponent)
		{
			go.transform.position = lineShakeComponent.GetInitialPosition();
		}
		
		CPlaneShake planeShakeComponent = go.GetComponent<CPlaneShake>();	
		if(planeShakeComponent)
		{
			go.transform.position = planeShakeComponent.GetInitialPosition();
		}
		
		float startTime = Time.time;
		
		go.renderer.enabled = true;
		
		Color clr = go.renderer.material.color;
		clr.a = 0.0f;
		go.renderer.material.color = clr;
		
		while(Time.time - startTime < c_ObjectFadeInTime)
		{
			float a = (Time.time - startTime) / c_ObjectFadeInTime;
			clr.a = a;
			
			go.renderer.material.color = clr;
			
			yield return 0; 
		}
		
		clr.a = 1.0f;	
		go.renderer.material.color = clr;
		
		if(lineShakeComponent)
		{
			lineShakeComponent.StartShaking();
		}	
		
		if(planeShakeComponent)
		{
			planeShakeComponent.StartShaking();
		}
	}
	
	/// <summary>
	/// Stops any shake first, then fades alpha to 0 and hides the renderer. It uses the tk2dSprite
	/// color when one exists, and the material color otherwise.
	/// </summary>
	IEnumerator FadeoutObject(GameObject go)
	{
		CLineShake lineShakeComponent = go.GetComponent<CLineShake>();	
		if(lineShakeComponent)
		{
			lineShakeComponent.StopShaking();
		}
		
		CPlaneShake planeShakeComponent = go.GetComponent<CPlaneShake>();	
		if(planeShakeComponent)
		{
			planeShakeComponent.StopShaking();
		}
		
		float startTime = Time.time;
		
		tk2dSprite spriteComponent = go.GetComponent<tk2dSprite>();	
		
		if(spriteComponent == null)
		{
			Color clr = go.renderer.material.color;
			clr.a = 1.0f;
			go.renderer.material.color = clr;
			
			while(Time.time - startTime < c_ObjectFadeInTime)
			{
				float a = (Time.time - startTime) / c_ObjectFadeInTime;
				clr.a = 1.0f - a;
				go.renderer.material.color = clr;
				
				yield return 0; 
			}
			
			clr.a = 0.0f;	
			go.renderer.material.color = clr;
		
			go.renderer.enabled = false;
		}
		else
		{
			Color clr = spriteComponent.color;
			clr.a = 1.0f;
			spriteComponent.color = clr;
			
			while(Time.time - startTime < c_ObjectFadeInTime)
			{
				float a = (Time.time - startTime) / c_ObjectFadeInTime;
				clr.a = 1.0f - a;
				spriteComponent.color = clr;

				yield return 0; 
			}
			
			clr.a = 0.0f;	
			spriteComponent.color = clr;
		
			go.renderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Alpha follows elapsed time from 0 to 1, whatever the alpha was before. Each change is
	/// committed so the mesh picks up the new color.
	/// </summary>
	IEnumerator FadeinText(tk2dTextMesh textMesh)
	{
		CLineShake lineShakeComponent = textMesh.GetComponent<CLineShake>();	
		if(lineShakeComponent)
		{
			textMesh.transform.position = lineShakeComponent.GetInitialPosition();
		}
		
		CPlaneShake planeShakeComponent = textMesh.GetComponent<CPlaneShake>();	
		if(planeShakeComponent)
		{
			textMesh.transform.position = planeShakeComponent.GetInitialPosition();
		}
		
		float startTime = Time.time;
		
		textMesh.gameObject.renderer.enabled = true;
		
		Color clr = textMesh.color;
		
		while(Time.time - startTime < c_ObjectFadeInTime)
		{
			float a = (Time.time - startTime) / c_ObjectFadeInTime;
			clr.a = a;
			
			textMesh.color = clr;
			textMesh.Commit();
			
			yield return 0; 
		}
		
		clr.a = 1.0f;	
		textMesh.color = clr;
		textMesh.Commit();
		
		if(lineShakeComponent)
		{
			lineShakeComponent.StartShaking();
		}	
		
		if(planeShakeComponent)
		{
			planeShakeComponent.StartShaking();
		}
	}
	
	/// <summary>
	/// An already hidden text is skipped, so its shake and color stay untouched.
	/// </summary>
	IEnumerator FadeoutText(tk2dTextMesh textMesh)
	{
		if(!textMesh.gameObject.renderer.enabled)
		{
			yield break;
		}
		
		CLineShake lineShakeComponent = textMesh.GetComponent<CLineShake>();	
		if(lineShakeComponent)
		{
			lineShakeComponent.StopShaking();
		}
		
		CPlaneShake planeShakeComponent = textMesh.GetComponent<CPlaneShake>();	
		if(planeShakeComponent)
		{
			planeShakeComponent.StopShaking();
		}
		
		float startTime = Time.time;
		
		Color clr = textMesh.color;
	
		while(Time.time - startTime < c_ObjectFadeInTime)
		{
			float a = (Time.time - startTime) / c_ObjectFadeInTime;
			clr.a = 1.0f - a;
			
			textMesh.color = clr;
			textMesh.Commit();
			
			yield return 0; 
		}
		
		clr.a = 0.0f;	
		textMesh.color = clr;
		textMesh.Commit();
	
		textMesh.gameObject.renderer.enabled = false;
	}
	
	/// <summary>
	/// Picks the texts to fade in from the bubble type. ROUND_END also starts loading challenge
	/// data.
	/// </summary>
	void ShowTexts()
	{
		switch (m_BubbleType) 
		{
			case EBubbleType.PAUSE_GAME:
			
				StartCoroutine("FadeinText", m_PauseText.GetComponent<tk2dTextMesh>());
				
				break;
				
			case EBubbleType.ROUND_END:
			
				m_Challenges.LoadData();
				
				StartCoroutine("FadeinText", m_RoundFinished1Text.GetComponent<tk2dTextMesh>());
				StartCoroutine("FadeinText", m_RoundFinished2Text.GetComponent<tk2dTextMesh>());
				
				break;
				
			case EBubbleType.WEB_GAME_END:
			
				StartCoroutine("FadeinText", m_RoundFinished1Text.GetComponent<tk2dTextMesh>());
				StartCoroutine("FadeinText", m_RoundFinished2Text.GetComponent<tk2dTextMesh>());
				
				break;
				
			case EBubbleType.GAME_OVER:
				
				StartCoroutine(m_GameOverLayer.FadeIn(c_ObjectFadeInTime, true));		
		
				break;
		}
	}
	
	/// <summary>
	/// HideTexts runs before the flag is set, so this call takes the normal path. Later HideTexts
	/// calls, such as the one in MoveSmokeAway, take the reduced path until the next ShowBubble.
	/// </summary>
	public void ForceHideTexts()
	{
		HideTexts();
		m_ForceHiddenTexts = true;
	}
	
	/// <summary>
	/// Fades out what the current bubble type showed, plus the best-score and new-record badges if
	/// they are active.
	/// </summary>
	void HideTexts()
	{
		if(m_ForceHiddenTexts)
		{
			StartCoroutine("FadeoutText", m_CoinsGainedText.GetComponent<tk2dTextMesh>());
			StartCoroutine("FadeoutText", m_TotalScoreText.GetComponent<tk2dTextMesh>());
			StartCoroutine("FadeoutObject", m_CoinObject);
		}
		else
		{
			switch (m_BubbleType) 
			{
				case EBubbleType.PAUSE_GAME:
				
					
					StartCoroutine("FadeoutText", m_PauseText.GetComponent<tk2dTextMesh>());
					
					break;
					
				case EBubbleType.WEB_GAME_END:	
					
					StartCoroutine("FadeoutObject", m_AppStoreButtonGO);
					StartCoroutine("FadeoutText", m_CoinsGainedText.GetComponent<tk2dTextMesh>());
					
					StartCoroutine("FadeoutText", m_YourBalanceText.GetComponent<tk2dTextMesh>());
					StartCoroutine("FadeoutText", m_TotalScoreText.GetComponent<tk2dTextMesh>());
					StartCoroutine("FadeoutObject", m_CoinObject);
					m_CoinObject.GetComponent<CSpriteAnim>().StopAnim();
					
					break;
					
				case EBubbleType.ROUND_END:	
				case EBubbleType.GAME_OVER:
					
					m_Challenges.DismissLoadData();
					
					StartCoroutine("FadeoutText", m_CoinsGainedText.GetComponent<tk2dTextMesh>());
					
					StartCoroutine("FadeoutText", m_YourBalanceText.GetComponent<tk2dTextMesh>());
					StartCoroutine("FadeoutText", m_TotalScoreText.GetComponent<tk2dTextMesh>());
					
					StartCoroutine(m_GameOverLayer.FadeOut(c_ObjectFadeInTime));
					StartCoroutine("FadeoutObject", m_CoinObject);
					
				
					// The skip-round layer fades out only outside FAST mode.
					if(CGameSettings.GameMode != EGameMode.FAST)
					{
						StartCoroutine(m_SkipRoundLayer.FadeOut(c_ObjectFadeInTime));	
					}
					
					m_CoinObject.GetComponent<CSpriteAnim>().StopAnim();
					
					HideSendChallengeButton();
					
					break;
			}
			
			// The badges are tested through their first text's active state, which their fade-out
			// coroutines clear at the end.
			if(m_BestScore1Text.gameObject.active)
			{
				StartCoroutine(FadeOutBestScore());
			}
			
			if(m_NewRecord1Text.gameObject.active)
			{
				StartCoroutine(FadeOutNewRecord());
			}
		}
		
	}
	
	/// <summary>
	/// Shows the pressed sprite for the button under the touch and the normal sprite for all the
	/// others.
	/// </summary>
	void UpdateButtons()
	{
		m_ResumeButtonSprite.spriteId = m_TouchedGO != m_ResumeButtonGO ? m_ResumeButtonSpriteId : m_ResumeButtonOverSpriteId;
		m_ReplayButtonSprite.spriteId = m_TouchedGO != m_ReplayButtonGO ? m_ReplayButtonSpriteId : m_ReplayButtonOverSpriteId;
		m_QuitButtonSprite.spriteId = m_TouchedGO != m_QuitButtonGO ? m_QuitButtonSpriteId : m_QuitButtonOverSpriteId;
		// The skip sprite also shows pressed while the wider skip-round area is touched.
		m_SkipButtonSprite.spriteId = (m_TouchedGO != m_SkipButtonGO && m_TouchedGO != m_SkipRoundArea.gameObject) ? m_SkipButtonSpriteId : m_SkipButtonOverSpriteId;
		// The challenge sprite compares against its separate collider object, not the layer it
		// sits on.
		m_ChallengeButtonSprite.spriteId = m_TouchedGO != m_ChallengeButtonCollider ? m_ChallengeButtonSpriteId : m_ChallengeButtonOverSpriteId;
		m_AppStoreButtonSprite.spriteId = m_TouchedGO != m_AppStoreButtonGO ? m_AppStoreButtonSpriteId : m_AppStoreButtonOverSpriteId;
	}
	
	/// <summary>
	/// ChangeLayer receives false only when the skip sprite shows pressed and the coin count is
	/// below 5000. Otherwise it receives true.
	/// </summary>
	public void OnTouchDown(GameObject go)
	{
		m_TouchedGO = go;
		
		UpdateButtons();
		
		m_GameOverLayer.ChangeLayer(m_SkipButtonSprite.spriteId != m_SkipButtonOverSpriteId || CStore.GetCoinsCount() >= 5000);
	}
	
	public void OnTouchMove(GameObject go)
	{
	
		m_TouchedGO = go;
		
		UpdateButtons();
		
		m_GameOverLayer.ChangeLayer(m_SkipButtonSprite.spriteId != m_SkipButtonOverSpriteId || CStore.GetCoinsCount() >= 5000);
	}
	
	/// <summary>
	/// Clearing the touch restores every normal sprite, so the ChangeLayer test then always
	/// receives true.
	/// </summary>
	public void OnTouchUp(GameObject go)
	{
		m_TouchedGO = null;
		
		UpdateButtons();
		
		m_GameOverLayer.ChangeLayer(m_SkipButtonSprite.spriteId != m_SkipButtonOverSpriteId || CStore.GetCoinsCount() >= 5000);
	}
	
	void ResetPauseButtonsScale()
	{
		m_QuitButtonGO.transform.localScale = m_QuitButtonScale;	
		m_ReplayButtonGO.transform.localScale = m_ReplayButtonScale;
		m_ResumeButtonGO.transform.localScale = m_ResumeButtonScale;
		m_SkipButtonSprite.transform.localScale = m_SkipButtonScale;
	}

	/// <summary>
	/// Loads every localized label and commits it. Scaling runs only after all texts are assigned
	/// and committed.
	/// </summary>
	public void SetTextsByLanguageSettings()
	{	
		m_PauseText.GetComponent<tk2dTextMesh>().text = CTextDB.GetTextByID((int)ETexts.PAUSE);
		m_CoinsGainedText.GetComponent<tk2dTextMesh>().text = CTextDB.GetTextByID((int)ETexts.COINS_GAINED);
		m_YourBalanceText.GetComponent<tk2dTextMesh>().text = CTextDB.GetTextByID((int)ETexts.YOUR_BALANCE);
		m_BestScore1Text.text = CTextDB.GetTextByID((int)ETexts.NEW_BEST_SCORE);
		m_BestScore2Text.text = CTextDB.GetTextByID((int)ETexts.SCORE);
		m_NewRecord1Text.text = CTextDB.GetTextByID((int)ETexts.NEW);
		m_NewRecord2Text.text = CTextDB.GetTextByID((int)ETexts.RECORD);
		m_SkipRoundText.text = CTextDB.GetTextByID((int)ETexts.SKIP_ROUND);
		m_BuyCoinsText.text = CTextDB.GetTextByID((int)ETexts.BUY_COINS);
		m_ChallengeText1.text = CTextDB.GetTextByID((int)ETexts.CHALLENGE_FRIEND_SEND);
		m_ChallengeText2.text = CTextDB.GetTextByID((int)ETexts.CHALLENGE_FRIEND_LINE2);
		
		m_PauseText.GetComponent<tk2dTextMesh>().Commit();
		m_CoinsGainedText.GetComponent<tk2dTextMesh>().Commit();
		m_YourBalanceText.GetComponent<tk2dTextMesh>().Commit();
		m_BestScore1Text.Commit();
		m_BestScore2Text.Commit();
		m_NewRecord1Text.Commit();
		m_NewRecord2Text.Commit();
		m_SkipRoundText.Commit();
		m_BuyCoinsText.Commit();
		m_ChallengeText1.Commit();
		m_ChallengeText2.Commit();
		
		CTextDB.ScaleTextBg(m_BestScore2Text, m_BestScoreTextBg, 20.0f, 90.0f, true);
		CTextDB.ScaleText(m_BestScore1Text, m_BestScore2Text);
		
		CTextDB.ScaleTextToWidth(m_CoinsGainedText.GetComponent<tk2dTextMesh>(), 1150.0f, 300.0f);
		
		CTextDB.ScaleTextBg(m_NewRecord2Text, m_NewRecordTextBg, 20.0f, 90.0f, true);
		CTextDB.ScaleText(m_NewRecord1Text, m_NewRecord2Text);
		
		CTextDB.ScaleTextToWidth(m_SkipRoundText.GetComponent<tk2dTextMesh>(), 440.0f, 160.0f);
		CTextDB.ScaleTextToWidth(m_BuyCoinsText.GetComponent<tk2dTextMesh>(), 440.0f, 160.0f);
	}
	
	/// <summary>
	/// Activates the badge, then fades the texts and background in while scaling the parent from 0
	/// to 1.
	/// </summary>
	public IEnumerator FadeInBestScore()
	{
		Transform parent = m_BestScore1Text.transform.parent;

		parent.gameObject.SetActiveRecursively(true);

		float phase = 0.0f;
		
		Color textColor = m_BestScore1Text.color;
		Color bgColor = m_BestScoreTextBg.color;
		while(phase < 1.0f)
		{
			// Steps by deltaTime / 0.2 and is clamped, so the last frame lands exactly on 1. That
			// is about 12 frames at 60 fps.
			phase = Mathf.Clamp01(phase + Time.deltaTime / c_ObjectFadeInTime);
			
			textColor.a = phase;
			bgColor.a = phase;
			
			m_BestScore1Text.color = textColor;
			m_BestScore2Text.color = textColor;
			m_BestScore3Text.color = textColor;
			
			m_BestScoreTextBg.color = bgColor;
			
			m_BestScore1Text.Commit();
			m_BestScore2Text.Commit();
			m_BestScore3Text.Commit();
			
			parent.localScale = new Vector3(phase, phase, phase);
			
			yield return 0;
		}
	}
	
	/// <summary>
	/// Fades to 0 without shrinking, then deactivates the badge. The next fade-in starts again from
	/// scale 0.
	/// </summary>
	public IEnumerator FadeOutBestScore()
	{
		float phase = 0.0f;
		
		Color textColor = m_BestScore1Text.color;
		Color bgColor = m_BestScoreTextBg.color;
		while(phase < 1.0f)
		{
			phase = Mathf.Clamp01(phase + Time.deltaTime / c_ObjectFadeInTime);
			
			textColor.a = 1.0f - phase;
			bgColor.a = 1.0f - phase;
			
			m_BestScore1Text.color = textColor;
			m_BestScore2Text.color = textColor;
			m_BestScore3Text.color = textColor;
			
			m_BestScoreTextBg.color = bgColor;
			
			m_BestScore1Text.Commit();
			m_BestScore2Text.Commit();
			m_BestScore3Text.Commit();
			
			yield return 0;
		}
		
		m_BestScore1Text.transform.parent.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Same as FadeInBestScore, for the new-record badge.
	/// </summary>
	public IEnumerator FadeInNewRecord()
	{
		Transform parent = m_NewRecord1Text.transform.parent;

		parent.gameObject.SetActiveRecursively(true);

		float phase = 0.0f;
		
		Color textColor = m_NewRecord1Text.color;
		Color bgColor = m_NewRecordTextBg.color;
		while(phase < 1.0f)
		{
			phase = Mathf.Clamp01(phase + Time.deltaTime / c_ObjectFadeInTime);
			
			textColor.a = phase;
			bgColor.a = phase;
			
			m_NewRecord1Text.color = textColor;
			m_NewRecord2Text.color = textColor;
			m_NewRecord3Text.color = textColor;
			
			m_NewRecordTextBg.color = bgColor;
			
			m_NewRecord1Text.Commit();
			m_NewRecord2Text.Commit();
			m_NewRecord3Text.Commit();
			
			parent.localScale = new Vector3(phase, phase, phase);
			
			yield return 0;
		}
	}
	
	/// <summary>
	/// Same as FadeOutBestScore, for the new-record badge.
	/// </summary>
	public IEnumerator FadeOutNewRecord()
	{
		float phase = 0.0f;
		
		Color textColor = m_NewRecord1Text.color;
		Color bgColor = m_NewRecordTextBg.color;
		while(phase < 1.0f)
		{
			phase = Mathf.Clamp01(phase + Time.deltaTime / c_ObjectFadeInTime);
			
			textColor.a = 1.0f - phase;
			bgColor.a = 1.0f - phase;
			
			m_NewRecord1Text.color = textColor;
			m_NewRecord2Text.color = textColor;
			m_NewRecord3Text.color = textColor;
			
			m_NewRecordTextBg.color = bgColor;
			
			m_NewRecord1Text.Commit();
			m_NewRecord2Text.Commit();
			m_NewRecord3Text.Commit();
			
			yield return 0;
		}
		
		m_NewRecord1Text.transform.parent.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Spawns the coins, each with a random scale of 0.3 to 1.0 times. They are spread over five
	/// columns, each with its own speed. The coroutines for fading in and falling then start
	/// together with the looping sound.
	/// </summary>
	public void ShowCoinsRain()
	{
		m_CoinsRainSprites = new tk2dSprite[c_CoinsRainCount];
		
		for(int i = 0; i < c_CoinsRainCount; i++)
		{
			GameObject go = Instantiate(m_CoinPrefab) as GameObject;
			
			m_CoinsRainSprites[i] = go.GetComponent<tk2dSprite>();
			
			float scl = Random.Range(0.3f, 1.0f);
			
			m_CoinsRainSprites[i].scale = new Vector3(m_CoinsRainSprites[i].scale.x * scl, m_CoinsRainSprites[i].scale.y * scl, 1.0f);

			go.GetComponent<CSpriteAnim>().StartAnim(true);
		}
		
		// Each column first gets 15 / 5 = 3 coins. Speeds are 1152 plus an integer in [-300, 299],
		// so 852 to 1451 units per second.
		int colCountPart = c_CoinsRainCount / 5;
		m_CoinsRainColumnsCount = new int[5];	
		m_CoinsRainColumnsSpeeds = new float[5];
		for(int i = 0; i < 5; i++)
		{
			m_CoinsRainColumnsCount[i] = colCountPart;
			
			m_CoinsRainColumnsSpeeds[i] = 1152 + Random.Range(-300, 300);
		}
		
		// One coin moves from one random column to another. If both picks are the same column,
		// nothing changes. The total stays 15, which CoinsRainProcess relies on when walking the
		// array.
		m_CoinsRainColumnsCount[Random.Range(0, 5)]--;
		m_CoinsRainColumnsCount[Random.Range(0, 5)]++;
		
		// Columns sit at x 800, 400, 0, -400 and -800.
		float xPos = 800.0f;
		int coinsCounter = 0;
		for(int i = 0; i < 5; i++)
		{
			int colCount = m_CoinsRainColumnsCount[i];
			// Integer division: 3 coins give a step of 578, 2 give 868, 4 give 434. The column is
			// spread evenly over the 1736-unit band from -868, with a random shift of up to a
			// quarter step.
			float step = 1736 / colCount;
			float offset = -868.0f + step/2;
			offset += Random.Range(-step/4, step/4);
			for(int n = 0; n < colCount; n++)
			{
				float yPos = offset + step * n;
				
				m_CoinsRainSprites[coinsCounter].transform.position = new Vector3(xPos, yPos, 85.0f);
				coinsCounter++;
			}
		
			xPos -= 400.0f;
		}
		
		m_CoinsAudio.Play();
		
		StartCoroutine(FadeInCoinsRain());
			
		StartCoroutine("CoinsRainProcess");
	}
	
	/// <summary>
	/// The coins are destroyed only when the fade-out completes.
	/// </summary>
	public void HideCoinsRain()
	{
		StartCoroutine(FadeOutCoinsRain());
	}
	
	/// <summary>
	/// Runs until FadeOutCoinsRain stops it by name. That stop works only because ShowCoinsRain
	/// starts this coroutine with its string name.
	/// </summary>
	IEnumerator CoinsRainProcess()
	{
		while(true)
		{
			int coinsCounter = 0;
			for(int i = 0; i < 5; i++)
			{
				int colCount = m_CoinsRainColumnsCount[i];
				for(int n = 0; n < colCount; n++)
				{
					m_CoinsRainSprites[coinsCounter].transform.Translate(0.0f, -m_CoinsRainColumnsSpeeds[i] * Time.deltaTime, 0.0f);
					// A coin that falls below -868 is lifted by the band height of 1736, so the
					// columns loop endlessly.
					if(m_CoinsRainSprites[coinsCounter].transform.position.y < -868.0f)
					{
						m_CoinsRainSprites[coinsCounter].transform.Translate(0.0f, 1736.0f, 0.0f);
					}
					coinsCounter++;
				}
			}
			
			yield return 0;
		}
	}
	
	/// <summary>
	/// Raises every coin's alpha from 0 to 1 over 0.3 s, then sets exactly 1.
	/// </summary>
	IEnumerator FadeInCoinsRain()
	{
		float fadeInTime = 0.3f;
		
		float startTime = Time.time;
		while(Time.time - startTime < fadeInTime)
		{
			float phase = (Time.time - startTime) / fadeInTime;
			for(int i = 0; i < c_CoinsRainCount; i++)
			{
				m_CoinsRainSprites[i].color = new Color(1.0f, 1.0f, 1.0f, phase);
			}

			yield return 0;
		}
		
		for(int i = 0; i < c_CoinsRainCount; i++)
		{
			m_CoinsRainSprites[i].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		
	}
	
	/// <summary>
	/// Lowers every coin's alpha from 1 to 0 over 0.3 s. Then it stops the sound and the fall loop,
	/// stops each coin's animation and destroys the coins.
	/// </summary>
	IEnumerator FadeOutCoinsRain()
	{
		float fadeOutTime = 0.3f;
		
		float startTime = Time.time;
		while(Time.time - startTime < fadeOutTime)
		{
			float phase = (Time.time - startTime) / fadeOutTime;
			for(int i = 0; i < c_CoinsRainCount; i++)
			{
				m_CoinsRainSprites[i].color = new Color(1.0f, 1.0f, 1.0f, 1.0f - phase);
			}

			yield return 0;
		}
		
		m_CoinsAudio.Stop();
		
		StopCoroutine("CoinsRainProcess");
		for(int i = 0; i < c_CoinsRainCount; i++)
		{
			m_CoinsRainSprites[i].GetComponent<CSpriteAnim>().StopAnim();
			
			Destroy(m_CoinsRainSprites[i].gameObject);
		}
	}
	
	/// <summary>
	/// Lets challenge data that arrives late still show the button. It acts only while the pause
	/// buttons are up, for ROUND_END, and if the button is not already shown.
	/// </summary>
	public void ShowSendChallengeButton()
	{
		if(m_ShowingPauseButtons)
		{
			if(!m_ShowingSendChallengeButton && m_BubbleType == EBubbleType.ROUND_END)
			{
				m_ShowingSendChallengeButton = true;
				
				StartCoroutine(m_ChallengeButton.FadeIn(c_ObjectFadeInTime, false));
			}
		}
	}
	
	/// <summary>
	/// Fades the challenge button out only if it is shown, so repeated calls from HideTexts and
	/// HidePauseMenuButtons start one fade.
	/// </summary>
	public void HideSendChallengeButton()
	{
		if(m_ShowingSendChallengeButton)
		{
			m_ShowingSendChallengeButton = false;
		
			StartCoroutine(m_ChallengeButton.FadeOut(c_ObjectFadeInTime));
		}
	}
}
