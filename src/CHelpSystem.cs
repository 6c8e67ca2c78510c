/*
 * Shows three help icons that slide out of a pipe in a line toward the world origin, and slides
 * them back when hidden. A static table, filled once by InitItems, maps each pipe category to
 * texture paths. SetItemsTextures picks three of these paths for the current pipe and swaps in the
 * fourth wherever one matches the game's primary or secondary object name. ShowHelpItems and
 * HideHelpItems are coroutines that use m_LastPipeHelpShown as their only handshake: a show
 * refuses to start while it is set, a hide clears it at once, and each running loop stops when the
 * other changes it. Start must run first, because it fetches the game logic and both animation
 * curves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CHelpSystem : MonoBehaviour
{
	/// <summary>
	/// Used both as the icons' x and y scale in Start and as the unit of spacing along the slide
	/// line.
	/// </summary>
	private const float	c_ItemSize = 200.0f;
	private const float c_SpaceBetween = 40.0f;
    /// <summary>
    /// Delay between successive icons starting to move, as a fraction of one icon's slot. 0.15 × 1
    /// / 3 gives 0.05 s, so icon 2 starts at 0.05 s and icon 3 at 0.1 s.
    /// </summary>
    private const float c_ButtonEmergeTime = 0.15f;
    /// <summary>
    /// Total show time for all three icons. Each icon gets a third of it (1/3 s) for its own move.
    /// </summary>
    private const float c_ButtonAnimationLength = 1.0f;
    /// <summary>
    /// Scales the hide length against the show length: a third of c_ButtonAnimationLength * 3 * 0.5
    /// gives 0.5 s, half of the 1 s show.
    /// </summary>
    private const float c_ButtonHideRatio = 0.5f;

    /// <summary>
    /// The three icon objects, kept in this order everywhere. Icon 1 takes the slot nearest the
    /// pipe and icon 3 the farthest, and Start dereferences all three.
    /// </summary>
    public GameObject	m_HelpItem01 = null;
    public GameObject	m_HelpItem02 = null;
    public GameObject	m_HelpItem03 = null;

    /// <summary>
    /// Set while help is showing for this pipe, and null when nothing is shown. The show and hide
    /// coroutines communicate only through this field, and a destroyed pipe also reads as false in
    /// its truth checks.
    /// </summary>
    private CPipe		m_LastPipeHelpShown = null;
	private CGameLogic	m_GameLogic = null;

    /// <summary>
    /// Maps a category name to texture paths. It is static, so every instance shares it and
    /// InitItems fills it once per run.
    /// </summary>
    private static Dictionary<string, CHelpItems> s_HelpIcons = new Dictionary<string, CHelpItems>();
    private static bool         s_Inited = false;
    public static void InitItems()
    {
        // This guard is needed because Dictionary.Add throws on a key already present, so a second
        // fill would fail on the first category.
        if (s_Inited)
        {
            return;
        }

        // Each category gets four item ids. The first three are the normal icons, and the fourth
        // is the substitute that SetItemsTextures swaps in when one of them clashes with the
        // current objects.
        AddToHelpIcons("red", new int[4] {70, 328, 244, 48});
        AddToHelpIcons("blue", new int[4] {64, 310, 76, 100});
        AddToHelpIcons("food", new int[4] {110, 329, 172, 32});
        AddToHelpIcons("drink", new int[4] {130, 282, 231, 283});
        AddToHelpIcons("fast", new int[4] {98, 346, 249, 370});
        AddToHelpIcons("slow", new int[4] {359, 364, 190, 217});
        AddToHelpIcons("fruit", new int[4] {121, 112, 110, 107});
        AddToHelpIcons("vegetable", new int[4] {32, 116, 37, 43});
        AddToHelpIcons("paper", new int[4] {83, 146, 151, 79});
        AddToHelpIcons("glass", new int[4] {55, 131, 129, 61});
        AddToHelpIcons("work", new int[4] {208, 63, 325, 321});
        AddToHelpIcons("leisure", new int[4] {168, 188, 82, 80});
        AddToHelpIcons("outdoor", new int[4] {318, 358, 388, 263});
        AddToHelpIcons("indoor", new int[4] {304, 72, 327, 283});
		AddToHelpIcons("cheap", new int[4] {102, 383, 130, 143});
        AddToHelpIcons("expensive", new int[4] {393, 247, 346, 398});
        AddToHelpIcons("modern", new int[4] {74, 369, 182, 167});
        AddToHelpIcons("historical", new int[4] {97, 408, 412, 407});
        AddToHelpIcons("adult", new int[4] {181, 129, 66, 197});
        AddToHelpIcons("child", new int[4] {186, 185, 265, 217});
        AddToHelpIcons("green", new int[4] {277, 387, 349, 190});
        AddToHelpIcons("black", new int[4] {401, 56, 93, 402});
        AddToHelpIcons("yellow", new int[4] {8, 44, 112, 308});
        AddToHelpIcons("metal", new int[4] {175, 181, 173, 50});
        AddToHelpIcons("plastic", new int[4] {87, 322, 20, 187});
        AddToHelpIcons("bio", new int[4] {35, 24, 171, 125});
        AddToHelpIcons("rounded", new int[4] {278, 292, 81, 122});
        AddToHelpIcons("sharp", new int[4] {348, 71, 284, 9});
        AddToHelpIcons("squared", new int[4] {149, 76, 220, 143});
        AddToHelpIcons("feet", new int[4] {318, 244, 389, 224});
        AddToHelpIcons("hand", new int[4] {15, 212, 287, 90});
        AddToHelpIcons("head", new int[4] {232, 138, 60, 409});
        AddToHelpIcons("stone", new int[4] {410, 413, 411, 398});
        AddToHelpIcons("flammable", new int[4] {383, 149, 351, 84});
        AddToHelpIcons("cold", new int[4] {69, 204, 269, 207});
        AddToHelpIcons("no legs", new int[4] {73, 397, 364, 44});
        AddToHelpIcons("two legs", new int[4] {33, 342, 28, 377});
        AddToHelpIcons("four legs", new int[4] {337, 344, 23, 366});
        AddToHelpIcons("city", new int[4] {59, 245, 82, 333});
        AddToHelpIcons("mountain", new int[4] {49, 319, 350, 358});
        AddToHelpIcons("sea", new int[4] {257, 347, 382, 252});
        AddToHelpIcons("kitchen", new int[4] {230, 297, 127, 202});
        AddToHelpIcons("kids' room", new int[4] {298, 188, 217, 292});
        AddToHelpIcons("bathroom", new int[4] {140, 307, 309, 312});
        AddToHelpIcons("air", new int[4] {249, 25, 191, 64});
        AddToHelpIcons("water", new int[4] {68, 258, 347, 130});
        AddToHelpIcons("ground", new int[4] {91, 224, 276, 337});
        AddToHelpIcons("liquid", new int[4] {68, 203, 136, 202});
        AddToHelpIcons("gas", new int[4] {195, 191, 196, 226});
        AddToHelpIcons("solid", new int[4] {398, 320, 205, 351});
        AddToHelpIcons("one", new int[4] {208, 117, 389, 142});
        AddToHelpIcons("two", new int[4] {51, 13, 57, 102});
        AddToHelpIcons("three", new int[4] {212, 210, 209, 265});
        AddToHelpIcons("four", new int[4] {221, 68, 225, 218});
		AddToHelpIcons("automobile", new int[4] {236, 245, 90, 240});
		AddToHelpIcons("bike", new int[4] {233, 232, 231, 234});
        AddToHelpIcons("ship", new int[4] {251, 261, 258, 262});
        AddToHelpIcons("art", new int[4] {395, 6, 411, 353});
        AddToHelpIcons("engineering", new int[4] {206, 74, 321, 159});
        AddToHelpIcons("fashion", new int[4] {10, 45, 48, 63});
        AddToHelpIcons("living room", new int[4] {213, 72, 305, 218});
        AddToHelpIcons("garage", new int[4] {66, 51, 21, 233});
        AddToHelpIcons("light", new int[4] {55, 46, 281, 305});
        AddToHelpIcons("plant", new int[4] {16, 125, 368, 109});
        AddToHelpIcons("attack", new int[4] {53, 255, 382, 291});
        AddToHelpIcons("wood", new int[4] {1, 278, 88, 351});
        AddToHelpIcons("sign", new int[4] {362, 17, 254, 20});
        AddToHelpIcons("animal", new int[4] {25, 344, 62, 73});
        AddToHelpIcons("hot", new int[4] {195, 226, 327, 202});
        AddToHelpIcons("growing", new int[4] {169, 117, 277, 322});
        AddToHelpIcons("safe", new int[4] {173, 234, 259, 232});
        AddToHelpIcons("sport", new int[4] {292, 96, 285, 176});
        AddToHelpIcons("technology", new int[4] {74, 72, 321, 86});
		AddToHelpIcons("organic", new int[4] {158, 124, 37, 158});
		AddToHelpIcons("winter", new int[4] {207, 204, 388, 286});
        AddToHelpIcons("noisy", new int[4] {98, 343, 255, 218});
        AddToHelpIcons("orange", new int[4] {108, 239, 256, 179});
        AddToHelpIcons("measure", new int[4] {38, 159, 200, 211});
        AddToHelpIcons("connection", new int[4] {105, 74, 84, 264});
        AddToHelpIcons("sweet", new int[4] {334, 137, 269, 271});
        AddToHelpIcons("transport", new int[4] {245, 249, 96, 263});
        AddToHelpIcons("music", new int[4] {332, 6, 86, 409});
        AddToHelpIcons("nature", new int[4] {378, 116, 64, 68});
        AddToHelpIcons("game", new int[4] {168, 326, 85, 80});
        AddToHelpIcons("flying", new int[4] {65, 191, 247, 377});
        AddToHelpIcons("office", new int[4] {310, 63, 209, 183});
        AddToHelpIcons("stripes", new int[4] {156, 389, 264, 371});
        AddToHelpIcons("traveling", new int[4] {369, 229, 350, 279});
        AddToHelpIcons("business", new int[4] {325, 165, 63, 166});
        AddToHelpIcons("healthy", new int[4] {37, 116, 115, 43});
        AddToHelpIcons("toxic", new int[4] {330, 135, 196, 197});
        AddToHelpIcons("swim", new int[4] {73, 256, 324, 259});
        AddToHelpIcons("feather", new int[4] {65, 28, 408, 25});
        AddToHelpIcons("vegetarian", new int[4] {32, 34, 37, 118});
        AddToHelpIcons("meat", new int[4] {273, 28, 73, 275});
        AddToHelpIcons("fun", new int[4] {168, 185, 154, 77});
        AddToHelpIcons("danger", new int[4] {330, 291, 135, 397});
        AddToHelpIcons("tool", new int[4] {21, 303, 208, 348});
        AddToHelpIcons("communication", new int[4] {83, 409, 75, 166});
        AddToHelpIcons("fur", new int[4] {23, 359, 31, 402});
        AddToHelpIcons("forest", new int[4] {88, 351, 319, 35});
        AddToHelpIcons("school", new int[4] {15, 148, 298, 91});
        AddToHelpIcons("cloth", new int[4] {48, 45, 11, 389});
        AddToHelpIcons("warm", new int[4] {195, 388, 41, 282});
        AddToHelpIcons("skin", new int[4] {225, 397, 366, 405});
        AddToHelpIcons("brown", new int[4] {317, 311, 319, 325});
        AddToHelpIcons("car", new int[4] {66, 90, 91, 163});
        AddToHelpIcons("circle", new int[4] {163, 211, 272, 362});
        AddToHelpIcons("colorful", new int[4] {386, 345, 209, 217});
        AddToHelpIcons("dress", new int[4] {45, 48, 54, 11});
        AddToHelpIcons("flower", new int[4] {16, 14, 169, 277});
        AddToHelpIcons("living", new int[4] {331, 360, 402, 405});
        AddToHelpIcons("loud", new int[4] {94, 343, 328, 255});
        AddToHelpIcons("machine", new int[4] {247, 49, 262, 369});
        AddToHelpIcons("plane", new int[4] {372, 279, 250, 247});
        AddToHelpIcons("play", new int[4] {265, 217, 216, 210});
        AddToHelpIcons("silent", new int[4] {64, 26, 405, 395});
        AddToHelpIcons("summer", new int[4] {378, 365, 185, 187});
        AddToHelpIcons("things", new int[4] {174, 183, 193, 234});

        s_Inited = true;
    }

    /// <summary>
    /// Returns true only for the seven pipe collider objects, matched by exact, case-sensitive
    /// name. A null object gives false.
    /// </summary>
    public static bool WasPipeTouched(GameObject touchedGO) {
        if (touchedGO == null) {
            return false;
        }
        string name = touchedGO.name;
        if (name == "pipe01collider" ||
            name == "pipe02collider" ||
            name == "pipe03collider" ||
            name == "pipe04collider" ||
            name == "pipe05collider" ||
            name == "pipe06collider" ||
			name == "pipe07collider"
            ) {
            return true;
        }
        return false;
    }
    
    public static CHelpItems GetHelpItems(string category)
    {
        // The indexer throws KeyNotFoundException for any category not in the table, including
        // every call made before InitItems.
        return s_HelpIcons[category];
    }

    /// <summary>
    /// Takes file names directly and prefixes the folder. SetItemsTextures reads four entries per
    /// category, so any category it is used with needs at least four.
    /// </summary>
    private static void AddToHelpIcons(string category, params string[] list)
    {
        CHelpItems itemsList = new CHelpItems();
        itemsList.Items = new string[list.Length];

        for (int i = 0; i < list.Length; ++i)
        {
            itemsList.Items[i] = "Textures/flying_objects/" + list[i];
        }

        s_HelpIcons.Add(category, itemsList);
    }
    /// <summary>
    /// Resolves each id to a name through CItemsDB.GetItemName before prefixing the folder. Entries
    /// keep the order of the ids.
    /// </summary>
    private static void AddToHelpIcons(string category, params int[] list)
    {
        CHelpItems itemsList = new CHelpItems();
        itemsList.Items = new string[list.Length];

        for (int i = 0; i < list.Length; ++i)
        {
            itemsList.Items[i] = "Textures/flying_objects/" + CItemsDB.GetItemName(list[i]);
        }

        // Add throws if the category is already in the table.
        s_HelpIcons.Add(category, itemsList);
    }

    void Start ()
	{
		// Needs a CGameLogic on the same object, since this method and both coroutines go through
		// it.
		m_GameLogic = GetComponent(typeof(CGameLogic)) as CGameLogic;

		// m_ItemAnimation drives the show movement and m_ItemAnimationHide the hide movement. Both
		// stay null until this runs.
		m_ItemAnimation = m_GameLogic.GetBubbleText().m_ButtonAnimation;
		m_ItemAnimationHide = m_GameLogic.GetBubbleText().m_ButtonHideAnimation;

		// Icons start inactive. ShowHelpItems activates them, and only a HideHelpItems run that
		// completes deactivates them again.
		m_HelpItem01.active = false;
		m_HelpItem02.active = false;
		m_HelpItem03.active = false;
		
		// Uses the same 200 that sets the spacing in ComputeItemsTargetPositions.
		m_HelpItem01.transform.localScale = new Vector3(c_ItemSize, c_ItemSize, 1.0f);
		m_HelpItem02.transform.localScale = new Vector3(c_ItemSize, c_ItemSize, 1.0f);
		m_HelpItem03.transform.localScale = new Vector3(c_ItemSize, c_ItemSize, 1.0f);
	}

	/// <summary>
	/// Places the three end points along dirN. The first is 1.5 item sizes (300) from startPos, and
	/// each later one is a further distance along.
	/// </summary>
	private void ComputeItemsTargetPositions(Vector3 startPos, Vector3 dirN, bool inverted,
											 out Vector3 pos1, out Vector3 pos2, out Vector3 pos3)
	{
        // Dividing by the direction component on the pipe's animation axis makes each step exactly
        // c_ItemSize plus c_SpaceBetween (240) along that axis. For example, dirN.x of 0.6 gives a
        // distance of 400, which is an x step of 240.
        float distance = !inverted ? (c_ItemSize + c_SpaceBetween) / Mathf.Abs(dirN.x) : (c_ItemSize + c_SpaceBetween) / Mathf.Abs(dirN.y);

		// startPos sits 200 behind the pipe's target point, so pos1 lands 100 past that point
		// toward the origin.
		pos1 = startPos + dirN * 1.5f * c_ItemSize;
		pos2 = pos1 + dirN * distance;
		pos3 = pos2 + dirN * distance;
	}
	
	/// <summary>
	/// Fills the three icons for a pipe category, replacing at most one of them with the category's
	/// fourth texture.
	/// </summary>
	private void SetItemsTextures(string pipeType)
	{
		string primaryFOName = m_GameLogic.GetPrimaryFO().GetName();
		string secondaryFOName = m_GameLogic.GetSecondaryFO().GetName();
        int matchItemIndex = -1;
        CHelpItems itemList = GetHelpItems(pipeType);

        // Checks only the first three paths, testing the primary name before the secondary at each
        // index, and stops at the first hit. Contains is a substring test on the whole path. If
        // Items[1] contains the secondary name, icon 2 shows Items[3] while icons 1 and 3 keep
        // Items[0] and Items[2]. With no hit the index stays -1 and all three normal textures are
        // used.
        for (int i = 0; i < 3; ++i) {
            if (primaryFOName != null && itemList.Items[i].Contains(primaryFOName)) {
                matchItemIndex = i;
                break;
            }
            if (secondaryFOName != null && itemList.Items[i].Contains(secondaryFOName)) {
                matchItemIndex = i;
                break;
            }
        }

		if (matchItemIndex == 0) {
			m_HelpItem01.renderer.material.mainTexture = Resources.Load(itemList.Items[3]) as Texture2D;
		} else {
			m_HelpItem01.renderer.material.mainTexture = Resources.Load(itemList.Items[0]) as Texture2D;
		}

		if (matchItemIndex == 1) {
			m_HelpItem02.renderer.material.mainTexture = Resources.Load(itemList.Items[3]) as Texture2D;
		} else {
			m_HelpItem02.renderer.material.mainTexture = Resources.Load(itemList.Items[1]) as Texture2D;
		}

		if (matchItemIndex == 2) {
			m_HelpItem03.renderer.material.mainTexture = Resources.Load(itemList.Items[3]) as Texture2D;
		} else {
			m_HelpItem03.renderer.material.mainTexture = Resources.Load(itemList.Items[2]) as Texture2D;
		}
	}

	/// <summary>
	/// Slides the icons out of a pipe one after another over 1 s. Does nothing while help is
	/// already shown for any pipe.
	/// </summary>
	public IEnumerator ShowHelpItems(CPipe pipe)
	{
		if (m_LastPipeHelpShown) {
			yield break;
		}

		// Claimed before any yield, so a second call in the same frame exits at the check above.
		m_LastPipeHelpShown = pipe;

		SetItemsTextures(m_GameLogic.GetCorridors().GetPipeTypeByPipeComponent(pipe));

		// Direction from the pipe's target point toward the world origin, flattened to the x/y
		// plane so that z comes only from startPos.
		Vector3 dir = Vector3.zero - pipe.GetTargetPosForItems();
		dir.z = 0.0f;
		Vector3 dirN = dir.normalized;

		Vector3 startPos = pipe.GetTargetPosForItems() - dirN * c_ItemSize;
        // Fixed depth for every icon position, since all end points derive from startPos and dirN
        // has no z.
        startPos.z = 89.5f;

		Vector3 endPos1;
		Vector3 endPos2;
		Vector3 endPos3;

		ComputeItemsTargetPositions(startPos, dirN, pipe.m_InvertedAnimationAxis, out endPos1, out endPos2, out endPos3);

		GameObject[] items = new GameObject[] {m_HelpItem01, m_HelpItem02, m_HelpItem03};
		Vector3[] itemsPositions = new Vector3[] {startPos, endPos1, endPos2, endPos3};

		m_HelpItem01.active = true;
		m_HelpItem02.active = true;
		m_HelpItem03.active = true;

		// All icons begin at startPos. Icons that have not started yet stay there with their
		// renderer off.
		foreach (GameObject item in items) {
			item.transform.position = itemsPositions[0];
		}

		// Time setups.
		const float emergeTime = c_ButtonEmergeTime * c_ButtonAnimationLength / 3.0f;
		const float itemAnimationLength = c_ButtonAnimationLength / 3.0f;
		// 3 × 1/3 gives 1 s for the whole show.
		float animationLength = itemAnimationLength * items.Length;
		float startTime = Time.time;

		// The loop ends after 1 s, and the icons then keep the positions set in the last frame.
		while (Time.time - startTime < animationLength) {
			// Mouse out will cause this to happen.
			if (!m_LastPipeHelpShown)
				yield break;

			// Time phase for all the animation.
			float time = Time.time - startTime;
			
			// Current item index.
			int itemIndex = Mathf.Min(items.Length - 1, (int)(time / emergeTime));

			// Animate item position.
			for(int i = 0;i <= itemIndex;++i) {
				// Icon i has been moving for time − 0.05 i seconds, scaled to its 1/3 s slot. At
				// 0.2 s, icon 1 is at phase 0.6, icon 2 at 0.45 and icon 3 at 0.3. itemIndex,
				// computed above, adds one icon every 0.05 s and caps at the third. Phases pass 1
				// before the loop ends, reaching up to 3 for icon 1, so the curve is also read
				// past its range.
				float phase = (time - emergeTime * i) / itemAnimationLength;

				// Get the position phase for the current item inside its animation time.
				float positionPhase = m_ItemAnimation.Evaluate(phase);

				// Interpolate between the two active positions.
				Vector3 fromPos = itemsPositions[i];
				// Icons travel in a chain: icon 1 from startPos to pos1, icon 2 from pos1 to pos2,
				// and icon 3 from pos2 to pos3.
				Vector3 toPos = itemsPositions[i + 1];

				items[i].transform.position = fromPos + (toPos - fromPos) * positionPhase;
			}
			
			// Visibility control.
			for (int i = 0;i < items.Length;++i) {
				// An icon becomes visible in the same frame it starts moving, so none is seen
				// waiting at startPos.
				items[i].renderer.enabled = (i <= itemIndex);
			}

			// Resumes next frame. The null check at the top of the loop is how HideHelpItems
			// cancels this run.
			yield return 0;
		}
	}

    private AnimationCurve m_ItemAnimation = null;
    private AnimationCurve m_ItemAnimationHide = null;
    /// <summary>
    /// Slides the icons back over 0.5 s and then deactivates them. Does nothing when no help is
    /// shown.
    /// </summary>
    public IEnumerator HideHelpItems()
    {
        if (m_LastPipeHelpShown == null)
        {
            yield break;
        }
        // Starts a separate coroutine on the pipe. It is not awaited and keeps running even if
        // this hide is cut short.
        StartCoroutine(m_LastPipeHelpShown.GetComponent<CPipe>().ScalePipeText(1.0f, 0.1f));

        // Same geometry as ShowHelpItems, recomputed from the stored pipe, so the icons use the
        // same slots they came out to.
        Vector3 dir = Vector3.zero - m_LastPipeHelpShown.GetTargetPosForItems();
        dir.z = 0.0f;
        Vector3 dirN = dir.normalized;

        Vector3 startPos = m_LastPipeHelpShown.GetTargetPosForItems() - dirN * c_ItemSize;
        startPos.z = 89.5f;

        Vector3 endPos1;
        Vector3 endPos2;
        Vector3 endPos3;

        ComputeItemsTargetPositions(startPos, dirN,
                                    m_LastPipeHelpShown.m_InvertedAnimationAxis,
                                    out endPos1, out endPos2, out endPos3);

        GameObject[] items = new GameObject[] { m_HelpItem01, m_HelpItem02, m_HelpItem03 };
        Vector3[] itemsPositions = new Vector3[] { startPos, endPos1, endPos2, endPos3 };

        // Time setups.
        float animationLength = (c_ButtonAnimationLength / 3.0f) * items.Length * c_ButtonHideRatio;
        float startTime = Time.time;

        // Cleared before the loop, not at its end. This stops a running ShowHelpItems at its next
        // check and lets a new show start at once, which in turn ends this loop.
        m_LastPipeHelpShown = null;

        while (Time.time - startTime < animationLength)
        {
            // Mouse over will cause this to happen.
            if (m_LastPipeHelpShown)
                yield break;

			// Hide all at the same time.
			for(int i = 0;i < items.Length;++i) {
                GameObject item = items[i];
			
				// Get the position phase for the current item inside its animation time.
				float phase = (1.0f + (items.Length - i - 1) / 3.0f ) * (Time.time - startTime) / animationLength;
                float positionPhase = m_ItemAnimationHide.Evaluate(phase);

				// Interpolate between the two active positions.
				Vector3 fromPos = itemsPositions[positionPhase > 1.0f ? i : 0];
				Vector3 toPos = itemsPositions[i + 1];
				
				items[i].transform.position = fromPos + (toPos - fromPos) * positionPhase;

                // Visibility control.
                item.renderer.enabled = (phase <= 1.0f);
            }

            // Resumes next frame. A new ShowHelpItems setting the pipe ends this loop early and
            // leaves the icons active.
            yield return 0;
        }

        // Reached only when the full 0.5 s ran without a new show.
        m_HelpItem01.active = false;
        m_HelpItem02.active = false;
        m_HelpItem03.active = false;
    }
}
