/*
 * Controls the main menu, where game-mode containers sit on a rotating ellipse. Touch events
 * arrive through the IInput methods. OnTouchDown and OnTouchMove decide between a drag and a tap
 * and drag the ellipse directly. OnTouchUp sets m_RotatingContainers, and Update then spins the
 * ellipse with damped speed until it snaps onto an indent. The active indent selects the ambient
 * sound (cicadas on 0, rain and thunder on 1) and which container's play button responds. A tap on
 * a play button records the mode and start level in CGameSettings and fades to gameplay. FadeIn is
 * the path back. Awake sets up platform services, push notification handlers and ads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CMain : MonoBehaviour, IInput
{
	/// <summary>
	/// Public, so the inspector may override these. Each frame the speed loses the fraction damping
	/// * deltaTime. At 60 fps with 1.5, that is 2.5% per frame. With the defaults shown, the
	/// initial speed equals the minimum and is below the stop speed, so the snap check applies from
	/// the first frame.
	/// </summary>
	public float c_ContainerRotationDamping = 1.5f;
    
    public float c_ContainerRotationInitialSpeed = 1.5f;
    public float c_ContainerRotationMinSpeed = 1.5f;
    public float c_ContainerRotationStopSpeed = 3.0f;

    const float c_TouchPosDistanceForTap = 5.0f;
    const float c_TouchPosDistanceForTapSqr = c_TouchPosDistanceForTap * c_TouchPosDistanceForTap;
	/// <summary>
	/// Ambient sounds are scheduled at random intervals: cicadas every 7 to 14 s and thunder every
	/// 7 to 9 s.
	/// </summary>
	const float c_CicadasTimeMin = 7.0f;
    const float c_CicadasTimeMax = 14.0f;
	const float c_ThunderTimeMin = 7.0f;
    const float c_ThunderTimeMax = 9.0f;

	public tk2dTextMesh m_ClassicCoinsCaptionText = null;
	public tk2dTextMesh m_ClassicCoinsText = null;
	public CSpriteAnim m_ClassicCoin = null;
	public tk2dTextMesh m_FastCoinsCaptionText = null;
	public tk2dTextMesh m_FastCoinsText = null;
	public CSpriteAnim m_FastCoin = null;
	public CFader m_Fader = null;
	
	public CYoursBubble m_YoursBubble = null;
	public CRewardsOverlay m_Rewards = null;
    public GameObject m_InfoLink = null;
	public tk2dSprite m_GameCenterSprite = null;
    public tk2dSprite m_PlayClasicSprite = null;
    public tk2dSprite m_PlayFastSprite = null;
    public tk2dSprite m_PlayYoursSprite = null;
    public CGameLogic m_GameLogic = null;
    public CInput m_Input = null;
    public CChartBoostHelper m_ChartBoost = null;
    public CAdvertising m_Advertising = null;
    	
	CBackground m_Background;
	CMovingEllipse m_MovingEllipse;
	ParticleEmitter m_SmokeParticle;
    ParticleSystem m_RainParticle;
	CTouchManager m_TouchManager;
	
    GUIStyle m_GUIstyle = new GUIStyle();
	
	public CAchievements m_Achievements;
	public CGameCenterHelper m_GameCenter;
	public CMultiLayerAlternator m_ScoreTexts;
	
	public CButton m_FreeCoinsButton;
	
	/// <summary>
	/// The object under the finger at touch-down. OnTouchMove clears it as soon as the finger is
	/// over nothing, and after that it stays null for the rest of the gesture.
	/// </summary>
	GameObject m_TouchedGO;


	/// <summary>
	/// Set during a drag from the total horizontal offset since touch-down. Dragging left sets
	/// RIGHT, and dragging right sets LEFT.
	/// </summary>
	ERotateDirection m_RotateDirection;
	Vector3 m_StartTouchPos;
	Vector3 m_LastTouchPos;
    
    /// <summary>
    /// Absolute Time.time deadlines. Both start at 0, so the first Update on indent 0 plays cicadas
    /// at once.
    /// </summary>
    float m_NextCicadasSound;
    float m_NextThunderSound;
    
    bool m_RotatingContainers;
    float m_RotationSpeed;

    /// <summary>
    /// The normal and pressed ids come from the classic play sprite and are reused for all three
    /// play buttons.
    /// </summary>
    int m_PlayButtonSpriteId;
    int m_PlayButtonOverSpriteId;

    int m_GameCenterSpriteId;
    int m_GameCenterOverSpriteId;
    
    /// <summary>
    /// True from FadeToGameplay until FadeIn. While it is set, Update skips container rotation.
    /// </summary>
    bool m_FadingOut = false;

    /// <summary>
    /// Set in Awake. It is cleared when a game starts or when FadeIn requests the ad itself, so
    /// OnlineConfigObtained requests a full-screen ad only if the config arrives before either of
    /// those.
    /// </summary>
    bool m_TapjoyAdPending = false;

    public AudioSource m_ButtonSound;
    public AudioSource m_CicadasSound;
    public AudioSource m_RainSound;
    public AudioSource m_ThunderSound;
    public AudioSource m_ContainerRotateSound;
    
    public tk2dTextMesh m_ClassicContainerText;
    public tk2dTextMesh m_FastContainerText;
    public tk2dTextMesh m_YoursContainerText;
    public tk2dTextMesh m_FreeCoinsButtonText;
	
    void Awake()
    {
		CTextDB.Init();
        // Achievements are initialised before they are passed to m_GameCenter.Init below.
        m_Achievements.Init();
        
        CPlatform.CanPay = CPlatform.CanMakePayments();
        CPlatform.GetProducts();
        
		m_GameCenter.Init(m_Achievements);
        
        // flurry
        CPlatform.FlurryStartSession("YOUR_FLURRY_API_KEY");

        // remote notifications
        CPlatform.RegisterRemoteRegistrationFailedEvent(RemoteRegistrationFailedEvent);

        // urban airship push notifications        
        CPlatform.RegisterUrbanAirshipRegistrationFailedEvent(UrbanAirshipRegistrationFailedEvent);       
        CPlatform.RegisterRemoteNotificationReceivedAtLaunchEvent(RemoteNotificationReceivedAtLaunchEvent);
        CPlatform.RegisterRemoteNotificationReceivedEvent(RemoteNotificationReceivedEvent);
        CPlatform.RegisterPushNotifications("YOUR_PUSH_APP_KEY", "YOUR_PUSH_APP_SECRET");
        
		m_Advertising.InitAds();

        // early tapjoy connect
        m_GameLogic.m_Tapjoy.Init();
        
        CReviewHelper.OnAppStart();

        // The first full-screen ad now waits for the online configuration.
        m_TapjoyAdPending = true;
    }
 
    void RemoteRegistrationFailedEvent(string msg)
    {
        CEventHelper.LogError("RemoteRegistrationFailedEvent", msg);
    }
    
    void UrbanAirshipRegistrationFailedEvent(string msg)
    {
        CEventHelper.LogError("UrbanAirshipRegistrationFailedEvent", msg);    
    }
    
    /// <summary>
    /// Only the "alert" entry is shown, and payloads without it are ignored. The same logic serves
    /// notifications received at launch and while running.
    /// </summary>
    void RemoteNotificationReceivedAtLaunchEvent(System.Collections.IDictionary iDictionary)
    {
        if (iDictionary.Contains("alert"))
        {
            string message = iDictionary["alert"].ToString();
            CPlatform.ShowPushDialog(message, string.Empty);
        }
    }
    
    void RemoteNotificationReceivedEvent(System.Collections.IDictionary iDictionary)
    {
        if (iDictionary.Contains("alert"))
        {
            string message = iDictionary["alert"].ToString();
            CPlatform.ShowPushDialog(message, string.Empty);
        }
    }
	
	void Start()
	{
        Application.targetFrameRate = 60;
		
		m_Background = GetComponent<CBackground>();
		// Found by scene name. Smoke and rain below are optional and stay null when their objects
		// are absent.
		m_MovingEllipse = GameObject.Find("MovingEllipse").GetComponent<CMovingEllipse>();
		
		GameObject go = GameObject.Find("KOUR_vzadu");
		if (go)
		{
			m_SmokeParticle = go.particleEmitter;
		}
		
        go = GameObject.Find("MainScreen/BackgroundMain/dest");
        if (go)
        {
            m_RainParticle = go.GetComponent<ParticleSystem>();
        }
		
        m_GUIstyle.alignment = TextAnchor.MiddleRight;
        m_GUIstyle.normal.textColor = Color.red;
        m_GUIstyle.fontSize = 30;
        
        CInterpolations.InterpolateParticleEmitter(m_SmokeParticle, 1.0f, 40);

        // Persisted statistics are loaded before SetTexts reads scores from them.
        CStatistics.Load();
        CSettings.Load();
        CStore.Load();

        SetTexts();
        
        m_ClassicCoin.StartAnim(false);
        m_FastCoin.StartAnim(false);
        
        CGameSettings.GameMode = EGameMode.CLASSIC;

        // The normal sprite ids are captured here, before any touch swaps in a pressed id.
        m_PlayButtonSpriteId = m_PlayClasicSprite.spriteId;
        m_PlayButtonOverSpriteId = m_PlayClasicSprite.GetSpriteIdByName("button_play2");
        
        m_GameCenterSpriteId = m_GameCenterSprite.spriteId;
        m_GameCenterOverSpriteId = m_GameCenterSprite.GetSpriteIdByName("gamecenter_pressed");
		
		m_TouchManager = GetComponent<CTouchManager>();
	}
	
	void Update()
    {
		// Device tilt drives the background slope, and the ellipse gets 5% of that slope.
		m_Background.SetSlope(-Input.acceleration.y);
		m_MovingEllipse.SetSlope(0.05f * m_Background.GetSlope());
        
        if (m_MovingEllipse.GetActIndent() == 0)
        {
            // The deadline is regenerated before playing, so the next sound comes 7 to 14 s after
            // this one.
            if (Time.time > m_NextCicadasSound) 
            {
                GenerateCicadasTime();
                m_CicadasSound.Play();
            }
		}

        if (m_MovingEllipse.GetActIndent() == 1)
        {
            if (Time.time > m_NextThunderSound)  
            {
                GenerateThunderTime();
                m_ThunderSound.Play();
            }
        }
        
        // Follows the closest indent, which can differ from the active one while the ellipse is
        // spinning.
        m_ScoreTexts.SetLayer(m_MovingEllipse.GetClosestIndent());
        
        if (!m_FadingOut)
        {
            UpdateContainerRotation();
        }
    }
    
    void UpdateContainerRotation()
    {
        // The speed decays but never drops below the minimum. Once it is at or below the stop
        // speed, the distance to the next indent in the travel direction is checked. If this
        // frame's step would reach or pass that indent, the step is cut to exactly the distance,
        // rotation ends, and the items float again. For example, at speed 3.0 with dt 0.02 the
        // step is 0.06 rad; if the indent is 0.04 away, the step becomes 0.04 and the ellipse
        // stops on it.
        if (m_RotatingContainers)
        {
            m_RotationSpeed -= m_RotationSpeed * c_ContainerRotationDamping * Time.deltaTime;
            if (m_RotationSpeed < c_ContainerRotationMinSpeed)
            {
                m_RotationSpeed = c_ContainerRotationMinSpeed;
            }
            
            float rotateBy = Time.deltaTime * m_RotationSpeed;

            int currentIndent = m_MovingEllipse.GetActIndent();
            int newIndent = currentIndent;

            switch (m_RotateDirection)
            {
            case ERotateDirection.LEFT:
                if (m_RotationSpeed <= c_ContainerRotationStopSpeed)
                {
                    // Writes the indent it measured to into newIndent through the ref parameter.
                    // The indent change at the end of the method depends on this.
                    float distanceToIndent = m_MovingEllipse.GetDistanceToPrevIndent(ref newIndent);
                    
                    if (rotateBy >= distanceToIndent)
                    {
                        rotateBy = distanceToIndent;
                        m_RotatingContainers = false;
                        m_MovingEllipse.SetFloatingItems(true);                    
                    }
                }
				
				// LEFT moves the items by a negative angle and RIGHT by a positive one.
				m_MovingEllipse.RotateItems(-rotateBy);
                break;
                
            case ERotateDirection.RIGHT:
                if (m_RotationSpeed <= c_ContainerRotationStopSpeed)
                {
                    float distanceToIndent = m_MovingEllipse.GetDistanceToNextIndent(ref newIndent);
                    
                    if (rotateBy >= distanceToIndent)
                    {
                        rotateBy = distanceToIndent;
                        m_RotatingContainers = false;
                        m_MovingEllipse.SetFloatingItems(true);
                    }
                }
				
				m_MovingEllipse.RotateItems(rotateBy);
                break;
                
            // Release without a swipe. If already on an indent, stop there. Otherwise head for the
            // nearer indent at stop speed; a tie goes RIGHT. The active indent follows once the
            // chosen direction's branch runs.
            case ERotateDirection.NONE:
                // Both distance calls write into nearestIndent, not newIndent, so the active
                // indent cannot change in this branch. For example, 0.3 to the next indent and 0.5
                // to the previous one chooses RIGHT. Setting the stop speed means the snap check
                // applies on the next frame.
                int nearestIndent = newIndent;
                float distanceTo1 = m_MovingEllipse.GetDistanceToNextIndent(ref nearestIndent);
                float distanceTo2 = m_MovingEllipse.GetDistanceToPrevIndent(ref nearestIndent);
                
                if (distanceTo1 == 0)
                {
                        m_RotatingContainers = false;
                        m_MovingEllipse.SetFloatingItems(true);
                }
                else
                {
                    m_RotateDirection = (distanceTo1 <= distanceTo2) ? ERotateDirection.RIGHT : ERotateDirection.LEFT;
                    m_RotationSpeed = c_ContainerRotationStopSpeed;
                }
                
                break;
            }
			
	        // OnContainerChange receives the new indent before the ellipse is told about it, so
	        // the sounds and effects switch in the same frame the indent is reached.
	        if (currentIndent != newIndent)
	        {
                OnContainerChange(newIndent);
				m_MovingEllipse.SetActIndent(newIndent);
	        }
        }
    }
	
	GameObject GetTouchedGO(Vector3 pos)
	{
		// camera here is this object's own Camera component.
		Ray ray = camera.ScreenPointToRay(pos);
        GameObject touchedGO = null;
        
        m_TouchManager.Raycast(ray, out touchedGO);
		
		// While the bubble is active, any hit other than the info link, including a miss when
		// m_InfoLink is set, is reported as the bubble. A tap anywhere therefore goes to the
		// bubble.
		if (m_YoursBubble.IsActive() && touchedGO != m_InfoLink)
		{
			touchedGO = m_YoursBubble.gameObject;
		}
		
		return touchedGO;
	}
    
    public void OnTouchDown(Vector3 pos)
    {
		GameObject touchedGO = GetTouchedGO(pos);
        
        if (touchedGO != null)
        {
            m_TouchedGO = touchedGO;

            // Only the play button of the front container shows pressed. For example,
            // PlayButton_Fast reacts only at indent 1.
            int index = m_MovingEllipse.GetActIndent();
            if (index == 0 && touchedGO.name == "PlayButton_Classic") 
            {
                m_PlayClasicSprite.spriteId = m_PlayButtonOverSpriteId;
            } 
            else if (index == 1 && touchedGO.name == "PlayButton_Fast") 
            {
                m_PlayFastSprite.spriteId = m_PlayButtonOverSpriteId;
            }
            else if (index == 2 && touchedGO.name == "PlayButton_Yours")
            {
                m_PlayYoursSprite.spriteId = m_PlayButtonOverSpriteId;
            }
            else if (touchedGO == m_GameCenterSprite.gameObject)
            {
                m_GameCenterSprite.spriteId = m_GameCenterOverSpriteId;
            }
            else if (m_FreeCoinsButton.IsTouched(touchedGO))
            {
                m_FreeCoinsButton.SetState(true);
            }
        }
		
		// Touching stops an ongoing spin where it is. The release re-enables rotation, which then
		// snaps to an indent.
		if (m_RotatingContainers)
		{
			m_RotatingContainers = false;
		}	
		
        m_StartTouchPos = m_LastTouchPos = pos;
        m_RotateDirection = ERotateDirection.NONE;
		m_MovingEllipse.SetFloatingItems(false);
		m_MovingEllipse.TouchPhaseBegan(pos);
	}
    
    /// <summary>
    /// The indexed overloads do nothing. Only the single-pointer versions drive the menu.
    /// </summary>
    public void OnTouchDown(Vector3 pos, int index)
    {
    }

    public void OnTouchMove(Vector3 pos)
    {
        // While the bubble is open, drags neither rotate the ellipse nor update button states.
        if (m_YoursBubble.IsActive())
        {
            return;
        }

        // A 10-unit dead zone around the start position. The direction comes from the total offset
        // since touch-down, but the rotation amount uses only the movement since the last event.
        if (pos.x - m_StartTouchPos.x < -10.0f)
        {
            m_RotateDirection = ERotateDirection.RIGHT;
        }
        else if (pos.x - m_StartTouchPos.x > 10.0f)
        {
            m_RotateDirection = ERotateDirection.LEFT;
        }
        else
        {
            m_RotateDirection = ERotateDirection.NONE;
        }
        
        if (m_RotateDirection != ERotateDirection.NONE)
        {
            // One full camera width of drag turns the items by 2π/3. On a 1024-pixel-wide camera,
            // 100 pixels to the right turns them by about -0.2045 rad.
            m_MovingEllipse.RotateItems(-2.0f * Mathf.PI / 3.0f * (pos.x - m_LastTouchPos.x) / camera.pixelWidth);
        }
		
		m_LastTouchPos = pos;
		
		m_MovingEllipse.TouchPhaseMoved(pos);
		
        GameObject touchedGO = GetTouchedGO(pos);
        
		// A button stays pressed only while the finger is over it.
		// As on touch-down, only the front container's play button shows pressed.
		m_PlayClasicSprite.spriteId = (touchedGO == m_PlayClasicSprite.gameObject && m_MovingEllipse.GetActIndent() == 0) ? m_PlayButtonOverSpriteId : m_PlayButtonSpriteId;
        m_PlayFastSprite.spriteId = (touchedGO == m_PlayFastSprite.gameObject && m_MovingEllipse.GetActIndent() == 1) ? m_PlayButtonOverSpriteId : m_PlayButtonSpriteId;
		m_PlayYoursSprite.spriteId = (touchedGO == m_PlayYoursSprite.gameObject && m_MovingEllipse.GetActIndent() == 2) ? m_PlayButtonOverSpriteId : m_PlayButtonSpriteId;
        
		m_GameCenterSprite.spriteId = (touchedGO != null && touchedGO == m_GameCenterSprite.gameObject) ? m_GameCenterOverSpriteId : m_GameCenterSpriteId;

        m_FreeCoinsButton.SetState(touchedGO);

        // Keeps the remembered object only while the finger is still over something and was over
        // something before. Once it has been cleared, it stays null.
        if (touchedGO && m_TouchedGO)
        {
            m_TouchedGO = touchedGO;
        }
        else
        {
            m_TouchedGO = null;
        }
    }

    public void OnTouchMove(Vector3 pos, int index)
    {
        
    }
 
    public void OnTouchUp(Vector3 pos)
    {
        // A swipe starts the spin at the initial speed. Without one, the speed is left as is,
        // because the NONE branch in UpdateContainerRotation replaces it or stops.
        switch (m_RotateDirection)
        {
        case ERotateDirection.LEFT:
            m_RotationSpeed = c_ContainerRotationInitialSpeed;
            break;
            
        case ERotateDirection.RIGHT:
            m_RotationSpeed = c_ContainerRotationInitialSpeed;
            break;
            
        case ERotateDirection.NONE:
            break;
        }

        // Set on every release, so the ellipse always ends the gesture snapped onto an indent.
        m_RotatingContainers = true;
		
		m_MovingEllipse.TouchPhaseEnded(pos);
		
        GameObject touchedGO = GetTouchedGO(pos);

        // The tap is resolved on whatever is under the finger at release, so a swipe that ends
        // over a play button also starts that game.
        if (touchedGO)
        {
            ResolveTap(touchedGO);        
        }
        
		m_PlayClasicSprite.spriteId = m_PlayButtonSpriteId;
		m_PlayFastSprite.spriteId = m_PlayButtonSpriteId;
		m_PlayYoursSprite.spriteId = m_PlayButtonSpriteId;
		m_GameCenterSprite.spriteId = m_GameCenterSpriteId;

        m_FreeCoinsButton.SetState(false);
        
        m_TouchedGO = null;
    }
    
    public void OnTouchUp(Vector3 pos, int index)
    {
        
    }
    
    /// <summary>
    /// The checks run in order. The bubble comes first because GetTouchedGO redirects touches to
    /// it. Returns true for the info link and the play buttons.
    /// </summary>
    bool ResolveTap(GameObject touchedGO)
    {
        bool containerTapped = false;
		
        int index = m_MovingEllipse.GetActIndent();
		
        if (touchedGO == m_YoursBubble.gameObject)
        {
            // The tap hides the bubble only when it is visible. Otherwise it does nothing.
            if (m_YoursBubble.IsVisible())
            {
                StartCoroutine(m_YoursBubble.Hide());
            }
        }
	    else if (touchedGO == m_InfoLink)// infolink
	    {
		    Application.OpenURL("http://www.game.example");
            containerTapped = true;
	    }
        else if (index == 0 && touchedGO.name == "PlayButton_Classic") 
        {
			containerTapped = true;
            m_ButtonSound.Play();
            StartCoroutine(StartClassicGame());
        }
        else if (index == 1 && touchedGO.name == "PlayButton_Fast") 
        {
			containerTapped = true;
            m_ButtonSound.Play();
            StartCoroutine(StartSuddenDeathGame());
        }
        else if (index == 2 && touchedGO.name == "PlayButton_Yours")
        {
            containerTapped = true;
            m_ButtonSound.Play();
            StartCoroutine(StartKidsGame());
        }
        else if (touchedGO == m_GameCenterSprite.gameObject)
        {
            m_ButtonSound.Play();
            // Shows achievements once authenticated. Otherwise the tap only starts authentication.
            if (CPlatform.IsGamecenterAuthenticated())
            {
                CPlatform.ShowAchievements();
            }
            else
            {
                CPlatform.GamecenterAuthenticate();
            }
        }
        else if (m_FreeCoinsButton.IsTouched(touchedGO))
        {
            m_GameLogic.m_Tapjoy.ShowOfferwall();
        }
		
		return containerTapped;
    }
	
    IEnumerator StartClassicGame()
    {
        CGameSettings.GameMode = EGameMode.CLASSIC;
        CGameSettings.StartLevelPack = CStatistics.GetActLevelPack(EGameMode.CLASSIC);
        CGameSettings.StartLevel = CStatistics.GetActLevel(EGameMode.CLASSIC);
        
        // The "--menu--" pack marks that no level is stored. Classic then starts at "7 tubes"
        // level 1.
        if (CGameSettings.StartLevelPack == "--menu--")
        {
            CGameSettings.StartLevelPack = "7 tubes";
            CGameSettings.StartLevel = 1;
        }

        CEventHelper.LogContainerClick(EGameMode.CLASSIC);

        yield return StartCoroutine(FadeToGameplay());
    }
    
    IEnumerator StartSuddenDeathGame()
    {
        CGameSettings.GameMode = EGameMode.FAST;
        // Sudden death always starts from the same pack at level 1, with no saved progress.
        CGameSettings.StartLevelPack = "SuddenDeath";
        CGameSettings.StartLevel = 1;
        
        CEventHelper.LogContainerClick(EGameMode.FAST);
        
        yield return StartCoroutine(FadeToGameplay());
    }
    
    public IEnumerator StartKidsGame()
    {
        CGameSettings.GameMode = EGameMode.KIDS;
        CEventHelper.LogContainerClick(EGameMode.KIDS);
        CGameSettings.StartLevelPack = CStatistics.GetActLevelPack(EGameMode.KIDS);
        CGameSettings.StartLevel = CStatistics.GetActLevel(EGameMode.KIDS);
        
        // With no stored kids level, it starts at "kids 3 tubes" level 10.
        if (CGameSettings.StartLevelPack == "--menu--")
        {
            CGameSettings.StartLevelPack = "kids 3 tubes";
            CGameSettings.StartLevel = 10;
        }

        yield return StartCoroutine(FadeToGameplay());
    }
    
    void OnContainerChange(int newIndent)
    {
        // Runs once for each indent change that rotation reaches. Rain, thunder scheduling, rain
        // particles and the background mode are tied to indent 1, and the cicada timer restarts on
        // indent 0.
        m_ContainerRotateSound.Play();
        
        if (newIndent == 1)
        {
            m_RainSound.Play();
            GenerateThunderTime();
        }
        else
        {
            m_RainSound.Stop();
        }
        
        if (newIndent == 0)
        {
            GenerateCicadasTime();
        }
        
        m_RainParticle.enableEmission = (newIndent == 1);
        m_Background.ChangeMode(newIndent == 1);
    }
    
    
    public void SetTexts()
    {
        m_ClassicCoinsCaptionText.text = CTextDB.GetTextByID(701);
        // Classic shows the total score, while fast mode shows the best round.
        m_ClassicCoinsText.text = CTextFormating.IntToStringWithSpaceForThousands(CStatistics.GetTotalScore(EGameMode.CLASSIC));
        m_FastCoinsCaptionText.text = CTextDB.GetTextByID(702);
        m_FastCoinsText.text = CTextFormating.IntToStringWithSpaceForThousands(CStatistics.GetBestRound(EGameMode.FAST));

        // Commit is called after all four texts are set.
        m_ClassicCoinsCaptionText.Commit();
        m_ClassicCoinsText.Commit();
        m_FastCoinsCaptionText.Commit();
        m_FastCoinsText.Commit();
    }
        
    IEnumerator FadeToGameplay()
    {
        // Ads are closed and the pending ad request is dropped before the fade begins.
        m_Advertising.CloseAds(CAdvertising.EAdType.Chartboost);

        m_TapjoyAdPending = false;

        m_FadingOut = true;
        
        // Disabling the component stops Update, so tilt, sounds and rotation pause during the
        // fade. The coroutine itself keeps running.
        enabled = false;
        m_GameLogic.m_Tapjoy.SuppressFullScreenAd();
        
        yield return StartCoroutine(m_Fader.FadeOutWithZoom());
        
        m_Fader.ResetZoom();
        m_Fader.enabled = false;
        // Re-enabled after the fade. m_FadingOut stays true until FadeIn, so container rotation
        // remains paused during gameplay.
        enabled = true;
        
        m_GameLogic.SwitchToGameplay();
    }
    
    /// <summary>
    /// The path back to the menu. It may request a full-screen ad if the online configuration
    /// allows it, refreshes the scores and restarts the cicada timer.
    /// </summary>
    public void FadeIn()
    {
        m_Advertising.HandleAds(CAdvertising.EAdType.Chartboost, null);
        if (m_GameLogic.m_OnlineConfiguration.GetTapjoyInterstitials())
        {
            m_TapjoyAdPending = false;
            Debug.Log("Requesting Tapjoy FullScreen Ad From FadeIn");
            m_GameLogic.m_Tapjoy.RequestFullScreenAd();
        }
        m_FadingOut = false;
        
        SetTexts();
        
        StartCoroutine(m_Fader.FadeIn());
        
        GenerateCicadasTime();
    }
    
    void GenerateCicadasTime()
    {
        // Called at Time.time 20, for example, this sets the next cicadas between 27 and 34.
        m_NextCicadasSound = Time.time + Random.Range(c_CicadasTimeMin, c_CicadasTimeMax);
    }
    
    void GenerateThunderTime()
    {
        m_NextThunderSound = Time.time + Random.Range(c_ThunderTimeMin, c_ThunderTimeMax);
    }
    
    public void SetTextsByLanguageSettings()
    {
        m_ClassicContainerText.text = CTextDB.GetTextByID(101);
        m_FastContainerText.text = CTextDB.GetTextByID(102);
        m_YoursContainerText.text = CTextDB.GetTextByID(115);
        m_FreeCoinsButtonText.text = CTextDB.GetTextByID(105);
        
        // The labels are committed before ScaleTextToWidth, so the scaling measures the new text.
        m_ClassicContainerText.Commit();
        m_FastContainerText.Commit();
        m_YoursContainerText.Commit();
		m_FreeCoinsButtonText.Commit();
        
		CTextDB.ScaleTextToWidth(m_ClassicContainerText, 250.0f, 95.0f);
		CTextDB.ScaleTextToWidth(m_FastContainerText, 230.0f, 100.0f);
		CTextDB.ScaleTextToWidth(m_YoursContainerText, 220.0f, 90.0f);
		
        m_YoursBubble.SetTextsByLanguageSettings();
    }

    public void OnlineConfigObtained(COnlineConfiguration sender)
    {
        // The ad is requested only if no game or FadeIn has already handled it.
        if (m_TapjoyAdPending && sender.GetTapjoyInterstitials())
        {
            m_GameLogic.m_Tapjoy.RequestFullScreenAd();
        }
        
        // The free-coins button is shown only when the configuration enables the offer wall.
        m_FreeCoinsButton.gameObject.SetActive(sender.GetTapjoyOfferWall());
    }
}
