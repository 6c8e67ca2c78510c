/*
 * Runs one item that grows toward the camera and then either enters a pipe, bounces back from a
 * wrong pipe, or crashes into the screen. The owner calls Setup to start an item and UpdateFO once
 * per frame; UpdateFO runs the update method for the current m_ItemState and then animates any
 * bonus icon. Outside code moves the item on with SetFlyingObjectFadingOut, SetFlyingObjectFalling
 * or SetFlyingObjectToScreen. Every path ends in Finish, either directly or after Crash holds the
 * item in IS_HITSCREEN. The particle systems and audio sources are references read from CGameLogic
 * in the constructor, so items built with the same logic drive the same effect objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class CFlyingObject
{
	/// <summary>
	/// IS_NONE is set by SetActive(false), and IS_FINISHED is set by Finish right after that call.
	/// </summary>
	private enum EItemState
	{
		IS_NONE,
		IS_FLYING,
		IS_TO_PIPE,
		IS_FROM_PIPE,
		IS_TO_SCREEN,
		IS_FALLING,
		IS_HITSCREEN,
		IS_FINISHED
	}

	/// <summary>
	/// Also used as the time an item stays in IS_HITSCREEN before it finishes.
	/// </summary>
	private const float c_BonusAroundTime = 1f;

	/// <summary>
	/// Depth during normal flight; the drag offset adds 0.1 to it.
	/// </summary>
	private const float c_PosZ = 55f;
	/// <summary>
	/// Depth used once the item heads for a pipe, and also during flight once the score falls below
	/// 3.
	/// </summary>
	private const float c_PosZToPipe = 89.5f;
	
	/// <summary>
	/// Wobble added to the flight position: 4 units on each axis, with periods of 0.8 s and 1.2 s.
	/// </summary>
	private const float c_ItemFlyingShakeAmpX = 4f;
	private const float c_ItemFlyingShakeAmpY = 4f;
	private const float c_ItemFlyingShakePeriodX = 0.8f;
	private const float c_ItemFlyingShakePeriodY = 1.2f;
	
	/// <summary>
	/// Seconds over which the item's alpha rises from 0 to 1 after its state starts.
	/// </summary>
	private const float c_ItemDisolveTime = 0.3f;
	/// <summary>
	/// Fraction of the flying time after which the tutorial event is raised.
	/// </summary>
	private const float c_TutorialTime = 0.6f;
	
	private EItemState m_ItemState;
	private Texture2D m_Texture;
	
	private CGameLogic m_GameLogic;
	private GameObject m_GameObject;
	private Transform m_Transform;
	private Vector3 m_Position;
	private Vector3 m_Scale;
	private GameObject m_TargetPipe;
	private bool m_RightTube;
	
	private EBonusTypes m_BonusType;
	private GameObject m_BonusIconGO;
	private GameObject m_BonusTextGO;
	private tk2dSprite m_BonusIconSprite;
	private float m_BonusTimeProgress;
	private Vector3 m_BonusIconBaseSize;
	private int m_CoinMultiplier;
	
	private bool m_Active;
	private bool m_PauseFlying;
	private string m_Name;
	private bool m_IsCactus;
	private bool m_IsSpecial;
	private bool m_IsTricky;
	private bool m_Split;
	/// <summary>
	/// 0 for an unsplit item, +1 for the left half and -1 for the right half of a split.
	/// </summary>
	private int m_PositionOffset;
	
	private float m_NewStateTime;
	private float m_NewStateScale;
	private float m_FlyingTime;
	private Vector3 m_MovingVelocity;
	private Vector3 m_MovingVelocityText;
	private Vector3 m_CactusOutVector;
	private bool m_PipeAnimStarted;

	private Vector3 m_GoingToPipeVector;
	private float m_GoingToPipeVelocity;

	private float m_SetFadingOutDistance;
	private float m_FadingOutPhase;
	private Vector3 m_PipeTarget = new Vector3();
	
	private Vector3 m_DragDeltaPos;
	
	/// <summary>
	/// Space-separated tokens of the item path, matched against pipe tokens in IsRightTube.
	/// </summary>
	private List<string> m_SplittedName = new List<string>();
	private GameObject m_ScoreTextGO;
	private tk2dTextMesh m_ScoreTextMesh;
	
	private tk2dTextMesh m_BonusTextTextMesh;
	
	// counted points from item (right before count multiplier)
	private int 	m_ItemScore;

	//particle system
	public ParticleSystem 	m_DragDust = null;

	//trail objects with trail behavior
	public GameObject		m_TrailPrefab = null;
	public float StartVolume = 0.7f;
	public float EndVolume = 1.0f;

	public AudioSource		m_BonusItemSound = null;
	public AudioSource		m_CactusExplosion = null;
	public AudioSource 		m_CactusSwarm = null;

	private GameObject		m_Trail = null;

	private CShaker m_EarthquakeShaker = null;

	public ParticleSystem		m_CactusEffect = null;
	
	/// <summary>
	/// go must have at least one child; child 0 is the bonus icon with a tk2dSprite. Both text
	/// objects need a tk2dTextMesh. The icon's base scale is stored once so that SetupBonusIcon can
	/// rescale from it on each reuse instead of compounding.
	/// </summary>
	public CFlyingObject(GameObject go, GameObject scoreTextGo, GameObject bonusTextGo, CGameLogic gameLogic)
	{
		m_GameLogic = gameLogic;
		m_GameObject = go;
		m_Transform = go.transform;
		m_Position = new Vector3();
		m_Scale = new Vector3();
		
		m_ScoreTextGO = scoreTextGo;
		m_ScoreTextMesh = m_ScoreTextGO.GetComponent<tk2dTextMesh>();
		
		m_BonusIconGO = m_GameObject.transform.GetChild(0).gameObject;
		
		m_BonusIconSprite = m_BonusIconGO.GetComponent<tk2dSprite>();
		m_BonusIconBaseSize = m_BonusIconSprite.scale;
		
		m_BonusTextGO = bonusTextGo;
		m_BonusTextTextMesh = bonusTextGo.GetComponent<tk2dTextMesh>();

		m_EarthquakeShaker = m_GameLogic.GetEarthquakeLightShaker();

		m_CactusEffect = m_GameLogic.m_CactusEffect;

		m_DragDust = m_GameLogic.m_DragDust;
		m_TrailPrefab = m_GameLogic.m_DragTrail;
		m_BonusItemSound = m_GameLogic.m_BonusItemSound;
		m_CactusExplosion = m_GameLogic.m_CactusExplosion;
		m_CactusSwarm = m_GameLogic.m_CactusSwarm;
	}
	
	public bool GetState()
	{
		return m_Active;
	}

	public void UpdateFO()
	{
		// Finish and SetActive(false) clear m_Active, so finished and idle items skip all updates.
		if(!m_Active)
		{
			return;
		}
		
		switch(m_ItemState)
		{
		case EItemState.IS_NONE:
			break;
		case EItemState.IS_FLYING:
			UpdateFlying();
			break;
		case EItemState.IS_TO_PIPE:
			UpdateFadingOut();
			break;
		case EItemState.IS_FROM_PIPE:
			UpdateFromPipe();
			break;
		case EItemState.IS_TO_SCREEN:
			UpdateToScreen();
			break;
		case EItemState.IS_FALLING:
			UpdateFalling();
			break;
		case EItemState.IS_HITSCREEN:
			UpdateHitScreen();
			break;
		}
		
		UpdateBonusIcon();
	}
	
	private void UpdateBonusIcon()
	{
		if(m_BonusType == EBonusTypes.BT_NONE)
		{
			return;
		}
		
		// m_NewStateTime is reset on state changes, so the coin text grows from scale 1 at the
		// start of a state. For example, with a 4 s flying time and 2 s elapsed, the scale is 1 +
		// 0.5*10 = 6.
		float dt = Time.time - m_NewStateTime;
		float dtNormalized = dt / m_FlyingTime;
		
		// One full orbit per c_BonusAroundTime (1 s). The icon and the text are placed on opposite
		// sides of the item.
		float sinEx = Mathf.Sin((2.0f*Mathf.PI) * m_BonusTimeProgress / c_BonusAroundTime);
		float cosEx = Mathf.Cos((2.0f*Mathf.PI) * m_BonusTimeProgress / c_BonusAroundTime);
		
		// Dividing by the parent's scale gives the icon a world scale of half the item size. The
		// next line pulses that between 0.5x and 1.5x.
		Vector3 initialScale = new Vector3(1.0f/m_GameObject.transform.localScale.x,1.0f/m_GameObject.transform.localScale.y,1.0f)*0.5f * m_Scale.y;
		Vector3 animScale = initialScale * (1f + 0.5f*sinEx);
		
		m_BonusIconGO.transform.localScale = animScale;
		
		float scale = 1f + dtNormalized * 10f;
		m_BonusTextGO.transform.localScale = new Vector3(scale,scale,1.0f);
		
		Vector3 pos = m_Position;
		// An ellipse 0.8*scale wide and 0.2*scale tall, with z at ±1 so the icon passes in front
		// of and behind the item. The text takes the mirrored point.
		Vector3 animPos = new Vector3(0.8f * m_Scale.x * cosEx, -20.0f * m_Scale.x / 100.0f * sinEx, 1.0f * sinEx);
		
		m_BonusIconGO.transform.position = pos + animPos;
		m_BonusTextGO.transform.position = pos - animPos;
		
		m_BonusTimeProgress += Time.deltaTime;
	}
	
	public void SetDragDeltaPos(Vector2 deltaPos)
	{
		if(IsSpecial())
		{
			return;
		}
		
		// The drag is damped so that large drags give less than proportional travel. A 600 px x
		// drag gives 600*e^-0.5 ≈ 364, and a 400 px y drag gives about 243. UpdateFlying uses this
		// as an absolute offset from the origin, not as a running sum.
		m_DragDeltaPos.x = deltaPos.x * Mathf.Exp(-0.5f * Mathf.Abs(deltaPos.x) / 600f);
		m_DragDeltaPos.y = deltaPos.y * Mathf.Exp(-0.5f * Mathf.Abs(deltaPos.y) / 400.0f);
		m_DragDeltaPos.z = 0.1f;
	}
	
	/// <summary>
	/// Applies one alpha to the score text, the item material, the cactus effect and the bonus
	/// icon. The coin multiplier text takes the icon sprite's colour with that alpha.
	/// </summary>
	public void SetAlpha(float a)
	{
		{
			Color sColor = m_ScoreTextMesh.color;
			sColor.a = a;
			
			m_ScoreTextMesh.color = sColor;
			m_ScoreTextMesh.Commit();
		}
		
		{
			Color fColor = m_GameObject.renderer.material.color;
			fColor.a = a;

			m_GameObject.renderer.material.color = fColor;
		}
		
		if(m_IsCactus)
		{
			Color fColor = m_CactusEffect.renderer.material.color;
			fColor.a = a;
			m_CactusEffect.renderer.material.color = fColor;
		}
		
		//visual feedback
		if(m_BonusType != EBonusTypes.BT_NONE)
		{
			Color fColor = m_BonusIconSprite.color;
			fColor.a = a;
			m_BonusIconSprite.color = fColor;
			
			if(m_BonusType == EBonusTypes.BT_COINS)
			{
				m_BonusTextTextMesh.color = fColor;
				m_BonusTextTextMesh.Commit();
			}
		}
		
	}
	
	public void SetCoinAnimState(bool state)
	{
		if(m_BonusType != EBonusTypes.BT_COINS)
		{
			return;
		}
		
		if(state)
		{
			m_BonusIconGO.GetComponent<CSpriteAnim>().StartAnim(false);
		}
		else
		{
			m_BonusIconGO.GetComponent<CSpriteAnim>().StopAnim();
		}
	}

	public void OnPaused()
	{
		if(m_IsCactus)
		{
			m_CactusSwarm.Stop();
		}
	}

	public void OnUnpaused()
	{
		if(m_IsCactus)
		{
			m_CactusSwarm.Play();
		}
	}
	
	public EBonusTypes GetBonusType()
	{
		return m_BonusType;
	}
	
	/// <summary>
	/// Only flying items can be hit, and only x and y are compared, using squared distances. A
	/// cactus uses a radius equal to its current local x scale; other items use a fixed radius of
	/// 512.
	/// </summary>
	public bool IsPointInArea(Vector3 point)
	{
		if(m_ItemState != EItemState.IS_FLYING)
		{
			return false;
		}
		
		Vector2 pointV = new Vector2(point.x,point.y);
		Vector2 position = new Vector2(m_Transform.position.x,m_Transform.position.y);

		if(m_IsCactus)
		{
			return (position - pointV).sqrMagnitude < m_Transform.localScale.x * m_Transform.localScale.x;
		}

		return (position - pointV).sqrMagnitude < 512 * 512;
	}

	/// <summary>
	/// Projects the item onto the segment start→end in the XY plane. It misses if the projection
	/// falls before start or past end. Otherwise it hits when the perpendicular distance is within
	/// 0.75 of the item scale; for scale 200 that radius is 150. A hit plays the explosion,
	/// notifies the logic and finishes the item.
	/// </summary>
	public bool ZapCactus(Vector3 start,Vector3 end)
	{
		Vector3 segVector = end - start;
		Vector3 itemVector = m_Position - start;
		
		itemVector.z = 0f;
		
		float length = segVector.magnitude;
		Vector3 segDir = segVector / length;
		
		float prod = Vector3.Dot(segDir,itemVector);
		
		if(prod < 0f || prod > length)
		{
			return false;
		}
		
		float distance = (itemVector - prod * segDir).sqrMagnitude;
		
		if(distance <= m_Transform.localScale.x * m_Transform.localScale.x * 0.75f * 0.75f)
		{
			m_CactusExplosion.Play();

			m_GameLogic.OnCactusZap();
			m_GameLogic.InstantiateCactusExplosionEffect(m_Position);
			Finish();
			return true;
		}
		
		return false;
	}
	
	public bool CanTouch()
	{
		return m_ItemState == EItemState.IS_FLYING;
	}
	
	public bool IsFinished()
	{
		return m_ItemState == EItemState.IS_FINISHED;
	}
	
	public bool IsHitScreen()
	{
		return m_ItemState == EItemState.IS_HITSCREEN;
	}
	
	public bool IsToPipe()
	{
		return m_ItemState == EItemState.IS_TO_PIPE;
	}
	
	public int GetItemScore()
	{
		// Only coin items apply the multiplier; for example, score 7 with 3x returns 21. Other
		// items ignore any multiplier left from earlier use.
		return (m_BonusType == EBonusTypes.BT_COINS) ? (m_ItemScore * m_CoinMultiplier) : m_ItemScore;
	}
	
	public int GetRawItemScore()
	{
		return m_ItemScore;
	}
	
	public bool IsCactus()
	{
		return m_IsCactus;
	}
	
	public bool IsSpecial()
	{
		return m_IsSpecial;
	}
	
	public bool IsTricky()
	{
		return m_IsTricky;
	}
	
	public Texture2D GetTexture()
	{
		return m_Texture;
	}
	
	/// <summary>
	/// Resets every per-item field because the same object is reused for many items. Without a '/',
	/// LastIndexOf returns -1 and the whole string becomes the name. A cactus is detected from the
	/// name, and a special item from the full path.
	/// </summary>
	public void Setup(string itemString, float flyingTime, bool tricky, bool split, EBonusTypes bonusType)
	{
		m_DragDeltaPos = Vector3.zero;
		
		m_Name = itemString.Substring(itemString.LastIndexOf('/') + 1);
		m_IsCactus = m_Name.Contains("cactus");
		m_IsSpecial = itemString.Contains("special");
		m_IsTricky = tricky;
		m_Split = split;
		
		m_PositionOffset = 0;
		m_FlyingTime = flyingTime;
		m_PauseFlying = false;
		
		
		m_Texture = Resources.Load(itemString) as Texture2D;
		
		m_GameObject.renderer.material.mainTexture = m_Texture;
		
		//reset flying obj
		m_Position.Set(0.0f, 0.0f, 35f);
		// The item starts at minimum size at z 35; UpdateFlying moves it to c_PosZ on its first
		// frame.
		m_Scale.Set(CGameSettings.c_FlyingObjectMinSize, CGameSettings.c_FlyingObjectMinSize, CGameSettings.c_FlyingObjectMinSize);
		
		m_Transform.position = m_Position;
		m_Transform.localScale = m_Scale;
		m_Transform.rotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
		
		m_BonusType = bonusType;
		m_BonusTimeProgress = 0.0f;
		
		SetupBonusIcon(bonusType);
		
		m_ItemScore = 10;
		
		m_ScoreTextGO.active = !m_IsSpecial;
		m_ScoreTextGO.transform.position = m_Position;
		
		m_ScoreTextMesh.text = m_ItemScore.ToString();
		m_ScoreTextMesh.Commit();
		
		// cactus setup
		if(m_IsCactus)
		{
			// Stop and Clear before Play restart the effect so particles from a previous cactus do
			// not remain.
			m_CactusOutVector.Set(Random.Range(-800.0f, 800.0f), 1152.0f, 0.0f);
			
			m_CactusEffect.Stop(true);
			m_CactusEffect.Clear(true);
			m_CactusEffect.Play(true);
			m_CactusEffect.startLifetime = 0.5f;
			
			m_CactusEffect.gameObject.SetActiveRecursively(m_IsCactus);
			
			Color fColor = m_CactusEffect.renderer.material.color;
			fColor.a = 1.0f;
			m_CactusEffect.renderer.material.color = fColor;

			m_CactusSwarm.Play();
			m_CactusSwarm.volume = StartVolume;
		}
		
		// The flight clock starts here, so GetCrashTime and UpdateFlying both measure from this
		// moment.
		m_NewStateTime = Time.time;
		m_ItemState = EItemState.IS_FLYING;
		
		m_PipeAnimStarted = false;

		// Dust emission stays off until the first UpdateFlying frame sets it.
		m_DragDust.emissionRate = 0.0f;
		m_DragDust.transform.position = m_Position;
		
		SetActive(true);

		{
			Color sColor = m_ScoreTextMesh.color;
			sColor.a = 1.0f;
			
			m_ScoreTextMesh.color = sColor;
			m_ScoreTextMesh.Commit();
		}

		// The list is cleared before refilling because the object is reused.
		m_SplittedName.Clear();
		m_SplittedName.AddRange(itemString.Split(' '));
	}
	
	private void SetupBonusIcon(EBonusTypes bonusType)
	{
		bool bonusActive = bonusType != EBonusTypes.BT_NONE;
		// The icon is shown for any bonus, but the multiplier text only for coins.
		m_BonusIconGO.SetActiveRecursively(bonusActive);
		m_BonusTextGO.SetActiveRecursively(bonusType == EBonusTypes.BT_COINS);
		
		if(!bonusActive)
		{
			return;
		}
		
		// The animation is stopped first so that only the coin case restarts it; the other bonuses
		// show a still sprite.
		m_BonusIconGO.GetComponent<CSpriteAnim>().StopAnim();
		
		switch(bonusType)
		{
		case EBonusTypes.BT_COINS:
			m_BonusIconSprite.scale = m_BonusIconBaseSize;
			m_BonusIconGO.GetComponent<CSpriteAnim>().StartAnim(false);
			
			// Random.value picks the multiplier: 2x below 0.4, 3x up to 0.7, 4x up to 0.85, 5x up
			// to 0.95, otherwise 10x. The odds are 40/30/15/10/5 percent, with a mean of 3.3x.
			float val = Random.value;
			
			if(val < 0.4f)
			{
				m_CoinMultiplier = 2;
			}
			else if(val < 0.7f)
			{
				m_CoinMultiplier = 3;
			}
			else if(val < 0.85f)
			{
				m_CoinMultiplier = 4;
			}
			else if(val < 0.95f)
			{
				m_CoinMultiplier = 5;
			}
			else
			{
				m_CoinMultiplier = 10;
			}
			
			m_BonusTextTextMesh.text = m_CoinMultiplier.ToString() + "x";
			m_BonusTextTextMesh.Commit();
			
			break;
		case EBonusTypes.BT_REPAIR:
			m_BonusIconSprite.scale = 0.625f * m_BonusIconBaseSize;
			
			m_BonusIconSprite.spriteId = m_BonusIconSprite.GetSpriteIdByName("lahev_healt");
			break;
		case EBonusTypes.BT_TIMEWARP:
			m_BonusIconSprite.scale = 0.625f * m_BonusIconBaseSize;
			
			m_BonusIconSprite.spriteId = m_BonusIconSprite.GetSpriteIdByName("lahev_time");
			break;
		case EBonusTypes.BT_HINT:
			m_BonusIconSprite.scale = 0.625f * m_BonusIconBaseSize;
			
			m_BonusIconSprite.spriteId = m_BonusIconSprite.GetSpriteIdByName("lahev_hint");
			break;
		}
	}
	
	/// <summary>
	/// The offset takes effect in UpdateFlying, where it ramps in over the first 1/14 of the flying
	/// time. Depth is reset to the flight plane.
	/// </summary>
	public void Split(bool left)
	{
		if(left)
		{
			m_PositionOffset = 1;
		}
		else
		{
			m_PositionOffset = -1;
		}
		
		m_Position.Set(0.0f, 0.0f, c_PosZ);
	}
	
	public GameObject GetGameObject()
	{
		return m_GameObject;
	}
	
	public void SetActive(bool state)
	{
		// Deactivating drops the state to IS_NONE. Finish then overwrites this with IS_FINISHED,
		// so the order there matters.
		m_Active = state;
		
		//reset state
		if(!state)
		{
			m_ItemState = EItemState.IS_NONE;
		}
		
		SetVisible(state);
	}
	
	/// <summary>
	/// Hiding also deactivates the bonus objects, but showing does not bring them back;
	/// SetupBonusIcon does that. Crash hides the item but leaves it active so that UpdateHitScreen
	/// still runs.
	/// </summary>
	public void SetVisible(bool state)
	{
		m_GameObject.renderer.enabled = state;
		m_ScoreTextGO.renderer.enabled = state;
		
		if(!state)
		{
			m_BonusIconGO.SetActiveRecursively(false);
			m_BonusTextGO.SetActiveRecursively(false);
		}
	}
	
	public string GetName()
	{
		return m_Name;
	}
	
	/// <summary>
	/// Returns the absolute Time.time at which a flying item reaches its full flying time. Special
	/// and cactus items, and items that are not flying, report float.MaxValue. In KIDS mode the
	/// flight itself never crashes, yet this still returns the finite time.
	/// </summary>
	public float GetCrashTime()
	{
		//return item flying time to crash
		if(m_IsSpecial || m_IsCactus)
		{
			return float.MaxValue;
		}
		
		return m_ItemState == EItemState.IS_FLYING ? m_NewStateTime + m_FlyingTime : float.MaxValue; 
	}

	public float GetFadingOutPhase()
	{
		if(m_ItemState == EItemState.IS_TO_PIPE)
		{
			return m_FadingOutPhase;
		}
		else
		{
			return 0.0f;
		}
	}
	
	/// <summary>
	/// targetPipe must carry a CPipe. The item moves straight toward the pipe target in XY. The
	/// score text starts from the item's top edge, with the x component negated, and is later moved
	/// in its own local space. The initial distance is measured after z is set to 89.5, so it
	/// includes the depth gap.
	/// </summary>
	public void SetFlyingObjectFadingOut(GameObject targetPipe, float velocity, bool isOk)
	{
		CPipe pipeScript = targetPipe.GetComponent<CPipe>();
		m_PipeTarget = pipeScript.GetTargetPosForItems();

		Vector3 dir = new Vector3(m_PipeTarget.x - m_Position.x, m_PipeTarget.y - m_Position.y, 0.0f);
		Vector3 tdir = new Vector3(m_PipeTarget.x - m_Position.x, m_PipeTarget.y - (m_Position.y + m_Scale.y/2) ,  0.0f);
		tdir.x = -tdir.x;

		m_ItemState = EItemState.IS_TO_PIPE;
		m_NewStateScale = m_Scale.x;
		m_MovingVelocity = velocity * dir.normalized;
		m_MovingVelocityText = velocity * tdir.normalized;

		m_TargetPipe = targetPipe;
		m_RightTube = isOk;
		
		Vector3 stp = m_ScoreTextGO.transform.position;
		stp.z = c_PosZToPipe;
		m_ScoreTextGO.transform.position = stp;
		
		m_Position.z = c_PosZToPipe;
		m_Transform.position = m_Position;

		m_SetFadingOutDistance = (m_Position - m_PipeTarget).magnitude;
		m_FadingOutPhase = 0.0f;
	}
	
	public void SetFlyingObjectFalling(Vector2 velocity)
	{
		// m_NewStateTime is not reset here; UpdateFalling resets it when it switches to
		// IS_TO_SCREEN.
		m_ItemState = EItemState.IS_FALLING;
		m_MovingVelocity.Set(velocity.x, velocity.y, 0.0f);
	}
	
	public void SetFlyingObjectToScreen()
	{
		m_ItemState = EItemState.IS_TO_SCREEN;
		m_NewStateTime = Time.time;
		m_NewStateScale = m_Scale.x;
	}
	
	/// <summary>
	/// Shifts the state's start forward. During flight this delays the crash and the score decay by
	/// val seconds; for example, adding 2 s to a 4 s flight moves the crash 2 s later.
	/// </summary>
	public void IncreaseStateTime(float val)
	{
		m_NewStateTime += val;
	}
	
	/// <summary>
	/// Copies only the state and its start time, so both objects share one timer.
	/// </summary>
	public void CopyState(CFlyingObject fo)
	{
		m_ItemState = fo.m_ItemState;
		m_NewStateTime = fo.m_NewStateTime;
	}
	
	public bool IsSplitter()
	{
		return m_Split;
	}
	
	/// <summary>
	/// Restarts this item's flight timer, turns it into the left half, and asks the logic for the
	/// other half. Clearing m_Split makes this happen only once.
	/// </summary>
	public void DoSplit()
	{
		//save state
		m_NewStateTime = Time.time;
		
		// left
		Split(true);
		
		//right
		m_GameLogic.AddNewFlyingObject(true, false);
		
		m_Split = false;
	}

	public bool IsRightTube(List<string> splitedPipeName)
	{
		// Example: item tokens [a,b,c] and pipe tokens [b,c]. Token a does not match, so j stays
		// 0; b matches, so j=1; c matches, so j=2, which returns true.
		int j = 0;
		// splitedPipeName must hold at least one token. Returns true once all pipe tokens have
		// matched item tokens one after another. A mismatch restarts at the first pipe token, which
		// the current item token may match.
		for (int i = 0; i < m_SplittedName.Count; ++i)
		{
			if(m_SplittedName[i] == splitedPipeName[j])
			{
				++j;
				if(j == splitedPipeName.Count)
					return true;
			}
			else
			{
				j = (m_SplittedName[i] == splitedPipeName[0]) ? 1 : 0;
			}
		}

		return false;
	}
	
	private void UpdateFlying()
	{
		if(m_PauseFlying)
		{
			// Moving the start time forward by each frame's delta keeps dt fixed while paused.
			m_NewStateTime += Time.deltaTime;
		}
		
		float dt = Time.time - m_NewStateTime;
		float dtNormalized = dt / m_FlyingTime;
		
		// This is raised on every unpaused frame once 60% of the flying time has passed.
		if(dtNormalized >= c_TutorialTime && !m_PauseFlying)
		{
			m_GameLogic.Event_FlyingObjectTutorial();
		}

		// The value is clamped, so in KIDS mode, where flight never ends, the size stops at the
		// maximum and the score stops at its floor.
		float time = Mathf.Clamp01(dt/m_FlyingTime);
		
		if(CGameSettings.GameMode == EGameMode.KIDS || dt < m_FlyingTime)
		{
			float scale = CGameSettings.c_FlyingObjectMinSize + (CGameSettings.c_FlyingObjectMaxSize - CGameSettings.c_FlyingObjectMinSize) * time;
			
			// A splitter divides once 1/28 of its flying time has passed.
			if(dt > m_FlyingTime / 28 && m_Split)
			{
				// invoke event to gamelogic -> always call, event is called only once per item
				DoSplit();
			}
			
			float posX = m_DragDeltaPos.x;
			float posY = 0.0f + m_DragDeltaPos.y;
			float posZ = c_PosZ + m_DragDeltaPos.z;
			
			if(m_PositionOffset != 0)
			{
				// The sideways offset is scale/1.5, so at scale 300 it is 200 units. It grows
				// linearly until 1/14 of the flying time has passed.
				if(dt < m_FlyingTime / 14.0f)
				{
					float saturation = dt / (m_FlyingTime / 14.0f);
					posX += saturation * (m_PositionOffset * scale / 1.5f);
				}
				else
				{
					posX += (m_PositionOffset * scale / 1.5f);
				}
			}
			
			
			float dtDisolve = dt / c_ItemDisolveTime;
			Color fColor = m_GameObject.renderer.material.color;
			fColor.a = dtDisolve < 1.0f ? dtDisolve : 1.0f;
			m_GameObject.renderer.material.color = fColor;
			
			// The score falls from 10 to 0 as the normalized time goes from 0 to 1. At t=0.25,
			// ceil(2.5)=3 gives 7; at t=0.95 it gives 0. KIDS mode keeps it at least 1.
			m_ItemScore = 10 - Mathf.CeilToInt(10.0f * time);
			m_ItemScore = CGameSettings.GameMode == EGameMode.KIDS ? Mathf.Max(1, m_ItemScore) : m_ItemScore;
			
			// A phase of π makes the right half wobble opposite to the left half.
			float coss = m_PositionOffset == -1 ? Mathf.PI : 0.0f;
			
			posX += c_ItemFlyingShakeAmpX*Mathf.Sin((2.0f*Mathf.PI) * (Time.time / c_ItemFlyingShakePeriodX) + coss);
			posY += c_ItemFlyingShakeAmpY*Mathf.Sin((2.0f*Mathf.PI) * (Time.time / c_ItemFlyingShakePeriodY) + coss);

			if(m_EarthquakeShaker.enabled)
			{
				Vector3 shakeVector = m_EarthquakeShaker.GetShakeVector();
				posX += shakeVector.x;
				posY += shakeVector.y;
			}

			// A score below 3 means more than 70% of the flying time has passed.
			if(m_ItemScore < 3)
				posZ = c_PosZToPipe;

			m_Position.Set(posX, posY, posZ);
			
			m_Scale.Set(scale, scale, scale);
		}
		else
		{
			// Once the flying time is over outside KIDS mode, the item crashes at full size with
			// no score.
			m_ItemScore = 0;
			m_Scale.Set(CGameSettings.c_FlyingObjectMaxSize, CGameSettings.c_FlyingObjectMaxSize, CGameSettings.c_FlyingObjectMaxSize);
			Crash();
		}
		
		m_Transform.localScale = m_Scale;
		m_Transform.position = m_Position;
		
		if(!m_PauseFlying)
		{
			// Rotating around the origin also moves the transform by this frame's angle; the next
			// frame's position assignment overwrites that, while the spin keeps accumulating.
			m_Transform.RotateAround(Vector3.zero, Vector3.forward, CGameSettings.c_FlyingRotationVelocity*Time.deltaTime);
		}
		
		m_ScoreTextMesh.text = m_ItemScore.ToString();
		m_ScoreTextMesh.Commit();
		
		// The score text is placed half the item size above its centre, at a fixed depth of 90.
		Vector3 txtPos = m_Position + Vector3.up * m_Scale.x/2f;
		txtPos.z = 0.0f;
		
		m_ScoreTextGO.transform.position = txtPos + Vector3.forward*90.0f;

		// The trail is created on the first flying frame and destroyed in Finish or Crash; a crash
		// this frame leaves the item no longer flying.
		if(m_Trail == null && m_ItemState == EItemState.IS_FLYING)
		{
			m_Trail = Object.Instantiate(m_TrailPrefab, m_Position, Quaternion.identity) as GameObject;
			m_Trail.transform.parent = m_DragDust.transform;
			m_Trail.transform.localPosition = Vector3.back;
		}

		m_DragDust.transform.position = m_Position;

		m_DragDust.emissionRate = 0.1f;

		if(m_IsCactus)
		{
			// A cactus grows louder, from 0.7 to 1.0, and its particles live longer, from 0.5 s to
			// 1.5 s, over the flight. The effect sits 5 units in front of the item.
			m_CactusSwarm.volume = StartVolume + time * (EndVolume - StartVolume);
			m_CactusEffect.startLifetime = 0.5f + 1.0f * time;
			m_CactusEffect.transform.position = new Vector3(m_Position.x,m_Position.y,m_Position.z - 5.0f);
		}
	}
	
	private void UpdateFadingOut()
	{
		// Arrival is tested by comparing distances from the origin, including z, rather than
		// distance to the target. A right pipe finishes the item and adds it to the cargo with
		// false. A wrong pipe sends it back toward the origin in XY at the from-pipe velocity and
		// hides the score.
		if(Mathf.Pow (m_Position.magnitude, 2) >= Mathf.Pow(m_PipeTarget.magnitude, 2))
		{
			//finished, can update for action ...
			if(m_RightTube)
			{
				if(m_BonusType != EBonusTypes.BT_NONE)
				{
					m_BonusItemSound.Play();
				}

				Finish();
				
				m_GameLogic.GetCargoScreenComponent().AddItem(m_Texture, false);
			}
			else
			{
				m_ItemState = EItemState.IS_FROM_PIPE;
				m_MovingVelocity = CGameSettings.c_FlyingFromPipeVelocity * (Vector3.zero - m_Position).normalized;
				m_MovingVelocity.z = 0.0f;
				
				m_ScoreTextGO.active = false;
			}
		}
		else
		{
			// The pipe sound, played only for the right pipe, and the suck-in animation start once
			// per approach.
			if(!m_PipeAnimStarted)
			{
				m_PipeAnimStarted = true;

				if(m_RightTube)
				{
					m_TargetPipe.audio.Play();
				}

				m_TargetPipe.GetComponent<CPipe>().SuckInAnimate(m_RightTube);
			}

			float magToTarget = (m_Position - m_PipeTarget).sqrMagnitude;
			// The factor comes from how far the squared distance to the target has shrunk relative
			// to the target's squared distance from the origin. It drives the scale from the entry
			// size toward FlyingObjectTargetSize.
			float t = CInterpolations.InterpolateFactor(m_PipeTarget.sqrMagnitude - magToTarget, m_PipeTarget.sqrMagnitude);

			float scale = m_NewStateScale + (CGameSettings.FlyingObjectTargetSize - m_NewStateScale) * t;
			m_Scale.Set(scale, scale, scale);
			
			m_Transform.localScale = m_Scale;
			m_Transform.Translate(m_MovingVelocity * Time.deltaTime, Space.World);
			
			// The position is read back from the transform because Translate moved it.
			m_Position = m_Transform.position;
			
			m_ScoreTextGO.transform.Translate(m_MovingVelocityText * Time.deltaTime);
			
			m_Transform.RotateAround(m_Transform.position, Vector3.forward, CGameSettings.c_FlyingRotationVelocity*Time.deltaTime);

			m_DragDust.transform.position = m_Transform.position;

			// The phase is the fraction of the initial distance covered; with 300 at the start and
			// 75 left, it is 0.75.
			m_FadingOutPhase = 1.0f - (m_Position - m_PipeTarget).magnitude / m_SetFadingOutDistance;
		}
	}
	
	private void UpdateFalling()
	{
		// The item falls outward with its set velocity until it is past c_ItemFallingDistanceSqr,
		// then switches to growing toward the screen.
		float distanceSqr = m_Position.sqrMagnitude;
		
		if(distanceSqr < CGameSettings.c_ItemFallingDistanceSqr)
		{
			m_Transform.Translate(m_MovingVelocity * Time.deltaTime, Space.World);
			
			m_Position = m_Transform.position;
		}
		else
		{
			m_ItemState = EItemState.IS_TO_SCREEN;
			m_NewStateTime = Time.time;
			m_NewStateScale = m_Scale.x;
		}
		
		m_Transform.RotateAround(m_Transform.position, Vector3.forward, CGameSettings.c_FlyingRotationVelocity*Time.deltaTime);
	}
	
	private void UpdateHitScreen()
	{
		float dt = Time.time - m_NewStateTime;
		// The crash holds for c_BonusAroundTime (1 s) before the item finishes.
		if(dt > c_BonusAroundTime)
		{
			Finish();
		}
	}
	
	private void UpdateFromPipe()
	{
		float distanceSqr = m_Position.sqrMagnitude;
		// Moves until within 384 units of the origin, then switches to heading for the screen.
		if(distanceSqr > CGameSettings.c_ItemFallingDistanceSqr)
		{
			m_Transform.Translate(m_MovingVelocity * Time.deltaTime, Space.World);
			
			m_Position = m_Transform.position;
		}
		else
		{
			m_ItemState = EItemState.IS_TO_SCREEN;
			m_NewStateTime = Time.time;
			m_NewStateScale = m_Scale.x;
		}
		
		m_Transform.RotateAround(m_Transform.position, Vector3.forward, CGameSettings.c_FlyingRotationVelocity*Time.deltaTime);
	}
	
	private void UpdateToScreen()
	{
		float dt = Time.time - m_NewStateTime;
		// The scale goes from the entry size to 768 over c_ItemFallingHitTime, then the item
		// crashes. Crash changes the state, so it runs only once.
		if(dt < CGameSettings.c_ItemFallingHitTime)
		{
			float t = CInterpolations.InterpolateFactor(dt, CGameSettings.c_ItemFallingHitTime);
			float scale = m_NewStateScale + (768f - m_NewStateScale) * t;
			m_Scale.Set(scale, scale, scale);
		}
		else
		{
			Crash();
		}
		
		m_Transform.localScale = m_Scale;
		m_Transform.RotateAround(m_Transform.position, Vector3.forward, CGameSettings.c_FlyingRotationVelocity*Time.deltaTime);
	}
	
	private void Finish()
	{
		// SetActive(false) must run before the state is set, because it resets the state to
		// IS_NONE.
		SetActive(false);
		m_ItemState = EItemState.IS_FINISHED;

		if(m_Trail != null)
		{
			Object.Destroy(m_Trail);
			m_Trail = null;
		}

		if(m_IsCactus)
		{
			m_CactusSwarm.Stop();
			m_CactusEffect.gameObject.SetActiveRecursively(false);
		}
	}

	private void Crash()
	{
		// The item is hidden but stays active, so UpdateFO keeps calling UpdateHitScreen, which
		// finishes it 1 s later. Only non-cactus items are added to the cargo, with true, while
		// the logic's Crash runs for every crash.
		m_GameLogic.InstantiateCrashEffect(m_Position);

		SetVisible(false);
		
		m_ItemState = EItemState.IS_HITSCREEN;
		m_NewStateTime = Time.time;

		// not create life if cactus is crashed
		if(!m_IsCactus)
		{
			m_GameLogic.GetCargoScreenComponent().AddItem(m_Texture, true);
		}
		
		CEventHelper.LogItemCrash(m_IsCactus, m_Name, m_GameLogic.GetActLevelPack(), m_GameLogic.GetActLevel());

		// damage engine and invoke events
		m_GameLogic.Crash();

		if(m_Trail != null)
		{
			Object.Destroy(m_Trail);
			m_Trail = null;
		}

		if(m_IsCactus)
		{
			m_CactusSwarm.Stop();
			m_CactusEffect.gameObject.SetActiveRecursively(false);
		}
	}
	
	public void PauseFlying(bool state)
	{
		// UpdateFlying reads this flag to freeze the flight timer and the spin, and to stop the
		// tutorial and split timing.
		m_PauseFlying = state;
	}
}
