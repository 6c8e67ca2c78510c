/*
 * Builds the three game scenes in code. Build is registered by Device.Start for each toolkit size.
 * It first creates the service objects, the music and the gameplay camera with its game
 * components, then calls the section builders in a fixed order and links what they return. The
 * builders pass components to each other as parameters and through fields, so later sections read
 * links that earlier ones set: BuildOverlays finds the "Hud" object that BuildHud made, and
 * BuildUnlock and BuildStore copy the quit, replay and resume buttons that BuildRoundEnd stores on
 * the logic. Objects the game clones hang under the static s_Prefabs root, which Build hands to
 * Engine.MakePrefab only after Fill has run over every game behaviour in the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

/// <summary>
/// The game scene ("GameToolkitSmall", "...Medium", "...Large"), built as the scene loader would:
/// the objects, names, hierarchy, components, links, positions and touch areas that the code
/// uses. The gameplay camera looks down -z from z 1000, turned 180 degrees about y, so world +x
/// is the left of the screen. The menu world sits apart, around y = MenuY.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// World y of the menu world and its camera in BuildMenu; it keeps every menu object far from
	/// the gameplay objects, which all sit within a few thousand units of the origin.
	/// </summary>
	public const float MenuY = 20000f;

	/// <summary>
	/// Root for clone sources. It is reassigned on every Build, so each scene load gets a new root.
	/// Prefab, the round-end rain coin and the challenge row are placed under it, and Build passes
	/// it to Engine.MakePrefab only after every builder has added to it.
	/// </summary>
	static GameObject s_Prefabs;

	/// <summary>
	/// Takes no size argument, so all three toolkit scenes get the same layout here; the screen
	/// size comes from Engine.SetScreen in Device.Start.
	/// </summary>
	public static void Build()
	{
		// Atlas is a SceneKit field. It is set before any Sprite, SpriteAnim or SpriteNames call
		// in this build.
		Atlas = Add<tk2dSpriteCollectionData>(new GameObject("Atlas"));
		s_Prefabs = new GameObject("Prefabs");

		// Services: never deactivated.
		GameObject services = new GameObject("Services");
		// All seven service components share the single Services object and are returned into
		// locals, so the builders below can link them.
		COnlineConfiguration online = Add<COnlineConfiguration>(services);
		CAdvertising advertising = Add<CAdvertising>(services);
		CChartBoostHelper chartboost = Add<CChartBoostHelper>(services);
		CSponsorPayHelper sponsorPay = Add<CSponsorPayHelper>(services);
		CTapjoyHelper tapjoy = Add<CTapjoyHelper>(services);
		CAchievements achievements = Add<CAchievements>(services);
		CGameCenterHelper gameCenter = Add<CGameCenterHelper>(services);
		// Links between services are set by hand here. The ones that need later objects, the store
		// screen and CMain, are set only after BuildStore and BuildMenu return.
		advertising.m_Chartboost = chartboost;
		advertising.m_SponsorPay = sponsorPay;
		tapjoy.m_OnlineConfiguration = online;

		// Music and sounds.
		CMusic music = Add<CMusic>(new GameObject("Music"));
		// Each gameplay track is an intro AudioSource with a child named "loop". The list holds
		// the three intro objects, gameplay_track1 to gameplay_track3, in that order.
		music.m_GameplayTracks = new List<GameObject>();
		for (int i = 0; i < 3; i++)
		{
			AudioSource intro = Audio("gameplay_track" + (i + 1), music.transform);
			Audio("loop", intro.transform);
			music.m_GameplayTracks.Add(intro.gameObject);
		}
		music.m_GamePauseTrack = Audio("pause_track", music.transform).gameObject;
		music.m_GamePauseCargoTrack = Audio("pause_cargo_track", music.transform).gameObject;
		music.m_UplifterTrack = Audio("uplifter_track", music.transform).gameObject;
		music.m_RoundEndTrack = Audio("round_end_track", music.transform).gameObject;
		// Sounds gets an empty list, and no sound objects are built for it.
		Add<CSound>(new GameObject("Sounds")).m_Sounds = new List<GameObject>();

		// The gameplay camera first exists here so that the screens can link to it; its
		// components are added last, after everything it finds by name.
		GameObject mainCamera = Obj("Main Camera", null, 0f, 0f, 1000f);
		// The MainCamera tag is what Camera.main looks for, and Device.Point and Device.Show use
		// Camera.main. The menu camera in BuildMenu gets the same tag.
		mainCamera.tag = "MainCamera";
		// The 180-degree turn about y is what mirrors world x on screen. Positions throughout this
		// file are chosen with that in mind: a pipe at world x 900 shows on the left.
		mainCamera.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		Camera gameplayCamera = Add<Camera>(mainCamera);
		// CGameLogic sits on the camera object with the camera controller, input, touch manager
		// and the other gameplay systems. That is why BuildItems can reach CCamera through
		// logic.GetComponent, and why Device.Start's execution order of 100 for CGameLogic affects
		// this one object.
		CGameLogic logic = Add<CGameLogic>(mainCamera);
		CCamera cameraControl = Add<CCamera>(mainCamera);
		CInput input = Add<CInput>(mainCamera);
		CTouchManager touch = Add<CTouchManager>(mainCamera);
		// This is the gameplay touch manager, passed to the HUD, round-end and overlay builders.
		// The side screens, unlock screen, challenges overlay, menu and rewards each create a
		// manager of their own, again with an empty list.
		touch.m_Colliders = new List<CTouchCollider>();
		CCorridors corridors = Add<CCorridors>(mainCamera);
		CBubbleText bubble = Add<CBubbleText>(mainCamera);
		CPowerups powerups = Add<CPowerups>(mainCamera);
		CUnlockScreen unlock = Add<CUnlockScreen>(mainCamera);
		CTutorialSystem tutorials = Add<CTutorialSystem>(mainCamera);
		// Only the help system is added straight into a logic field. The other components stay in
		// locals so they can be passed to the section builders.
		logic.m_HelpSystem = Add<CHelpSystem>(mainCamera);
		// Marks this controller as the gameplay one; the menu camera's CCamera in BuildMenu is
		// left with the default.
		cameraControl.m_GameplayCamera = true;
		logic.m_Input = input;
		logic.m_OnlineConfiguration = online;
		logic.m_Achievements = achievements;
		logic.m_Tapjoy = tapjoy;
		logic.m_Advertising = advertising;

		// Shakers and lens flares.
		CShaker sceneShaker = Shaker("SceneShaker", cameraControl);
		// The crash and earthquake shakers are created only by name; no field here keeps a
		// reference to them.
		Shaker("CrashShaker", cameraControl);
		Shaker("EarthquakeLightShaker", cameraControl);
		CShaker movedInShaker = Shaker("MovedInShaker", cameraControl);
		// Two plain lens flare objects with no position or links set here.
		Add<CLensFlare>(new GameObject("LensFlare"));
		Add<CLensFlare>(new GameObject("PauseLensFlare"));

		// Builder order: HUD first, because BuildOverlays looks up "Hud" by name. Round end comes
		// before the overlays and the store, because BuildUnlock and BuildStore copy the logic's
		// quit, replay and resume buttons. The overlays set logic.m_GameplayBackground and
		// logic.m_Fader, which later code reads.
		BuildHud(logic, touch, corridors, powerups, tutorials, bubble);
		BuildItems(logic);
		BuildRoundEnd(logic, bubble, touch, cameraControl, gameCenter, input);
		BuildOverlays(logic, input, touch, cameraControl, unlock, bubble, sceneShaker, powerups, tutorials);

		// The four side screens share this parent. The store is at -c_SideX, which the mirrored
		// camera shows to the right of the play area, and the stats screen is at +c_SideX, shown
		// to the left.
		GameObject background = new GameObject("Background");
		CStoreScreen store = BuildStore(background.transform, input, cameraControl, tapjoy, online, movedInShaker, logic);
		// Closes the link from the tapjoy helper to the store. It can be set only once BuildStore
		// has returned the screen, which itself already holds tapjoy.
		tapjoy.m_StoreScreen = store;
		BuildStats(background.transform, logic, cameraControl, achievements);
		BuildSettings(background.transform, achievements, music, cameraControl);
		BuildCargo(background.transform);

		// BuildMenu also gives the logic its menu camera and rewards overlay. It returns CMain,
		// which the online configuration and the tapjoy helper then point at.
		CMain main = BuildMenu(logic, advertising, chartboost, achievements, gameCenter, input);
		online.m_Main = main;
		tapjoy.m_Main = main;

		// Gameplay camera screens and the camera's own links.
		cameraControl.m_GameplayBackground = logic.m_GameplayBackground.gameObject;
		// These reads depend on earlier builders. m_GameplayBackground comes from BuildOverlays
		// and the four arrows from BuildHud's tutorial section; moved earlier, these lines would
		// read unset fields.
		cameraControl.m_UIArrowLeft = tutorials.m_UIArrowLeft.transform;
		cameraControl.m_UIArrowRight = tutorials.m_UIArrowRight.transform;
		cameraControl.m_UIArrowUp = tutorials.m_UIArrowUp.transform;
		cameraControl.m_UIArrowDown = tutorials.m_UIArrowDown.transform;

		// Walks every object in Engine.Objects at this point, including the menu world. It runs
		// SceneKit's Fill on each behaviour that passes the assembly test. Because it comes after
		// all the explicit links above, Fill sees every one of them.
		foreach (GameObject go in UnityStub.Engine.Objects)
		{
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
			{
				// Keeps only components whose type is in the same assembly as CGameLogic;
				// behaviours from any other assembly are not filled.
				if (b.GetType().Assembly == typeof(CGameLogic).Assembly)
				{
					Fill(b);
				}
			}
		}
		// Called last and after Fill, so every clone source under s_Prefabs is complete when it is
		// handed to the engine.
		UnityStub.Engine.MakePrefab(s_Prefabs);
	}

	/// <summary>
	/// Each named shaker is a new root-level object; ShakerOn sets it up.
	/// </summary>
	static CShaker Shaker(string name, CCamera camera)
	{
		return ShakerOn(new GameObject(name), camera);
	}

	/// <summary>
	/// A shaker that fades in and out; its amplitudes stay zero, so it moves nothing.
	/// </summary>
	static CShaker ShakerOn(GameObject go, CCamera camera)
	{
		// m_Camera links the shaker to a CCamera controller. The empty AffectedObjects array lists
		// no object for it to move.
		CShaker shaker = Add<CShaker>(go);
		shaker.m_Camera = camera;
		shaker.AffectedObjects = new GameObject[0];
		shaker.FadeIn = 0.1f;
		shaker.FadeOut = 0.3f;
		shaker.RandomTimeStretch = new Vector2(1f, 1f);
		return shaker;
	}

	/// <summary>
	/// An effect to instantiate: particles that play out and leave nothing on screen.
	/// </summary>
	static GameObject Prefab(string name)
	{
		// Parented under s_Prefabs, so it is part of what Build hands to Engine.MakePrefab.
		// Callers keep the returned object in fields such as m_CrashEffectPrefab or
		// m_UseEffectPrefab.
		GameObject go = Obj(name, s_Prefabs.transform);
		go.AddComponent<ParticleSystem>();
		return go;
	}

	// ------------------------------------------------------------------ HUD: pipes, pause, bottles

	/// <summary>
	/// Pipes sit around the screen as CCorridors' edges lay out the corridors: 1 left, 2 right,
	/// 3 top, 4 bottom left, 5 top left, 6 bottom right, 7 top right (world x is mirrored); the
	/// diagonal ones at 45 degrees stay inside their wedges in portrait and landscape screens.
	/// </summary>
	static readonly Vector2[] s_PipePositions =
	{
		new Vector2(900f, 0f), new Vector2(-900f, 0f), new Vector2(0f, 550f), new Vector2(495f, -495f),
		new Vector2(495f, 495f), new Vector2(-495f, -495f), new Vector2(-495f, 495f)
	};

	/// <summary>
	/// Fills the Hud object with the frame and its seven pipes, the pause button and progress
	/// circle, the power-up bottles, four waypoints and the tutorial objects. Everything is wired
	/// into the components passed in, and the buttons here use the gameplay touch manager.
	/// </summary>
	static void BuildHud(CGameLogic logic, CTouchManager touch, CCorridors corridors, CPowerups powerups, CTutorialSystem tutorials, CBubbleText bubble)
	{
		GameObject hud = new GameObject("Hud");
		// The pipes sit at z 80 under the frame and their labels at z 85 under pipe_texts. With
		// the camera at z 1000 looking down -z, the labels are the nearer of the two.
		GameObject ramecek = Obj("ramecek", hud.transform);
		GameObject pipes = Obj("pipes", ramecek.transform, 0f, 0f, 80f);
		GameObject texts = Obj("pipe_texts", ramecek.transform);
		// cargo_pipes is a separate group far below the frame, at y -1723. Each pipe's
		// m_CargoEquivalent is placed in it.
		GameObject cargoPipes = Obj("cargo_pipes", hud.transform, 0f, -1723f, 90f);
		for (int i = 0; i < 7; i++)
		{
			// Names run from pipe01 to pipe07 and index s_PipePositions in the order its summary
			// lists.
			string id = "pipe0" + (i + 1);
			Vector2 p = s_PipePositions[i];
			GameObject pipe = Obj(id, pipes.transform, p.x, p.y, 0f);
			pipe.AddComponent<MeshRenderer>();
			pipe.AddComponent<AudioSource>();
			CPipe cpipe = pipe.AddComponent<CPipe>();
			cpipe.m_TargetObject = Obj("target", pipe.transform);
			// A label sits at 0.72 of its pipe's position and is moved down 80 more for every pipe
			// off the horizontal midline. For example, pipe01 at (900, 0) gets its label at (648,
			// 0), while pipe04 at (495, -495) gets (356.4, -436.4).
			tk2dTextMesh label = Text(id + "text", texts.transform, p.x * 0.72f, p.y * 0.72f + (p.y == 0f ? 0f : -80f), 85f, 90f);
			cpipe.m_PipeText = label.gameObject;
			cpipe.m_PipeTextBg = Sprite("text_bg", label.transform, 0f, 0f, 0.1f, "text_bg");
			// The cargo copy keeps x and halves y. For example, pipe03 at (0, 550) maps to (0,
			// 275) inside cargo_pipes.
			cpipe.m_CargoEquivalent = Obj(id + "_cargo", cargoPipes.transform, p.x, p.y * 0.5f, 0f);
			cpipe.m_BackHintLayer = Obj("hint_back", pipe.transform);
			// Both hint layers have their renderers disabled when they are built.
			cpipe.m_BackHintLayer.AddComponent<MeshRenderer>().enabled = false;
			cpipe.m_FrontHintLayer = Obj("hint_front", pipe.transform);
			cpipe.m_FrontHintLayer.AddComponent<MeshRenderer>().enabled = false;
			// Each pipe has two emitter children, created by name only and not stored in any
			// field.
			Obj("VYFOUKNUTI", pipe.transform).AddComponent<ParticleEmitter>();
			Obj("SANI_TRUBEK_oneshot", pipe.transform).AddComponent<ParticleEmitter>();
			// The touch area is a separate child named after the pipe id plus "collider". It is
			// 300 by 300 at the pipe's centre and made on the gameplay touch manager.
			Button(id + "collider", pipe.transform, 0f, 0f, 0f, 300f, 300f, touch);
		}

		// With the mirror, the pause button at world x -900 appears at the top right, and the
		// progress circle at +900 appears at the top left.
		logic.m_PauseButton = Button("PauseButton", hud.transform, -900f, 550f, 90f, 180f, 180f, touch, "pauza");
		// pauza2_press is only registered as a sprite name; no object is built with it here.
		SpriteNames("pauza2_press");
		// The circle starts on progress00, which is not in the list. The list holds progress01 to
		// progress12, made by i.ToString("00"); for example, i = 3 gives progress03.
		logic.m_ProgressCircle = Sprite("progress_circle", hud.transform, 900f, 550f, 90f, "progress00").gameObject;
		logic.m_ProgressCircleSpriteNames = new List<string>();
		for (int i = 1; i <= 12; i++)
		{
			logic.m_ProgressCircleSpriteNames.Add("progress" + i.ToString("00"));
		}
		SpriteNames(logic.m_ProgressCircleSpriteNames.ToArray());

		// Power-up bottles, right to left: repair, hint, time warp.
		GameObject parent = Obj("powerups", hud.transform, 0f, -622f, 85f);
		// Each out argument writes the bottle's count text straight into the matching CPowerups
		// field.
		powerups.m_PowerupsParentTransform = parent.transform;
		powerups.m_PowerupRepairBottle = Bottle("powerup_repair", "lahev_healt", parent, touch, out powerups.m_PowerupRepairText);
		powerups.m_PowerupMagicScrapBottle = Bottle("powerup_scrap", "lahev_hint", parent, touch, out powerups.m_PowerupMagicScrapText);
		powerups.m_PowerupTimeWarpBottle = Bottle("powerup_time", "lahev_time", parent, touch, out powerups.m_PowerupTimeWarpText);
		// Bubble emitters are added only to the scrap and time-warp bottles.
		Obj("powerup_scrap_bubbles", powerups.m_PowerupMagicScrapBottle.transform).AddComponent<ParticleEmitter>();
		Obj("powerup_time_bubbles", powerups.m_PowerupTimeWarpBottle.transform).AddComponent<ParticleEmitter>();

		// Side-screen waypoints, at the edges of the zoomed-out view.
		Button("waypoint_left", hud.transform, 1050f, 0f, 95f, 150f, 300f, touch);
		// The waypoints sit at ±1050 and ±720, beyond the pipes at ±900 and 550. Because of the
		// mirror, waypoint_left at +1050 is the one at the left of the screen.
		Button("waypoint_right", hud.transform, -1050f, 0f, 95f, 150f, 300f, touch);
		Button("waypoint_up", hud.transform, 0f, 720f, 95f, 300f, 100f, touch);
		Button("waypoint_down", hud.transform, 0f, -720f, 95f, 300f, 100f, touch);

		// Tutorials.
		GameObject tut = Obj("tutorials", hud.transform, 0f, 0f, 92f);
		// Each tutorial text is stored in its own field and also put in its object array. It is
		// the array entries that go through Inactive, and they are the same objects.
		tutorials.m_BubbleText = bubble;
		tutorials.m_Powerups = powerups;
		tutorials.m_SwipeText = Text("tutorial_swipe", tut.transform, 0f, -300f, 0f, 80f);
		tutorials.m_TutorialSwipeObjects = new GameObject[] { Inactive(tutorials.m_SwipeText.gameObject) };
		tutorials.m_SwipeFingerPivot = Obj("swipe_pivot", tutorials.m_SwipeText.transform).transform;
		Obj("SwipeFinger", tutorials.m_SwipeFingerPivot).AddComponent<MeshRenderer>();
		tutorials.m_TutorialScoreObjects = new GameObject[] { Inactive(Sprite("tutorial_score", tut.transform, 300f, -200f, 0f, "tutorial_score").gameObject) };
		tutorials.m_HelpText = Text("tutorial_help", tut.transform, 0f, 300f, 0f, 80f);
		tutorials.m_TutorialHelpTexts = new GameObject[] { Inactive(tutorials.m_HelpText.gameObject), Inactive(Sprite("tutorial_help_arrow", tut.transform, 0f, 200f, 0f, "arrow").gameObject) };
		tutorials.m_CactusText = Text("tutorial_cactus", tut.transform, 0f, 500f, 0f, 80f);
		tutorials.m_TutorialCactusTexts = new GameObject[] { Inactive(tutorials.m_CactusText.gameObject) };
		GameObject cactusText = tutorials.m_CactusText.gameObject;
		// The cactus touch images are children of the cactus text, so they move with it. They are
		// not passed to Inactive themselves.
		tutorials.m_TutorialCactusTouch1 = new GameObject[] { RendererObj("cactus_touch1a", cactusText), RendererObj("cactus_touch1b", cactusText) };
		tutorials.m_TutorialCactusTouch2 = new GameObject[] { RendererObj("cactus_touch2a", cactusText), RendererObj("cactus_touch2b", cactusText) };
		tutorials.m_TutorialCactusFingers = new GameObject[] { Inactive(RendererObj("cactus_fingers", tut)) };
		// TutorialTexts fills four text fields through its out parameters and returns an array of
		// the same four objects.
		tutorials.m_TutorialHealthTexts = TutorialTexts(tut, "tutorial_repair", out tutorials.m_RepairText1, out tutorials.m_RepairText2, out tutorials.m_RepairText3, out tutorials.m_RepairText4);
		tutorials.m_TutorialHintTexts = TutorialTexts(tut, "tutorial_hint", out tutorials.m_HintText1, out tutorials.m_HintText2, out tutorials.m_HintText3, out tutorials.m_HintText4);
		tutorials.m_TutorialTimeWarpTexts = TutorialTexts(tut, "tutorial_timewarp", out tutorials.m_TimewarpText1, out tutorials.m_TimewarpText2, out tutorials.m_TimewarpText3, out tutorials.m_TimewarpText4);
		// The three tutorial bottles share one spot, y -300, and one 300 by 300 size; each is a
		// Button with its own bottle sprite.
		tutorials.m_TutorialHealthBottle = Inactive(Button("tutorial_bottle_health", tut.transform, 0f, -300f, 0f, 300f, 300f, touch, "lahev_healt"));
		tutorials.m_TutorialTimeWarpBottle = Inactive(Button("tutorial_bottle_time", tut.transform, 0f, -300f, 0f, 300f, 300f, touch, "lahev_time"));
		tutorials.m_TutorialHintBottle = Inactive(Button("tutorial_bottle_hint", tut.transform, 0f, -300f, 0f, 300f, 300f, touch, "lahev_hint"));
		// The arrows follow the same mirror as the waypoints, so arrow_left is at +980. Build
		// later passes their transforms to the camera controller.
		tutorials.m_UIArrowLeft = Arrow("arrow_left", tut, 980f, 0f, out tutorials.m_LeftArrowText);
		tutorials.m_UIArrowRight = Arrow("arrow_right", tut, -980f, 0f, out tutorials.m_RightArrowText);
		tutorials.m_UIArrowUp = Arrow("arrow_up", tut, 0f, 650f, out tutorials.m_UpArrowText);
		tutorials.m_UIArrowDown = Arrow("arrow_down", tut, 0f, -650f, out tutorials.m_DownArrowText);
		// Animation settings for the tutorials: each period is 1 s except the power-up period,
		// which is 0.5 s.
		tutorials.m_ArrowAnimation = Curve(1f, 1f);
		tutorials.m_ArrowAnimationPeriod = 1f;
		tutorials.m_PowerupAnimationPeriod = 0.5f;
		tutorials.m_SwipeAnimationPeriod = 1f;
		tutorials.m_CactusAnimationPeriod = 1f;
		tutorials.m_CactusAnimationFingersPeriod = 1f;
		tutorials.m_HelpAnimationPeriod = 1f;
	}

	/// <summary>
	/// A child with a MeshRenderer and nothing else, returned so callers can link it or turn its
	/// renderer off.
	/// </summary>
	static GameObject RendererObj(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent.transform);
		go.AddComponent<MeshRenderer>();
		return go;
	}

	static GameObject Bottle(string name, string sprite, GameObject parent, CTouchManager touch, out tk2dTextMesh countText)
	{
		// A bottle is a 250 by 300 Button showing the given sprite, with a CPowerup added to the
		// same object.
		GameObject bottle = Button(name, parent.transform, 0f, 0f, 0f, 250f, 300f, touch, sprite);
		CPowerup powerup = bottle.AddComponent<CPowerup>();
		// The highlight name adds "select" with no separator, so "lahev_healt" becomes
		// "lahev_healtselect", the same name BuildMenu registers for the rewards overlay.
		powerup.m_HighlightSprite = sprite + "select";
		SpriteNames(powerup.m_HighlightSprite);
		countText = Text(name + "_count", bottle.transform, 0f, -150f, 0f, 80f);
		powerup.m_CountText = countText;
		// Each bottle gets its own use-effect prefab named after it, for example
		// powerup_repair_effect.
		powerup.m_UseEffectPrefab = Prefab(name + "_effect");
		return bottle;
	}

	static GameObject[] TutorialTexts(GameObject parent, string name, out tk2dTextMesh t1, out tk2dTextMesh t2, out tk2dTextMesh t3, out tk2dTextMesh t4)
	{
		// Four texts stacked 100 apart, from y 400 down to 100; the fourth takes 60 as its last
		// argument where the others take 80.
		t1 = Text(name + "1", parent.transform, 0f, 400f, 0f, 80f);
		t2 = Text(name + "2", parent.transform, 0f, 300f, 0f, 80f);
		t3 = Text(name + "3", parent.transform, 0f, 200f, 0f, 80f);
		t4 = Text(name + "4", parent.transform, 0f, 100f, 0f, 60f);
		return new GameObject[] { Inactive(t1.gameObject), Inactive(t2.gameObject), Inactive(t3.gameObject), Inactive(t4.gameObject) };
	}

	static GameObject Arrow(string name, GameObject parent, float x, float y, out tk2dTextMesh text)
	{
		// All four arrows use the ui_arrow sprite. Each text is a child at its arrow's centre, and
		// the arrow, text included, goes through Inactive.
		GameObject arrow = Sprite(name, parent.transform, x, y, 0f, "ui_arrow").gameObject;
		text = Text(name + "_text", arrow.transform, 0f, 0f, 0f, 60f);
		return Inactive(arrow);
	}

	// ------------------------------------------------------------------ items, effects, crashes

	static void BuildItems(CGameLogic logic)
	{
		// Builds two flying items, the plain one and the "_split" one. Each has an animated coin
		// icon child and a root-level score text at z 90.
		SpriteNames("lahev_healt", "lahev_time", "lahev_hint");
		foreach (string suffix in new string[] { "", "_split" })
		{
			GameObject item = Obj("flying_object" + suffix, null, 0f, 0f, 35f);
			item.AddComponent<MeshRenderer>();
			SpriteAnim(Obj("bonus_icon", item.transform), "coin01", "coin02", "coin03");
			Text("item_score" + suffix, null, 0f, 0f, 90f, 80f);
		}
		// The bonus texts are root-level objects at the origin; the logic keeps their GameObjects,
		// not the text meshes.
		logic.m_BonusTextGO = Text("bonus_text", null, 0f, 0f, 90f, 80f).gameObject;
		logic.m_BonusTextSplitGO = Text("bonus_text_split", null, 0f, 0f, 90f, 80f).gameObject;

		GameObject others = new GameObject("others");
		// item_zasleh under "others" is not linked to any component here.
		Sprite("item_zasleh", others.transform, 0f, 0f, 30f, "zasleh");

		GameObject crashes = new GameObject("crashes");
		// Three crash groups, crash1 to crash3, each at z 97 with a left and a right renderer
		// child. The logic gets the groups and the camera controller gets the six children.
		GameObject[] crash = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			crash[i] = Inactive(Obj("crash" + (i + 1), crashes.transform, 0f, 0f, 97f));
			RendererObj("crash" + (i + 1) + "_left", crash[i]);
			RendererObj("crash" + (i + 1) + "_right", crash[i]);
		}
		logic.m_CrashObjects1 = crash[0];
		logic.m_CrashObjects2 = crash[1];
		logic.m_CrashObjects3 = crash[2];
		CCamera camera = logic.GetComponent<CCamera>();
		// GetChild(0) and GetChild(1) take the children in creation order, so "_left" must be
		// created before "_right". Swapping the two RendererObj calls would swap the camera's left
		// and right links.
		camera.m_Crash01l = crash[0].transform.GetChild(0);
		camera.m_Crash01r = crash[0].transform.GetChild(1);
		camera.m_Crash02l = crash[1].transform.GetChild(0);
		camera.m_Crash02r = crash[1].transform.GetChild(1);
		camera.m_Crash03l = crash[2].transform.GetChild(0);
		camera.m_Crash03r = crash[2].transform.GetChild(1);
		logic.m_ScannerGO = Inactive(RendererObj("scanner", crashes));

		// drag_dust and air_particles are scene objects whose ParticleSystem the logic keeps.
		// drag_trail and the effects after it are clone sources under s_Prefabs.
		logic.m_DragDust = Obj("drag_dust", null).AddComponent<ParticleSystem>();
		logic.m_DragTrail = Prefab("drag_trail");
		logic.m_CrashEffectPrefab = Prefab("crash_effect");
		logic.m_LightningEffectPrefab = Prefab("lightning");
		logic.m_TimeWarpEffectPrefab = Prefab("timewarp_effect");
		logic.m_CactusExplosionPrefab = Prefab("cactus_explosion");
		logic.m_SplitParticlePrefab = Prefab("split_particles");
		// The split prefab carries a second ParticleSystem on its child "particles" as well as its
		// own.
		Obj("particles", logic.m_SplitParticlePrefab.transform).AddComponent<ParticleSystem>();
		logic.m_AirParticles = Obj("air_particles", null).AddComponent<ParticleSystem>();
		// The sandstorm object goes through Inactive before its components are added. Its
		// emissionRate of 50 is above 0, so Device.Show lists it as an effect whenever it is
		// active, rendered, in view and emitting.
		logic.m_SandStorm = Inactive(Obj("sandstorm", null, 0f, 0f, 60f)).AddComponent<ParticleSystem>();
		logic.m_SandStorm.emissionRate = 50f;
		logic.m_SandStorm.gameObject.AddComponent<MeshRenderer>();
		logic.m_SandStorm.gameObject.AddComponent<CSandstorm>();
		// The cactus effect, the rain and the zap each carry a MeshRenderer beside their main
		// component, which the logic keeps.
		GameObject cactusEffect = Inactive(Obj("cactus_effect", null, 0f, 0f, 50f));
		cactusEffect.AddComponent<MeshRenderer>();
		logic.m_CactusEffect = cactusEffect.AddComponent<ParticleSystem>();
		GameObject rain = Obj("rain", null, 0f, 0f, 40f);
		rain.AddComponent<MeshRenderer>();
		logic.m_RainParticle = rain.AddComponent<ParticleSystem>();
		GameObject zap = Obj("zap", null, 0f, 0f, 500f);
		zap.AddComponent<MeshRenderer>();
		// The zap is at z 500, the nearest of these effects to the camera at z 1000.
		logic.m_Zap = zap.AddComponent<CZap>();
		SpriteNames("button_play", "button_play2");
	}

	// ------------------------------------------------------------------ pause/round-end bubble

	static void BuildRoundEnd(CGameLogic logic, CBubbleText bubble, CTouchManager touch, CCamera camera, CGameCenterHelper gameCenter, CInput input)
	{
		// Builds the shared bubble used for pause and round end: smoke, five bubble buttons,
		// texts, best-score and record panels, skip round, game over, and the challenges overlay
		// with its row prefab.
		GameObject root = Obj("bubble", null, 0f, 0f, 96f);
		bubble.m_GameLogic = logic;
		// Hiding reverses the show: buttons and help icons fly back from where they rest.
		bubble.m_ButtonHideAnimation = Curve(1f, 0f);
		// Both smokes start with their renderers off; only the left one also gets a CPlaneShake.
		bubble.m_LeftSmokeGO = RendererObj("smoke_left", root);
		bubble.m_LeftSmokeGO.AddComponent<CPlaneShake>();
		bubble.m_LeftSmokeGO.renderer.enabled = false;
		bubble.m_RightSmokeGO = RendererObj("smoke_right", root);
		bubble.m_RightSmokeGO.renderer.enabled = false;
		// Four of the buttons are stored on both the logic and the bubble, so both reach the same
		// object. The App Store button is on the bubble only.
		logic.m_ResumeButton = bubble.m_ResumeButtonGO = BubbleButton("ResumeButton", root, touch, "button_play");
		logic.m_ReplayButton = bubble.m_ReplayButtonGO = BubbleButton("ReplayButton", root, touch, "button_replay");
		logic.m_QuitButton = bubble.m_QuitButtonGO = BubbleButton("QuitButton", root, touch, "button_quit");
		logic.m_SkipButton = bubble.m_SkipButtonGO = BubbleButton("SkipRoundButton", root, touch, "button_skip");
		bubble.m_AppStoreButtonGO = BubbleButton("AppStoreButton", root, touch, "button_appstore");
		// These names ending in 2 are only registered as sprites; none of them is placed on an
		// object here.
		SpriteNames("button_play2", "button_replay2", "button_quit2", "button_skip2", "button_appstore2", "button_chall2");

		bubble.m_PauseText = HiddenText("pause_text", root.transform, 300f, 400f, 0f, 200f).gameObject;
		tk2dTextMesh finished1 = HiddenText("round_finished1", root.transform, 300f, 500f, 0f, 180f);
		// Only the two round-finished texts and the total score get fixed text when they are
		// built. The other texts keep whatever Text and HiddenText give them.
		finished1.text = "ROUND";
		tk2dTextMesh finished2 = HiddenText("round_finished2", root.transform, 300f, 300f, 0f, 180f);
		finished2.text = "FINISHED";
		bubble.m_RoundFinished1Text = finished1.gameObject;
		bubble.m_RoundFinished2Text = finished2.gameObject;
		bubble.m_CoinsGainedText = HiddenText("coins_gained", root.transform, 300f, 100f, 0f, 120f).gameObject;
		bubble.m_YourBalanceText = HiddenText("your_balance", root.transform, 300f, 100f, 0f, 120f).gameObject;
		bubble.m_TotalScoreText = HiddenText("total_score", root.transform, 300f, -100f, 0f, 160f).gameObject;
		bubble.m_TotalScoreText.GetComponent<tk2dTextMesh>().text = "0";
		bubble.m_CoinObject = SpriteAnim(Obj("coin", root.transform, 600f, -100f, 0f), "coin01", "coin02", "coin03").gameObject;
		bubble.m_CoinObject.renderer.enabled = false;
		bubble.m_CoinPrefab = SpriteAnim(Obj("rain_coin", s_Prefabs.transform), "coin01", "coin02", "coin03").gameObject;

		// best_score and new_record overlap at (300, 550) inside the bubble. Each has three texts
		// and a text_bg sprite, and both go through Inactive.
		GameObject best = Inactive(Obj("best_score", root.transform, 300f, 550f, 0f));
		bubble.m_BestScore1Text = Text("best_score1", best.transform, 0f, 60f, 0f, 100f);
		bubble.m_BestScore2Text = Text("best_score2", best.transform, 0f, -60f, 0f, 100f);
		bubble.m_BestScore3Text = Text("best_score3", best.transform, 0f, -160f, 0f, 60f);
		bubble.m_BestScoreTextBg = Sprite("best_score_bg", best.transform, 0f, 0f, 1f, "text_bg");
		GameObject record = Inactive(Obj("new_record", root.transform, 300f, 550f, 0f));
		bubble.m_NewRecord1Text = Text("new_record1", record.transform, 0f, 60f, 0f, 100f);
		bubble.m_NewRecord2Text = Text("new_record2", record.transform, 0f, -60f, 0f, 100f);
		bubble.m_NewRecord3Text = Text("new_record3", record.transform, 0f, -160f, 0f, 60f);
		bubble.m_NewRecordTextBg = Sprite("new_record_bg", record.transform, 0f, 0f, 1f, "text_bg");

		// Skip round: texts and a touch area, shown with the game-over bubble.
		GameObject skip = Obj("skip_round", root.transform, 400f, -500f, 0f);
		// The skip-round text and price belong to m_SkipRoundLayer. The buy-coins text shares the
		// same parent but belongs to the game-over alternator's second layer.
		bubble.m_SkipRoundText = HiddenText("skip_round_text", skip.transform, 0f, 60f, 0f, 100f);
		bubble.m_SkipRoundPriceText = HiddenText("skip_round_price", skip.transform, 0f, -60f, 0f, 80f);
		bubble.m_BuyCoinsText = HiddenText("buy_coins_text", skip.transform, 0f, 60f, 0f, 100f);
		bubble.m_SkipRoundLayer = Layer(skip, new tk2dTextMesh[] { bubble.m_SkipRoundText, bubble.m_SkipRoundPriceText }, null, null);
		// The skip area is a 500 by 250 touch area made on the gameplay touch manager.
		bubble.m_SkipRoundArea = Touch(Obj("SkipRoundArea", skip.transform), touch, 500f, 250f, false);

		GameObject gameOver = Obj("game_over", root.transform, 300f, 400f, 0f);
		tk2dSprite gameOverSign = Sprite("game_over_sign", gameOver.transform, 0f, 0f, 0f, "game_over");
		gameOverSign.renderer.enabled = false;
		// Game over alternates between a main layer holding the sign and a buy layer holding
		// m_BuyCoinsText, with an m_SwitchTime of 0.2.
		CLayerAlternator alternator = Add<CLayerAlternator>(gameOver);
		alternator.m_MainLayer = Layer(Obj("main_layer", gameOver.transform), null, new tk2dSprite[] { gameOverSign }, null);
		alternator.m_SecondLayer = Layer(Obj("buy_layer", gameOver.transform), new tk2dTextMesh[] { bubble.m_BuyCoinsText }, null, null);
		alternator.m_SwitchTime = 0.2f;
		bubble.m_GameOverLayer = alternator;

		// Challenge button (shown by its layer) and the challenges overlay.
		GameObject challengeButton = Inactive(Button("ChallengeButton", root.transform, 600f, -500f, 0f, 400f, 200f, touch, "button_chall"));
		// The button object is both the bubble's challenge collider and the m_DisableObject of the
		// challenge layer. Its two texts are its own children.
		bubble.m_ChallengeButtonCollider = challengeButton;
		bubble.m_ChallengeText1 = Text("challenge_text1", challengeButton.transform, 0f, 40f, 0f, 60f);
		bubble.m_ChallengeText2 = Text("challenge_text2", challengeButton.transform, 0f, -40f, 0f, 60f);
		GameObject challengeLayer = Obj("challenge_layer", root.transform, 600f, -500f, 0f);
		// A sprite on the layer object itself, with its renderer off.
		Sprite(challengeLayer, "button_chall").renderer.enabled = false;
		bubble.m_ChallengeButton = Layer(challengeLayer, new tk2dTextMesh[] { bubble.m_ChallengeText1, bubble.m_ChallengeText2 }, null, null);
		bubble.m_ChallengeButton.m_DisableObject = challengeButton;

		// The challenges overlay is its own root at z 80, with a touch manager of its own on a
		// child rather than the gameplay one.
		GameObject overlay = Obj("challenges", null, 0f, 0f, 80f);
		CChallengesOverlay challenges = Add<CChallengesOverlay>(overlay);
		challenges.m_Input = input;
		challenges.m_BubbleText = bubble;
		challenges.m_GameCenter = gameCenter;
		challenges.m_TouchManager = Add<CTouchManager>(Obj("challenge_rows_touch", overlay.transform));
		challenges.m_TouchManager.m_Colliders = new List<CTouchCollider>();
		// m_ElementsToHide is a layer over a single renderer, the bubble's coin.
		challenges.m_ElementsToHide = Layer(Obj("hide_layer", overlay.transform), null, null, new Renderer[] { bubble.m_CoinObject.renderer });
		challenges.m_RowAnchor = Obj("rows", overlay.transform).transform;
		challenges.m_SendChallengeText = Text("send_challenge", overlay.transform, 300f, 600f, 0f, 100f);
		challenges.m_ScoreText = Text("my_score", overlay.transform, -300f, 600f, 0f, 100f);
		challenges.m_LeadersText = Text("leaders", overlay.transform, 0f, 0f, 0f, 100f);
		Inactive(challenges.m_SendChallengeText.gameObject);
		Inactive(challenges.m_ScoreText.gameObject);
		Inactive(challenges.m_LeadersText.gameObject);
		challenges.m_RowAnimationPeriod = 0.3f;
		// The row prefab sits under s_Prefabs. It has photo and background children, name and
		// score texts at local z -1, and a 1600 by 220 touch collider on the row itself. Its
		// normal and highlight colours are white and yellow.
		GameObject row = Obj("ChallengeRow", s_Prefabs.transform);
		CChallengesRow rowComp = row.AddComponent<CChallengesRow>();
		rowComp.m_Photo = RendererObj("photo", row);
		rowComp.m_Background = RendererObj("background", row);
		rowComp.m_NameText = Text("name", row.transform, 0f, 40f, -1f, 100f);
		rowComp.m_ScoreText = Text("score", row.transform, 0f, -60f, -1f, 80f);
		rowComp.m_Collider = row.AddComponent<CTouchCollider>();
		rowComp.m_Collider.m_BaseSize = new Vector2(1600f, 220f);
		rowComp.m_BackgroundNormalColor = Color.white;
		rowComp.m_BackgroundHighlightColor = Color.yellow;
		challenges.m_RowPrefab = row;
		logic.m_ChallengesOverlay = challenges;
		bubble.m_Challenges = challenges;
	}

	static GameObject BubbleButton(string name, GameObject root, CTouchManager touch, string sprite)
	{
		// Every bubble button starts at the same spot, (-459, 603), is 250 by 250, and has its
		// renderer off.
		GameObject button = Button(name, root.transform, -459f, 603f, 0f, 250f, 250f, touch, sprite, false);
		button.renderer.enabled = false;
		return button;
	}

	// ------------------------------------------------------------------ countdown, obstacles, overlays

	static void BuildOverlays(CGameLogic logic, CInput input, CTouchManager touch, CCamera camera, CUnlockScreen unlock, CBubbleText bubble, CShaker sceneShaker, CPowerups powerups, CTutorialSystem tutorials)
	{
		// Looked up by name, so BuildHud must already have run. The messages group sits at (0,
		// 300) inside it, at z 93.
		GameObject hud = GameObject.Find("Hud");
		Transform messages = Obj("messages", hud.transform, 0f, 300f, 93f).transform;

		// The 3, 2 and 1 countdown texts are separate objects at the countdown's centre. The "go"
		// text is a child of the 1 text, placed 400 below it.
		CCountdown countdown = Add<CCountdown>(Obj("countdown", hud.transform, 0f, 0f, 93f));
		countdown.m_Countdown3 = Inactive(Text("countdown3", countdown.transform, 0f, 0f, 0f, 400f).gameObject);
		countdown.m_Countdown2 = Inactive(Text("countdown2", countdown.transform, 0f, 0f, 0f, 400f).gameObject);
		countdown.m_Countdown1 = Inactive(Text("countdown1", countdown.transform, 0f, 0f, 0f, 400f).gameObject);
		Text("countdown_go", countdown.m_Countdown1.transform, 0f, -400f, 0f, 300f);
		countdown.m_SceneShaker = sceneShaker;
		countdown.m_PopScaleAnimation = Curve(1f, 1f);
		countdown.m_PopAlphaAnimation = Curve(1f, 1f);
		countdown.m_GoAnimationStart = Curve(1f, 1f);
		countdown.m_GoAnimation = Curve(1f, 1f);
		logic.m_Countdown = countdown;

		// MessageText gives each message a CPlaneShake and passes it through Inactive. The last
		// four are kept by the logic as text meshes, read back through GetComponent.
		logic.m_SplitTextGO = MessageText("split_text", messages);
		logic.m_SpeedTextGO = MessageText("speed_text", messages);
		logic.m_SandstormTextGO = MessageText("sandstorm_text", messages);
		logic.m_EarthquakeGO = MessageText("earthquake_text", messages);
		logic.m_SwapGO = MessageText("swap_text", messages);
		logic.m_BlackoutGO = MessageText("blackout_text", messages);
		logic.m_FinalRoundText1 = MessageText("final_round1", messages).GetComponent<tk2dTextMesh>();
		logic.m_FinalRoundText2 = MessageText("final_round2", messages).GetComponent<tk2dTextMesh>();
		logic.m_NextLevelAchievedText1 = MessageText("next_level1", messages).GetComponent<tk2dTextMesh>();
		logic.m_NextLevelAchievedText2 = MessageText("next_level2", messages).GetComponent<tk2dTextMesh>();
		// The score texts and their shadows all start at the Hud origin. The shadows use z 91 and
		// 75 as last argument, against z 90 and 100 for the texts.
		logic.m_ScoreText01 = Inactive(Text("score_text1", hud.transform, 0f, 0f, 90f, 100f).gameObject);
		logic.m_ScoreText02 = Inactive(Text("score_text2", hud.transform, 0f, 0f, 90f, 100f).gameObject);
		logic.m_ScoreText01Shadow = Inactive(Text("score_text1_shadow", hud.transform, 0f, 0f, 91f, 75f).gameObject);
		logic.m_ScoreText02Shadow = Inactive(Text("score_text2_shadow", hud.transform, 0f, 0f, 91f, 75f).gameObject);
		logic.m_SwapScaleAnimation = Curve(1f, 1f);
		logic.m_PauseButtonPopAnimation = Curve(0f, 0f);
		// Three crash sounds on the Hud object, in order crash1 to crash3.
		logic.m_CrashSounds = new AudioSource[] { Audio("crash1", hud.transform), Audio("crash2", hud.transform), Audio("crash3", hud.transform) };

		// The obstacle informer shows two light sprites 100 apart near the top, at y 650, and goes
		// through Inactive after they are added.
		CLightBlinker informer = Add<CLightBlinker>(Obj("obstacle_informer", hud.transform, 0f, 650f, 90f));
		informer.m_Light1GO = Sprite("light1", informer.transform, -50f, 0f, 0f, "light");
		informer.m_Light2GO = Sprite("light2", informer.transform, 50f, 0f, 0f, "light");
		Inactive(informer.gameObject);
		logic.m_ObstacleInformer = informer;

		// Bullet time holds four info texts, each passed through Inactive, and links the gameplay
		// camera controller.
		CBulletTime bulletTime = Add<CBulletTime>(Obj("bullet_time", hud.transform, 0f, 0f, 94f));
		bulletTime.m_Camera = camera;
		bulletTime.m_FinalMoveText = Inactive(Text("final_move", bulletTime.transform, 0f, 0f, 0f, 200f).gameObject);
		bulletTime.m_GreatMoveText = Inactive(Text("great_move", bulletTime.transform, 0f, 0f, 0f, 200f).gameObject);
		bulletTime.m_FightForLifeText = Inactive(Text("fight_for_life", bulletTime.transform, 0f, 450f, 0f, 180f).gameObject);
		bulletTime.m_AwesomeText = Inactive(Text("awesome", bulletTime.transform, 0f, 0f, 0f, 200f).gameObject);
		bulletTime.m_Compliments = new List<string> { "", "", "", "", "" };
		bulletTime.m_InfoTextAnimation = Curve(1f, 1f);
		bulletTime.m_FightForLifeScaleAnimation = Curve(1f, 1f);
		bulletTime.m_FightForLifeAlphaAnimation = Curve(1f, 1f);
		logic.m_BulletTime = bulletTime;

		// The fader hangs under the gameplay camera object. BuildUnlock copies it from
		// logic.m_Fader, so this line must come before that call.
		logic.m_Fader = Fader("Fader", camera);

		// The game-end screen's eight texts run top to bottom from y 600 to -350. They are listed
		// in m_Texts in that order, and the loop below passes each one through Inactive.
		CGameEnd gameEnd = Add<CGameEnd>(Obj("game_end", hud.transform, 0f, 0f, 94f));
		gameEnd.m_GameLogic = logic;
		gameEnd.m_CongratulationsText = Text("congratulations", gameEnd.transform, 0f, 600f, 0f, 150f);
		gameEnd.m_InfoText = Text("game_end_info", gameEnd.transform, 0f, 450f, 0f, 80f);
		gameEnd.m_ItemsCollectedText = Text("game_end_items", gameEnd.transform, 0f, 300f, 0f, 80f);
		gameEnd.m_CoinsGainedText = Text("game_end_coins", gameEnd.transform, 0f, 180f, 0f, 80f);
		gameEnd.m_PowerupsText = Text("game_end_powerups", gameEnd.transform, 0f, 60f, 0f, 80f);
		gameEnd.m_HitsText = Text("game_end_hits", gameEnd.transform, 0f, -60f, 0f, 80f);
		gameEnd.m_TimeText = Text("game_end_time", gameEnd.transform, 0f, -180f, 0f, 80f);
		gameEnd.m_KeepSortingText = Text("keep_sorting", gameEnd.transform, 0f, -350f, 0f, 100f);
		gameEnd.m_Texts = new tk2dTextMesh[] { gameEnd.m_CongratulationsText, gameEnd.m_InfoText, gameEnd.m_ItemsCollectedText,
			gameEnd.m_CoinsGainedText, gameEnd.m_PowerupsText, gameEnd.m_HitsText, gameEnd.m_TimeText, gameEnd.m_KeepSortingText };
		foreach (tk2dTextMesh t in gameEnd.m_Texts)
		{
			Inactive(t.gameObject);
		}
		gameEnd.m_FadeTime = 0.3f;
		gameEnd.m_WaitTime = 0.2f;
		logic.m_GameEnd = gameEnd;

		// Save Me (fast mode crash).
		CSaveMe saveMe = Add<CSaveMe>(Obj("save_me", hud.transform, 0f, 0f, 88f));
		// Save Me: the bottle sprite and four texts are shown through the main layer. The bottle
		// and skip buttons live in save_me_buttons, which is the main layer's m_DisableObject.
		saveMe.m_BottleSprite = Sprite("save_me_bottle_sprite", saveMe.transform, 0f, -200f, 0f, "lahev_healt");
		saveMe.m_BottleSprite.renderer.enabled = false;
		saveMe.m_SaveText = HiddenText("save_me_save", saveMe.transform, 0f, 550f, 0f, 200f);
		saveMe.m_MeText = HiddenText("save_me_me", saveMe.transform, 0f, 350f, 0f, 200f);
		saveMe.m_CountdownText = HiddenText("save_me_countdown", saveMe.transform, 0f, 150f, 0f, 200f);
		saveMe.m_SkipText = HiddenText("save_me_skip", saveMe.transform, 0f, -550f, 0f, 100f);
		saveMe.m_BuyCoinsText = HiddenText("save_me_buy_coins", saveMe.transform, 0f, 300f, 0f, 120f);
		// The buttons are shown and hidden with the layers.
		GameObject buttons = Inactive(Obj("save_me_buttons", saveMe.transform));
		saveMe.m_TextBg = Sprite("save_me_bg", buttons.transform, 0f, 400f, 1f, "text_bg");
		// The bottle button has no texts; the skip button takes the skip text, which is also in
		// the main layer.
		saveMe.m_BottleButton = SpriteButton("SaveMeBottle", buttons.transform, 0f, -200f, 350f, 300f, touch, "lahev_healt", new tk2dTextMesh[0]);
		saveMe.m_SkipButton = SpriteButton("SaveMeSkip", buttons.transform, 0f, -550f, 400f, 150f, touch, "button_skip", new tk2dTextMesh[] { saveMe.m_SkipText });
		CLayerAlternator layers = Add<CLayerAlternator>(Obj("save_me_layers", saveMe.transform));
		// The main layer lists the save, me, countdown and skip texts plus the bottle sprite. The
		// second layer holds only the buy-coins text, with the same 0.2 switch time as game over.
		layers.m_MainLayer = Layer(Obj("save_layer", layers.transform), new tk2dTextMesh[] { saveMe.m_SaveText, saveMe.m_MeText, saveMe.m_CountdownText, saveMe.m_SkipText }, new tk2dSprite[] { saveMe.m_BottleSprite }, null);
		layers.m_MainLayer.m_DisableObject = buttons;
		layers.m_SecondLayer = Layer(Obj("buy_layer", layers.transform), new tk2dTextMesh[] { saveMe.m_BuyCoinsText }, null, null);
		layers.m_SwitchTime = 0.2f;
		saveMe.m_Layers = layers;
		saveMe.m_BottleAnimationPeriod = 0.5f;
		saveMe.m_BottleAlphaAnimation = Curve(0f, 1f);
		logic.m_SaveMe = saveMe;

		// The gameplay background is a root object at the origin. BackgroundLayers adds its
		// children, and Build later hands this object to the camera controller.
		logic.m_GameplayBackground = Add<CBackground>(Obj("GameplayBackground", null, 0f, 0f, 0f));
		BackgroundLayers(logic.m_GameplayBackground);

		// Receives the informer built above. BuildUnlock also reads logic.m_Fader and the bubble's
		// buttons and texts, so this call must stay last.
		BuildUnlock(unlock, logic, input, camera, bubble, informer);
	}

	static GameObject MessageText(string name, Transform parent)
	{
		// Every message shares its parent's origin and takes 200 as its last argument.
		tk2dTextMesh text = Text(name, parent, 0f, 0f, 0f, 200f);
		text.gameObject.AddComponent<CPlaneShake>();
		return Inactive(text.gameObject);
	}

	static CSpriteButton SpriteButton(string name, Transform parent, float x, float y, float w, float h, CTouchManager touch, string sprite, tk2dTextMesh[] texts)
	{
		// The pressed sprite name is the base name plus "_down", so button_skip becomes
		// button_skip_down, and it is registered through SpriteNames. m_Sprite and m_Collider are
		// read back from the object Button made.
		GameObject go = Button(name, parent, x, y, 0f, w, h, touch, sprite);
		CSpriteButton button = go.AddComponent<CSpriteButton>();
		button.m_Sprite = go.GetComponent<tk2dSprite>();
		button.m_SpriteDownName = sprite + "_down";
		SpriteNames(button.m_SpriteDownName);
		button.m_Texts = texts;
		button.m_Collider = go.GetComponent<CTouchCollider>();
		return button;
	}

	static CFader Fader(string name, CCamera camera)
	{
		// Made a child of the controller's transform at local z 10. Its renderer and the CFader
		// component are both disabled at build time, and the fade-in and fade-out curves take
		// opposite end values.
		GameObject go = Obj(name, camera.transform, 0f, 0f, 10f);
		go.AddComponent<MeshRenderer>().enabled = false;
		CFader fader = go.AddComponent<CFader>();
		fader.m_Camera = camera;
		fader.m_FadeTime = 0.5f;
		fader.m_FlashTime = 0.3f;
		fader.m_Zoom = 100f;
		fader.m_FadeInAnimation = Curve(1f, 0f);
		fader.m_FadeOutAnimation = Curve(0f, 1f);
		fader.m_FlashAnimation = Curve(1f, 0f);
		fader.m_CrashAnimation = Curve(1f, 0f);
		fader.enabled = false;
		return fader;
	}

	static void BackgroundLayers(CBackground background)
	{
		// Used twice: for the gameplay background and for the CBackground on the menu camera
		// object. Each therefore gets its own sky, landscape layers and normal and fast children,
		// with the sky at local z 5 down to the front landscape at 2.
		background.m_SkyGO = Obj("sky", background.transform, 0f, 0f, 5f);
		background.m_LandscapeBackGO = Obj("landscape_back", background.transform, 0f, 0f, 4f);
		background.m_LandscapeMiddleGO = Obj("landscape_middle", background.transform, 0f, 0f, 3f);
		background.m_LandscapeFrontGO = Obj("landscape_front", background.transform, 0f, 0f, 2f);
		background.m_NormalCloudsGOs = new List<GameObject>();
		// There is one normal object and one fast object, and only the fast one goes through
		// Inactive. The cloud and renderer lists stay empty.
		background.m_NormalGOs = new List<GameObject> { Obj("normal", background.transform) };
		background.m_NormalRenderers = new List<Renderer>();
		background.m_FastCloudsGOs = new List<GameObject>();
		background.m_FastGOs = new List<GameObject> { Inactive(Obj("fast", background.transform)) };
		background.m_FastRenderers = new List<Renderer>();
	}

	static void BuildUnlock(CUnlockScreen unlock, CGameLogic logic, CInput input, CCamera camera, CBubbleText bubble, CLightBlinker informer)
	{
		// The unlock screen is a root at z 95 with its own touch manager, and every unlock touch
		// area is made on that manager rather than the gameplay one.
		GameObject root = Obj("unlock", null, 0f, 0f, 95f);
		unlock.m_Camera = camera;
		unlock.m_Fader = logic.m_Fader;
		unlock.m_Input = input;
		unlock.m_BubbleText = bubble;
		unlock.m_ObstacleInformer = informer;
		unlock.m_TouchManager = Add<CTouchManager>(root);
		unlock.m_TouchManager.m_Colliders = new List<CTouchCollider>();
		unlock.m_Zap = Inactive(SpriteAnim(Obj("unlock_zap", root.transform), "zap01", "zap02").gameObject);
		unlock.m_Fence = Inactive(RendererObj("unlock_fence", root));
		Transform fence = unlock.m_Fence.transform;
		unlock.m_BubbleLeft = RendererObj("unlock_bubble_left", unlock.m_Fence);
		unlock.m_BubbleRight = RendererObj("unlock_bubble_right", unlock.m_Fence);
		unlock.m_Background = RendererObj("unlock_background", unlock.m_Fence);
		CTouchManager areas = unlock.m_TouchManager;
		// Touch areas on the fence: left and right columns of 400 by 1200 at ±750, and a middle
		// stack at y 400 (arrow), 150 (pull), -300 (quit) and -550 (restore). The play, quit and
		// restore texts below use the same heights.
		unlock.m_LeftArea = Button("unlock_left", fence, 750f, 0f, 0f, 400f, 1200f, areas);
		unlock.m_RightArea = Button("unlock_right", fence, -750f, 0f, 0f, 400f, 1200f, areas);
		unlock.m_MiddleAreaPull = Button("unlock_pull", fence, 0f, 150f, 0f, 600f, 300f, areas);
		unlock.m_ArrowArea = Button("unlock_arrow", fence, 0f, 400f, 0f, 600f, 150f, areas);
		unlock.m_MiddleAreaQuit = Button("unlock_quit", fence, 0f, -300f, 0f, 500f, 150f, areas);
		unlock.m_MiddleAreaRestore = Button("unlock_restore", fence, 0f, -550f, 0f, 500f, 150f, areas);
		// One wire per side, at ±900, just outside the side touch columns.
		unlock.m_LeftWires = new List<Transform> { Obj("wire_left", fence, 900f, 0f, 0f).transform };
		unlock.m_RightWires = new List<Transform> { Obj("wire_right", fence, -900f, 0f, 0f).transform };
		unlock.m_PullOver = Inactive(Obj("pull_over", root.transform));
		unlock.m_QuitOver = Inactive(Obj("quit_over", root.transform));
		unlock.m_RestoreOver = Inactive(Obj("restore_over", root.transform));
		unlock.m_ArrowPivot = Inactive(Obj("arrow_pivot", root.transform, 0f, 400f, 0f));
		unlock.m_ArrowOver = Inactive(Obj("arrow_over", root.transform));
		unlock.m_BinCaptionText = Text("unlock_bins", root.transform, 400f, 620f, 0f, 150f);
		unlock.m_BinCountText = Text("unlock_bin_count", root.transform, 400f, 500f, 0f, 150f);
		unlock.m_PlayText = Text("unlock_play", root.transform, 0f, 150f, 0f, 200f);
		unlock.m_QuitText = Text("unlock_quit_text", root.transform, 0f, -300f, 0f, 150f);
		unlock.m_RestorePurchases1Text = Text("unlock_restore1", root.transform, 0f, -520f, 0f, 100f);
		unlock.m_RestorePurchases2Text = Text("unlock_restore2", root.transform, 0f, -600f, 0f, 100f);
		unlock.m_Items1Text = Text("unlock_items1", root.transform, -400f, 620f, 0f, 120f);
		unlock.m_Items3Text = Text("unlock_items3", root.transform, -400f, 500f, 0f, 120f);
		unlock.m_Arrow1Text = Text("unlock_arrow1", unlock.m_ArrowPivot.transform, 0f, 0f, 0f, 150f);
		unlock.m_Arrow2Text = Text("unlock_arrow2", unlock.m_ArrowPivot.transform, 0f, -100f, 0f, 100f);
		// m_Texts and m_ItemTexts go through Inactive in the two loops below. m_ArrowTexts do not,
		// but they are children of m_ArrowPivot, which went through Inactive.
		unlock.m_Texts = new GameObject[] { unlock.m_BinCaptionText.gameObject, unlock.m_BinCountText.gameObject, unlock.m_PlayText.gameObject,
			unlock.m_QuitText.gameObject, unlock.m_RestorePurchases1Text.gameObject, unlock.m_RestorePurchases2Text.gameObject };
		unlock.m_ItemTexts = new GameObject[] { unlock.m_Items1Text.gameObject, unlock.m_Items3Text.gameObject };
		unlock.m_ArrowTexts = new GameObject[] { unlock.m_Arrow1Text.gameObject, unlock.m_Arrow2Text.gameObject };
		foreach (GameObject t in unlock.m_Texts)
		{
			Inactive(t);
		}
		foreach (GameObject t in unlock.m_ItemTexts)
		{
			Inactive(t);
		}
		unlock.m_ItemsImage = Inactive(RendererObj("unlock_items_image", root));
		unlock.m_BinPipes4 = Inactive(RendererObj("unlock_pipes4", root));
		unlock.m_BinPipes5 = Inactive(RendererObj("unlock_pipes5", root));
		unlock.m_BinPipes6 = Inactive(RendererObj("unlock_pipes6", root));
		unlock.m_FingerScalePivot = Inactive(Obj("finger_pivot", root.transform)).transform;
		unlock.m_FingerScaleAnimation = Curve(1f, 1f);
		unlock.m_FingerMoveAnimation = Curve(0f, 0f);
		unlock.m_ItemsAnimationPeriod = 2f;
		unlock.m_BinsAnimationPeriod = 2f;
		unlock.m_ArrowAnimationPeriod = 2f;
		unlock.m_FingerAnimationPeriod = 2f;
		// The three bubble buttons, the score and coins texts and the coin object are shared with
		// BuildRoundEnd's bubble, not copied, so BuildRoundEnd must run first.
		unlock.m_QuitButton = logic.m_QuitButton;
		unlock.m_ReplayButton = logic.m_ReplayButton;
		unlock.m_ResumeButton = logic.m_ResumeButton;
		unlock.m_TotalScoreText = bubble.m_TotalScoreText;
		unlock.m_CoinsGainedText = bubble.m_CoinsGainedText;
		unlock.m_CoinObject = bubble.m_CoinObject;
	}

	// ------------------------------------------------------------------ side screens

	const float c_SideX = 2297.7f;
	/// <summary>
	/// Side-screen offsets: the store is at -c_SideX and the stats screen at +c_SideX, the settings
	/// screen at +c_SideY and the cargo screen at -c_SideY, all under Background.
	/// </summary>
	const float c_SideY = 1724f;

	static GameObject Screen(string name, Transform background, float x, float y, out CTouchManager touch, out Transform middle, out Transform front)
	{
		// Each side screen sits at z 70 with its own touch manager and two parallax children;
		// callers get all three through the out parameters.
		GameObject screen = Obj(name, background, x, y, 70f);
		touch = Add<CTouchManager>(screen);
		touch.m_Colliders = new List<CTouchCollider>();
		middle = Obj("paralax_middle_layer", screen.transform).transform;
		front = Obj("paralax_front_layer", screen.transform).transform;
		return screen;
	}

	static CStoreScreen BuildStore(Transform background, CInput input, CCamera camera, CTapjoyHelper tapjoy, COnlineConfiguration online, CShaker movedIn, CGameLogic logic)
	{
		CTouchManager touch;
		Transform middle;
		Transform front;
		// The store is at x -2297.7, which the mirrored camera shows to the right of the play
		// area.
		GameObject screen = Screen("background_store", background, -c_SideX, 0f, out touch, out middle, out front);
		CStoreScreen store = Add<CStoreScreen>(screen);
		store.m_Input = input;
		store.m_Camera = camera;
		store.m_Tapjoy = tapjoy;
		store.m_OnlineConfiguration = online;
		store.m_MovedInShaker = movedIn;
		store.m_ParalaxMiddleLayerGO = middle.gameObject;
		store.m_ParalaxFrontLayerGO = front.gameObject;
		SpriteAnim(Obj("coinsNumber_coin", middle, 600f, 620f, 0f), "coin01", "coin02", "coin03");
		// The coin counter text starts at "0", next to an animated coin at x 600.
		store.m_CoinsRemainingText = Text("store_coins", middle, 200f, 620f, 0f, 120f, "0").gameObject;
		store.m_YourBalanceText = Text("store_balance", middle, -300f, 620f, 0f, 80f);

		GameObject machine = Obj("store_machine", middle);
		GameObject bottles = Obj("store_bottles", machine.transform);
		string[] colors = { "red", "blue", "green" };
		GameObject[] bottleGOs = new GameObject[3];
		GameObject[] counts = new GameObject[3];
		GameObject[] prices = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// The three bottles are at x 500, 0 and -500 for red, blue and green. Each count text
			// is 180 below its bottle (y 120) and each price 180 above it (y 480).
			float x = 500f - i * 500f;
			bottleGOs[i] = Button("store_bottles_" + colors[i], bottles.transform, x, 300f, 0f, 400f, 300f, touch);
			bottleGOs[i].AddComponent<MeshRenderer>();
			Obj("store_bottles_" + colors[i] + "_bubbles", bottles.transform).AddComponent<ParticleEmitter>();
			counts[i] = Text("store_count_" + colors[i], bottles.transform, x, 120f, 0f, 80f, "0").gameObject;
			prices[i] = Text("store_price_" + colors[i], bottles.transform, x, 480f, 0f, 80f).gameObject;
		}
		store.m_RedBottleGO = bottleGOs[0];
		store.m_BlueBottleGO = bottleGOs[1];
		store.m_GreenBottleGO = bottleGOs[2];
		store.m_RedBottlesCountText = counts[0];
		store.m_BlueBottlesCountText = counts[1];
		store.m_GreenBottlesCountText = counts[2];
		store.m_RedBottlePriceText = prices[0];
		store.m_BlueBottlePriceText = prices[1];
		store.m_GreenBottlePriceText = prices[2];

		// Coin packs: four real-money buttons, each with a coin price and a real price.
		GameObject[] packs = new GameObject[4];
		GameObject[] coinPrices = new GameObject[4];
		GameObject[] realPrices = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			// The four packs are at x 750, 250, -250 and -750 on y -200. Their coin prices are 140
			// above and their real prices 140 below; the three save texts sit under packs 2 to 4
			// only.
			float x = 750f - i * 500f;
			packs[i] = Button("store_button" + (i + 1), machine.transform, x, -200f, 0f, 400f, 200f, touch, null, false);
			packs[i].AddComponent<MeshRenderer>();
			RendererObj("light", packs[i]);
			RendererObj("over", packs[i]).renderer.enabled = false;
			coinPrices[i] = Text("store_pack_coins" + (i + 1), machine.transform, x, -60f, 0f, 70f).gameObject;
			realPrices[i] = Text("store_pack_price" + (i + 1), machine.transform, x, -340f, 0f, 70f).gameObject;
		}
		store.m_Button1GO = packs[0];
		store.m_Button2GO = packs[1];
		store.m_Button3GO = packs[2];
		store.m_Button4GO = packs[3];
		store.m_Safe10CoinPriceText = coinPrices[0];
		store.m_Safe20CoinPriceText = coinPrices[1];
		store.m_Safe30CoinPriceText = coinPrices[2];
		store.m_Safe40CoinPriceText = coinPrices[3];
		store.m_Safe10RealPriceText = realPrices[0];
		store.m_Safe20RealPriceText = realPrices[1];
		store.m_Safe30RealPriceText = realPrices[2];
		store.m_Safe40RealPriceText = realPrices[3];
		store.m_Save1Text = Text("store_save1", machine.transform, 250f, -420f, 0f, 50f);
		store.m_Save2Text = Text("store_save2", machine.transform, -250f, -420f, 0f, 50f);
		store.m_Save3Text = Text("store_save3", machine.transform, -750f, -420f, 0f, 50f);
		store.m_OutOfOrderGO = Obj("out_of_order", machine.transform, 0f, -200f, -1f);
		store.m_OutOfOrderText = Text("out_of_order_text", store.m_OutOfOrderGO.transform, 0f, 0f, 0f, 150f);
		store.m_RedTubeGO = Obj("red_tube", machine.transform);
		RendererObj("over", store.m_RedTubeGO);
		store.m_BlueTubeGO = Obj("blue_tube", machine.transform);
		RendererObj("over", store.m_BlueTubeGO);
		store.m_ValveGO = Button("store_valve", front, 800f, -600f, 0f, 200f, 150f, touch);
		store.m_AcceptOnlyGO = Button("store_accept", front, -800f, -600f, 0f, 200f, 150f, touch);
		store.m_PipeSmoke = Obj("pipe_smoke", front).AddComponent<ParticleSystem>();

		// The free coins button is on the front layer. Its layer holds its text and its own
		// renderer, and SetVisible(false) is called on that layer as soon as it is built.
		GameObject freeCoins = Button("store_button_free_coins", front, 0f, -580f, 0f, 400f, 150f, touch, null, false);
		freeCoins.AddComponent<MeshRenderer>();
		store.m_FreeCoinsCollider = freeCoins.GetComponent<CTouchCollider>();
		store.m_FreeCoinsButtonText = Text("store_free_coins_text", freeCoins.transform, 0f, 0f, -1f, 80f);
		store.m_FreeCoinsLayer = Layer(Obj("free_coins_layer", freeCoins.transform), new tk2dTextMesh[] { store.m_FreeCoinsButtonText }, null, new Renderer[] { freeCoins.renderer });
		store.m_FreeCoinsLayer.SetVisible(false);
		// Four beep sources on the screen object, as many as there are packs.
		store.m_ButtonSounds = new AudioSource[] { Audio("beep1", screen.transform), Audio("beep2", screen.transform), Audio("beep3", screen.transform), Audio("beep4", screen.transform) };
		store.m_ButtonFlashDelay = 0.5f;
		store.m_ArrowAnimationPeriod = 1f;
		store.m_ArrowAnimation = Curve(1f, 1f);
		// The store shares the bubble's quit, replay and resume buttons through the logic fields
		// set in BuildRoundEnd.
		store.m_QuitButton = logic.m_QuitButton;
		store.m_ReplayButton = logic.m_ReplayButton;
		store.m_ResumeButton = logic.m_ResumeButton;
		return store;
	}

	static void BuildStats(Transform background, CGameLogic logic, CCamera camera, CAchievements achievements)
	{
		CTouchManager touch;
		Transform middle;
		Transform front;
		// The stats screen is at x +2297.7, which the mirrored camera shows to the left of the
		// play area.
		GameObject screen = Screen("background_stats", background, c_SideX, 0f, out touch, out middle, out front);
		CStatsScreen stats = Add<CStatsScreen>(screen);
		stats.m_GameLogic = logic;
		stats.m_Camera = camera;
		stats.m_Achievements = achievements;
		Obj("bubliny_ve_zkumavce", Obj("tube", screen.transform).transform).AddComponent<ParticleEmitter>();
		string[] rows = { "CoinsGained", "Record", "OverallProgress", "ShieldHits", "TimeSpent", "PowerupsUsed", "ItemsCollected" };
		Dictionary<string, tk2dTextMesh> texts = new Dictionary<string, tk2dTextMesh>();
		for (int i = 0; i < rows.Length; i++)
		{
			// Coins and record share the first row; each mode shows one of them.
			float y = 550f - (i < 2 ? 0 : i - 1) * 150f;
			// Rows 0 and 1 share y 550, and each later row is 150 lower: i = 2 gives 400, and i =
			// 6 gives -200. Captions sit at x 300 and values at x -500.
			texts[rows[i] + "Caption"] = Text("stats_" + rows[i] + "_caption", middle, 300f, y, 0f, 80f);
			texts[rows[i]] = Text("stats_" + rows[i], middle, -500f, y, 0f, 100f);
		}
		// Keys are the row name plus "Caption" for captions and the bare row name for values.
		stats.m_CoinsGainedCaptionMesh = texts["CoinsGainedCaption"];
		stats.m_CoinsGainedMesh = texts["CoinsGained"];
		stats.m_RecordCaptionMesh = texts["RecordCaption"];
		stats.m_RecordMesh = texts["Record"];
		stats.m_OverallProgressCaptionMesh = texts["OverallProgressCaption"];
		stats.m_OverallProgressMesh = texts["OverallProgress"];
		stats.m_ShieldHitsCaptionMesh = texts["ShieldHitsCaption"];
		stats.m_ShieldHitsMesh = texts["ShieldHits"];
		stats.m_TimeSpentCaptionMesh = texts["TimeSpentCaption"];
		stats.m_TimeSpentMesh = texts["TimeSpent"];
		stats.m_PowerupsUsedCaptionMesh = texts["PowerupsUsedCaption"];
		stats.m_PowerupsUsedMesh = texts["PowerupsUsed"];
		stats.m_ItemsCollectedCaptionMesh = texts["ItemsCollectedCaption"];
		stats.m_ItemsCollectedMesh = texts["ItemsCollected"];
		GameObject glassHolder = Obj("glass_holder", front);
		stats.m_Glass = RendererObj("glass", glassHolder);
		stats.m_ModeNameMesh = Text("stats_mode", glassHolder.transform, 0f, 680f, 0f, 120f);
		stats.m_Corner = RendererObj("corner", Obj("corner_holder", front));
		stats.m_HourglassSand = RendererObj("hourglass_sand", screen);
		// The hourglass and the sign are Buttons on the front layer; only their transforms are
		// kept.
		stats.m_HourglassTransform = Button("hourglass_main", front, 700f, -550f, 0f, 250f, 250f, touch).transform;
		stats.m_SignTransform = Button("sign_main", front, -700f, -550f, 0f, 250f, 250f, touch).transform;
	}

	static void BuildSettings(Transform background, CAchievements achievements, CMusic music, CCamera camera)
	{
		CTouchManager touch;
		Transform middle;
		Transform front;
		// The settings screen sits above the play area, at y +1724.
		GameObject screen = Screen("background_settings", background, 0f, c_SideY, out touch, out middle, out front);
		CSettingsScreen settings = Add<CSettingsScreen>(screen);
		settings.m_Achievements = achievements;
		settings.m_Music = music;

		GameObject panel = Obj("panel", front, 0f, 0f, 0f);
		// The panel gets its own shaker linked to the camera controller, which keeps the panel
		// transform as m_SettingsPanel. The language and reset holders are handed to the
		// controller the same way below.
		ShakerOn(panel, camera);
		camera.m_SettingsPanel = panel.transform;
		settings.m_MusicCaption = Text("music_caption", panel.transform, 0f, 580f, 0f, 60f);
		settings.m_MusicButtonGO = Button("music", panel.transform, 0f, 500f, 0f, 300f, 80f, touch);
		settings.m_MusicButtonGO.AddComponent<MeshRenderer>();
		settings.m_MusicButtonOverGO = RendererObj("music_light", settings.m_MusicButtonGO);
		settings.m_VibrationsCaption = Text("vibrations_caption", panel.transform, 0f, 400f, 0f, 60f);
		settings.m_VibrationsButtonGO = Button("vibrations", panel.transform, 0f, 320f, 0f, 300f, 80f, touch);
		settings.m_VibrationsButtonGO.AddComponent<MeshRenderer>();
		settings.m_VibrationsButtonOverGO = RendererObj("vibrations_light", settings.m_VibrationsButtonGO);
		settings.m_VibrationsCollider = settings.m_VibrationsButtonGO;
		// Each share button keeps only its over child; the loop below turns all four over
		// renderers off.
		settings.m_FbButtonOverGO = RendererObj("fb_over", Button("fb", panel.transform, 200f, 200f, 0f, 180f, 100f, touch));
		settings.m_TwitterButtonOverGO = RendererObj("twitt_over", Button("twitt", panel.transform, 0f, 200f, 0f, 180f, 100f, touch));
		settings.m_MailButtonOverGO = RendererObj("mail_over", Button("mail", panel.transform, -200f, 200f, 0f, 180f, 100f, touch));
		settings.m_CopyButtonOverGO = RendererObj("copy_over", Button("copy", panel.transform, 0f, 100f, 0f, 400f, 80f, touch));
		foreach (GameObject over in new GameObject[] { settings.m_FbButtonOverGO, settings.m_TwitterButtonOverGO, settings.m_MailButtonOverGO, settings.m_CopyButtonOverGO })
		{
			over.renderer.enabled = false;
		}

		GameObject language = Obj("language_holder", front, 0f, 0f, 0f);
		camera.m_SettingsLanguage = language.transform;
		Button("language", language.transform, 0f, 680f, 0f, 400f, 80f, touch);
		settings.m_LanguageTextRefPos = Obj("language_ref", language.transform, 0f, 680f, -1f);
		// Five language names, each a text at the same spot as m_LanguageTextRefPos, (0, 680, -1),
		// with its renderer off.
		string[] names = { "English", "Deutsch", "Français", "Español", "Português" };
		settings.m_LanguageTexts = new tk2dTextMesh[5];
		for (int i = 0; i < 5; i++)
		{
			settings.m_LanguageTexts[i] = Text("language_" + i, language.transform, 0f, 680f, -1f, 60f, names[i]);
			settings.m_LanguageTexts[i].renderer.enabled = false;
		}

		GameObject reset = Obj("reset_holder", front, 0f, 0f, 0f);
		camera.m_SettingsReset = reset.transform;
		settings.m_ResetGameGO1 = RendererObj("toilet", reset);
		// The toilet is moved to local (0, 100, 0) after RendererObj creates it. Its anchor and
		// its touch button are children at local y 450 and 300.
		settings.m_ResetGameGO1.transform.localPosition = new Vector3(0f, 100f, 0f);
		Obj("splachovadlo_anchor_local", settings.m_ResetGameGO1.transform, 0f, 450f, 0f);
		Button("splachovadlo", settings.m_ResetGameGO1.transform, 0f, 300f, 0f, 150f, 200f, touch);
		settings.m_FanTransform = Obj("fan", middle, 0f, 300f, 0f).transform;
		Button("vrtule_collider", settings.m_FanTransform, 0f, 0f, 0f, 200f, 200f, touch);
		// The fan's touch button is its child, so the button moves with the fan transform.
		settings.m_FanSoundAngle = 30f;
		camera.m_SettingsShadow = Obj("settings_shadow", screen.transform).transform;

		// The credits sit at z -5 on the front layer and go through Inactive. All nine credit
		// texts form m_CreditsLayer.
		settings.m_CreditsObjectsGO = Inactive(Obj("credits", front, 0f, 100f, -5f));
		Transform credits = settings.m_CreditsObjectsGO.transform;
		settings.m_GameDesignText = Text("credits_design", credits, 0f, 1000f, 0f, 80f);
		settings.m_GraphicArtistText = Text("credits_graphics", credits, 0f, 800f, 0f, 80f);
		settings.m_ProgrammingText = Text("credits_programming", credits, 0f, 600f, 0f, 80f);
		settings.m_AdditionalEffectsText = Text("credits_effects", credits, 0f, 400f, 0f, 80f);
		settings.m_MusicSoundsText = Text("credits_music", credits, 0f, 200f, 0f, 80f);
		settings.m_MarketingText = Text("credits_marketing", credits, 0f, 0f, 0f, 80f);
		settings.m_WebDesignText = Text("credits_web", credits, 0f, -200f, 0f, 80f);
		settings.m_GameTrailerText = Text("credits_trailer", credits, 0f, -400f, 0f, 80f);
		settings.m_SpecialThanksText = Text("credits_thanks", credits, 0f, -600f, 0f, 80f);
		settings.m_CreditsLayer = Layer(settings.m_CreditsObjectsGO, new tk2dTextMesh[] { settings.m_GameDesignText, settings.m_GraphicArtistText,
			settings.m_ProgrammingText, settings.m_AdditionalEffectsText, settings.m_MusicSoundsText, settings.m_MarketingText,
			settings.m_WebDesignText, settings.m_GameTrailerText, settings.m_SpecialThanksText }, null, null);
	}

	static void BuildCargo(Transform background)
	{
		CTouchManager touch;
		Transform middle;
		Transform front;
		// The cargo screen sits below the play area, at y -1724.
		GameObject screen = Screen("background_cargo", background, 0f, -c_SideY, out touch, out middle, out front);
		CCargoScreen cargo = Add<CCargoScreen>(screen);
		cargo.m_LightPivotLeft = Obj("light_pivot_left", front, 800f, -100f, 0f);
		cargo.m_LightLeft = RendererObj("light_left", cargo.m_LightPivotLeft);
		cargo.m_LightPivotRight = Obj("light_pivot_right", front, -800f, -100f, 0f);
		cargo.m_LightRight = RendererObj("light_right", cargo.m_LightPivotRight);
		GameObject[] carousels = new GameObject[5];
		for (int c = 0; c < 5; c++)
		{
			// Five carousels 130 apart, from y 260 down to -260, at local z 0 to -4.
			GameObject carousel = Obj("carusel0" + (c + 1), middle, 0f, 260f - c * 130f, -c);
			CMovingEllipse ellipse = carousel.AddComponent<CMovingEllipse>();
			ellipse.m_LengthA = 700f;
			ellipse.m_BuzzerPeriod = Mathf.PI / 5f;
			// Each touch area spans x ±1000 and y ±65, which is 130 tall, the same as the carousel
			// spacing, so neighbouring areas meet without overlapping.
			ellipse.m_TouchAreaLeftTopCorner = Obj("touch_area_lt", carousel.transform, -1000f, 65f, 0f);
			ellipse.m_TouchAreaRightBottomCorner = Obj("touch_area_rb", carousel.transform, 1000f, -65f, 0f);
			ellipse.m_Items = new List<GameObject>();
			for (int i = 0; i < 10; i++)
			{
				GameObject item = Obj("cargo" + (c + 1) + "_item" + (i + 1), carousel.transform);
				item.transform.localScale = new Vector3(100f, 100f, 1f);
				item.AddComponent<MeshRenderer>();
				RendererObj("back", item);
				// Ten items spaced π/5 apart, from 0 to 9π/5, so they go all the way round the
				// ellipse; m_BuzzerPeriod uses the same π/5 step.
				item.AddComponent<CMovingEllipseItem>().m_StartPosOnEllipse = i * Mathf.PI / 5f;
				ellipse.m_Items.Add(item);
			}
			carousels[c] = carousel;
		}
		cargo.m_Carusel01 = carousels[0];
		cargo.m_Carusel02 = carousels[1];
		cargo.m_Carusel03 = carousels[2];
		cargo.m_Carusel04 = carousels[3];
		cargo.m_Carusel05 = carousels[4];
	}

	// ------------------------------------------------------------------ menu

	static CMain BuildMenu(CGameLogic logic, CAdvertising advertising, CChartBoostHelper chartboost, CAchievements achievements, CGameCenterHelper gameCenter, CInput gameplayInput)
	{
		// The menu world is rooted at y MenuY. Its camera sits at z -1000 with no rotation, so
		// unlike the gameplay camera world +x stays on the right: the Game Center button at +400
		// is on the right and free coins at -400 on the left.
		GameObject world = Obj("MainScreen", null, 0f, MenuY, 0f);
		GameObject backgroundMain = Obj("BackgroundMain", world.transform);
		GameObject rain = Obj("dest", backgroundMain.transform, 0f, 0f, 10f);
		ParticleSystem rainParticles = rain.AddComponent<ParticleSystem>();
		// The rain particles are built with emission off but with a rate of 50.
		rainParticles.enableEmission = false;
		rainParticles.emissionRate = 50f;
		Obj("KOUR_vzadu", world.transform).AddComponent<ParticleEmitter>();

		GameObject menuCameraGO = Obj("MenuCamera", null, 0f, MenuY, -1000f);
		// Tagged MainCamera like the gameplay camera. This one object carries the menu Camera, its
		// own CCamera, CMain, CBackground, touch manager and input.
		menuCameraGO.tag = "MainCamera";
		Camera menuCamera = Add<Camera>(menuCameraGO);
		CCamera menuCameraControl = Add<CCamera>(menuCameraGO);
		CMain main = Add<CMain>(menuCameraGO);
		CBackground background = Add<CBackground>(menuCameraGO);
		CTouchManager touch = Add<CTouchManager>(menuCameraGO);
		touch.m_Colliders = new List<CTouchCollider>();
		CInput input = Add<CInput>(menuCameraGO);
		BackgroundLayers(background);
		logic.m_MainScreenCamera = menuCamera;

		main.m_GameLogic = logic;
		main.m_Input = input;
		main.m_ChartBoost = chartboost;
		main.m_Advertising = advertising;
		main.m_Achievements = achievements;
		main.m_GameCenter = gameCenter;
		// The menu fader is made by the same Fader helper, under the menu camera object.
		main.m_Fader = Fader("MenuFader", menuCameraControl);

		// The carousel: Classic in front, then Fast and Yours a third of a turn apart each.
		CMovingEllipse ellipse = Add<CMovingEllipse>(Obj("MovingEllipse", world.transform, 0f, -100f, 0f));
		// m_BuzzerPeriod of π/3 is half the 2π/3 spacing between the three containers.
		ellipse.m_ItemsFloating = true;
		ellipse.m_BuzzerPeriod = Mathf.PI / 3f;
		ellipse.m_Items = new List<GameObject>();
		string[] modes = { "Classic", "Fast", "Yours" };
		// The start angles are 3π/2, 3π/2 - 2π/3 = 5π/6, and 3π/2 + 2π/3 - 2π = π/6, about 4.71,
		// 2.62 and 0.52 radians. The last one subtracts a full turn so it stays below 2π.
		float[] angles = { 1.5f * Mathf.PI, 1.5f * Mathf.PI - 2f * Mathf.PI / 3f, 1.5f * Mathf.PI + 2f * Mathf.PI / 3f - 2f * Mathf.PI };
		tk2dSprite[] playSprites = new tk2dSprite[3];
		tk2dTextMesh[] containerTexts = new tk2dTextMesh[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject container = Obj("Container_" + modes[i], ellipse.transform);
			container.AddComponent<MeshRenderer>();
			GameObject eyes = Obj("EyeBulbs", container.transform);
			Obj("Eyes", eyes.transform);
			Obj("EyeClosingPlane", eyes.transform);
			Obj("Shadow", container.transform);
			playSprites[i] = Sprite("PlayButton_" + modes[i], container.transform, 0f, -200f, -1f, "button_play");
			// Each container's play sprite gets a 250 by 250 touch area on the menu touch manager.
			Touch(playSprites[i].gameObject, touch, 250f, 250f);
			containerTexts[i] = Text(modes[i] + "ContainerText", container.transform, 0f, 150f, -1f, 95f);
			CContainer c = container.AddComponent<CContainer>();
			c.m_PlayButton = playSprites[i];
			c.m_StartPosOnEllipse = angles[i];
			ellipse.m_Items.Add(container);
		}
		main.m_PlayClasicSprite = playSprites[0];
		main.m_PlayFastSprite = playSprites[1];
		main.m_PlayYoursSprite = playSprites[2];
		main.m_ClassicContainerText = containerTexts[0];
		main.m_FastContainerText = containerTexts[1];
		main.m_YoursContainerText = containerTexts[2];
		SpriteNames("button_play2", "gamecenter_pressed");

		// Score texts above the carousel, one layer per mode.
		GameObject scores = Obj("Scores", world.transform, 0f, 480f, -5f);
		main.m_ClassicCoinsCaptionText = Text("ClassicCoinsCaption", scores.transform, 0f, 100f, 0f, 80f);
		main.m_ClassicCoinsText = Text("ClassicCoins", scores.transform, 0f, -20f, 0f, 120f);
		main.m_FastCoinsCaptionText = Text("FastCoinsCaption", scores.transform, 0f, 100f, 0f, 80f);
		main.m_FastCoinsText = Text("FastCoins", scores.transform, 0f, -20f, 0f, 120f);
		main.m_ClassicCoin = SpriteAnim(Obj("ClassicCoin", scores.transform, 300f, -20f, 0f), "coin01", "coin02", "coin03");
		main.m_FastCoin = SpriteAnim(Obj("FastCoin", scores.transform, 300f, -20f, 0f), "coin01", "coin02", "coin03");
		// The layers follow mode order: Classic, then Fast, and the third entry, for Yours, is
		// null. No coin or score text is built for Yours.
		CMultiLayerAlternator scoreTexts = Add<CMultiLayerAlternator>(scores);
		scoreTexts.m_Layers = new CLayer[]
		{
			Layer(Obj("classic_layer", scores.transform), new tk2dTextMesh[] { main.m_ClassicCoinsCaptionText, main.m_ClassicCoinsText }, new tk2dSprite[] { main.m_ClassicCoin.GetComponent<tk2dSprite>() }, null),
			Layer(Obj("fast_layer", scores.transform), new tk2dTextMesh[] { main.m_FastCoinsCaptionText, main.m_FastCoinsText }, new tk2dSprite[] { main.m_FastCoin.GetComponent<tk2dSprite>() }, null),
			null
		};
		scoreTexts.m_SwitchTime = 0.3f;
		main.m_ScoreTexts = scoreTexts;

		main.m_GameCenterSprite = Sprite("GameCenterButton", world.transform, 400f, -560f, -5f, "gamecenter");
		Touch(main.m_GameCenterSprite.gameObject, touch, 200f, 200f);
		// InfoLink goes through Inactive and is shared with the Yours bubble through m_InfoLink.
		main.m_InfoLink = Inactive(Button("InfoLink", world.transform, 0f, -620f, -5f, 300f, 80f, touch));

		GameObject freeCoins = Inactive(Button("FreeCoinsButton", world.transform, -400f, -560f, -5f, 300f, 150f, touch));
		freeCoins.AddComponent<MeshRenderer>();
		// The CButton gets the button's own renderer and collider, and its fade-out text is the
		// free coins text below.
		CButton freeCoinsButton = freeCoins.AddComponent<CButton>();
		freeCoinsButton.m_Renderer = freeCoins.renderer;
		freeCoinsButton.m_Collider = freeCoins.GetComponent<CTouchCollider>();
		main.m_FreeCoinsButtonText = Text("FreeCoinsText", freeCoins.transform, 0f, 0f, -1f, 60f);
		freeCoinsButton.m_FadeOutText = main.m_FreeCoinsButtonText;
		main.m_FreeCoinsButton = freeCoinsButton;

		CYoursBubble yours = Add<CYoursBubble>(Obj("YoursBubble", world.transform, 0f, 0f, -10f));
		yours.m_SmokeLeft = Inactive(RendererObj("yours_smoke_left", yours.gameObject));
		yours.m_SmokeLeft.AddComponent<CPlaneShake>();
		yours.m_SmokeRight = Inactive(RendererObj("yours_smoke_right", yours.gameObject));
		yours.FadeTexts = new List<tk2dTextMesh>();
		for (int i = 0; i < 3; i++)
		{
			yours.FadeTexts.Add(Text("yours_text" + (i + 1), yours.transform, 0f, 200f - i * 150f, 0f, 80f));
			Inactive(yours.FadeTexts[i].gameObject);
		}
		yours.FadeSprites = new List<tk2dSprite>();
		yours.m_InfoLink = main.m_InfoLink;
		main.m_YoursBubble = yours;

		// The rewards overlay object goes through Inactive. It has its own touch manager and is
		// linked into both CMain and the logic.
		CRewardsOverlay rewards = Add<CRewardsOverlay>(Inactive(Obj("Rewards", world.transform, 0f, 0f, -10f)));
		rewards.m_Main = main;
		rewards.m_Input = input;
		rewards.m_TouchManager = Add<CTouchManager>(rewards.gameObject);
		rewards.m_TouchManager.m_Colliders = new List<CTouchCollider>();
		rewards.m_SmokeLeft = RendererObj("rewards_smoke_left", rewards.gameObject);
		rewards.m_SmokeLeft.AddComponent<CPlaneShake>();
		rewards.m_LikeLayer = Layer(Obj("like_layer", rewards.transform), null, null, null);
		// These select names match what Bottle builds from sprite plus "select".
		SpriteNames("lahev_healtselect", "lahev_timeselect", "lahev_hintselect");
		rewards.m_RepairIcon = Sprite("rewards_repair", rewards.transform, 0f, 0f, 0f, "lahev_healt");
		rewards.m_TimeWarpIcon = Sprite("rewards_time", rewards.transform, 0f, 0f, 0f, "lahev_time");
		rewards.m_HintIcon = Sprite("rewards_hint", rewards.transform, 0f, 0f, 0f, "lahev_hint");
		main.m_Rewards = rewards;
		logic.m_RewardsOverlay = rewards;
		return main;
	}
}
