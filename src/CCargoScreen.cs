/*
 * Runs a cargo screen made of five CMovingEllipse carousels, two side lights and two parallax
 * background layers, all driven by the main camera's height and by touch input. Start caches
 * components and places each parallax start position below its final position. Update then moves
 * the layers with the camera and, only while the screen is entered, fades the lights. EnterScreen
 * and ExitScreen switch that state, the music and the corridor pipes, and start or stop a short
 * move-in animation. Touches must arrive as Began, Moved, Ended, and Moved and Ended do nothing
 * unless Began hit a carousel.
 */
using UnityEngine;
using System.Collections;

public class CCargoScreen : MonoBehaviour
{
    /// <summary>
    /// Camera distance from the cargo position within which the lights are shown.
    /// </summary>
    private const float c_LightFadeDistance = 100.0f;
    /// <summary>
    /// Light alpha at full intensity; ParalaxMoveIn also uses it as its loop length in seconds.
    /// </summary>
    private const float c_FullLightAlpha = 0.4f;

    // Paralax
    private Transform m_ParalaxMiddleLayer;
    /// <summary>
    /// Start and final positions bound the interpolation in ParalaxUpdate and ParalaxMoveIn.
    /// </summary>
    private Vector3 m_ParalaxMiddleLayerFinalPos;
    private Vector3 m_ParalaxMiddleLayerStartPos;
    
    private Transform m_ParalaxFrontLayer;
    private Vector3 m_ParalaxFrontLayerFinalPos;
    private Vector3 m_ParalaxFrontLayerStartPos;
    
    /// <summary>
    /// Set by ParalaxMoveIn and cleared by ExitScreen; while set, ParalaxUpdate leaves the layers
    /// alone.
    /// </summary>
    private bool m_ParalaxMovedIn;
    
    public GameObject m_LightLeft;
    public GameObject m_LightPivotLeft;
    public GameObject m_LightRight;
    public GameObject m_LightPivotRight;

    public GameObject m_Carusel01;
    public GameObject m_Carusel02;
    public GameObject m_Carusel03;
    public GameObject m_Carusel04;
    public GameObject m_Carusel05;

    public Material m_ItemRightSortedMat;
    public Material m_ItemWrongSortedMat;
    public AudioSource m_DropsSound;
    
    private CGameLogic m_GameLogic;
    private CMusic m_Music;
    private CCorridors m_Corridors;
    private CMovingEllipse m_Carusel01Ellipse;
    private CMovingEllipse m_Carusel02Ellipse;
    private CMovingEllipse m_Carusel03Ellipse;
    private CMovingEllipse m_Carusel04Ellipse;
    private CMovingEllipse m_Carusel05Ellipse;
    private CShaker m_MovedInShaker;

    /// <summary>
    /// Gates LightUpdate; true only between EnterScreen and ExitScreen.
    /// </summary>
    private bool m_UpdateObjects;
    
    private bool m_ControlsEnabled;
    private int m_LightsIntensity;
    
    // Touch helpers
    private Vector3 m_StartTouchPos;
    private Vector3 m_LastTouchPos;
    private ERotateDirection m_RotateDirection;
    
    private bool m_CaruselTouched;
    /// <summary>
    /// Count of items added since the last RemoveItems; it picks both the carousel and the slot for
    /// the next item.
    /// </summary>
    private int m_ActItemIndex;
    
    #region PERIODICAL_FUNCTIONS
    
    // Use this for initialization
	void Start ()
    {
        // Find looks objects up by name, so these objects must exist before Start runs.
        m_GameLogic = GameObject.Find("Main Camera").GetComponent<CGameLogic>();
        m_Music = GameObject.Find("Music").GetComponent<CMusic>();
        m_Corridors = GameObject.Find("Main Camera").GetComponent<CCorridors>();
        m_Carusel01Ellipse = m_Carusel01.GetComponent<CMovingEllipse>();
        m_Carusel02Ellipse = m_Carusel02.GetComponent<CMovingEllipse>();
        m_Carusel03Ellipse = m_Carusel03.GetComponent<CMovingEllipse>();
        m_Carusel04Ellipse = m_Carusel04.GetComponent<CMovingEllipse>();
        m_Carusel05Ellipse = m_Carusel05.GetComponent<CMovingEllipse>();
        m_MovedInShaker = GameObject.Find("MovedInShaker").GetComponent<CShaker>();

        m_ControlsEnabled = true;

        // Paralax
        m_ParalaxMiddleLayer = GameObject.Find("Background/background_cargo/paralax_middle_layer").transform;
        m_ParalaxFrontLayer = GameObject.Find("Background/background_cargo/paralax_front_layer").transform;
        m_ParalaxMiddleLayerStartPos = m_ParalaxMiddleLayerFinalPos = m_ParalaxMiddleLayer.position;
        m_ParalaxFrontLayerStartPos = m_ParalaxFrontLayerFinalPos = m_ParalaxFrontLayer.position;
        // The front layer starts twice as far below its final position as the middle layer (1724
        // against 862), so it moves twice as fast for parallax depth.
        m_ParalaxMiddleLayerStartPos.y -= 862.0f;
        m_ParalaxFrontLayerStartPos.y -= 1724.0f;
    }
	
	// Update is called once per frame
	void Update ()
    {
        ParalaxUpdate();
        if (m_UpdateObjects)
        {
            LightUpdate();
        }
	}

    public void SetLightSlope(float val)
    {
        // Clamped to ±2 degrees about z, and both pivots get the same tilt so the lights stay
        // symmetric.
        float newRotVal = Mathf.Clamp(val, -2.0f, 2.0f);
        m_LightPivotLeft.transform.localRotation = Quaternion.Euler(0,-180,newRotVal);
        m_LightPivotRight.transform.localRotation = Quaternion.Euler(0,-180,newRotVal);
    }

    public void RemoveItems()
    {
        // Resetting the counter makes the next AddItem fill carousel 1, slot 0 again.
        m_ActItemIndex = 0;
        m_Carusel01Ellipse.RemoveItems();
        m_Carusel02Ellipse.RemoveItems();
        m_Carusel03Ellipse.RemoveItems();
        m_Carusel04Ellipse.RemoveItems();
        m_Carusel05Ellipse.RemoveItems();
    }
    
    public void AddItem(Texture2D texture, bool wrongSorted)
    {
        // Items go round-robin across the carousels, five per row. For example, item 7 goes to
        // carousel 3 (index 2), slot 1.
        int index = m_ActItemIndex % 5;
        int circleIndex = m_ActItemIndex / 5;

        // Fifty items is ten slots on each of the five carousels; later items are dropped without
        // advancing the counter.
        if (m_ActItemIndex >= 50)
        {
            return;
        }

        switch (index)
        {
            case 0:
            {
                m_Carusel01Ellipse.ShowItem(circleIndex, texture, wrongSorted, wrongSorted ? m_ItemWrongSortedMat : m_ItemRightSortedMat);
                break;
            }
            case 1:
            {
                m_Carusel02Ellipse.ShowItem(circleIndex, texture, wrongSorted, wrongSorted ? m_ItemWrongSortedMat : m_ItemRightSortedMat);
                break;
            }
            case 2:
            {
                m_Carusel03Ellipse.ShowItem(circleIndex, texture, wrongSorted, wrongSorted ? m_ItemWrongSortedMat : m_ItemRightSortedMat);
                break;
            }
            case 3:
            {
                m_Carusel04Ellipse.ShowItem(circleIndex, texture, wrongSorted, wrongSorted ? m_ItemWrongSortedMat : m_ItemRightSortedMat);
                break;
            }
            case 4:
            {
                m_Carusel05Ellipse.ShowItem(circleIndex, texture, wrongSorted, wrongSorted ? m_ItemWrongSortedMat : m_ItemRightSortedMat);
                break;
            }
        }
        m_ActItemIndex++;
    }

    public bool IsCaruselTouched()
    {
        return m_CaruselTouched;
    }
    public bool IsCaruselRotating()
    {
        return (m_RotateDirection != ERotateDirection.NONE);
    }
    public void CenterCarusel()
    {
        // Rows of five: 1–5 items give 1, 6–10 give 2, 11–15 give 3.
        int whichRotation = (m_ActItemIndex-1)/5 + 1; // Plus it from zero due 0 items is NOT 1 ellipses, BUT 1 items IS 1 ellipsis
        int ell1Round = (whichRotation-1)/2;
        // Together with the odd/even step below, this gives (whichRotation-1)·π/10. For example,
        // 12 items give whichRotation 3, ell1Round 1 and π/5, and 7 items give 0 + π/10.
        float rotRadians = ell1Round * 2.0f * Mathf.PI / 10.0f;
        if (whichRotation % 2 == 0)
        {
            rotRadians += Mathf.PI / 10.0f;
        }
        // All five carousels get the same angle so their rows stay aligned.
        m_Carusel01Ellipse.SetRotation(rotRadians);
        m_Carusel02Ellipse.SetRotation(rotRadians);
        m_Carusel03Ellipse.SetRotation(rotRadians);
        m_Carusel04Ellipse.SetRotation(rotRadians);
        m_Carusel05Ellipse.SetRotation(rotRadians);
    }

    public bool TouchPhaseBegan(Vector3 pos)
    {
        if (!m_ControlsEnabled)
        {
            return false;
        }

        // Touch positions arrive in screen space; the carousel hit tests and the 30-unit dead zone
        // work in world space.
        pos = Camera.main.ScreenToWorldPoint(pos);
        m_StartTouchPos = m_LastTouchPos = pos;
        m_RotateDirection = ERotateDirection.NONE;
        m_CaruselTouched = false;
        // Only whether some carousel was hit matters. All five then receive the touch so they
        // rotate as one.
        if (GetTouchedCaruselByPos(pos) != null)
        {
            m_Carusel01Ellipse.TouchPhaseBegan(pos);
            m_Carusel02Ellipse.TouchPhaseBegan(pos);
            m_Carusel03Ellipse.TouchPhaseBegan(pos); 
            m_Carusel04Ellipse.TouchPhaseBegan(pos);
            m_Carusel05Ellipse.TouchPhaseBegan(pos);
            m_CaruselTouched = true;
            return true;
        }
        return false;
    }

    public void TouchPhaseMoved(Vector3 pos)
    {
        if (!m_ControlsEnabled || !m_CaruselTouched)
        {
            return;
        }

        pos = Camera.main.ScreenToWorldPoint(pos);

        // Rotation starts only after the finger has moved more than 30 world units sideways from
        // where it went down; inside that band the direction is NONE.
        if (pos.x-m_StartTouchPos.x < -30.0f)
        {
            m_RotateDirection = ERotateDirection.LEFT;
        }
        else if (pos.x - m_StartTouchPos.x > 30.0f)
        {
            m_RotateDirection = ERotateDirection.RIGHT;
        }
        else
        {
            m_RotateDirection = ERotateDirection.NONE;
        }

        // Rotovat - pro vsechny Ellipsy zvlast
        if (m_RotateDirection != ERotateDirection.NONE)
        {
            // Each call turns the carousel by the movement since the previous call,
            // (2π/3)·dx/pixelWidth radians; a dx equal to pixelWidth gives 2π/3.
            m_Carusel01Ellipse.RotateItems(Mathf.PI * 2.0f / 3.0f * (pos.x - m_LastTouchPos.x) / Camera.main.pixelWidth);
            m_Carusel02Ellipse.RotateItems(Mathf.PI * 2.0f / 3.0f * (pos.x - m_LastTouchPos.x) / Camera.main.pixelWidth);
            m_Carusel03Ellipse.RotateItems(Mathf.PI * 2.0f / 3.0f * (pos.x - m_LastTouchPos.x) / Camera.main.pixelWidth);
            m_Carusel04Ellipse.RotateItems(Mathf.PI * 2.0f / 3.0f * (pos.x - m_LastTouchPos.x) / Camera.main.pixelWidth);
            m_Carusel05Ellipse.RotateItems(Mathf.PI * 2.0f / 3.0f * (pos.x - m_LastTouchPos.x) / Camera.main.pixelWidth);
        }
        // Updated even inside the dead zone, so crossing the threshold applies no jump for the 30
        // units already covered.
        m_LastTouchPos = pos;
        
        // Dat vedet vsem EllipseItems 
        m_Carusel01Ellipse.TouchPhaseMoved(pos);
        m_Carusel02Ellipse.TouchPhaseMoved(pos);
        m_Carusel03Ellipse.TouchPhaseMoved(pos);
        m_Carusel04Ellipse.TouchPhaseMoved(pos);
        m_Carusel05Ellipse.TouchPhaseMoved(pos);
    }

    public void TouchPhaseEnded(Vector3 pos)
    {
        if (!m_ControlsEnabled || !m_CaruselTouched)
        {
            return;
        }

        // m_RotateDirection is not reset here, so IsCaruselRotating keeps its last value until the
        // next TouchPhaseBegan.
        m_CaruselTouched = false;

        m_Carusel01Ellipse.TouchPhaseEnded(pos);
        m_Carusel02Ellipse.TouchPhaseEnded(pos);
        m_Carusel03Ellipse.TouchPhaseEnded(pos); 
        m_Carusel04Ellipse.TouchPhaseEnded(pos);
        m_Carusel05Ellipse.TouchPhaseEnded(pos);
    }

    #endregion

    #region COROUTINES

    public IEnumerator ExitScreen()
    {
        // Stops light fading first, so LightUpdate no longer runs while the camera leaves.
        m_UpdateObjects = false;
        m_Music.ChangePauseMusic(false);
        // Stopping by name works only because EnterScreen starts ParalaxMoveIn by its string name.
        StopCoroutine("ParalaxMoveIn");
        // Clearing the flag hands the layers back to camera-driven ParalaxUpdate.
        m_ParalaxMovedIn = false;

        // Waits for the pipes to finish evading before hints and gameplay are restored.
        yield return StartCoroutine(m_Corridors.EvadePipes(false, true, false));

        m_Corridors.ShowHints(true);
        m_Corridors.MoveToGameplayScreen();
        m_GameLogic.SetPauseButtonPopping(true, 1.0f);

        m_DropsSound.Stop();
    }
    public IEnumerator EnterScreen()
    {
        m_UpdateObjects = true;
        m_Music.ChangePauseMusic(true);
        // Started by string so ExitScreen can stop it with StopCoroutine("ParalaxMoveIn").
        StartCoroutine("ParalaxMoveIn");

        yield return new WaitForSeconds(0.1f);

        m_Corridors.MoveToCargoScreen();
        m_Corridors.ShowHints(false);
        // Not yielded on, so the pipes move in while this coroutine goes on.
        StartCoroutine(m_Corridors.InvadePipes(true, false));

        m_GameLogic.SetPauseButtonPopping(false, 0.0f);

        m_DropsSound.Play();
        yield return 0;
    }

    #endregion

    #region HELPER_FUNCTIONS

    private CMovingEllipse GetTouchedCaruselByPos(Vector3 pos)
    {
        // Checked in order 1 to 5, so the first carousel whose area contains the point wins.
        if (m_Carusel01Ellipse.IsPointInTouchArea(pos))
        {
            return m_Carusel01Ellipse;
        }
        if (m_Carusel02Ellipse.IsPointInTouchArea(pos))
        {
            return m_Carusel02Ellipse;
        }
        if (m_Carusel03Ellipse.IsPointInTouchArea(pos))
        {
            return m_Carusel03Ellipse;
        }
        if (m_Carusel04Ellipse.IsPointInTouchArea(pos))
        {
            return m_Carusel04Ellipse;
        }
        if (m_Carusel05Ellipse.IsPointInTouchArea(pos))
        {
            return m_Carusel05Ellipse;
        }

        return null;
    }

    private void LightUpdate()
    {
        float screenNominalCorridorSpace = 1724.0f;
        // Zero when the camera y is -1724, which is also where ParalaxUpdate puts both layers at
        // their final positions.
        float distance = screenNominalCorridorSpace + Camera.main.transform.position.y;

        if (distance > c_LightFadeDistance)
        {
            m_LightLeft.renderer.enabled = false;
            m_LightRight.renderer.enabled = false;
            return;
        }

        m_LightLeft.renderer.enabled = true;
        m_LightRight.renderer.enabled = true;

        // Alpha grows as the camera nears that point. For example, camera y -1674 gives distance
        // 50, lightVal 0.5 and alpha 0.2; at -1724 or below the clamp gives the full 0.4.
        float lightVal = 1.0f - Mathf.Clamp01((screenNominalCorridorSpace + Camera.main.transform.position.y) / c_LightFadeDistance);


        m_LightLeft.renderer.material.color = new Color(1, 1, 1, lightVal * c_FullLightAlpha);
        m_LightRight.renderer.material.color = new Color(1, 1, 1, lightVal * c_FullLightAlpha);
    }
    
    private void ParalaxUpdate()
    {
        Vector3 mainCameraPos = Camera.main.transform.position;
        
        // Only while the camera is below y 0, and not during or after the move-in animation.
        if (mainCameraPos.y >= 0.0f || m_ParalaxMovedIn)
        {
            return; // To avoid paralax updating after its moved in!
        }

        // The factor is -y/1724. For example, y -862 puts a layer halfway from start to final, and
        // y -1724 puts it exactly at final.
        m_ParalaxMiddleLayer.position = m_ParalaxMiddleLayerStartPos - (mainCameraPos.y / 1724.0f) * (m_ParalaxMiddleLayerFinalPos - m_ParalaxMiddleLayerStartPos);
        m_ParalaxFrontLayer.position = m_ParalaxFrontLayerStartPos - (mainCameraPos.y / 1724.0f) * (m_ParalaxFrontLayerFinalPos - m_ParalaxFrontLayerStartPos);
    }

    private IEnumerator ParalaxMoveIn()
    {
        // Set before the first wait so ParalaxUpdate stops overwriting the layers during the
        // animation.
        m_ParalaxMovedIn = true;
        yield return new WaitForSeconds(0.1f);
        float startTime = Time.time;
        // After the 0.1 s delay the animation runs for 0.4 s. The middle layer eases over 0–0.3 s,
        // the front layer over 0.1–0.4 s, and the shaker fires once after 0.2 s.
        while (Time.time - startTime <= c_FullLightAlpha)
        {
            float actPhase = Time.time - startTime;

            if (actPhase <= 0.3f)
            {
                m_ParalaxMiddleLayer.position = m_ParalaxMiddleLayerStartPos + CInterpolations.InterpolateFactor(actPhase, 0.3f) * (m_ParalaxMiddleLayerFinalPos - m_ParalaxMiddleLayerStartPos);
            }

            if (actPhase > 0.1f)
            {
                m_ParalaxFrontLayer.position = m_ParalaxFrontLayerStartPos + CInterpolations.InterpolateFactor(actPhase - 0.1f, 0.3f) * (m_ParalaxFrontLayerFinalPos - m_ParalaxFrontLayerStartPos);
            }

            if (actPhase > 0.2f && !m_MovedInShaker.enabled)
            {
                m_MovedInShaker.OneShot();
            }

            yield return 0;
        }

        // Snapping to the finals covers the last frames: the middle layer is not updated after 0.3
        // s, and the final frame may stop short of the end.
        m_ParalaxMiddleLayer.position = m_ParalaxMiddleLayerFinalPos;
        m_ParalaxFrontLayer.position = m_ParalaxFrontLayerFinalPos;
        // The flag stays set while the screen is shown; ExitScreen hands the layers back to
        // camera-driven ParalaxUpdate.
    }

    #endregion
}
