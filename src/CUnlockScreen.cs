/*
 * Runs a full-screen unlock prompt. Init either plays a bubble-and-flash intro or, when opened
 * from the main menu, shows everything at once, then enters VISIBLE. In that state Update cycles
 * the arrow, bin, item and finger hints, and the touch handlers highlight areas, draw a zap at the
 * nearest wire and act on release. Releasing on the pull or arrow area hides the screen if already
 * unlocked, otherwise starts a store purchase; quit hides it, and restore asks the platform to
 * restore transactions. ChangeState registers the store callbacks only while VISIBLE, and each
 * callback unblocks the input that the purchase or restore call blocked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CUnlockScreen : MonoBehaviour
{
	/// <summary>
	/// Seconds for the bubble grow-and-fade in Init; Hide also waits this long before bringing the
	/// buttons and bubbles back.
	/// </summary>
	private const float c_BubbleScaleTime = 0.3f;
	/// <summary>
	/// Seconds for the fence fade and background growth in Hide.
	/// </summary>
	private const float c_FenceScaleTime = 0.3f;
	
	public CCamera m_Camera;
	public CFader m_Fader;
	public Material m_FadeMaterial;
	public CTouchManager m_TouchManager;
	public CLightBlinker m_ObstacleInformer;
	/// <summary>
	/// Extra scale reached at the end of the intro, so 1.0 leaves the bubble at twice its starting
	/// size.
	/// </summary>
	public float m_BubbleScale = 1.0f;
	/// <summary>
	/// Extra uniform scale for the background at the end of Hide, so 1.0 grows it to 2x in both x
	/// and y.
	/// </summary>
	public float m_FenceScale = 1.0f;
	
	public GameObject m_Zap;
	
	public CInput m_Input;
	public CBubbleText m_BubbleText;
	/// <summary>
	/// Used as Sin(Time.time * speed) * range, so range is the peak tilt in degrees and one full
	/// swing takes 2π / speed seconds (about 6.28 s at 1.0).
	/// </summary>
	public float m_ArrowSwingSpeed = 1.0f;
	public float m_ArrowSwingRange = 2.0f;
	
	public GameObject m_BubbleLeft;
	public GameObject m_BubbleRight;
	public GameObject m_Background;
	public GameObject m_Fence;
	public GameObject m_PullOver;
	public GameObject m_QuitOver;
	public GameObject m_RestoreOver;
	public GameObject m_ArrowPivot;
	public GameObject m_ArrowOver;
	public GameObject[] m_Texts;
	public GameObject[] m_FadeObjects;
	
	public GameObject m_QuitButton;
	public GameObject m_ReplayButton;
	public GameObject m_ResumeButton;
	
	public GameObject m_TotalScoreText;
	public GameObject m_CoinsGainedText;
	public GameObject m_CoinObject;
	
	public GameObject m_LeftArea;
	public GameObject m_MiddleAreaPull;
	public GameObject m_MiddleAreaQuit;
	public GameObject m_MiddleAreaRestore;
	public GameObject m_RightArea;
	public GameObject m_ArrowArea;
	/// <summary>
	/// SetupZap picks the entry whose y is nearest the touch, so each list needs at least one entry
	/// for its side's area to be touchable.
	/// </summary>
	public List<Transform> m_LeftWires;
	public List<Transform> m_RightWires;
	
	public AudioSource m_ButtonClick;
	public AudioSource m_ShowBubbleSound;
	public AudioSource m_ZapSound;
	public AudioSource m_LightningSound;
	
	public GameObject[] m_ItemTexts;
	public GameObject m_ItemsImage;
	public tk2dTextMesh m_BinCountText;
	public GameObject m_BinPipes4;
	public GameObject m_BinPipes5;
	public GameObject m_BinPipes6;
	public GameObject[] m_ArrowTexts;
	public Transform m_FingerScalePivot;
	public AnimationCurve m_FingerScaleAnimation;
	public AnimationCurve m_FingerMoveAnimation;
	/// <summary>
	/// Lengths in seconds of each half of the alternations in Update; a value of 0.5 swaps the item
	/// texts and image twice per second.
	/// </summary>
	public float m_ItemsAnimationPeriod;
	public float m_BinsAnimationPeriod;
	public float m_ArrowAnimationPeriod;
	public float m_FingerAnimationPeriod;
	
	/// <summary>
	/// Added to a left wire's x and subtracted from a right wire's x when placing the zap.
	/// </summary>
	public float m_ZapOffset = 420f;
	
	// Text
	public tk2dTextMesh m_BinCaptionText;
	public tk2dTextMesh m_Items1Text;
	public tk2dTextMesh m_Items3Text;
	public tk2dTextMesh m_PlayText;
	public tk2dTextMesh m_QuitText;
	public tk2dTextMesh m_RestorePurchases1Text;
	public tk2dTextMesh m_RestorePurchases2Text;
	public tk2dTextMesh m_Arrow1Text;
	public tk2dTextMesh m_Arrow2Text;
	
	/// <summary>
	/// NONE is idle, SHOW covers the intro, VISIBLE is the only state that takes touches, and HIDE
	/// covers the outro; Update animates in every state but NONE.
	/// </summary>
	private EState m_State = EState.NONE;
	private CSpriteAnim m_ZapAnim;
	/// <summary>
	/// Set by each Init; used in every analytics event and returned by IsFromMainMenu.
	/// </summary>
	private bool m_FromMainMenu = false;
	/// <summary>
	/// Time.time at Init, so the timed cycles and curves in Update restart whenever the screen
	/// opens.
	/// </summary>
	private float m_InitTime;
	/// <summary>
	/// True while the touch is over the pull area, keeping the pull highlight on whatever the
	/// finger animation is doing.
	/// </summary>
	private bool m_PullOverEffect = false;
	
	//----------------------------------------------------------------
	void Awake()
	{
		// Cached once because SetupZap checks the animation on every touch event.
		m_ZapAnim = m_Zap.GetComponent<CSpriteAnim>();
	}

	//----------------------------------------------------------------
	// Use this for initialization
	void Start ()
	{
		// On iPhone builds the background is stretched to the zoom-out camera width relative to
		// the 2428-unit art; elsewhere a fixed 0.9475 is used. For example, a zoom-out width of
		// 2720 gives 2720 / 2428 ≈ 1.1203. Hide restores the same scale.
		float sizeX = (CCamera.IsIPhone5() || Application.platform == RuntimePlatform.IPhonePlayer) ? 
						m_Camera.GetZoomOutCameraSize().x / 2428f : 0.9475f;
						
		m_Background.transform.localScale = new Vector3(sizeX, 1, 1);
		// The touch areas get the same x scale as the background so hit zones match the stretched
		// art.
		m_LeftArea.GetComponent<CTouchCollider>().SetScale(sizeX, 1);
		m_MiddleAreaPull.GetComponent<CTouchCollider>().SetScale(sizeX, 1);
		m_MiddleAreaQuit.GetComponent<CTouchCollider>().SetScale(sizeX, 1);
		m_RightArea.GetComponent<CTouchCollider>().SetScale(sizeX, 1);
	}

	//----------------------------------------------------------------------
	public void SetTextsByLanguageSettings()
	{
		// Each label is filled from the text table by a fixed ID, so calling this again after a
		// language change refreshes all nine labels.
		m_BinCaptionText.text = CTextDB.GetTextByID(324);
		m_Items1Text.text = CTextDB.GetTextByID(321);
		m_Items3Text.text = CTextDB.GetTextByID(322);
		m_PlayText.text = CTextDB.GetTextByID(329);
		m_QuitText.text = CTextDB.GetTextByID(327);
		m_RestorePurchases1Text.text = CTextDB.GetTextByID(331);
		m_RestorePurchases2Text.text = CTextDB.GetTextByID(332);
		m_Arrow1Text.text = CTextDB.GetTextByID(323);
		m_Arrow2Text.text = CTextDB.GetTextByID(326);
		
		// Commit applies each new string to its mesh before the widths are fitted below.
		m_BinCaptionText.Commit();
		m_Items1Text.Commit();
		m_Items3Text.Commit();
		m_PlayText.Commit();
		m_QuitText.Commit();
		m_RestorePurchases1Text.Commit();
		m_RestorePurchases2Text.Commit();
		m_Arrow1Text.Commit();
		m_Arrow2Text.Commit();
		
		CTextDB.ScaleTextToWidth(m_BinCaptionText, 330f, 150);
		CTextDB.ScaleTextToWidth(m_Items1Text, 460f, 120);
		CTextDB.ScaleTextToWidth(m_Items3Text, 470f, 120);
		CTextDB.ScaleTextToWidth(m_PlayText, 480f, 200);
		CTextDB.ScaleTextToWidth(m_QuitText, 240f, 220);
		CTextDB.ScaleTextToWidth(m_RestorePurchases1Text, 410f, 180);
		CTextDB.ScaleTextToWidth(m_RestorePurchases2Text, 410f, 180);
		CTextDB.ScaleTextToWidth(m_Arrow1Text, 550f, 150);
		CTextDB.ScaleTextToWidth(m_Arrow2Text, 550f, 150);
	}

	//----------------------------------------------------------------
	void Update()
	{
		// Runs in SHOW and HIDE too, not only VISIBLE.
		if (IsActive())
		{
			// Swing the arrow
			float arrowSwing = Mathf.Sin(Time.time * m_ArrowSwingSpeed) * m_ArrowSwingRange;
			m_ArrowPivot.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, arrowSwing);
			
			// Seconds since Init, the shared clock for all the cycles below.
			float currTime = Time.time - m_InitTime;
			
			// Bins
			var showItemTexts = ((int)(currTime / m_ItemsAnimationPeriod) % 2) == 0;
			foreach (GameObject itemText in m_ItemTexts)
				itemText.SetActiveRecursively(showItemTexts);
			m_ItemsImage.SetActiveRecursively(!showItemTexts);
			
			// The count cycles 4, 5, 6, 7 on the bins period. For example, currTime / period = 5
			// gives 4 + 5 % 4 = 5. Pipes4 stays on from SetVisibility, and 7 turns on both Pipes5
			// and Pipes6.
			int binCount = 4 + (((int)(currTime / m_BinsAnimationPeriod)) % 4);
			// Parses as (text == count) == false, so the mesh is rebuilt only when the number
			// changes, not every frame.
			if (m_BinCountText.text == binCount.ToString() == false)
			{
				m_BinCountText.text = binCount.ToString();
				m_BinCountText.Commit();
			}
			m_BinPipes5.SetActiveRecursively(binCount == 5 || binCount == 7);
			m_BinPipes6.SetActiveRecursively(binCount == 6 || binCount == 7);
			
			// Arrow
			var showArrowFirstText = ((int)(currTime / m_ArrowAnimationPeriod) % 2) == 0;
			m_ArrowTexts[0].SetActiveRecursively(showArrowFirstText);
			m_ArrowTexts[1].SetActiveRecursively(!showArrowFirstText);
			
			// Pull over label
			float fingerScale = m_FingerScaleAnimation.Evaluate(currTime);
			float fingerMove = m_FingerMoveAnimation.Evaluate(currTime);
			
			// fingerScale must stay non-zero here, or the position becomes infinite.
			m_FingerScalePivot.localPosition = new Vector3(0.0f, fingerMove / fingerScale, 0.0f);
			m_FingerScalePivot.localScale = new Vector3(fingerScale, fingerScale, 1.0f);
			
			// Lit while the touch is over the pull area or once the finger hint has moved past
			// 120, so a move of 150 lights it and 100 does not.
			m_PullOver.SetActiveRecursively(m_PullOverEffect || fingerMove > 120.0f);
		}	
	}

	//----------------------------------------------------------------
	public bool IsActive()
	{
		// SHOW and HIDE count as active, so Update keeps animating through the intro and outro.
		return (m_State != EState.NONE);
	}
	
	//----------------------------------------------------------------
	public bool IsFromMainMenu()
	{
		return m_FromMainMenu;
	}

	//----------------------------------------------------------------
	private void ChangeState(EState newState)
	{
		// The early return keeps a repeated VISIBLE from registering the store handlers twice.
		if (newState == m_State)
			return;
		
		// Leaving VISIBLE, including the move to HIDE, unregisters the handlers, so store results
		// arriving later never reach this screen.
		if (m_State == EState.VISIBLE)
		{
			CPlatform.UnregisterPurchaseSuccessful(PurchaseSuccesful);
			CPlatform.UnregisterPurchaseCanceled(PurchaseCanceled);
			CPlatform.UnregisterPurchaseFailed(PurchaseFailed);
			
			CPlatform.UnregisterRestoreTransactionsFinished(RestoreTransactionsFinished);
			CPlatform.UnregisterRestoreTransactionsFailed(RestoreTransactionsFailed);
		}
		
		if (newState == EState.VISIBLE)
		{
			CPlatform.RegisterPurchaseSuccessful(PurchaseSuccesful);
			CPlatform.RegisterPurchaseCanceled(PurchaseCanceled);
			CPlatform.RegisterPurchaseFailed(PurchaseFailed);
			
			CPlatform.RegisterRestoreTransactionsFinished(RestoreTransactionsFinished);
			CPlatform.RegisterRestoreTransactionsFailed(RestoreTransactionsFailed);
		}
		
		m_State = newState;
	}
	
	//----------------------------------------------------------------
	public IEnumerator Init(bool fromMainMenu)
	{
		m_InitTime = Time.time;
		m_FromMainMenu = fromMainMenu;
		// SHOW first, so touches are ignored until the intro ends.
		ChangeState(EState.SHOW);
		
		// Clears the hints, highlights and m_PullOverEffect left over from a previous showing.
		SetVisibility(false);
		
		// These stay off until the end of Hide turns them back on.
		m_QuitButton.SetActiveRecursively(false);
		m_ReplayButton.SetActiveRecursively(false);
		m_ResumeButton.SetActiveRecursively(false);
		
		m_BubbleText.ForceHideTexts();
		
		m_ObstacleInformer.Play();
		
		if (m_FromMainMenu)
		{
			// Staraight away show the stuff!
			SetVisibility(true);
			ChangeState(EState.VISIBLE);
		}
		else
		{	
			// The original scale and material are kept so the bubble can be put back after
			// borrowing the fade material.
			Vector3 bubbleInitialScale = m_BubbleLeft.transform.localScale;
			Material bubbleMaterial = m_BubbleLeft.renderer.material;
			Color materialColor = Color.white;
			
			m_BubbleLeft.renderer.material = m_FadeMaterial;
			// The fade material takes the bubble's texture so only its alpha and scale change
			// during the intro.
			m_BubbleLeft.renderer.material.mainTexture = bubbleMaterial.mainTexture;
			
			float phase = 0.0f;
			
			// Each frame adds deltaTime / 0.3 to phase, clamped to 1, so about 18 frames at 60
			// fps. The bubble ends at (1 + m_BubbleScale) times its size at half alpha. The
			// do-while always runs at least one frame.
			do
			{
				phase = Mathf.Clamp01(phase + (Time.deltaTime / c_BubbleScaleTime));
				m_BubbleLeft.transform.localScale = bubbleInitialScale * (1.0f + (m_BubbleScale * phase));
				materialColor.a = 1.0f - (0.5f * phase);
				m_BubbleLeft.renderer.material.color = materialColor;
				
				yield return 0;
			}
			while (phase < 1.0f);
			
			m_LightningSound.Play();
			// The flash runs as its own coroutine; Init carries on and restores the bubble 0.1 s
			// later without waiting for it.
			StartCoroutine(m_Fader.CrashFlash());	// CRASH
			
			yield return new WaitForSeconds(0.1f);
			
			m_BubbleLeft.renderer.material = bubbleMaterial;
			m_BubbleLeft.transform.localScale = bubbleInitialScale;
			
			// Both bubbles stay off while the screen is up; Hide turns them back on.
			m_BubbleLeft.SetActiveRecursively(false);
			m_BubbleRight.SetActiveRecursively(false);
			
			SetVisibility(true);
			ChangeState(EState.VISIBLE);
		}
		
		// Payment ability is queried again only while CanPay is false, and products are requested
		// only while none are loaded. Both checks run after the screen is visible on either path.
		if (!CPlatform.CanPay)
			CPlatform.CanPay = CPlatform.CanMakePayments();
		
		if (CPlatform.CanPay && CPlatform.products == null)
			CPlatform.GetProducts();
	}
	
	//----------------------------------------------------------------
	private IEnumerator Hide()
	{
		// Leaving VISIBLE here drops the store handlers and stops touch handling at once.
		ChangeState(EState.HIDE);
		
		m_ShowBubbleSound.Play();
		
		Material fenceMaterial = m_Fence.renderer.material;
		Color materialColor = Color.white;
		
		// Same material swap as the Init intro, so the fence alone can fade out.
		m_Fence.renderer.material = m_FadeMaterial;
		m_Fence.renderer.material.mainTexture = fenceMaterial.mainTexture;
		
		float phase = 0.0f;
		
		do
		{
			// The background grows uniformly to 1 + m_FenceScale while the fence and all texts
			// fade from 1 to 0 over 0.3 s.
			phase = Mathf.Clamp01(phase + (Time.deltaTime / c_FenceScaleTime));
			float scale = 1.0f + (m_FenceScale * phase);
			m_Background.transform.localScale = new Vector3(scale, scale, 1);
			materialColor.a = 1.0f - phase;
			m_Fence.renderer.material.color = materialColor;
			
			SetTextAlpha(1.0f - phase);
			
			yield return 0;
		}
		while (phase < 1.0f);	
		
		m_CoinObject.SetActiveRecursively(true);
		m_TotalScoreText.SetActiveRecursively(true);
		m_CoinsGainedText.SetActiveRecursively(true);
	
		// The shared material is restored with full white so the next showing starts opaque.
		m_Fence.renderer.material = fenceMaterial;
		m_Fence.renderer.material.color = Color.white;
		
		// Recomputes Start's scale, undoing both the growth and the uniform y scale.
		m_Background.transform.localScale =
						(CCamera.IsIPhone5() || Application.platform == RuntimePlatform.IPhonePlayer) ?
						new Vector3(m_Camera.GetZoomOutCameraSize().x / 2428f, 1, 1) :
						new Vector3(0.9475f, 1, 1);
						
		// Hidden first, then alpha is reset, so the texts reappear opaque on the next Init.
		SetVisibility(false);
		SetTextAlpha(1.0f);
						
		// NONE stops Update from driving any hints.
		ChangeState(EState.NONE);
		
		m_ObstacleInformer.Stop(false);
		
		yield return new WaitForSeconds(c_BubbleScaleTime);
		
		m_QuitButton.SetActiveRecursively(true);
		m_ReplayButton.SetActiveRecursively(true);
		m_ResumeButton.SetActiveRecursively(true);
		
		m_BubbleLeft.SetActiveRecursively(true);
		m_BubbleRight.SetActiveRecursively(true);
	}

	//----------------------------------------------------------------
	public void OnTouchDown(Vector3 pos)
	{
		if (m_State != EState.VISIBLE)
			return;

		// Uses the Camera on this same GameObject.
		Ray ray = camera.ScreenPointToRay(pos);

		// Check pull over
		GameObject go;
		bool left = false;
		bool right = false;

		// The raycast returns one hit object, so at most one of the checks below matches.
		// Highlights are only switched on here; OnTouchMove and the store callbacks switch them
		// off.
		if (m_TouchManager.Raycast(ray, out go))
		{
			if (go == m_MiddleAreaPull)
				m_PullOverEffect = true;
			
			// Check quit over
			if (go == m_MiddleAreaQuit)
				m_QuitOver.SetActiveRecursively(true);
			
			// Restore over
			if (go == m_MiddleAreaRestore)
				m_RestoreOver.SetActiveRecursively(true);
			
			// Check arrow over
			if (go == m_ArrowArea)
				m_ArrowOver.SetActiveRecursively(true);
			
			left = (go == m_LeftArea);
			right = (go == m_RightArea);
		}
		
		// A touch outside both side areas hides the zap.
		SetupZap(left, right, ray.origin);
	}

	//----------------------------------------------------------------
	public void OnTouchMove(Vector3 pos)
	{
		if (m_State != EState.VISIBLE)
			return;

		Ray ray = camera.ScreenPointToRay(pos);
		
		// Check pull over
		bool pull = false;
		bool quit = false;
		bool restore = false;
		bool arrow = false;
		
		GameObject go;
		bool left = false;
		bool right = false;

		if (m_TouchManager.Raycast(ray, out go))
		{
			if (go == m_MiddleAreaPull)
				pull = true;
			
			// Check quit over
			if (go == m_MiddleAreaQuit)
				quit = true;
			
			// Restore over
			if (go == m_MiddleAreaRestore)
				restore = true;
			
			// Check arrow over
			if (go == m_ArrowArea)
				arrow = true;
			
			left = (go == m_LeftArea);
			right = (go == m_RightArea);
		}
		
		m_PullOverEffect = pull;
		m_QuitOver.SetActiveRecursively(quit);
		m_RestoreOver.SetActiveRecursively(restore);
		m_ArrowOver.SetActiveRecursively(arrow);
		
		SetupZap(left, right, ray.origin);
	}
	
	//----------------------------------------------------------------
	public void OnTouchUp(Vector3 pos, out bool quit)
	{
		// The out flag is set before the early return so callers always get a value.
		quit = false;
		
		if (m_State != EState.VISIBLE)
			return;

		Ray ray = camera.ScreenPointToRay(pos);

		GameObject go;

		if (m_TouchManager.Raycast(ray, out go))
		{
			// The pull area and the arrow both act as the unlock button.
			if (go == m_MiddleAreaPull || go == m_ArrowArea)
			{
				if (CStore.GetUnlocked())
				{
					m_ButtonClick.Play();
					StartCoroutine(Hide());
				}
				else
				{
					// Without payment ability or loaded products, a dialog is shown instead of a
					// purchase.
					if (CPlatform.CanPay == false)
					{
						CPlatform.ShowErrorDialog("Error", "Purchase is not allowed.");
					}
					else if (CPlatform.products == null)
					{
						CPlatform.ShowErrorDialog("Error", "Receiving products.");
					}
					else
					{
						// Input stays blocked until one of the purchase callbacks runs.
						m_Input.BlockControls(true);
						CPlatform.PurchaseProduct(CPlatform.GetProductIdentifier(EProducts.UNLOCK), 1); 
					}
				}
			}

			// The caller learns of a quit only through the out flag.
			if (go == m_MiddleAreaQuit)
			{
				CEventHelper.LogUnlockScreen(m_FromMainMenu, "Quit", "Success");
				quit = true;
				m_ButtonClick.Play();
				StartCoroutine(Hide());
			}
			
			if (go == m_MiddleAreaRestore)
			{
				m_ButtonClick.Play();
				// Input stays blocked until RestoreTransactionsFinished or
				// RestoreTransactionsFailed runs.
				m_Input.BlockControls(true);
				CPlatform.RestoreTransactions();
			}
		}
		
		// Releasing anywhere clears the zap.
		SetupZap(false, false, ray.origin);
	}
	
	//----------------------------------------------------------------
	private void SetVisibility(bool visible)
	{
		m_Fence.SetActiveRecursively(visible);
		m_ArrowPivot.SetActiveRecursively(visible);
		
		// Arrow texts, item texts, the image and pipes 5 and 6 are always switched off here;
		// Update switches the ones it needs back on. Pipes 4 follows visible.
		foreach (GameObject arrowText in m_ArrowTexts)
			arrowText.SetActiveRecursively(false);
		
		foreach (GameObject itemText in m_ItemTexts)
			itemText.SetActiveRecursively(false);
		m_ItemsImage.SetActiveRecursively(false);
		m_BinPipes4.SetActiveRecursively(visible);
		m_BinPipes5.SetActiveRecursively(false);
		m_BinPipes6.SetActiveRecursively(false);
		
		m_FingerScalePivot.gameObject.SetActiveRecursively(visible);
		
		foreach (GameObject t in m_Texts)
			t.SetActiveRecursively(visible);
		
		// Highlights are cleared only when hiding; showing leaves them as they are.
		if (visible == false)
		{
			m_PullOverEffect = false;
			m_PullOver.SetActiveRecursively(visible);
			
			m_QuitOver.SetActiveRecursively(visible);
			m_RestoreOver.SetActiveRecursively(visible);
		}
		
		m_ArrowOver.SetActiveRecursively(false);
	}
	
	//----------------------------------------------------------------
	private void SetTextAlpha(float alpha)
	{
		// Fade objects change alpha through their material color. Texts change it through the mesh
		// color and need a Commit, so every entry in m_Texts must carry a tk2dTextMesh.
		foreach (GameObject obj in m_FadeObjects)
		{
			Color c = obj.renderer.material.color;
			c.a = alpha;
			obj.renderer.material.color = c;
		}
		foreach (GameObject obj in m_Texts)
		{
			tk2dTextMesh text = obj.GetComponent<tk2dTextMesh>();
			Color c = text.color;
			c.a = alpha;
			text.color = c;
			text.Commit();
		}
	}

	//----------------------------------------------------------------
	private void SetupZap(bool left, bool right, Vector3 pos)
	{
		// No side area touched: hide the zap and stop its animation and sound only if they are
		// running.
		if (left == false && right == false)
		{
			m_Zap.SetActiveRecursively(false);
			
			if (m_ZapAnim.IsAnimated())
			{
				m_ZapSound.Stop();
				m_ZapAnim.StopAnim();
			}
			return;
		}
	
		// Starts from the zap's current position so its z is kept; x and y are replaced below.
		Vector3 posZap = m_Zap.transform.position;
		float minDist = float.MaxValue;
		Transform transPlug = null;
		
		// Picks the wire nearest the touch in y, and the first one wins ties. With wires at y 100
		// and 300 and a touch at 220, the distances are 120 and 80, so 300 is chosen.
		if (left)
		{
			foreach (Transform t in m_LeftWires)
			{
				float dist = Mathf.Abs(t.position.y - pos.y);
				if (minDist > dist)
				{
					minDist = dist;
					transPlug = t;
				}
			}
			
			// Camera x is subtracted because the result is applied as localPosition, not world
			// position.
			posZap.x = transPlug.position.x + m_ZapOffset - camera.transform.position.x;
		}
		else
		{
			foreach (Transform t in m_RightWires)
			{
				float dist = Mathf.Abs(t.position.y - pos.y);
				if (minDist > dist)
				{
					minDist = dist;
					transPlug = t;
				}
			}
			
			posZap.x = transPlug.position.x - m_ZapOffset - camera.transform.position.x;
		}
		
		posZap.y = transPlug.position.y;
		
		m_Zap.SetActiveRecursively(true);
		m_Zap.transform.localPosition = posZap;
		
		// Animation and sound start once per contact, not again on every move.
		if (!m_ZapAnim.IsAnimated())
		{
			m_ZapAnim.StartAnim(false);
			m_ZapSound.Play();
		}
	}
	
	//----------------------------------------------------------------
	private void ResetButtonOver()
	{
		// Clears all the area highlights; each store callback calls this after the result comes
		// back.
		m_PullOverEffect = false;
		m_QuitOver.SetActiveRecursively(false);
		m_RestoreOver.SetActiveRecursively(false);
		m_ArrowOver.SetActiveRecursively(false);
	}
	
	//----------------------------------------------------------------
	private void PurchaseSuccesful(string productIdentifier)
	{
		// A success for any other product, or one that arrives outside VISIBLE, is only logged.
		// Both branches then reset the highlights and unblock input.
		if (m_State == EState.VISIBLE && productIdentifier == CPlatform.GetProductIdentifier(EProducts.UNLOCK))
		{
			CEventHelper.LogUnlockScreen(m_FromMainMenu, "Unlock", "Success");
			CStore.SetUnlocked(true, true);
			m_ButtonClick.Play();
			StartCoroutine(Hide());
		}
		else
		{
			CEventHelper.LogUnlockScreen(m_FromMainMenu, "Unlock", "SuccessFailed");
		}	
		
		ResetButtonOver();
		m_Input.BlockControls(false);
	}
	
	//----------------------------------------------------------------
	private void PurchaseCanceled(string msg)
	{
		CEventHelper.LogUnlockScreen(m_FromMainMenu, "Unlock", "Canceled");
		
		ResetButtonOver();
		m_Input.BlockControls(false);
	}
		
	//----------------------------------------------------------------
	private void PurchaseFailed(string msg)
    {
		// The raw message goes to the log; the player sees a fixed dialog.
		CEventHelper.LogUnlockScreen(m_FromMainMenu, "Unlock", "Failed");
		
        Debug.Log(msg);
		
		CPlatform.ShowErrorDialog("Purchase Failed", "Product is unavailable, please verify your internet connection and try again.");
		
		ResetButtonOver();
		m_Input.BlockControls(false);
    }
	
	//----------------------------------------------------------------
	private void RestoreTransactionsFinished()
	{
		// A restore only sets the unlocked flag and does not hide the screen. The next release on
		// the pull area then hides it through the CStore.GetUnlocked check.
		List<string> list = CPlatform.GetSavedTransactions();
		if (list.Contains(CPlatform.GetProductIdentifier(EProducts.UNLOCK)))
		{
			CEventHelper.LogUnlockScreen(m_FromMainMenu, "RestoreTransactions", "Success");
			CStore.SetUnlocked(true, true);
		}
		else
		{
			CEventHelper.LogUnlockScreen(m_FromMainMenu, "RestoreTransactions", "SuccessFail");
		}
		
		ResetButtonOver();
		m_Input.BlockControls(false);
	}
	
	//----------------------------------------------------------------
	private void RestoreTransactionsFailed(string msg)
	{
		// Unlike a failed purchase, a failed restore shows no dialog; it is only logged.
		CEventHelper.LogUnlockScreen(m_FromMainMenu, "RestoreTransactions", "Failed");
		
        Debug.Log(msg);
		
		ResetButtonOver();
		m_Input.BlockControls(false);
	}
	
	//----------------------------------------------------------------
	private enum EState
	{
		/// <summary>
		/// IsActive treats every value except NONE as active.
		/// </summary>
		NONE,
		SHOW,
		VISIBLE,
		HIDE
	}
}
