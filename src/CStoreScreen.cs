/*
 * Runs the game's store screen. It is a machine scene: the four coin buttons buy coins with real
 * money through CPlatform, the three bottles trade coins for power-ups through CStore, and a
 * valve, a swinging sign, flashing tube lights and parallax layers give animated feedback.
 * EnterScreen and ExitScreen bracket a visit by toggling m_UpdateObjects and m_ControlsBlocked,
 * starting or stopping coroutines and registering the purchase callbacks. TouchPhaseBegan,
 * TouchPhaseMoved and TouchPhaseEnded raycast to an object and act on its name. A purchase that
 * reaches the platform blocks input until PurchaseSuccesful, PurchaseCanceled or PurchaseFailed
 * unblocks it.
 */
using UnityEngine;
using System.Collections;

public class CStoreScreen : MonoBehaviour
{
	/// <summary>
	/// Items BuyItem can grant. The four coin entries are reached only from PurchaseSuccesful, and
	/// the three power-ups only from the bottle touches.
	/// </summary>
	enum EBuyItem
	{
		COINS10,
		COINS20,
		COINS30,
		COINS40,
		PWR_REPAIR,
		PWR_TIMEWARP,
		PWR_MAGICSCRAP
	};

	/// <summary>
	/// Period of the sign's swing, in seconds. StoreAcceptOscAddForce also uses 1.25, which is half
	/// of this value.
	/// </summary>
	private const float c_StoreAcceptOscPeriod = 2.5f;
	/// <summary>
	/// Exponential decay rate per second of the swing amplitude. Five seconds after a tap the
	/// amplitude is exp(-1), about 37% of its start.
	/// </summary>
	private const float c_StoreAcceptOscDamping = 0.2f;

	private const float c_ValveRotationSpeed = 720;	// + clockwise
	private const float c_ValveMaxRotation = 360;	// maximum rotation from zero position - only positive value

	public CInput m_Input;
	public CCamera m_Camera;
	public CTapjoyHelper m_Tapjoy;
	public COnlineConfiguration m_OnlineConfiguration;

	public GameObject m_ParalaxMiddleLayerGO;
	public GameObject m_ParalaxFrontLayerGO;

	public GameObject m_RedTubeGO;
	public GameObject m_BlueTubeGO;

	public Material m_RedTubeLights1;
	public Material m_RedTubeLights2;
	public Material m_BlueTubeLights1;
	public Material m_BlueTubeLights2;

	public Material m_RedBottle;
	public Material m_BlueBottle;
	public Material m_GreenBottle;

	public Material m_RedBottleDown;
	public Material m_BlueBottleDown;
	public Material m_GreenBottleDown;

	public GameObject m_RedBottleGO;
	public GameObject m_BlueBottleGO;
	public GameObject m_GreenBottleGO;	

	public GameObject m_Button1GO;
	public GameObject m_Button2GO;
	public GameObject m_Button3GO;
	public GameObject m_Button4GO;

	public GameObject m_ValveGO;
	public GameObject m_ValveShadowGO;
	public GameObject m_ValveParticleGO;

	public GameObject m_AcceptOnlyGO;
	public GameObject m_OutOfOrderGO;

	public CShaker m_MovedInShaker;

	public CTouchCollider m_FreeCoinsCollider;
	public CLayer m_FreeCoinsLayer;
	public GameObject m_FreeCoinsButtonUp;
	public GameObject m_FreeCoinsButtonDown;
	public GameObject m_FreeCoinsButtonLight;
	public tk2dTextMesh m_FreeCoinsButtonText;

	public GameObject m_QuitButton;
	public GameObject m_ReplayButton;
	public GameObject m_ResumeButton;	
	public AudioSource m_ButtonSound;
	public AudioSource m_PowerupSound;
	public AudioSource[] m_ButtonSounds;
	public AudioSource m_SteamSound;
	public AudioSource m_ValveOpenSound;

	public GameObject m_CoinsRemainingText;
	public GameObject m_Safe10CoinPriceText;
	public GameObject m_Safe20CoinPriceText;
	public GameObject m_Safe30CoinPriceText;
	public GameObject m_Safe40CoinPriceText;
	public GameObject m_Safe10RealPriceText;
	public GameObject m_Safe20RealPriceText;
	public GameObject m_Safe30RealPriceText;
	public GameObject m_Safe40RealPriceText;
	public GameObject m_RedBottlesCountText;
	public GameObject m_BlueBottlesCountText;
	public GameObject m_GreenBottlesCountText;
	public GameObject m_RedBottlePriceText;
	public GameObject m_GreenBottlePriceText;
	public GameObject m_BlueBottlePriceText;
	public GameObject m_OutOfOrderArrow1;
	public GameObject m_OutOfOrderArrow2;
	public GameObject m_OutOfOrderArrow3;

	public tk2dTextMesh m_Save1Text;
	public tk2dTextMesh m_Save2Text;
	public tk2dTextMesh m_Save3Text;
	public tk2dTextMesh m_YourBalanceText;
	public tk2dTextMesh m_AcceptCaption1;
	public tk2dTextMesh m_AcceptCaption2;
	public tk2dTextMesh m_OutOfOrderText;

	public float m_ButtonFlashDelay;

	public float m_ArrowAnimationPeriod;
	public AnimationCurve m_ArrowAnimation;
	
	private CGameLogic m_GameLogic;

	/// <summary>
	/// Lit overlays, taken from the first child of each tube, which LightFlashingUpdate swaps
	/// between the two light materials.
	/// </summary>
	private GameObject m_RedTubeOver;
	private GameObject m_BlueTubeOver;
	/// <summary>
	/// Highlight overlays, taken from the second child of each coin button, whose renderers are
	/// toggled by the flash coroutine and by touch hover.
	/// </summary>
	private GameObject m_Button1OverGO;
	private GameObject m_Button2OverGO;
	private GameObject m_Button3OverGO;
	private GameObject m_Button4OverGO;

	private CSpriteAnim m_CoinSpriteAnim;

	private ParticleEmitter m_RedBottleBubbles;
	private ParticleEmitter m_GreenBottleBubbles;
	private ParticleEmitter m_BlueBottleBubbles;

	public ParticleSystem m_PipeSmoke;

	private CTouchManager m_TouchManager;

	/// <summary>
	/// Camera x-range over which ParalaxUpdate slides the layers. The middle layer starts half of
	/// it left of its final spot, and the front layer the full range left.
	/// </summary>
	private float m_ParalaxRange;

	private Transform m_ParalaxMiddleLayer;
	private Vector3 m_ParalaxMiddleLayerFinalPos;
	private Vector3 m_ParalaxMiddleLayerStartPos;

	private Transform m_ParalaxFrontLayer;
	private Vector3 m_ParalaxFrontLayerFinalPos;
	private Vector3 m_ParalaxFrontLayerStartPos;

	/// <summary>
	/// True while ParalaxMoveIn owns the layer positions, so ParalaxUpdate leaves them alone.
	/// </summary>
	private bool m_ParalaxMovedIn;

	/// <summary>
	/// Set between EnterScreen and ExitScreen. It gates the per-frame lights, valve and sign
	/// animation, and the public UpdateTexts.
	/// </summary>
	private bool m_UpdateObjects;
	/// <summary>
	/// When true, every touch handler returns at once. ExitScreen sets it and EnterScreen clears
	/// it.
	/// </summary>
	private bool m_ControlsBlocked;

	private float m_FlashingStartTime;
	/// <summary>
	/// Light phase last applied (0 or 1), so materials are reassigned only when the phase changes.
	/// </summary>
	private int m_FlashingLastPhase;

	/// <summary>
	/// Object under the current touch, used to move the hover highlight. It is cleared when the
	/// touch ends or leaves every object.
	/// </summary>
	private GameObject m_TouchedGO;

	/// <summary>
	/// Set when a touch on a coin button stops ButtonsFlashing. StartButtonFlash restarts the
	/// coroutine only when this is set, then clears it.
	/// </summary>
	private bool m_ButtonFlashStopped;

	/// <summary>
	/// Active states of the pause menu buttons, captured on entry, hidden during the visit and
	/// restored by ExitScreen.
	/// </summary>
	private bool m_QuitButtonActive;
	private bool m_ReplayButtonActive;
	private bool m_ResumeButtonActive;

	/// <summary>
	/// Name of the coin pack last sent to the platform. The cancel and fail callbacks log this
	/// instead of their string argument.
	/// </summary>
	private string m_CurrentPurchase;

	/// <summary>
	/// Swing state of the store_accept sign. The timer is the sine's time argument, the damp start
	/// is the time of the last tap, and the angle is the current tilt in degrees (within ±10). The
	/// direction is the sign of the last change and is positive while the angle falls.
	/// </summary>
	private Transform m_StoreAcceptTransform;
	private float m_StoreAcceptOscTimer;
	private float m_StoreAcceptOscDampStartTime;
	private float m_StoreAcceptOscActAngle;
	private float m_StoreAcceptOscActDir;

	/// <summary>
	/// Valve state. m_ValveTapped holds while the valve is held and turning open, and
	/// m_ValveTappedStop while it turns back after release. m_ValveRotationState is the degrees
	/// turned from rest, kept between 0 and c_ValveMaxRotation.
	/// </summary>
	private Transform m_ValveTransform;
	private Transform m_ValveShadowTransform;
	private bool m_ValveTapped;
	private bool m_ValveTappedStop;
	private float m_ValveRotationState;

	/// <summary>
	/// Read from the online configuration on entry. True shows working coin buttons with flashing;
	/// false shows the out-of-order panel and its arrow animation.
	/// </summary>
	private bool m_ShowMachineButtons;

	// Use this for initialization
	void Awake()
	{
		// GameObject.Find returns null when no object matches, so renaming any of these scene
		// paths makes the GetComponent call throw.
		m_GameLogic = GameObject.Find("Main Camera").GetComponent<CGameLogic>();
		m_CoinSpriteAnim = GameObject.Find ("Background/background_store/paralax_middle_layer/coinsNumber_coin").GetComponent<CSpriteAnim>();

		// Writes fixed initial price texts. UpdateProducts later overwrites the four real-money
		// prices once a product list exists.
		SetPrices ();
		
		// UpdateProducts runs whenever CPlatform reports a received product list, so prices
		// refresh even if the list arrives after EnterScreen.
		CPlatform.RegisterProductListReceived(new System.Action(UpdateProducts));
	}

	void Start () 
	{
		m_TouchManager = GetComponent<CTouchManager>();

		m_RedTubeOver = m_RedTubeGO.transform.GetChild(0).gameObject;
		m_BlueTubeOver = m_BlueTubeGO.transform.GetChild(0).gameObject;

		m_RedTubeOver.renderer.material = m_RedTubeLights1;
		m_BlueTubeOver.renderer.material = m_BlueTubeLights1;

		m_ParalaxRange = m_Camera.GetCameraInterpolationRange().x;

		m_ParalaxMiddleLayer = m_ParalaxMiddleLayerGO.transform;
		m_ParalaxFrontLayer = m_ParalaxFrontLayerGO.transform;

		// Scene positions become the final positions. Start positions are shifted left so the
		// middle layer travels half as far as the front layer.
		m_ParalaxMiddleLayerStartPos = m_ParalaxMiddleLayerFinalPos = m_ParalaxMiddleLayer.position;
		m_ParalaxFrontLayerStartPos = m_ParalaxFrontLayerFinalPos = m_ParalaxFrontLayer.position;
		
		m_ParalaxMiddleLayerStartPos.x -= (m_ParalaxRange / 2);
		m_ParalaxFrontLayerStartPos.x -= m_ParalaxRange;

		m_Button1OverGO = m_Button1GO.transform.GetChild(1).gameObject;
		m_Button2OverGO = m_Button2GO.transform.GetChild(1).gameObject;
		m_Button3OverGO = m_Button3GO.transform.GetChild(1).gameObject;
		m_Button4OverGO = m_Button4GO.transform.GetChild(1).gameObject;

		m_StoreAcceptTransform = m_AcceptOnlyGO.transform;
		m_ValveTransform = m_ValveGO.transform;
		m_ValveShadowTransform = m_ValveShadowGO.transform;

		m_RedBottleBubbles = GameObject.Find ("Background/background_store/paralax_middle_layer/store_machine/store_bottles/store_bottles_red_bubbles").GetComponent<ParticleEmitter>();
		m_GreenBottleBubbles = GameObject.Find ("Background/background_store/paralax_middle_layer/store_machine/store_bottles/store_bottles_green_bubbles").GetComponent<ParticleEmitter>();
		m_BlueBottleBubbles = GameObject.Find ("Background/background_store/paralax_middle_layer/store_machine/store_bottles/store_bottles_blue_bubbles").GetComponent<ParticleEmitter>();

		CInterpolations.InterpolateParticleEmitter (m_RedBottleBubbles, 1.0f, 40);
		CInterpolations.InterpolateParticleEmitter (m_GreenBottleBubbles, 1.0f, 40);
		CInterpolations.InterpolateParticleEmitter (m_BlueBottleBubbles, 1.0f, 40);		
	}

	/// <summary>
	/// Parallax follows the camera every frame, even outside a visit. The other animations run only
	/// while a visit is active.
	/// </summary>
	void Update()
	{
		ParalaxUpdate();

		if(m_UpdateObjects)
		{
			LightFlashingUpdate();
			UpdateValveRotation();
			StoreAcceptOscUpdate();
		}
	}

	/// <summary>
	/// Alternates the tube lights on a one-second cycle measured from m_FlashingStartTime; a
	/// fractional part above 0.5 selects the second materials. For example, 3.7 s after the start
	/// the fraction is 0.7, giving phase 1; at 4.2 s it is 0.2, giving phase 0.
	/// </summary>
	void LightFlashingUpdate()
	{
		float time = Time.time - m_FlashingStartTime;
		float timeRemainder = time - Mathf.FloorToInt(time);

		if(timeRemainder > 0.5f)
		{
			if(m_FlashingLastPhase != 1)
			{
				m_RedTubeOver.renderer.material = m_RedTubeLights2;
				m_BlueTubeOver.renderer.material = m_BlueTubeLights2;

				m_FlashingLastPhase = 1;
			}
		}
		else
		{
			if(m_FlashingLastPhase != 0)
			{
				m_RedTubeOver.renderer.material = m_RedTubeLights1;
				m_BlueTubeOver.renderer.material = m_BlueTubeLights1;

				m_FlashingLastPhase = 0;
			}	
		}
	}

	/// <summary>
	/// Lights and sounds the four coin buttons in turn, each for m_ButtonFlashDelay seconds, after
	/// an initial wait of the same length, and loops until stopped. It is started by name so
	/// StopCoroutine("ButtonsFlashing") can end it. Stopping mid-step can leave one overlay lit, so
	/// each stop is paired with ResetButtonOvers. m_ButtonSounds needs at least four entries.
	/// </summary>
	IEnumerator ButtonsFlashing()
	{
		yield return new WaitForSeconds(m_ButtonFlashDelay);

		while(true)
		{
			m_Button1OverGO.renderer.enabled = true;
			m_ButtonSounds[0].Play();
			yield return new WaitForSeconds(m_ButtonFlashDelay);
			m_Button1OverGO.renderer.enabled = false;

			m_Button2OverGO.renderer.enabled = true;
			m_ButtonSounds[1].Play();
			yield return new WaitForSeconds(m_ButtonFlashDelay);
			m_Button2OverGO.renderer.enabled = false;

			m_Button3OverGO.renderer.enabled = true;
			m_ButtonSounds[2].Play();
			yield return new WaitForSeconds(m_ButtonFlashDelay);
			m_Button3OverGO.renderer.enabled = false;

			m_Button4OverGO.renderer.enabled = true;
			m_ButtonSounds[3].Play();
			yield return new WaitForSeconds(m_ButtonFlashDelay);
			m_Button4OverGO.renderer.enabled = false;
		}
	}

	/// <summary>
	/// Each frame, scales the three arrows by m_ArrowAnimation evaluated at elapsed time divided by
	/// m_ArrowAnimationPeriod. Because that input keeps growing, the curve's wrap mode decides
	/// whether the motion repeats. It runs until ExitScreen stops it.
	/// </summary>
	IEnumerator OutOfOrderAnimation()
	{
		float startTime = Time.time;
		float time;

		while(true)
		{
			time = Time.time - startTime;

			float scale = m_ArrowAnimation.Evaluate(time / m_ArrowAnimationPeriod);

			m_OutOfOrderArrow1.transform.localScale = new Vector3(scale, scale, 1);
			m_OutOfOrderArrow2.transform.localScale = new Vector3(scale, scale, 1);
			m_OutOfOrderArrow3.transform.localScale = new Vector3(scale, scale, 1);

			yield return 0;
		}
	}

	/// <summary>
	/// Called on entry so the light cycle restarts from zero in its first phase.
	/// </summary>
	void StartFlashing()
	{
		m_RedTubeOver.renderer.material = m_RedTubeLights1;
		m_BlueTubeOver.renderer.material = m_BlueTubeLights1;

		m_FlashingStartTime = Time.time;
	}

	/// <summary>
	/// Maps camera x to layer positions with phase = -x / range: 0 at x = 0 and 1 at x = -range.
	/// For example, with range 20 and x = -5 the phase is 0.25, putting the middle layer 7.5 units
	/// left of final and the front layer 15. Nothing moves when x is not negative or while
	/// ParalaxMoveIn runs. An x beyond -range gives a phase above 1.
	/// </summary>
	void ParalaxUpdate()
	{
		Vector3 pos = Camera.main.transform.position;

		if (pos.x < 0 && m_ParalaxMovedIn == false)
		{
			float paralaxPhase = -pos.x / m_ParalaxRange;

			m_ParalaxMiddleLayer.position = m_ParalaxMiddleLayerStartPos + paralaxPhase * (m_ParalaxMiddleLayerFinalPos - m_ParalaxMiddleLayerStartPos);
			m_ParalaxFrontLayer.position = m_ParalaxFrontLayerStartPos + paralaxPhase * (m_ParalaxFrontLayerFinalPos - m_ParalaxFrontLayerStartPos);
		}
	}

	/// <summary>
	/// Slides the layers in on entry. After 0.1 s the middle layer moves from start to final over
	/// 0.3 s, the front layer follows 0.1 s later over its own 0.3 s, and past 0.2 s the shaker
	/// fires once if idle. After 0.4 s both layers snap to final so no last-frame shortfall
	/// remains, and control returns to ParalaxUpdate.
	/// </summary>
	IEnumerator ParalaxMoveIn()
	{
		// Set before the wait so ParalaxUpdate does not move the layers during the pause.
		m_ParalaxMovedIn = true;

		yield return new WaitForSeconds(0.1f);

		float startTime = Time.time;
		float actPhase;

		while(Time.time - startTime <= 0.4f)
		{
			actPhase = Time.time - startTime;

			if(actPhase <= 0.3f)
			{
				m_ParalaxMiddleLayer.position = m_ParalaxMiddleLayerStartPos + CInterpolations.InterpolateFactor(actPhase, 0.3f, 2) * (m_ParalaxMiddleLayerFinalPos - m_ParalaxMiddleLayerStartPos);
			}
			
			// The front layer stays where ParalaxUpdate left it for the first 0.1 s.
			if(actPhase > 0.1f)
			{
				m_ParalaxFrontLayer.position = m_ParalaxFrontLayerStartPos + CInterpolations.InterpolateFactor(actPhase - 0.1f, 0.3f, 2) * (m_ParalaxFrontLayerFinalPos - m_ParalaxFrontLayerStartPos);
			}

			if(actPhase > 0.2f)
			{
				if (m_MovedInShaker.enabled == false)
				{
					m_MovedInShaker.OneShot();
				}
			}

			yield return 0;
		}

		m_ParalaxMiddleLayer.position = m_ParalaxMiddleLayerFinalPos;
		m_ParalaxFrontLayer.position = m_ParalaxFrontLayerFinalPos;

		m_ParalaxMovedIn = false;
	}

	/// <summary>
	/// Casts a ray from the screen position through the game logic camera. It returns whatever
	/// CTouchManager.Raycast writes to its out parameter, which callers treat as null when nothing
	/// is hit.
	/// </summary>
	GameObject GetTouchedObject(Vector3 pos)
	{
		Ray ray = m_GameLogic.camera.ScreenPointToRay(pos);

		GameObject touchedGameObject = null;

		m_TouchManager.Raycast(ray, out touchedGameObject);

		return touchedGameObject;
	}

	/// <summary>
	/// Handles a press. A coin button stops the flash cycle, the sign gets a new swing, and the
	/// valve starts turning open with the steam cut. Any hit object then shows its pressed look.
	/// </summary>
	public void TouchPhaseBegan(Vector3 pos)
	{
		if (m_ControlsBlocked == true)
		{
			return;
		}

		GameObject touchedGO = GetTouchedObject(pos);

		if (touchedGO != null)
		{
			m_TouchedGO = touchedGO;

			string name = m_TouchedGO.name;
			
			if (IsStoreButton(touchedGO) == true)
			{
				ResetButtonOvers();
			
				StopCoroutine("ButtonsFlashing");
				m_ButtonFlashStopped = true;				
			}
			else if(name == "store_accept")
			{
				StoreAcceptOscAddForce();
			}
			else if(name == "store_valve")
			{
				m_ValveTapped = true;
				m_ValveTappedStop = false;
				SetSteam(false);

				// This guard keeps a press during the return turn from restarting a sound that is
				// still playing.
				if(m_ValveOpenSound.isPlaying == false)
				{
					m_ValveOpenSound.Play();
				}
			}
			
			ShowButtonOver(m_TouchedGO);
		}
	}

	/// <summary>
	/// Handles a drag by tracking the object under the finger and moving the highlight from the old
	/// object to the new. Leaving every object clears m_TouchedGO; if the valve was held, it is
	/// released so it turns back, as on a lift.
	/// </summary>
	public void TouchPhaseMoved(Vector3 pos)
	{
		if (m_ControlsBlocked == true)
		{
			return;
		}
		
		GameObject touchedGO = GetTouchedObject(pos);

		if (touchedGO != null)
		{
		 	// A drag onto a coin button also stops the flash cycle, once per stop.
		 	if(m_ButtonFlashStopped == false)
			{
				if(IsStoreButton(touchedGO) == true)
				{			
					ResetButtonOvers();
				
					StopCoroutine("ButtonsFlashing");
					m_ButtonFlashStopped = true;				
				}
			}
			
			if(touchedGO != m_TouchedGO)
			{
				if(m_TouchedGO)
				{
					HideButtonOver(m_TouchedGO);
				}
				
				m_TouchedGO = touchedGO;
				ShowButtonOver(m_TouchedGO);
			}
		}
		else
		{
			if(m_TouchedGO != null)
			{
				HideButtonOver(m_TouchedGO);

				m_TouchedGO = null;

				if(m_ValveTapped == true)
				{
					m_ValveTapped = false;
					m_ValveTappedStop = true;
				}
			}
		}
	}

	/// <summary>
	/// Handles a lift by acting on the object under the finger where the touch ends, which may
	/// differ from where it began. Coin buttons start a real-money purchase and keep their
	/// highlight; the purchase callbacks or the error path in PurchaseProduct clear it. Bottles buy
	/// power-ups, and the free coins button opens the Tapjoy offer wall.
	/// </summary>
	public void TouchPhaseEnded(Vector3 pos)
	{
		if (m_ControlsBlocked == true)
		{
			return;
		}

		GameObject touchedGO = GetTouchedObject(pos);

		bool realMoneyButton = false;

		if (touchedGO != null)
		{
			string name = touchedGO.name;

			if (name == "store_button1")
			{
				PurchaseProduct(EProducts.COINS1);							
				// Recorded after the call, for the cancel and fail logs.
				m_CurrentPurchase = "COINS1";
				realMoneyButton = true;
			}
			else if (name == "store_button2")
			{
				PurchaseProduct(EProducts.COINS2);
				m_CurrentPurchase = "COINS2";				
				realMoneyButton = true;
			}
			else if (name == "store_button3")
			{
				PurchaseProduct(EProducts.COINS3);
				m_CurrentPurchase = "COINS3";				
				realMoneyButton = true;
			}
			else if (name == "store_button4")
			{
				PurchaseProduct(EProducts.COINS4);
				m_CurrentPurchase = "COINS4";				
				realMoneyButton = true;
			}
			else if (name == "store_bottles_red")
			{
				BuyItem(EBuyItem.PWR_REPAIR);
			}
			else if (name == "store_bottles_blue")
			{
				BuyItem(EBuyItem.PWR_TIMEWARP);
			}
			else if (name == "store_bottles_green")
			{
				BuyItem(EBuyItem.PWR_MAGICSCRAP);
			}
			else if(name == "store_button_free_coins")
			{
				m_Tapjoy.ShowOfferwall();
			}
			
			// Real-money highlights stay lit while the purchase is pending.
			if(realMoneyButton == false)
			{
				HideButtonOver(touchedGO);
			}
		}
		else
		{
			if(m_TouchedGO != null)
			{	
				HideButtonOver(m_TouchedGO);
			}
		}

		// Releasing the valve reverses it. UpdateValveRotation turns it back and restores the
		// steam at rest.
		if(m_ValveTapped == true)
		{
			m_ValveTapped = false;
			m_ValveTappedStop = true;

			if(m_ValveOpenSound.isPlaying == false)
			{
				m_ValveOpenSound.Play();
			}
		}
		
		
		// When coin packs are enabled, the flash cycle resumes after any other touch. For
		// real-money buttons, the purchase outcome restarts it instead.
		if(m_OnlineConfiguration.GetStoreCoinPacks() == true)
		{
			if(realMoneyButton == false)
			{
				StartButtonFlash();
			}
		}
		
		m_TouchedGO = null;
	}

	/// <summary>
	/// Tears down a visit, mirroring EnterScreen: steam and smoke go off, animations freeze and
	/// input is blocked. It also stops the coroutines, resets highlights, restores the pause menu
	/// buttons to their saved states and unregisters the purchase callbacks.
	/// </summary>
	public IEnumerator ExitScreen()
	{
		SetSteam(false);
		m_PipeSmoke.gameObject.SetActiveRecursively(false);		

		m_UpdateObjects = false;
		m_TouchedGO = null;
		m_ControlsBlocked = true;

		// Stops only the coroutine that EnterScreen started for the current m_ShowMachineButtons.
		if(m_ShowMachineButtons == false)
		{
			StopCoroutine("OutOfOrderAnimation");
		}
		else
		{
			StopCoroutine("ButtonsFlashing");
		}

		ResetButtonOvers();	

		StopCoroutine("ParalaxMoveIn");		

		m_CoinSpriteAnim.StopAnim ();	

		m_RedBottleBubbles.enabled = false;
		m_GreenBottleBubbles.enabled = false;
		m_BlueBottleBubbles.enabled = false;
		
		// Cleared here because stopping ParalaxMoveIn skips its own reset of the flag; without
		// this, ParalaxUpdate would stay frozen on the next visit.
		m_ParalaxMovedIn = false;

		m_GameLogic.SetPauseButtonPopping(true, 1);

		m_QuitButton.SetActiveRecursively(m_QuitButtonActive);
		m_ReplayButton.SetActiveRecursively(m_ReplayButtonActive);
		m_ResumeButton.SetActiveRecursively(m_ResumeButtonActive);		
		
		CPlatform.UnregisterPurchaseSuccessful(new System.Action<string>(PurchaseSuccesful));
		CPlatform.UnregisterPurchaseCanceled(new System.Action<string>(PurchaseCanceled));
		CPlatform.UnregisterPurchaseFailed(new System.Action<string>(PurchaseFailed));
		
		yield return 0;
	}

	/// <summary>
	/// Starts a visit. Coin-pack availability from the online configuration decides whether the
	/// four buttons are touchable and whether the out-of-order panel shows. It then resets the
	/// valve and starts the bubbles, coin animation, lights, slide-in, and either the button flash
	/// or the arrow animation. Finally it saves and hides the pause menu buttons, registers the
	/// purchase callbacks, and queries payment ability and products.
	/// </summary>
	public IEnumerator EnterScreen()
	{	
		m_ShowMachineButtons = m_OnlineConfiguration.GetStoreCoinPacks();

		m_Button1GO.GetComponent<CTouchCollider>().m_Touchable = m_ShowMachineButtons;
		m_Button2GO.GetComponent<CTouchCollider>().m_Touchable = m_ShowMachineButtons;
		m_Button3GO.GetComponent<CTouchCollider>().m_Touchable = m_ShowMachineButtons;
		m_Button4GO.GetComponent<CTouchCollider>().m_Touchable = m_ShowMachineButtons;

		m_OutOfOrderGO.SetActiveRecursively(!m_ShowMachineButtons);

		m_PipeSmoke.gameObject.SetActiveRecursively(true);
		SetSteam(true);

		m_UpdateObjects = true;
		m_ValveTapped = false;
		m_ValveTappedStop = false;
		// The valve and its shadow both return to the rest orientation.
		m_ValveTransform.rotation = Quaternion.Euler(0, 180, 0);
		m_ValveShadowTransform.rotation = Quaternion.Euler(0, 180, 0);

		m_ControlsBlocked = false;

		m_RedBottleBubbles.enabled = true;
		m_GreenBottleBubbles.enabled = true;
		m_BlueBottleBubbles.enabled = true;	
		
		m_CoinSpriteAnim.StartAnim(false);

		// Passing true shows the balance at once instead of counting from the last shown value.
		UpdateTexts(true);

		StartFlashing();

		StartCoroutine("ParalaxMoveIn");

		m_ButtonFlashStopped = false;
		if(m_ShowMachineButtons == false)
		{
			StartCoroutine("OutOfOrderAnimation");
		}
		else
		{
			StartCoroutine("ButtonsFlashing");
		}
		
		m_GameLogic.SetPauseButtonPopping(false, 0);

		// Saved before hiding so ExitScreen can restore exactly what was visible.
		m_QuitButtonActive = m_QuitButton.active;
		m_ReplayButtonActive = m_ReplayButton.active;
		m_ResumeButtonActive = m_ResumeButton.active;

		m_QuitButton.SetActiveRecursively(false);
		m_ReplayButton.SetActiveRecursively(false);
		m_ResumeButton.SetActiveRecursively(false);		

		CPlatform.RegisterPurchaseSuccessful(new System.Action<string>(PurchaseSuccesful));
		CPlatform.RegisterPurchaseCanceled(new System.Action<string>(PurchaseCanceled));
		CPlatform.RegisterPurchaseFailed(new System.Action<string>(PurchaseFailed));

		// Payment ability is queried only until it reports true; after that the cached flag is
		// kept.
		if(CPlatform.CanPay == false)
		{
			CPlatform.CanPay = CPlatform.CanMakePayments();
		}

		// A product request is sent only when payment is possible and no list is held. The labels
		// update through the Awake registration when the list arrives.
		if(CPlatform.CanPay == true && CPlatform.products == null)
		{
			CPlatform.GetProducts();
		}
		
		// Applies an already held product list right away.
		UpdateProducts();

		bool showFreeCoins = m_OnlineConfiguration.GetTapjoyOfferWall();
		
		m_FreeCoinsCollider.m_Touchable = showFreeCoins;
		m_FreeCoinsLayer.SetVisible(showFreeCoins);
		
		yield return 0;
	}

	/// <summary>
	/// Public refresh for use after the balance changes. It does nothing outside a visit; otherwise
	/// it counts the coin label toward the new balance.
	/// </summary>
	public void UpdateTexts()
	{
		if(m_UpdateObjects == true)
		{
			UpdateTexts(false);
		}
	}

	/// <summary>
	/// Reverses ShowButtonOver for the named object: hides a coin button's overlay, restores a
	/// bottle's normal material, or shows the free coins button's up state. Unlisted names are
	/// ignored.
	/// </summary>
	void HideButtonOver(GameObject go)
	{
		string name = go.name;
		
		if (name == "store_button1")
		{
			m_Button1OverGO.renderer.enabled = false;
		}
		else if (name == "store_button2")
		{
			m_Button2OverGO.renderer.enabled = false;
		}

		else if (name == "store_button3")
		{
			m_Button3OverGO.renderer.enabled = false;
		}
		else if (name == "store_button4")
		{
			m_Button4OverGO.renderer.enabled = false;
		}
		else if (name == "store_bottles_red")
		{
			go.renderer.material = m_RedBottle;
		}
		else if (name == "store_bottles_blue")
		{
			go.renderer.material = m_BlueBottle;
		}
		else if (name == "store_bottles_green")
		{
			go.renderer.material = m_GreenBottle;
		}
		else if(name == "store_button_free_coins")
		{
			m_FreeCoinsButtonUp.SetActiveRecursively(true);
			m_FreeCoinsButtonDown.SetActiveRecursively(false);
			m_FreeCoinsButtonLight.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Shows the pressed look for the named object. Other names do nothing, so the sign and the
	/// valve get no highlight.
	/// </summary>
	void ShowButtonOver(GameObject go)
	{
		string name = go.name;
		
		if (name == "store_button1")
		{
			m_Button1OverGO.renderer.enabled = true;
		}
		else if (name == "store_button2")
		{
			m_Button2OverGO.renderer.enabled = true;
		}
		else if (name == "store_button3")
		{
			m_Button3OverGO.renderer.enabled = true;
		}
		else if (name == "store_button4")
		{
			m_Button4OverGO.renderer.enabled = true;
		}
		else if (name == "store_bottles_red")
		{
			go.renderer.material = m_RedBottleDown;
		}
		else if (name == "store_bottles_blue")
		{
			go.renderer.material = m_BlueBottleDown;
		}
		else if (name == "store_bottles_green")
		{
			go.renderer.material = m_GreenBottleDown;
		}
		else if(name == "store_button_free_coins")
		{
			m_FreeCoinsButtonUp.SetActiveRecursively(false);
			m_FreeCoinsButtonDown.SetActiveRecursively(true);
			m_FreeCoinsButtonLight.SetActiveRecursively(true);
		}
	}

	/// <summary>
	/// Clears the coin overlays and restores the bottle materials. The free coins button is not
	/// reset here.
	/// </summary>
	void ResetButtonOvers()
	{
		m_Button1OverGO.renderer.enabled = false;
		m_Button2OverGO.renderer.enabled = false;
		m_Button3OverGO.renderer.enabled = false;
		m_Button4OverGO.renderer.enabled = false;

		m_RedBottleGO.renderer.material = m_RedBottle;
		m_BlueBottleGO.renderer.material = m_BlueBottle;
		m_GreenBottleGO.renderer.material = m_GreenBottle;
	}

	/// <summary>
	/// Restarts ButtonsFlashing only if a touch stopped it, then clears the flag; otherwise nothing
	/// happens.
	/// </summary>
	void StartButtonFlash()
	{
		if(m_ButtonFlashStopped == true)
		{
			m_ButtonFlashStopped = false;
			StartCoroutine("ButtonsFlashing");
		}
	}

	/// <summary>
	/// Writes the coin amounts of the four packs, their fixed dollar prices and the three bottle
	/// prices. The coin and bottle numbers repeat those in BuyItem, so a change must be made in
	/// both places.
	/// </summary>
	void SetPrices()
	{
		tk2dTextMesh textMesh;

		textMesh = m_Safe10CoinPriceText.GetComponent<tk2dTextMesh>();		
		textMesh.text = 12000.ToString();
		textMesh.Commit();			
		
		textMesh = m_Safe20CoinPriceText.GetComponent<tk2dTextMesh>();
		textMesh.text = 40000.ToString();
		textMesh.Commit();			
		
		textMesh = m_Safe30CoinPriceText.GetComponent<tk2dTextMesh>();
		textMesh.text = 150000.ToString();
		textMesh.Commit();			
		
		textMesh = m_Safe40CoinPriceText.GetComponent<tk2dTextMesh>();
		textMesh.text = 400000.ToString();
		textMesh.Commit();				
		
		
		textMesh = m_Safe10RealPriceText.GetComponent<tk2dTextMesh>();
		// UpdateProducts replaces these four dollar labels with platform prices when a product
		// list is held.
		textMesh.text = "$" + 0.99f.ToString();
		textMesh.Commit();			
		
		textMesh = m_Safe20RealPriceText.GetComponent<tk2dTextMesh>();
		textMesh.text = "$" + 2.99f.ToString();
		textMesh.Commit();			
		
		textMesh = m_Safe30RealPriceText.GetComponent<tk2dTextMesh>();
		textMesh.text = "$" + 8.99f.ToString();
		textMesh.Commit();			
		
		textMesh = m_Safe40RealPriceText.GetComponent<tk2dTextMesh>();
		textMesh.text = "$" + 26.99f.ToString();
		textMesh.Commit();			
		
		textMesh = m_RedBottlePriceText.GetComponent<tk2dTextMesh>();
		textMesh.text = 2000.ToString();
		textMesh.Commit();			
		
		textMesh = m_GreenBottlePriceText.GetComponent<tk2dTextMesh>();
		textMesh.text = 3000.ToString();
		textMesh.Commit();			
		
		textMesh = m_BlueBottlePriceText.GetComponent<tk2dTextMesh>();
		textMesh.text = 2500.ToString();
		textMesh.Commit();		
	}

	/// <summary>
	/// Refreshes the counters from CStore. With coinsJump the balance label is set directly;
	/// without it, CoinsCounter animates from the shown number to the balance. The three bottle
	/// counts are always set directly.
	/// </summary>
	void UpdateTexts(bool coinsJump)
	{
		tk2dTextMesh textMesh;

		if(coinsJump == true)
		{
			textMesh = m_CoinsRemainingText.GetComponent<tk2dTextMesh>();
			textMesh.text = CStore.GetCoinsCount().ToString();
			textMesh.Commit();		
		}
		else
		{			
			StartCoroutine("CoinsCounter");
		}
		
		textMesh = m_RedBottlesCountText.GetComponent<tk2dTextMesh>();
		textMesh.text = CStore.GetPwrRepairCount().ToString();
		textMesh.Commit();
		
		textMesh = m_BlueBottlesCountText.GetComponent<tk2dTextMesh>();
		textMesh.text = CStore.GetPwrTimeWarpCount().ToString();
		textMesh.Commit();	

		textMesh = m_GreenBottlesCountText.GetComponent<tk2dTextMesh>();
		textMesh.text = CStore.GetPwrMagicScrapCount().ToString();
		textMesh.Commit();
	}

	/// <summary>
	/// Counts the label from its displayed number to the CStore balance over one second with the
	/// coin sound, then writes the exact balance and stops the sound. The label must hold a plain
	/// integer for Convert.ToInt32. For example, from 12000 to 10000 at 30% of the second it shows
	/// 12000 + floor(-2000 * 0.3) = 11400. Equal values end at once, without sound.
	/// </summary>
	IEnumerator CoinsCounter()
	{
		StopCoroutine("CoinsCounter");

		tk2dTextMesh textComponent = m_CoinsRemainingText.GetComponent<tk2dTextMesh>();

		int srcCount = System.Convert.ToInt32(textComponent.text);
		int destCount = CStore.GetCoinsCount();

		if(srcCount == destCount)
		{
			yield break;
		}

		m_GameLogic.GetBubbleText().m_CoinsAudio.Play();

		float time = 1.0f;
		float startTime = Time.time;

		while(Time.time - startTime < time)
		{
			float f = (Time.time - startTime) / time;
			int c = srcCount + Mathf.FloorToInt((destCount - srcCount) * f);

			textComponent.text = c.ToString();
			textComponent.Commit();

			yield return 0;
		}

		textComponent.text = destCount.ToString();
		textComponent.Commit();

		m_GameLogic.GetBubbleText().m_CoinsAudio.Stop();
	}

	/// <summary>
	/// Applies a purchase. Coin packs add coins with the button sound; a power-up costs coins and
	/// adds one bottle of its kind. For example, buying a repair with 5000 coins leaves 3000 and
	/// one more repair. With too few coins it returns before any sound, log or text update. The
	/// final refresh animates coins for packs and sets them directly for power-ups.
	/// </summary>
	void BuyItem(EBuyItem item)
	{
		bool powerUp = false;
		int price = 0;

		switch(item)
		{
		case EBuyItem.COINS10:
			m_ButtonSound.Play();
			CStore.AddCoins(12000);
			break;
			
		case EBuyItem.COINS20:
			m_ButtonSound.Play();
			CStore.AddCoins(40000);
			break;
			
		case EBuyItem.COINS30:
			m_ButtonSound.Play();
			CStore.AddCoins(150000);
			break;
			
		case EBuyItem.COINS40:
			m_ButtonSound.Play();
			CStore.AddCoins(400000);
			break;
			
		case EBuyItem.PWR_REPAIR:
			powerUp = true;
			price = 2000;
			break;
			
		case EBuyItem.PWR_TIMEWARP:
			powerUp = true;
			price = 2500;
			break;
			
		case EBuyItem.PWR_MAGICSCRAP:
			powerUp = true;
			price = 3000;
			break;
		}		

		if(powerUp == true)
		{
			if(CStore.GetCoinsCount() >= price)
			{			
				CStore.SubCoins(price);
				m_PowerupSound.Play();
			}
			else
			{

				return;
			}

			// Logging and granting happen only after the coins are deducted.
			switch(item)
			{			
			case EBuyItem.PWR_REPAIR:
				CEventHelper.LogPowerupPurchase("Repair", m_GameLogic.GetActLevelPack(), m_GameLogic.GetActLevel());
				CStore.AddPwrRepair(1);
				break;

			case EBuyItem.PWR_TIMEWARP:
				CEventHelper.LogPowerupPurchase("TimeWarp", m_GameLogic.GetActLevelPack(), m_GameLogic.GetActLevel());
				CStore.AddPwrTimeWarp(1);
				break;
				
			case EBuyItem.PWR_MAGICSCRAP:
				CEventHelper.LogPowerupPurchase("Hint", m_GameLogic.GetActLevelPack(), m_GameLogic.GetActLevel());
				CStore.AddPwrMagicScrap(1);
				break;
			}
		}
		
		UpdateTexts(powerUp);
	}	

	/// <summary>
	/// Restarts the swing at full amplitude without a jump. asin(angle/10)/(2π) is the fraction of
	/// a period at which the undamped sine equals the current tilt. The timer goes there on the
	/// rising half or, when the tilt is falling, to the mirrored point on the falling half.
	/// Resetting the damping start makes damp 1, so the next angle equals the current tilt, and the
	/// amplitude is 10 again. For example, a tilt of 5 gives 1/12: timer 0.208 when rising or 1.042
	/// when falling, both with sine 0.5.
	/// </summary>
	void StoreAcceptOscAddForce()
	{
		float cosDec = Mathf.Asin(m_StoreAcceptOscActAngle / 10.0f) / (2.0f * Mathf.PI);
		
		if(m_StoreAcceptOscActDir > 0)
		{
			m_StoreAcceptOscTimer = (-cosDec * c_StoreAcceptOscPeriod) + 1.25f;
		}
		else
		{
			m_StoreAcceptOscTimer = cosDec * c_StoreAcceptOscPeriod;
		}

		m_StoreAcceptOscDampStartTime = Time.time;		
	}

	/// <summary>
	/// Computes the new tilt as 10·sin(2π·timer/2.5)·exp(-0.2·seconds since the last tap). It
	/// rotates the sign around z by old minus new, because RotateAround is relative. The recorded
	/// direction tells the next tap whether the tilt is falling. For example, 5 s after a tap the
	/// amplitude is about 3.7 degrees.
	/// </summary>
	void StoreAcceptOscUpdate()
	{
		float val = Mathf.Sin((2.0f * Mathf.PI * m_StoreAcceptOscTimer) / c_StoreAcceptOscPeriod);
		float damp = Mathf.Exp(-c_StoreAcceptOscDamping * (Time.time - m_StoreAcceptOscDampStartTime));

		float actAngle = m_StoreAcceptOscActAngle;

		m_StoreAcceptOscActAngle = damp * 10 * val;
		m_StoreAcceptOscActDir = Mathf.Sign(actAngle - m_StoreAcceptOscActAngle);

		m_StoreAcceptTransform.RotateAround(m_StoreAcceptTransform.position, Vector3.forward, actAngle - m_StoreAcceptOscActAngle);

		m_StoreAcceptOscTimer += Time.deltaTime;
	}

	/// <summary>
	/// Turns the valve and its shadow at 720 degrees per second: forward while held, up to 360,
	/// then back after release down to 0, where the steam resumes. Steps are clipped to the limit.
	/// For example, a 0.0167 s frame gives a 12-degree step; from 355 it is cut to 5, and on the
	/// way back from 8 it is cut to 8, ending the return.
	/// </summary>
	void UpdateValveRotation()
	{
		if(m_ValveTapped == false && m_ValveTappedStop == false)
		{
			return;
		}

		float angle = c_ValveRotationSpeed * Time.deltaTime;

		// While the valve is held at the limit, neither branch turns it.
		if(m_ValveTapped == true && m_ValveRotationState < c_ValveMaxRotation)
		{
			if((m_ValveRotationState + angle) > c_ValveMaxRotation)
			{
				angle = c_ValveMaxRotation - m_ValveRotationState;
			}

			m_ValveRotationState += angle;

			m_ValveTransform.RotateAround(m_ValveTransform.position, Vector3.forward, angle);
			m_ValveShadowTransform.RotateAround(m_ValveShadowTransform.position, Vector3.forward, angle);
		}
		else if(m_ValveTappedStop == true)
		{
			if((m_ValveRotationState - angle) < 0)
			{
				angle = m_ValveRotationState;

				m_ValveTappedStop = false;

				SetSteam(true);
			}

			m_ValveRotationState -= angle;

			m_ValveTransform.RotateAround(m_ValveTransform.position, Vector3.forward, -angle);
			m_ValveShadowTransform.RotateAround(m_ValveShadowTransform.position, Vector3.forward, -angle);
		}
	}

	/// <summary>
	/// Loads the captions from CTextDB by id and commits them so tk2d rebuilds the meshes. It then
	/// scales the out-of-order and free-coins texts to fit.
	/// </summary>
	public void SetTextsByLanguageSettings()
	{				
		m_Save1Text.text = CTextDB.GetTextByID(802);
		m_Save2Text.text = CTextDB.GetTextByID(802);
		m_Save3Text.text = CTextDB.GetTextByID(802);
		m_YourBalanceText.text = CTextDB.GetTextByID(801);
		m_OutOfOrderText.text = CTextDB.GetTextByID(808);
		m_FreeCoinsButtonText.text = CTextDB.GetTextByID(809);
						
		m_Save1Text.Commit();
		m_Save2Text.Commit();
		m_Save3Text.Commit();
		m_YourBalanceText.Commit();
		m_OutOfOrderText.Commit();
		m_FreeCoinsButtonText.Commit();
		
		CTextDB.ScaleTextToWidth(m_OutOfOrderText, 1200, 160);
		CTextDB.ScaleTextToWidth(m_FreeCoinsButtonText, 220, 150);
	}

	/// <summary>
	/// Starts a real-money purchase only when payment is possible and a product list is held.
	/// Otherwise it shows an error and restores the buttons itself, since this path reaches no
	/// purchase callback. Once the purchase is sent, input stays blocked until a callback unblocks
	/// it.
	/// </summary>
	void PurchaseProduct(EProducts product)
	{
		if(CPlatform.CanPay == false)
		{
			CPlatform.ShowErrorDialog("Error", "Purchase is not allowed.");
			ResetButtonOvers();
			StartButtonFlash();
		}
		else
		{
			if(CPlatform.products == null)
			{
				CPlatform.ShowErrorDialog("Error", "Receiving products.");
				ResetButtonOvers();
				StartButtonFlash();
			}
			else
			{
				m_Input.BlockControls(true);
				CPlatform.PurchaseProduct(CPlatform.GetProductIdentifier(product), 1);
			}
		}
	}

	/// <summary>
	/// Checks the identifier against each coin product. An unmatched identifier grants nothing but
	/// still resets the buttons and unblocks input.
	/// </summary>
	void PurchaseSuccesful(string productIdentifier)
	{
		if(productIdentifier == CPlatform.GetProductIdentifier(EProducts.COINS1))
		{
			BuyItem(EBuyItem.COINS10);
			CEventHelper.LogInApp("COINS1", "Success", m_GameLogic.GetActLevelPack(), m_GameLogic.GetActLevel());
		}
		if(productIdentifier == CPlatform.GetProductIdentifier(EProducts.COINS2))
		{				
			BuyItem(EBuyItem.COINS20);
			CEventHelper.LogInApp("COINS2", "Success", m_GameLogic.GetActLevelPack(), m_GameLogic.GetActLevel());
		}
		if(productIdentifier == CPlatform.GetProductIdentifier(EProducts.COINS3))
		{				
			BuyItem(EBuyItem.COINS30);
			CEventHelper.LogInApp("COINS3", "Success", m_GameLogic.GetActLevelPack(), m_GameLogic.GetActLevel());
		}
		if(productIdentifier == CPlatform.GetProductIdentifier(EProducts.COINS4))
		{				
			BuyItem(EBuyItem.COINS40);
			CEventHelper.LogInApp("COINS4", "Success", m_GameLogic.GetActLevelPack(), m_GameLogic.GetActLevel());
		}

		ResetButtonOvers();	
		StartButtonFlash();

		m_Input.BlockControls(false);
	}
	
	/// <summary>
	/// Logs m_CurrentPurchase, since the string argument is unused, then restores the buttons and
	/// input.
	/// </summary>
	void PurchaseCanceled(string msg)
	{
		CEventHelper.LogInApp(m_CurrentPurchase, "Canceled", m_GameLogic.GetActLevelPack(), m_GameLogic.GetActLevel());

		ResetButtonOvers();	
		StartButtonFlash();

		m_Input.BlockControls(false);
	}
	
	/// <summary>
	/// Works like the cancel handler, plus a debug log line and an error dialog.
	/// </summary>
	void PurchaseFailed(string msg)
	{
		CEventHelper.LogInApp(m_CurrentPurchase, "Failed", m_GameLogic.GetActLevelPack(), m_GameLogic.GetActLevel());

		Debug.Log(msg);
		CPlatform.ShowErrorDialog("Purchase Failed", "Product is unavailable, please verify your internet connection and try again.");
		ResetButtonOvers();	
		StartButtonFlash();

		m_Input.BlockControls(false);
	}
	
	/// <summary>
	/// Copies the platform prices into the four labels, then applies one shared text scale: 250 if
	/// any label exceeds 7 characters, otherwise 333. For example, "$26.99" has 6 characters,
	/// giving 333. Does nothing without a product list.
	/// </summary>
	void UpdateProducts()
	{
		if(CPlatform.products != null)
		{					
			tk2dTextMesh safe10PriceText = m_Safe10RealPriceText.GetComponent<tk2dTextMesh>();
			tk2dTextMesh safe20PriceText = m_Safe20RealPriceText.GetComponent<tk2dTextMesh>();
			tk2dTextMesh safe30PriceText = m_Safe30RealPriceText.GetComponent<tk2dTextMesh>();
			tk2dTextMesh safe40PriceText = m_Safe40RealPriceText.GetComponent<tk2dTextMesh>();			
			
			UpdateProduct(EProducts.COINS1, safe10PriceText);
			UpdateProduct(EProducts.COINS2, safe20PriceText);
			UpdateProduct(EProducts.COINS3, safe30PriceText);
			UpdateProduct(EProducts.COINS4, safe40PriceText);	
			
			int maxCount = Mathf.Max(new int[]{ safe10PriceText.text.Length, safe20PriceText.text.Length,
				safe30PriceText.text.Length, safe40PriceText.text.Length});
			
			Vector3 scale = maxCount > 7 ? new Vector3(250, 250, 1) : new Vector3(333, 333, 1);
			
			safe10PriceText.scale = scale;
			safe20PriceText.scale = scale;
			safe30PriceText.scale = scale;
			safe40PriceText.scale = scale;
			
			safe10PriceText.Commit();
			safe20PriceText.Commit();
			safe30PriceText.Commit();
			safe40PriceText.Commit();
		}
	}

	/// <summary>
	/// Leaves the label unchanged when the platform has no entry for the product.
	/// </summary>
	void UpdateProduct(EProducts product, tk2dTextMesh textMesh)
	{
		CPlatform.CProduct p = CPlatform.GetProduct(product);
		
		if(p != null)
		{
			textMesh.text = p.Price;
			textMesh.Commit();
		}
	}

	/// <summary>
	/// Sets the pipe smoke to emission 50 with the steam sound, or to 0 with silence. EnterScreen
	/// and ExitScreen toggle the smoke object separately.
	/// </summary>
	void SetSteam(bool enabled)
	{
		if(enabled == true)
		{
			m_PipeSmoke.emissionRate = 50;
			m_SteamSound.Play();
		}
		else
		{
			m_PipeSmoke.emissionRate = 0;
			m_SteamSound.Stop();
		}
	}

	/// <summary>
	/// Only the four real-money buttons count, so touching the bottles or the free coins button
	/// does not stop the flash cycle.
	/// </summary>
	bool IsStoreButton(GameObject touchedGO)
	{
		string name = touchedGO.name;
		
		return	name == "store_button1" ||
				name == "store_button2" ||
				name == "store_button3" ||
				name == "store_button4";
	}
}
