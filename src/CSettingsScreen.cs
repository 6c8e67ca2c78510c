/*
 * Runs a settings screen whose touch handlers raycast the touched object and act on its name: they
 * toggle music and vibrations, open links or mail, show a credits overlay, turn a language
 * selector, slow game time while the fan collider is held, or start a reset dialog when the rope
 * object is swiped down. EnterScreen and ExitScreen switch input and the fan and rope animations
 * on and off, while parallax runs every frame. m_ControlsBlocked is shared by the credits overlay,
 * the language change and screen exit, and makes the touch handlers ignore input. The reset flow
 * runs from ResetGameQuery to the platform dialog, which answers through AlertButtonClicked;
 * EnterScreen registers that callback and ExitScreen unregisters it.
 */
using UnityEngine;
using System.Collections;

public class CSettingsScreen : MonoBehaviour {

	/// <summary>
	/// Period in seconds of the rope's sine swing. SplashRopeOscAddForce also uses it to turn the
	/// current angle back into a timer value.
	/// </summary>
	const float c_SplashRopePeriod = 2.5f;
	const float c_SplashRopeDampingNormal = 0.4f;
	const float c_SplashRopeDampingReset = 0.4f;
	/// <summary>
	/// A drag on the rope counts as a swipe only once the touch y falls more than this below the
	/// start y.
	/// </summary>
	const float c_SplashRopeSwipeDist = 100.0f;
	const float c_CreditsFadeTime = 0.5f;
	/// <summary>
	/// Target alpha passed to the fader when credits open and close.
	/// </summary>
	const float c_CreditsAlpha = 0.8f;

	// external references
	public CAchievements m_Achievements;
	public CMusic m_Music;
	
	// inspector variables
	public Transform m_FanTransform;
	public GameObject m_ResetGameGO1;
	public GameObject m_LanguageTextRefPos;
	public tk2dTextMesh[] m_LanguageTexts;
	public Material m_ButtonOn;
	public Material m_ButtonOff;
	public GameObject m_MusicButtonGO;
	public GameObject m_MusicButtonOverGO;
	public GameObject m_VibrationsButtonGO;
	public GameObject m_VibrationsButtonOverGO;
	public GameObject m_TwitterButtonOverGO;
	public GameObject m_FbButtonOverGO;
	public GameObject m_MailButtonOverGO;
	public GameObject m_CopyButtonOverGO;
	public GameObject m_CreditsObjectsGO;
	public AudioSource m_ButtonSound;
	public AudioSource m_VibrationsSound;
	public AudioSource m_FanSound;
	public float m_FanSoundAngle;
	public tk2dTextMesh m_MusicCaption, m_VibrationsCaption;
	public tk2dTextMesh m_GameDesignText, m_GraphicArtistText, m_ProgrammingText, m_AdditionalEffectsText,
						m_MusicSoundsText, m_MarketingText, m_WebDesignText, m_GameTrailerText, m_SpecialThanksText;

	public GameObject m_VibrationsCollider; //only for iOS
	public CLayer m_CreditsLayer;

	// cached references
	CGameLogic m_GameLogic; 
	CTouchManager m_TouchManager;
	Vector3 m_ResetGameStartPosition, m_ResetGameAnchorPos;
	Quaternion m_ResetGameStartRotation;
	Vector3 m_ResetGame2StartPos;
	Transform m_ResetGameTransform1, m_RopeAnchorLocal;
	CShaker m_MovedInShaker, m_PanelShaker;
	
	/// <summary>
	/// Running fan angle in degrees. It is only compared against multiples of m_FanSoundAngle to
	/// decide when to play the fan sound.
	/// </summary>
	float m_ActFanAngle = 60.0f;
	/// <summary>
	/// True between EnterScreen and ExitScreen; gates the fan and the rope oscillation in Update.
	/// </summary>
	bool m_UpdateObjects;
	GameObject m_TouchedGO;
	bool m_ResetGameInProgress;
	bool m_ControlsBlocked;
	/// <summary>
	/// Language indices wrap modulo this count, so m_LanguageTexts needs at least this many
	/// entries.
	/// </summary>
	const int c_LangCount = 5;
	const float c_PrevNextLangOffset = 135.0f;
	int m_ActLangIndex;
	tk2dTextMesh m_PrevLangText, m_ActLangText, m_NextLangText; 
	bool m_SplashRopeTouched;
	Vector2 m_SplashRopeTouchStart;
	/// <summary>
	/// Rope oscillation state: timer in seconds, current damping, last angle in degrees, and the
	/// sign of the last angle decrease (positive while the angle is falling).
	/// </summary>
	bool m_SplashRopeOscActive;
	float m_SplashRopeOscTimer;
	float m_SplashRopeOscActDamp;
	float m_SplashRopeOscActDir;
	float m_SplashRopeOscActAngle;
	bool m_CreditsShown;

	Transform m_ParalaxMiddleLayer;
	Vector3 m_ParalaxMiddleLayerFinalPos;
	Vector3 m_ParalaxMiddleLayerStartPos;
	Transform m_ParalaxFrontLayer;
	Vector3 m_ParalaxFrontLayerFinalPos;
	Vector3 m_ParalaxFrontLayerStartPos;
	/// <summary>
	/// True while ParalaxMoveIn runs, so that ParalaxUpdate does not fight the coroutine over the
	/// layer positions.
	/// </summary>
	bool m_ParalaxMovedIn = false;

	// Use this for initialization
	void Start () {
		m_GameLogic = GameObject.Find("Main Camera").GetComponent<CGameLogic>();
		m_TouchManager = GetComponent<CTouchManager>();
		if(m_ResetGameGO1){
			m_ResetGameTransform1 = m_ResetGameGO1.transform;
			m_RopeAnchorLocal = m_ResetGameTransform1.FindChild("splachovadlo_anchor_local");

			// Pivot for ResetGameAnim: the object's start position moved half of 821 to the right
			// and half of 489 up.
			m_ResetGameAnchorPos = m_ResetGameTransform1.position + Vector3.right * 821.0f/2.0f  + Vector3.up * 489.0f/2.0f;
			m_ResetGameStartPosition = m_ResetGameTransform1.position;
			m_ResetGameStartRotation = m_ResetGameTransform1.rotation;
		}
		// The current language enum is cast straight to an index into m_LanguageTexts.
		SetupLanguageCylinder((int)CTextDB.GetActLanguage());
		
		m_ParalaxMiddleLayer = GameObject.Find("Background/background_settings/paralax_middle_layer").transform;
		m_ParalaxFrontLayer = GameObject.Find("Background/background_settings/paralax_front_layer").transform;
		// Final positions are the scene placement. Start positions sit 862 and 1724 higher, so the
		// front layer travels twice as far as the middle one.
		m_ParalaxMiddleLayerStartPos = m_ParalaxMiddleLayerFinalPos = m_ParalaxMiddleLayer.position;
		m_ParalaxFrontLayerStartPos = m_ParalaxFrontLayerFinalPos = m_ParalaxFrontLayer.position;
		m_ParalaxMiddleLayerStartPos.y += 862.0f;
		m_ParalaxFrontLayerStartPos.y += 1724.0f;

		m_MovedInShaker = GameObject.Find("MovedInShaker").GetComponent<CShaker>();
		m_PanelShaker = m_ParalaxFrontLayer.transform.FindChild("panel").GetComponent<CShaker>();

		// Devices that cannot vibrate lose the button, caption and collider, so that toggle can
		// never be touched.
		if (!CGameLogic.CanVibrate())
		{
			m_VibrationsButtonGO.SetActiveRecursively(false);
			m_VibrationsCaption.gameObject.SetActiveRecursively(false);
			m_VibrationsCollider.SetActiveRecursively(false);
		}
	}
	
	void Update () {
		// Parallax follows the camera scroll even while the screen is not entered, so it runs
		// outside the m_UpdateObjects gate.
		ParalaxUpdate();
		
		if (m_UpdateObjects)
		{
			UpdateFan();
			SplashRopeOscUpdate();
		}
	}

	/// <summary>
	/// Returns null when the ray hits nothing, because target starts as null.
	/// </summary>
	GameObject GetTouchedObject(Vector3 pos){
		Ray cast = m_GameLogic.camera.ScreenPointToRay(pos);
		GameObject target = null;
		m_TouchManager.Raycast(cast, out target);
		return target;
	}

	public void TouchPhaseBegan(Vector3 pos)
	{
		if(m_ControlsBlocked) return;

		GameObject touchedObject = GetTouchedObject (pos);
	
		if(touchedObject != null){
			//touch started at button position
			m_TouchedGO = touchedObject;

			// Remembers where the rope was touched, so TouchPhaseMoved can measure the vertical
			// swipe.
			if(touchedObject.name == "splachovadlo"){
				m_SplashRopeTouched = true;
				m_SplashRopeTouchStart = pos;
			}
			if(touchedObject.name == "vrtule_collider"){
				FanTimeScale(true);
			}
			ShowButtonOver(m_TouchedGO);
		}	
	}
	
	public void TouchPhaseMoved(Vector3 pos)
	{
		if(m_ControlsBlocked) return;

		float vertSwipe = 0.0f;
		// While the rope is held, hover tracking is skipped. Example: start y 400, current y 290
		// gives -110, which is below -100, so the reset query starts and the cleared flag stops
		// TouchPhaseEnded from treating it as a push.
		if(m_SplashRopeTouched){
			vertSwipe = pos.y - m_SplashRopeTouchStart.y;
			if(vertSwipe < -CSettingsScreen.c_SplashRopeSwipeDist){
				m_SplashRopeTouched = false;
				StartCoroutine(ResetGameQuery());
			}
		}
		else{
			GameObject touchedObject = GetTouchedObject (pos);
			
			if(touchedObject != null){
				//touch moved to button position
				if(touchedObject != m_TouchedGO){
					if(m_TouchedGO){
						HideButtonOver(m_TouchedGO);
					}
					m_TouchedGO = touchedObject;
					ShowButtonOver(m_TouchedGO);
				}
				
				// Time stays slowed only while the finger is over the fan collider.
				FanTimeScale(touchedObject.name == "vrtule_collider");
			}
			else if(m_TouchedGO != null){
				//nothing touched, was touched before - touch out
				HideButtonOver(m_TouchedGO);
				m_TouchedGO = null;
				FanTimeScale(false);
			}
		}
	}


	public void TouchPhaseEnded(Vector3 pos)
	{
		// While blocked, a touch end only closes credits, and only after the fade-in has finished
		// and set m_CreditsShown.
		if(m_ControlsBlocked){
			if(m_CreditsShown){
				HideCredits();
			}
			return;
		}
		
		GameObject touchedObject = GetTouchedObject(pos);
	
		if(touchedObject != null){
			//touch ended at button position
			HideButtonOver(touchedObject);
			
			if(touchedObject.name == "fb")
			{
				m_ButtonSound.Play();
				Application.OpenURL("http://cs-cz.facebook.com/SampleStudioGames");
			}
			if(touchedObject.name == "twitt")
			{
				m_ButtonSound.Play();
				Application.OpenURL ("http://twitter.com/Sample_Studio");
			}
			if(touchedObject.name == "mail")
			{
				// The mail button plays no button sound; it passes two localized texts to the
				// platform mail call.
				CPlatform.MailTo("support@samplestudio.example", CTextDB.GetTextByID(613), CTextDB.GetTextByID(614));
			}
			if(touchedObject.name == "copy")
			{
				// Credits open only while the camera is not interpolating. Camera dragging is
				// disabled here and is turned back on at the end of FadeOutCreditsObjects.
				if (!m_GameLogic.GetCamera().WillInterpolate())
				{
					m_GameLogic.GetCamera().DragMoveStop();
					m_ButtonSound.Play();
					m_GameLogic.GetCamera().SetDraggingEnabled(false);
					m_Achievements.CreditsShown();
					ShowCredits();
				}
			}
			if(touchedObject.name == "language")
			{
				m_ButtonSound.Play();
				StartCoroutine("SetNextLanguage");
			}
			if(touchedObject.name == "splachovadlo"){
				// The flag is still set only when no swipe passed the threshold, so a short tap
				// pushes the rope instead of asking for a reset.
				if(m_SplashRopeTouched){
					//just a push
					SplashRopeOscAddForce();
				}
			}
			if(touchedObject.name == "vrtule_collider"){
				FanTimeScale(false);
			}
			if(touchedObject.name == "music"){
				m_ButtonSound.Play();
				// The setting flips here, but it is persisted only by CSettings.Save in
				// ExitScreen.
				CSettings.Music = !CSettings.Music;
				m_Music.SetMusic (CSettings.Music);
				SetButton(m_MusicButtonGO, m_MusicButtonOverGO, CSettings.Music);
			}
			if(touchedObject.name == "vibrations"){
				m_ButtonSound.Play();
				CSettings.Vibrations = !CSettings.Vibrations;
				SetButton(m_VibrationsButtonGO, m_VibrationsButtonOverGO, CSettings.Vibrations);
			}
		}
		else if(m_TouchedGO != null){
			//nothing touched, was touched before - touch out
			HideButtonOver(m_TouchedGO);
		}
		
		// Per-touch state is cleared on every touch end, whatever was hit.
		m_SplashRopeTouched = false;
		m_TouchedGO = null;
	}
	
	void ShowCredits()
	{
		// Blocking controls routes later touch ends to the credits-closing branch of
		// TouchPhaseEnded. The screen fader and the credits layer fade over the same time.
		m_ControlsBlocked = true;
		
		StartCoroutine(m_GameLogic.m_Fader.FadeOutLinear(CSettingsScreen.c_CreditsAlpha, c_CreditsFadeTime));
		StartCoroutine(FadeInCreditsObjects(c_CreditsFadeTime));
		
		m_CreditsObjectsGO.SetActiveRecursively(true);
	}
	
	void HideCredits()
	{
		// Clearing the flag at once keeps further touch ends during the fade-out from starting
		// another hide. Controls stay blocked until FadeOutCreditsObjects finishes.
		m_CreditsShown = false;
		
		StartCoroutine(m_GameLogic.m_Fader.FadeInLinear(CSettingsScreen.c_CreditsAlpha, c_CreditsFadeTime));
		StartCoroutine(FadeOutCreditsObjects(CSettingsScreen.c_CreditsFadeTime));
	}

	private IEnumerator FadeInCreditsObjects(float time)
	{
		float phase = 0;
		while(phase < 1.0f){
			// Phase grows by deltaTime/time, clamped to 1. With time 0.5 at 60 fps that takes
			// about 30 frames. Time.deltaTime follows Time.timeScale.
			phase = Mathf.Clamp01(phase + Time.deltaTime/time);
			m_CreditsLayer.SetAlpha (phase);
			yield return 0;
		}
		m_CreditsShown = true;
	}
	
	private IEnumerator FadeOutCreditsObjects(float time)
	{
		float phase = 1.0f;
		while(phase > 0){
			phase = Mathf.Clamp01(phase - Time.deltaTime/time);
			m_CreditsLayer.SetAlpha (phase);
			yield return 0;
		}
		// Only after the fade completes are the credits deactivated, input unblocked and camera
		// dragging restored.
		m_CreditsObjectsGO.SetActiveRecursively(false);

		m_ControlsBlocked = false;
		m_GameLogic.GetCamera().SetDraggingEnabled(true);
	}
	
	/// <summary>
	/// Only the four link buttons have hover overlays; any other object is ignored.
	/// </summary>
	void HideButtonOver(GameObject go)
	{
		if(go.name == "fb")
		{
			m_FbButtonOverGO.renderer.enabled = false;
		}
		else if(go.name == "twitt")
		{
			m_TwitterButtonOverGO.renderer.enabled = false;
		}
		else if(go.name == "mail")
		{
			m_MailButtonOverGO.renderer.enabled = false;
		}
		else if(go.name == "copy")
		{
			m_CopyButtonOverGO.renderer.enabled = false;
		}
	}
	
	void ShowButtonOver(GameObject go)
	{
		if(go.name == "fb")
		{
			m_FbButtonOverGO.renderer.enabled = true;
		}
		else if(go.name == "twitt")
		{
			m_TwitterButtonOverGO.renderer.enabled = true;
		}
		else if(go.name == "mail")
		{
			m_MailButtonOverGO.renderer.enabled = true;
		}
		else if(go.name == "copy")
		{
			m_CopyButtonOverGO.renderer.enabled = true;
		}
	}
	
	/// <summary>
	/// The on state uses the on material and shows the overlay; the off state uses the off material
	/// and hides it.
	/// </summary>
	void SetButton(GameObject button, GameObject buttonOver, bool state)
	{
		if(state){
			button.renderer.material = m_ButtonOn;
		}
		else{
			button.renderer.material = m_ButtonOff;
		}
			
		buttonOver.renderer.enabled = state;
	}
	
	/// <summary>
	/// Settings are saved and the alert callback is dropped before the animations stop.
	/// StopCoroutine by name matches the string-started ParalaxMoveIn. FanTimeScale(false) restores
	/// normal time if the screen is left while the fan is held.
	/// </summary>
	public IEnumerator ExitScreen () {
		CSettings.Save ();
		CPlatform.UnregisterAlertButtonClicked(AlertButtonClicked);

		m_UpdateObjects = false;
		m_ControlsBlocked = true;
		m_PanelShaker.Stop();

		StopCoroutine("ParalaxMoveIn");
		m_ParalaxMovedIn = false;

		m_GameLogic.SetPauseButtonPopping(true, 1.0f);

		m_VibrationsSound.Stop();
		FanTimeScale(false);
		yield return 0;
	}

	/// <summary>
	/// Buttons are synced to the stored settings first. The alert callback is registered only after
	/// one frame has passed.
	/// </summary>
	public IEnumerator EnterScreen () {
		SetButton(m_MusicButtonGO, m_MusicButtonOverGO, CSettings.Music);
		SetButton(m_VibrationsButtonGO, m_VibrationsButtonOverGO, CSettings.Vibrations);
		
		m_UpdateObjects = true;
		m_ControlsBlocked = false;
		m_PanelShaker.Start();

		StartCoroutine("ParalaxMoveIn");
		
		m_GameLogic.SetPauseButtonPopping(false, 0.0f);

		m_VibrationsSound.Play();

		yield return 0;
		
		CPlatform.RegisterAlertButtonClicked(AlertButtonClicked);
	}
	
	void UpdateFan()
	{
		// The fan sound plays whenever the angle crosses a multiple of m_FanSoundAngle. Example
		// with 90: going from 89.5 to 90.7 changes the segment from 0 to 1. Speed is 72 degrees
		// per second of scaled time.
		int angleSegment1 = (int)(m_ActFanAngle/m_FanSoundAngle);
		m_ActFanAngle += 72.0f * Time.deltaTime;
		int angleSegment2 = (int)(m_ActFanAngle/m_FanSoundAngle);
		
		if(angleSegment1 != angleSegment2)
		{
			m_FanSound.Play();	
		}
		
		m_FanTransform.Rotate(Vector3.forward, 72.0f * Time.deltaTime);
	}

	void SplashRopeOscAddForce()
	{
		// While already swinging, the timer is picked so the sine phase matches the current angle.
		// Example: angle 5 gives asin(0.5)/(2π) = 1/12; with a falling angle the timer becomes
		// 1.25 - 2.5/12 ≈ 1.04, where sin(2π·1.04/2.5) ≈ 0.5. The smaller timer also weakens the
		// damping factor.
		if(m_SplashRopeOscActive){
			float oldTimerRelated = Mathf.Asin(m_SplashRopeOscActAngle/10.0f)/(2*Mathf.PI);
			if(m_SplashRopeOscActDir > 0.0f){
				m_SplashRopeOscTimer = -oldTimerRelated * c_SplashRopePeriod + 1.25f;
			}
			else{
				m_SplashRopeOscTimer = oldTimerRelated * c_SplashRopePeriod;
			}
		}
		else{
			m_SplashRopeOscTimer = 0.0f;
		}
		m_SplashRopeOscActDamp = c_SplashRopeDampingNormal;
		m_SplashRopeOscActive = true;
	}
	
	void SplashRopeOscUpdate()
	{
		if(!m_SplashRopeOscActive){
			return;
		}
		
		// Angle = 10·exp(-damping·t)·sin(2πt/period). Example: t 0.625 (a quarter period) with
		// damping 0.4 gives about 7.8 degrees. Once started, the oscillation keeps running as its
		// amplitude decays.
		float sinTime = Mathf.Sin (2 * Mathf.PI * m_SplashRopeOscTimer/c_SplashRopePeriod);
		float actExp = Mathf.Exp (-m_SplashRopeOscActDamp * m_SplashRopeOscTimer);
		float oldActAngle = m_SplashRopeOscActAngle;
		m_SplashRopeOscActAngle = actExp * 10.0f * sinTime;
		m_SplashRopeOscActDir = Mathf.Sign(oldActAngle - m_SplashRopeOscActAngle);
		
		m_RopeAnchorLocal.rotation = Quaternion.Euler(0.0f, 0.0f, m_SplashRopeOscActAngle);
		
		m_SplashRopeOscTimer += Time.deltaTime;
	}

	/// <summary>
	/// Blocks CInput, swings the object forward over 0.25 s, then shows the dialog. The answer
	/// arrives in AlertButtonClicked.
	/// </summary>
	IEnumerator ResetGameQuery(){
		m_GameLogic.GetComponent<CInput>().BlockControls(true);
		yield return StartCoroutine(ResetGameAnim(0.25f, 1.0f));
		m_SplashRopeOscActDamp = c_SplashRopeDampingReset;
		string[] buttons = new string[] {CTextDB.GetTextByID(601), CTextDB.GetTextByID(602)};
		CPlatform.ShowResetDialog("Reset", CTextDB.GetTextByID(611), buttons);
	}
	
	/// <summary>
	/// Rotates at dir·13/time degrees per second, about 13 degrees in total. The rope anchor's
	/// world rotation is re-applied each frame so the swing does not tilt it. A backward run snaps
	/// to the stored start pose, removing frame-dependent drift.
	/// </summary>
	IEnumerator ResetGameAnim(float time, float dir){
		float startTime = Time.time;
		while(Time.time - startTime <= time){
			m_ResetGameTransform1.RotateAround(m_ResetGameAnchorPos, Vector3.forward, dir * (13.0f/time) * Time.deltaTime);
			m_RopeAnchorLocal.rotation = Quaternion.Euler(0.0f, 0.0f, m_SplashRopeOscActAngle);
			yield return 0;
		}
		if(dir == -1.0f){
			m_ResetGameTransform1.rotation = m_ResetGameStartRotation;
			m_ResetGameTransform1.position = m_ResetGameStartPosition;
		}
	}
	
	void AlertButtonClicked(string text){
		// Only the button whose text equals localized text 601 resets. Any other button just
		// closes the dialog, but every answer swings back and unblocks input.
		if(text == CTextDB.GetTextByID(601)){
			// Reset
			m_GameLogic.DoResetGame();
		}
		m_SplashRopeOscActDamp = c_SplashRopeDampingNormal;
		StartCoroutine(ResetGameAnim(0.12f, -1.0f));
		m_GameLogic.GetComponent<CInput>().BlockControls(false);
	}
	
	void SetupLanguageCylinder(int startIndex){
		// Wraps negative indices: -1 becomes 4, giving previous 3 and next 0.
		m_ActLangIndex = (startIndex + c_LangCount)%c_LangCount;
		m_PrevLangText = m_LanguageTexts[(m_ActLangIndex + c_LangCount - 1)%c_LangCount]; 
		m_ActLangText = m_LanguageTexts[m_ActLangIndex];
		m_NextLangText = m_LanguageTexts[(m_ActLangIndex + 1)%c_LangCount];
		m_PrevLangText.transform.position = m_LanguageTextRefPos.transform.position;
		m_ActLangText.transform.position = m_LanguageTextRefPos.transform.position;
		m_NextLangText.transform.position = m_LanguageTextRefPos.transform.position;
		// Previous sits 135 above the reference and next 135 below. Both get a y scale of 0.2 of
		// their x scale, which squashes them.
		m_PrevLangText.transform.Translate(Vector3.up * c_PrevNextLangOffset, Space.Self);
		m_NextLangText.transform.Translate(Vector3.down * c_PrevNextLangOffset, Space.Self);
		m_PrevLangText.scale = new Vector3(m_PrevLangText.scale.x, 0.2f * m_PrevLangText.scale.x, 768.0f);
		m_NextLangText.scale = new Vector3(m_NextLangText.scale.x, 0.2f * m_NextLangText.scale.x, 768.0f);
		m_PrevLangText.Commit();
		m_NextLangText.Commit();
		m_PrevLangText.renderer.enabled = true;
		m_ActLangText.renderer.enabled = true;
		m_NextLangText.renderer.enabled = true;
	}
	
	/// <summary>
	/// Over 0.3 s all three texts slide down by one 135 offset. The previous text grows from 0.2
	/// toward full height while the current one shrinks; exponent runs from 1/e to 1.
	/// </summary>
	IEnumerator SetNextLanguage(){
		float startTime = Time.time;
		float totalTime = 0.3f;
		m_ControlsBlocked = true;
		m_NextLangText.renderer.enabled = false;
		while(Time.time - startTime < totalTime){
			float actTime = Time.time - startTime;
			float prevToActDist = (m_LanguageTextRefPos.transform.position - m_PrevLangText.transform.position).magnitude;
			float exponent = Mathf.Exp(actTime/totalTime)/Mathf.Exp(1);
			float prevScaleY = 0.2f + 0.8f*(1.0f/exponent)*(c_PrevNextLangOffset - prevToActDist)/c_PrevNextLangOffset;
			m_PrevLangText.scale = new Vector3(m_PrevLangText.scale.x, m_PrevLangText.scale.x*prevScaleY, 768);
			m_PrevLangText.transform.Translate(Vector3.down * (c_PrevNextLangOffset/totalTime) * Time.deltaTime, Space.Self); 
			
			float actToNextDist = (m_LanguageTextRefPos.transform.position - m_ActLangText.transform.position).magnitude;
			float actScaleY = 1.0f - 0.8f*exponent*actToNextDist/c_PrevNextLangOffset;
			m_ActLangText.scale = new Vector3(m_ActLangText.scale.x, m_ActLangText.scale.x*actScaleY, 768);
			m_ActLangText.transform.Translate(Vector3.down * (c_PrevNextLangOffset/totalTime) * Time.deltaTime, Space.Self);
			
			m_NextLangText.transform.Translate(Vector3.down * (c_PrevNextLangOffset/totalTime) * Time.deltaTime, Space.Self);
			m_PrevLangText.Commit();
			m_ActLangText.Commit();
			yield return 0;
		}
		// The previous text has slid into the centre, so the cylinder is rebuilt around index - 1,
		// and that index becomes the active language.
		SetupLanguageCylinder(m_ActLangIndex - 1);
		CTextDB.SetActLanguage((ETextLanguage)m_ActLangIndex);
		m_GameLogic.SetAllTextByActLanguageSettings();
		m_ControlsBlocked = false;
	}
	
	void ParalaxUpdate(){
		Vector3 actCameraPos = Camera.main.transform.position;

		// Skipped while the camera is at or below 0, or while the move-in coroutine owns the
		// layers.
		if(actCameraPos.y <= 0 || m_ParalaxMovedIn){
			return;
		}
		// Layers interpolate by camera y/1724. Example: y 862 puts the middle layer 431 and the
		// front layer 862 above their final positions.
		m_ParalaxMiddleLayer.position = m_ParalaxMiddleLayerStartPos + actCameraPos.y/1724.0f * (m_ParalaxMiddleLayerFinalPos - m_ParalaxMiddleLayerStartPos);
		m_ParalaxFrontLayer.position = m_ParalaxFrontLayerStartPos + actCameraPos.y/1724.0f * (m_ParalaxFrontLayerFinalPos - m_ParalaxFrontLayerStartPos);
	}

	IEnumerator ParalaxMoveIn(){
		m_ParalaxMovedIn = true;
		// After a 0.1 s delay, the middle layer eases in over 0.3 s and the front layer starts 0.1
		// s later. Both end snapped to their final positions.
		yield return new WaitForSeconds(0.1f);
		float startTime = Time.time;
		float totalTime = 0.4f;
		while(Time.time - startTime <= totalTime){
			float actPhase = Time.time - startTime;
			if(actPhase <= 0.3f){
				m_ParalaxMiddleLayer.position = m_ParalaxMiddleLayerStartPos + CInterpolations.InterpolateFactor(actPhase, 0.3f, 2) * (m_ParalaxMiddleLayerFinalPos - m_ParalaxMiddleLayerStartPos);
			}
			if(actPhase > 0.1f){
				m_ParalaxFrontLayer.position = m_ParalaxFrontLayerStartPos + CInterpolations.InterpolateFactor(actPhase - 0.1f, 0.3f, 2) * (m_ParalaxFrontLayerFinalPos - m_ParalaxFrontLayerStartPos);
			}
			// After 0.2 s, the shaker fires whenever it is not enabled.
			if(actPhase > 0.2f && !m_MovedInShaker.enabled){
				m_MovedInShaker.OneShot();
			}
			yield return 0;
		}
		m_ParalaxMiddleLayer.position = m_ParalaxMiddleLayerFinalPos;
		m_ParalaxFrontLayer.position = m_ParalaxFrontLayerFinalPos;
		m_ParalaxMovedIn = false;
	}

	public void SetTextsByLanguageSettings()
	{
		m_MusicCaption.text = CTextDB.GetTextByID(612);
		// Captions and credit labels get their localized texts and are committed. The vibrations
		// caption is then fitted to a width by CTextDB.ScaleTextToWidth.
		m_VibrationsCaption.text = string.Format(CTextDB.GetTextByID(603));
		
		m_GameDesignText.text = CTextDB.GetTextByID(1401);
		m_GraphicArtistText.text = CTextDB.GetTextByID(1402); 
		m_ProgrammingText.text = CTextDB.GetTextByID(1403);
		m_AdditionalEffectsText.text = CTextDB.GetTextByID(1404); 
		m_MusicSoundsText.text = CTextDB.GetTextByID(1405);
		m_MarketingText.text = CTextDB.GetTextByID(1406);
		m_WebDesignText.text = CTextDB.GetTextByID(1407);
		m_GameTrailerText.text = CTextDB.GetTextByID(1409);
		m_SpecialThanksText.text = CTextDB.GetTextByID(1413);

		m_MusicCaption.Commit();
		m_VibrationsCaption.Commit();
		
		m_GameDesignText.Commit();
		m_GraphicArtistText.Commit();
		m_ProgrammingText.Commit();
		m_AdditionalEffectsText.Commit();
		m_MusicSoundsText.Commit();
		m_MarketingText.Commit();
		m_WebDesignText.Commit();
		m_GameTrailerText.Commit();
		m_SpecialThanksText.Commit();
		
		CTextDB.ScaleTextToWidth(m_VibrationsCaption, 260.0f, 125.0f);
	}
	
	/// <summary>
	/// Time.timeScale is global, so slowing to 0.3 also slows every deltaTime-driven animation and
	/// coroutine here. Music and vibration pitch follow the time scale, while the fan sound drops
	/// to 0.5.
	/// </summary>
	public void FanTimeScale (bool slow) {
		float timeScale = (slow) ? 0.3f : 1.0f;
		float audioSourcePitch = (slow) ? 0.5f : 1.0f; 
		Time.timeScale = timeScale;
		m_GameLogic.GetMusicComponent().SetPitch(timeScale);
		m_VibrationsSound.audio.pitch = timeScale;
		m_FanSound.audio.pitch = audioSourcePitch;
	}
}
