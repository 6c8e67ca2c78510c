/*
 * Runs the main menu scene, where buttons are scene objects chosen by touch and an immediate-mode
 * GUI draws on top. Start builds GUI rects from world points through the camera, caches the menu
 * objects by name and resets the game mode. Update ignores input until OnGUI has run once. After
 * that it raycasts each single-finger release, and ProcessTouch acts on the name of the object
 * hit. Pack items set CGameSettings.StartLevelPack and open level choosing, level items call
 * CGameSettings.LoadGame, and the back and stats items switch views. ShowLevelChoosing and
 * ShowStats turn renderers and colliders on and off together and set the flags OnGUI reads to
 * choose what it draws.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
 

public class CMenuLogic : MonoBehaviour {

    /// <summary>
    /// Rows visible at once in the statistics list; Start also uses it as the font size of both
    /// label styles.
    /// </summary>
    private const int       c_HistoryItemsCount = 10;
    private GUIStyle		m_sliderStyle;
    private bool			m_MenuStart;
    private Rect			m_Slider1Rect;
    private Rect			m_Slider2Rect;
    private Rect			m_CheckboxRect;
    /// <summary>
    /// Screen width divided by a 640-unit reference width; GUI is laid out in those units and
    /// scaled up by GUI.matrix, so a 1280-pixel-wide screen gives 2.0.
    /// </summary>
    private float			m_ScreenScale;
    /// <summary>
    /// Set by ShowLevelChoosing; while true, OnGUI draws only the history count label.
    /// </summary>
    private bool			m_ShowingLevels;
    /// <summary>
    /// Set by ShowStats; while true, OnGUI draws the statistics list instead of the obstacles
    /// toggle.
    /// </summary>
    private bool			m_ShowingStats;
    private GameObject		m_LevelPack1GO;
    private GameObject		m_LevelPack2GO;
    private GameObject		m_LevelPack3GO;
    private GameObject		m_LevelPack4GO;
    private GameObject      m_LevelPack5GO;
    private GameObject      m_SuddenDeathGO;
    private GameObject		m_StatsGO;
    private GameObject		m_StatsBackGO;
    private GameObject		m_Level1GO;
    private GameObject		m_Level2GO;
    private GameObject		m_Level3GO;
    private GameObject		m_Level4GO;
    private GameObject		m_Level5GO;
    private GameObject		m_Level6GO;
    private GameObject		m_Level7GO;
    private GameObject		m_Level8GO;
    private GameObject		m_Level9GO;
    private GameObject		m_Level10GO;
    private GameObject		m_LevelBack;
    private GameObject      m_LabelObstacles;
    private GUIStyle        m_LabelStyle = new GUIStyle();
    private GUIStyle        m_LabelStatsStyle = new GUIStyle();
    private List<string>    m_GameplayStatistics = new List<string>();
    private float           m_ScrollPos;
    private StreamReader	m_SR;

    // Use this for initialization
    void Start () {
	    Vector3		pos;
	    
	    pos = new Vector3();
	    m_ScreenScale = Screen.width / 640.0f;
	    
	    pos.Set(0.0f, 2.0f, 1.0f);
	    pos = camera.WorldToScreenPoint(pos);
	    // Turns the world point's pixel x into the left edge, in GUI units, of a 200-unit rect
	    // centred on it: with scale 2 and pos.x 640, (640 - 200) / 2 = 220, which covers pixels
	    // 440 to 840.
	    m_Slider1Rect.Set((pos.x - 100.0f * m_ScreenScale) / m_ScreenScale, pos.y / m_ScreenScale, 200.0f, 50.0f);		

	    pos.Set(0.0f, 4.0f, 1.0f);
	    pos = camera.WorldToScreenPoint(pos);
	    // OnGUI reads this rect's x and width to place the obstacles toggle to its right.
	    m_Slider2Rect.Set((pos.x - 100.0f * m_ScreenScale) / m_ScreenScale, pos.y / m_ScreenScale, 200.0f, 50.0f);		

	    pos.Set(0.0f, 6.0f, 1.0f);
	    pos = camera.WorldToScreenPoint(pos);
	    // Only the y of this rect is read, by the obstacles toggle in OnGUI. Screen y counts from
	    // the bottom and GUI y from the top.
	    m_CheckboxRect.Set(pos.x / m_ScreenScale, (camera.pixelHeight - pos.y) / m_ScreenScale, 30.0f, 30.0f);		

        m_LabelStyle.alignment = TextAnchor.UpperLeft;
        m_LabelStyle.normal.textColor = Color.red;
        m_LabelStyle.fontSize = c_HistoryItemsCount;

        m_LabelStatsStyle.alignment = TextAnchor.MiddleCenter;
        m_LabelStatsStyle.normal.textColor = Color.red;
        m_LabelStatsStyle.fontSize = c_HistoryItemsCount;

        // GameObject.Find returns null for missing or inactive objects, and ShowLevelChoosing and
        // ShowStats dereference these fields, so every named object must exist and be active when
        // Start runs.
        m_LevelPack1GO = GameObject.Find("item_lvl1");
	    m_LevelPack2GO = GameObject.Find("item_lvl2");
	    m_LevelPack3GO = GameObject.Find("item_lvl3");
	    m_LevelPack4GO = GameObject.Find("item_lvl4");
        m_LevelPack5GO = GameObject.Find("item_lvl5");
        m_SuddenDeathGO = GameObject.Find("item_suddendeath");
        m_StatsGO = GameObject.Find("item_stats");
        m_StatsBackGO = GameObject.Find("item_stats_back");
        m_Level1GO = GameObject.Find("item_start1");
	    m_Level2GO = GameObject.Find("item_start2");
	    m_Level3GO = GameObject.Find("item_start3");
	    m_Level4GO = GameObject.Find("item_start4");
	    m_Level5GO = GameObject.Find("item_start5");
	    m_Level6GO = GameObject.Find("item_start6");
	    m_Level7GO = GameObject.Find("item_start7");
	    m_Level8GO = GameObject.Find("item_start8");
	    m_Level9GO = GameObject.Find("item_start9");
	    m_Level10GO = GameObject.Find("item_start10");
	    m_LevelBack = GameObject.Find("item_start_back");
        m_LabelObstacles = GameObject.Find("item_obstacles");
        
        m_GameplayStatistics.Clear();
	    // Each load of the menu resets the mode to classic.
	    CGameSettings.GameMode = EGameMode.CLASSIC;
    }
    
    // Update is called once per frame
    void Update () {
	    // Touches are ignored until the first OnGUI call sets m_MenuStart.
	    if(!m_MenuStart)
		    return;
	    // Escape quits only when no level load is in progress, so a key release during a load
	    // started from the menu does not close the app.
	    if(Input.GetKeyUp(KeyCode.Escape) && !Application.isLoadingLevel)
		    Application.Quit();

	    // Only a one-finger tap is handled, on release; with two or more fingers nothing happens.
	    if(Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Ended)
		    ProcessTouch(Input.touches[0].position);
    }

    void OnGUI()
    {
	    if(!m_MenuStart)
		    m_MenuStart = true;

        // Drawn before any early return, so it also shows during level choosing.
        GUI.Label(new Rect(0, 0, 600, 30), string.Format("History count: {0}", m_GameplayStatistics.Count));
        // The level choosing view has no GUI controls; its buttons are scene objects hit in
        // ProcessTouch.
        if (m_ShowingLevels)
            return;

	    Matrix4x4	matrix;
	    matrix = Matrix4x4.Scale(new Vector3(m_ScreenScale, m_ScreenScale, m_ScreenScale));
	    GUI.matrix = matrix;

        if (m_ShowingStats)
        {
            if (m_GameplayStatistics.Count == 0)
                return;
            
            // The thumb size is min(count, 10) over a range of 0 to count, so the value stops at
            // count minus visibleCount: with 25 entries the top row goes from 0 to 15, and at the
            // end rows 15 to 24 are shown.
            int visibleCount = (m_GameplayStatistics.Count >= c_HistoryItemsCount ? c_HistoryItemsCount : m_GameplayStatistics.Count);
            // The bar sits at three quarters of the camera width, starts a quarter of the way down
            // and is half the height tall; pixel values are divided by the scale to become GUI
            // units.
            m_ScrollPos = GUI.VerticalScrollbar(new Rect((3.0f * camera.pixelWidth / 4.0f) / m_ScreenScale, (camera.pixelHeight / 4.0f) / m_ScreenScale, 30.0f, camera.pixelHeight / 2.0f / m_ScreenScale),
                m_ScrollPos, visibleCount, 0, m_GameplayStatistics.Count);
            
            // Starts at the truncated scroll value and draws at most c_HistoryItemsCount rows,
            // stopping early at the end of the list.
            for (int i = (int)m_ScrollPos; i < (int)m_ScrollPos + c_HistoryItemsCount; ++i)
            {
                if (i >= m_GameplayStatistics.Count)
                    break;
                // The offset uses the unrounded scroll value, so rows move smoothly: at
                // m_ScrollPos 2.5, row 2 sits 10 units above the list top and row 3 sits 10 units
                // below it.
                GUI.Label(new Rect((camera.pixelWidth / 8.0f) / m_ScreenScale, (camera.pixelHeight / 4.0f) / m_ScreenScale + (i - m_ScrollPos) * 20.0f, 600, 50),
                    m_GameplayStatistics[i], m_LabelStyle);
            }
        }
        else
        {
	        m_sliderStyle = new GUIStyle(GUI.skin.horizontalSlider);
	        m_sliderStyle.padding.top = 15;
	        m_sliderStyle.overflow.top = -15;
	        m_sliderStyle.overflow.bottom = 15;
            // The toggle writes straight back to CGameSettings.GenerateObstacles every frame; it
            // sits 50 units right of the second slider rect, at the checkbox rect's y.
            CGameSettings.GenerateObstacles = GUI.Toggle(new Rect(m_Slider2Rect.x + m_Slider2Rect.width + 50.0f, m_CheckboxRect.y, 100.0f, 50.0f), CGameSettings.GenerateObstacles, string.Empty);
        }
    }

    /// <summary>
    /// Casts a ray from the camera through the touch point, up to CGameSettings.c_RaycastDistance,
    /// and acts only on the nearest hit; if that collider is not a trigger, nothing happens, even
    /// when a trigger lies behind it.
    /// </summary>
    void    ProcessTouch(Vector3 pos)
    {
	    RaycastHit	hit;
	    Ray			ray;

	    ray = camera.ScreenPointToRay(pos);
	    if(Physics.Raycast(ray, out hit, CGameSettings.c_RaycastDistance))
	    {
		    if(!hit.collider.isTrigger)
			    return;

		    // These names must match the ones looked up in Start; hidden items have their
		    // colliders off, so only items of the current view can be hit.
		    if(hit.collider.gameObject.name == "item_lvl1")
		    {
			    CGameSettings.StartLevelPack = "2 tubes";
			    ShowLevelChoosing(true);
		    }
		    else if(hit.collider.gameObject.name == "item_lvl2")
		    {
			    CGameSettings.StartLevelPack = "3 tubes";
			    ShowLevelChoosing(true);
		    }
		    else if(hit.collider.gameObject.name == "item_lvl3")
		    {
			    CGameSettings.StartLevelPack = "4 tubes";
			    ShowLevelChoosing(true);
		    }
		    else if(hit.collider.gameObject.name == "item_lvl4")
		    {
			    CGameSettings.StartLevelPack = "5 tubes";
			    ShowLevelChoosing(true);
            }
            else if (hit.collider.gameObject.name == "item_lvl5")
            {
                CGameSettings.StartLevelPack = "6 tubes";
                ShowLevelChoosing(true);
            }
            else if (hit.collider.gameObject.name == "item_suddendeath")
            {
                // The sudden death item picks the "7 tubes" pack and goes through the same level
                // choosing view.
                CGameSettings.StartLevelPack = "7 tubes";
                ShowLevelChoosing(true);
            }
            else if (hit.collider.gameObject.name == "item_start1")
		    {
			    // Level items get colliders only from ShowLevelChoosing(true), which each pack
			    // branch calls after setting StartLevelPack, so the pack is always set before
			    // these branches run.
			    CGameSettings.LoadGame(CGameSettings.StartLevelPack, 1);
		    }
		    else if(hit.collider.gameObject.name == "item_start2")
		    {
			    CGameSettings.LoadGame(CGameSettings.StartLevelPack, 2);
		    }
		    else if(hit.collider.gameObject.name == "item_start3")
		    {
			    CGameSettings.LoadGame(CGameSettings.StartLevelPack, 3);
		    }
		    else if(hit.collider.gameObject.name == "item_start4")
		    {
			    CGameSettings.LoadGame(CGameSettings.StartLevelPack, 4);
		    }
		    else if(hit.collider.gameObject.name == "item_start5")
		    {
			    CGameSettings.LoadGame(CGameSettings.StartLevelPack, 5);
		    }
		    else if(hit.collider.gameObject.name == "item_start6")
		    {
			    CGameSettings.LoadGame(CGameSettings.StartLevelPack, 6);
		    }
		    else if(hit.collider.gameObject.name == "item_start7")
		    {
			    CGameSettings.LoadGame(CGameSettings.StartLevelPack, 7);
		    }
		    else if(hit.collider.gameObject.name == "item_start8")
		    {
			    CGameSettings.LoadGame(CGameSettings.StartLevelPack, 8);
		    }
		    else if(hit.collider.gameObject.name == "item_start9")
		    {
			    CGameSettings.LoadGame(CGameSettings.StartLevelPack, 9);
		    }
		    else if(hit.collider.gameObject.name == "item_start10")
		    {
			    CGameSettings.LoadGame(CGameSettings.StartLevelPack, 10);
		    }
		    else if(hit.collider.gameObject.name == "item_start_back")
		    {
			    ShowLevelChoosing(false);
            }
            else if (hit.collider.gameObject.name == "item_stats")
            {
                ShowStats(true);
            }
            else if (hit.collider.gameObject.name == "item_stats_back")
            {
                ShowStats(false);
            }
        }
    }

    /// <summary>
    /// Switches between the pack view (state false) and the level view (state true), turning
    /// renderers and colliders on or off together so hidden items can be neither seen nor hit. The
    /// stats back item is left as it is. The obstacles label only loses its renderer; the toggle
    /// itself disappears because OnGUI checks m_ShowingLevels.
    /// </summary>
    void ShowLevelChoosing(bool state)
    {
	    m_LevelPack1GO.renderer.enabled = !state;	
	    m_LevelPack2GO.renderer.enabled = !state;
	    m_LevelPack3GO.renderer.enabled = !state;	
	    m_LevelPack4GO.renderer.enabled = !state;	
        m_LevelPack5GO.renderer.enabled = !state;
        m_SuddenDeathGO.renderer.enabled = !state;
        m_StatsGO.renderer.enabled = !state;
        m_Level1GO.renderer.enabled = state;
	    m_Level2GO.renderer.enabled = state;
	    m_Level3GO.renderer.enabled = state;
	    m_Level4GO.renderer.enabled = state;
	    m_Level5GO.renderer.enabled = state;
	    m_Level6GO.renderer.enabled = state;
	    m_Level7GO.renderer.enabled = state;
	    m_Level8GO.renderer.enabled = state;
	    m_Level9GO.renderer.enabled = state;
	    m_Level10GO.renderer.enabled = state;
	    m_LevelBack.renderer.enabled = state;

	    m_LevelPack1GO.collider.enabled = !state;	
	    m_LevelPack2GO.collider.enabled = !state;
	    m_LevelPack3GO.collider.enabled = !state;	
	    m_LevelPack4GO.collider.enabled = !state;
        m_LevelPack5GO.collider.enabled = !state;
        m_SuddenDeathGO.collider.enabled = !state;	
        m_StatsGO.collider.enabled = !state;
        m_Level1GO.collider.enabled = state;
	    m_Level2GO.collider.enabled = state;
	    m_Level3GO.collider.enabled = state;
	    m_Level4GO.collider.enabled = state;
	    m_Level5GO.collider.enabled = state;
	    m_Level6GO.collider.enabled = state;
	    m_Level7GO.collider.enabled = state;
	    m_Level8GO.collider.enabled = state;
	    m_Level9GO.collider.enabled = state;
	    m_Level10GO.collider.enabled = state;
	    m_LevelBack.collider.enabled = state;
        m_LabelObstacles.renderer.enabled = !state;

        m_ShowingLevels = state;
    }

    /// <summary>
    /// Does the same swap for the statistics view: the pack, sudden death and stats items go and
    /// the stats back item appears. Level items are not touched; this works because the stats item
    /// can only be hit from the pack view, where they are already hidden.
    /// </summary>
    void    ShowStats(bool state)
    {
        m_LevelPack1GO.renderer.enabled = !state;
        m_LevelPack2GO.renderer.enabled = !state;
        m_LevelPack3GO.renderer.enabled = !state;
        m_LevelPack4GO.renderer.enabled = !state;
        m_LevelPack5GO.renderer.enabled = !state;
        m_SuddenDeathGO.renderer.enabled = !state;
        m_StatsGO.renderer.enabled = !state;
        m_StatsBackGO.renderer.enabled = state;

        m_LevelPack1GO.collider.enabled = !state;	
	    m_LevelPack2GO.collider.enabled = !state;
	    m_LevelPack3GO.collider.enabled = !state;	
	    m_LevelPack4GO.collider.enabled = !state;
        m_LevelPack5GO.collider.enabled = !state;
        m_SuddenDeathGO.collider.enabled = !state;
        m_StatsGO.collider.enabled = !state;
        m_StatsBackGO.collider.enabled = state;
        m_LabelObstacles.renderer.enabled = !state;

        m_ShowingStats = state;
    }
}
