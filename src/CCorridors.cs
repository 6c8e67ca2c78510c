/*
 * Manages up to seven screen corridors. Each corridor is a wedge around the screen center tied to
 * one pipe object, its text label and the label's background. Init gathers the pipes and their
 * default label layout. SetCorridorsCount picks the active corridors and builds the wedge edges
 * that touch lookups test against, and SetupCorridorTypes fills the active corridors' types from a
 * level definition. Coroutines drive pipe intro, invade and evade animations, and MovePipeTexts
 * rotates labels one step around the display order before SwapCorridors rotates the types to
 * match. Hint methods keep a list of pipes whose type suits a flying object and pulse their alpha.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class CCorridors : MonoBehaviour {

	/// <summary>
	/// Per-corridor state held by value in m_Corridors, so fields are changed through the array
	/// element; local copies such as those in ResetTexts and SetPipeText are only read. pipeType is
	/// the full type string and splitedPipeType its space-separated words; the default fields
	/// snapshot the label layout that ResetTexts restores and ScalePipeTexts scales from.
	/// </summary>
	private struct TCorridor {
		public bool active;
		public string pipeType;
		public List<string> splitedPipeType;
		public Vector2 targetPos;
		/// <summary>
		/// Filled by ComputeBorderVectors in Init from the pipe's center-relative screen position;
		/// GetCorridorIdByTouchPos and GetCorridorByVector test the Global edges instead.
		/// </summary>
		public Vector2 leftEdgeDirect;
		public Vector2 rightEdgeDirect;
		/// <summary>
		/// Unit vectors from the screen center, set by SetCorridorsGlobalEdges; a point belongs to
		/// this corridor when it lies counter-clockwise of leftEdgeGlobal and clockwise of
		/// rightEdgeGlobal.
		/// </summary>
		public Vector2 leftEdgeGlobal;
		public Vector2 rightEdgeGlobal;
		public GameObject pipeGO;
		public GameObject pipeTextGO;
		public GameObject pipeTextBgGO;
		public Vector3 gameplayInvasionStartPos;
		public Vector3 gameplayInvasionEndPos;
		public Vector3 defaultTextPosition;
		public Vector3 defaultTextScale;
		public Vector3 defaultTextBgScale;
		/// <summary>
		/// Half the measured width of the localized label, set in SetupCorridorTypes and carried
		/// along by SwapCorridors so it stays with its type.
		/// </summary>
		public float defaultHalfWidth;
	}

	/// <summary>
	/// Seconds each label takes to travel to the next corridor in MovePipeText.
	/// </summary>
	const float c_MovePipeTextsTime = 2.0f;
	
	Transform m_PipesParent;
	/// <summary>
	/// Indexed by corridor id 0-6, matching pipe01 to pipe07 found in Init.
	/// </summary>
	TCorridor[] m_Corridors = new TCorridor[7];
	/// <summary>
	/// Display order used for type assignment, intros and label rotation; the active subset of this
	/// sequence forms the ring labels rotate around. With corridors 3, 4, 5 and 6 active, the ring
	/// is 3, 4, 6, 5.
	/// </summary>
	int[] m_CorridorsOrder = new int[7]{3, 0, 4, 2, 6, 1, 5};
	/// <summary>
	/// Fixed at Init; touch positions and edge vectors are measured relative to it.
	/// </summary>
	Vector2 m_ScreenCenter = new Vector2();
	/// <summary>
	/// Scratch list of active ids in display order, rebuilt by MovePipeTexts and again by
	/// SwapCorridors.
	/// </summary>
	List<int> m_CorridorsActiveOrdered = new List<int>();

	List<CPipe> m_ActiveHints = new List<CPipe>();
	/// <summary>
	/// Seconds since StartHintsForPipes, driving the pulse in UpdateHints.
	/// </summary>
	float m_HintsTime;

	Camera m_MainCamera;

	/// <summary>
	/// Must run before any other method, since every other method reads what is stored here. Each
	/// of the seven blocks does the same for one scene pipe. It stores the CPipe label and
	/// background objects and snapshots the label's scale, position and background scale. It then
	/// projects the pipe to the screen, makes that position relative to the center, and passes it
	/// to ComputeBorderVectors.
	/// </summary>
	public void Init(Camera camera) {
		m_MainCamera = camera;

		m_PipesParent = GameObject.Find("Hud/ramecek/pipes").transform;

		// pixelWidth and pixelHeight are ints, but dividing by 2.0f keeps the half pixel, so a
		// width of 1025 gives 512.5.
		m_ScreenCenter.Set(camera.pixelWidth / 2.0f, camera.pixelHeight / 2.0f);

		Vector2 v = new Vector2();

		m_Corridors[0].pipeGO = GameObject.Find("pipes/pipe01");
		m_Corridors[0].pipeTextGO = m_Corridors[0].pipeGO.GetComponent<CPipe>().m_PipeText;
		m_Corridors[0].targetPos = m_Corridors[0].pipeGO.transform.position;
		m_Corridors[0].defaultTextScale = m_Corridors[0].pipeTextGO.GetComponent<tk2dTextMesh>().scale;
		m_Corridors[0].defaultTextPosition = m_Corridors[0].pipeTextGO.transform.position;
		m_Corridors[0].pipeTextBgGO = m_Corridors[0].pipeGO.GetComponent<CPipe>().m_PipeTextBg.gameObject;
		m_Corridors[0].defaultTextBgScale = m_Corridors[0].pipeGO.GetComponent<CPipe>().m_PipeTextBg.scale;
		// The screen point has its origin at the bottom-left; subtracting the center turns it into
		// a direction from the middle of the screen, and the depth component is dropped when the
		// Vector3 is assigned to the Vector2.
		v = camera.WorldToScreenPoint(m_Corridors[0].targetPos);
		v.x -= m_ScreenCenter.x;
		v.y -= m_ScreenCenter.y;
		ComputeBorderVectors(v, out m_Corridors[0].leftEdgeDirect, out m_Corridors[0].rightEdgeDirect); 

		m_Corridors[1].pipeGO = GameObject.Find("pipes/pipe02");
		m_Corridors[1].pipeTextGO = m_Corridors[1].pipeGO.GetComponent<CPipe>().m_PipeText;
		m_Corridors[1].targetPos = m_Corridors[1].pipeGO.transform.position;
		m_Corridors[1].defaultTextScale = m_Corridors[1].pipeTextGO.GetComponent<tk2dTextMesh>().scale;
		m_Corridors[1].defaultTextPosition = m_Corridors[1].pipeTextGO.transform.position;
		m_Corridors[1].pipeTextBgGO = m_Corridors[1].pipeGO.GetComponent<CPipe>().m_PipeTextBg.gameObject;
		m_Corridors[1].defaultTextBgScale = m_Corridors[1].pipeGO.GetComponent<CPipe>().m_PipeTextBg.scale;
		v = camera.WorldToScreenPoint(m_Corridors[1].targetPos);
		v.x -= m_ScreenCenter.x;
		v.y -= m_ScreenCenter.y;
		ComputeBorderVectors(v, out m_Corridors[1].leftEdgeDirect, out m_Corridors[1].rightEdgeDirect); 

		m_Corridors[2].pipeGO = GameObject.Find("pipes/pipe03");
		m_Corridors[2].pipeTextGO = m_Corridors[2].pipeGO.GetComponent<CPipe>().m_PipeText;
		m_Corridors[2].targetPos = m_Corridors[2].pipeGO.transform.position;
		m_Corridors[2].defaultTextScale = m_Corridors[2].pipeTextGO.GetComponent<tk2dTextMesh>().scale;
		m_Corridors[2].defaultTextPosition = m_Corridors[2].pipeTextGO.transform.position;
		m_Corridors[2].pipeTextBgGO = m_Corridors[2].pipeGO.GetComponent<CPipe>().m_PipeTextBg.gameObject;
		m_Corridors[2].defaultTextBgScale = m_Corridors[2].pipeGO.GetComponent<CPipe>().m_PipeTextBg.scale;
		v = camera.WorldToScreenPoint(m_Corridors[2].targetPos);
		v.x -= m_ScreenCenter.x;
		v.y -= m_ScreenCenter.y;
		ComputeBorderVectors(v, out m_Corridors[2].leftEdgeDirect, out m_Corridors[2].rightEdgeDirect); 

		m_Corridors[3].pipeGO = GameObject.Find("pipes/pipe04");
		m_Corridors[3].pipeTextGO = m_Corridors[3].pipeGO.GetComponent<CPipe>().m_PipeText;
		m_Corridors[3].targetPos = m_Corridors[3].pipeGO.transform.position;
		m_Corridors[3].defaultTextScale = m_Corridors[3].pipeTextGO.GetComponent<tk2dTextMesh>().scale;
		m_Corridors[3].defaultTextPosition = m_Corridors[3].pipeTextGO.transform.position;
		m_Corridors[3].pipeTextBgGO = m_Corridors[3].pipeGO.GetComponent<CPipe>().m_PipeTextBg.gameObject;
		m_Corridors[3].defaultTextBgScale = m_Corridors[3].pipeGO.GetComponent<CPipe>().m_PipeTextBg.scale;
		v = camera.WorldToScreenPoint(m_Corridors[3].targetPos);
		v.x -= m_ScreenCenter.x;
		v.y -= m_ScreenCenter.y;
		ComputeBorderVectors(v, out m_Corridors[3].leftEdgeDirect, out m_Corridors[3].rightEdgeDirect); 

		m_Corridors[4].pipeGO = GameObject.Find("pipes/pipe05");
		m_Corridors[4].pipeTextGO = m_Corridors[4].pipeGO.GetComponent<CPipe>().m_PipeText;
		m_Corridors[4].targetPos = m_Corridors[4].pipeGO.transform.position;
		m_Corridors[4].defaultTextScale = m_Corridors[4].pipeTextGO.GetComponent<tk2dTextMesh>().scale;
		m_Corridors[4].defaultTextPosition = m_Corridors[4].pipeTextGO.transform.position;
		m_Corridors[4].pipeTextBgGO = m_Corridors[4].pipeGO.GetComponent<CPipe>().m_PipeTextBg.gameObject;
		m_Corridors[4].defaultTextBgScale = m_Corridors[4].pipeGO.GetComponent<CPipe>().m_PipeTextBg.scale;
		v = camera.WorldToScreenPoint(m_Corridors[4].targetPos);
		v.x -= m_ScreenCenter.x;
		v.y -= m_ScreenCenter.y;
		ComputeBorderVectors(v, out m_Corridors[4].leftEdgeDirect, out m_Corridors[4].rightEdgeDirect); 

		m_Corridors[5].pipeGO = GameObject.Find("pipes/pipe06");
		m_Corridors[5].pipeTextGO = m_Corridors[5].pipeGO.GetComponent<CPipe>().m_PipeText;
		m_Corridors[5].targetPos = m_Corridors[5].pipeGO.transform.position;
		m_Corridors[5].defaultTextScale = m_Corridors[5].pipeTextGO.GetComponent<tk2dTextMesh>().scale;
		m_Corridors[5].defaultTextPosition = m_Corridors[5].pipeTextGO.transform.position;
		m_Corridors[5].pipeTextBgGO = m_Corridors[5].pipeGO.GetComponent<CPipe>().m_PipeTextBg.gameObject;
		m_Corridors[5].defaultTextBgScale = m_Corridors[5].pipeGO.GetComponent<CPipe>().m_PipeTextBg.scale;
		v = camera.WorldToScreenPoint(m_Corridors[5].targetPos);
		v.x -= m_ScreenCenter.x;
		v.y -= m_ScreenCenter.y;
		ComputeBorderVectors(v, out m_Corridors[5].leftEdgeDirect, out m_Corridors[5].rightEdgeDirect); 

		m_Corridors[6].pipeGO = GameObject.Find("pipes/pipe07");
		m_Corridors[6].pipeTextGO = m_Corridors[6].pipeGO.GetComponent<CPipe>().m_PipeText;
		m_Corridors[6].targetPos = m_Corridors[6].pipeGO.transform.position;
		m_Corridors[6].defaultTextScale = m_Corridors[6].pipeTextGO.GetComponent<tk2dTextMesh>().scale;
		m_Corridors[6].defaultTextPosition = m_Corridors[6].pipeTextGO.transform.position;
		m_Corridors[6].pipeTextBgGO = m_Corridors[6].pipeGO.GetComponent<CPipe>().m_PipeTextBg.gameObject;
		m_Corridors[6].defaultTextBgScale = m_Corridors[6].pipeGO.GetComponent<CPipe>().m_PipeTextBg.scale;
		v = camera.WorldToScreenPoint(m_Corridors[6].targetPos);
		v.x -= m_ScreenCenter.x;
		v.y -= m_ScreenCenter.y;
		ComputeBorderVectors(v, out m_Corridors[6].leftEdgeDirect, out m_Corridors[6].rightEdgeDirect); 
	}

	/// <summary>
	/// Restores every label, active or not, to the position and scale captured in Init. Iterating
	/// over struct copies works because only the referenced objects change, and Commit applies the
	/// new scale to the mesh.
	/// </summary>
	public void ResetTexts() {
		foreach (TCorridor corridor in m_Corridors) {
			corridor.pipeTextGO.transform.position = corridor.defaultTextPosition;
			tk2dTextMesh tm = corridor.pipeTextGO.GetComponent<tk2dTextMesh>();
			tm.scale = corridor.defaultTextScale;
			tm.Commit();
		}
	}

	/// <summary>
	/// Moves the shared parent to a fixed offset and calls SetInvasionPositionsToCargo on all seven
	/// pipes, inactive ones included.
	/// </summary>
	public void MoveToCargoScreen() {
		m_PipesParent.position = new Vector3(0.0f, -1723.0f, 61.0f);
		for (int i = 0; i < 7; ++i) {
			m_Corridors[i].pipeGO.GetComponent<CPipe>().SetInvasionPositionsToCargo();
		}
	}

	// gameplay screen
	public void MoveToGameplayScreen() {
		// Counterpart of MoveToCargoScreen: returns the parent to the origin at its gameplay depth
		// and switches all seven pipes to gameplay invasion positions.
		m_PipesParent.position = new Vector3(0.0f, 0.0f, 80.0f);
		for (int i = 0; i < 7; ++i) {
			m_Corridors[i].pipeGO.GetComponent<CPipe>().SetInvasionPositionsToGameplay();
		}
	}

	/// <summary>
	/// Maps a count to a fixed set of ids. A count of 2 uses {0,1} and 3 uses {2,3,5}. Any other
	/// value starts from {3,4,5,6}; 5 adds 2, 6 adds 0 and 1, and 7 adds 0, 1 and 2. So 4, and also
	/// values such as 1 or 8, get the four-corridor set.
	/// </summary>
	public void SetCorridorsCount(int val) {
		// Every flag is cleared first so corridors from an earlier count do not stay active.
		for (int i = 0; i < 7; ++i) {
			m_Corridors[i].active = false;
		}

		if (val == 2) {
			m_Corridors[0].active = true;
			m_Corridors[1].active = true;
		}
		else if (val == 3) {
			m_Corridors[2].active = true;
			m_Corridors[3].active = true;
			m_Corridors[5].active = true;
		}
		else {
			m_Corridors[3].active = true;
			m_Corridors[4].active = true;
			m_Corridors[5].active = true;
			m_Corridors[6].active = true;

			if (val == 5)
				m_Corridors[2].active = true;
			if (val == 6) {
				m_Corridors[0].active = true;
				m_Corridors[1].active = true;
			}
			if (val == 7) {
				m_Corridors[0].active = true;
				m_Corridors[1].active = true;
				m_Corridors[2].active = true;
			}
		}

		// Visibility of each pipe and its label follows the active flag for all seven corridors.
		for (int i = 0; i < 7; ++i) {
			m_Corridors[i].pipeGO.SetActiveRecursively(m_Corridors[i].active);
			m_Corridors[i].pipeTextGO.SetActiveRecursively(m_Corridors[i].active);
		}

		// Edges are only rebuilt for counts 2 to 7; other values leave the edges from an earlier
		// call.
		SetCorridorsGlobalEdges(val);
	}

	/// <summary>
	/// Requires SetCorridorsCount first. The c-th active corridor in display order gets item type
	/// c. For example, with corridors 3, 4, 5 and 6 active, corridor 3 gets type 0, 4 gets 1, 6
	/// gets 2 and 5 gets 3.
	/// </summary>
	public void SetupCorridorTypes(CLevelDefinition levelDefinition) {
		int c = 0;
		for (int i = 0; i < 7; ++i) {
			if (m_Corridors[m_CorridorsOrder[i]].active) {	
				string ts = levelDefinition.GetItemType(c);
				m_Corridors[m_CorridorsOrder[i]].pipeType = ts;
				// Split on single spaces, so a type of two words gives a two-entry list;
				// IsRightTube hands this list to the flying object.
				m_Corridors[m_CorridorsOrder[i]].splitedPipeType = new List<string>(ts.Split(new char[]{' '}));
				// The localized text is measured rather than the keyword, because the label shows
				// the localized text; ScalePipeTexts compares against this half width.
				m_Corridors[m_CorridorsOrder[i]].defaultHalfWidth = m_Corridors[m_CorridorsOrder[i]].pipeTextGO.GetComponent<tk2dTextMesh>().GetMeshDimensionsForString(CTextDB.GetTextByEnglishKeyword(m_Corridors[m_CorridorsOrder[i]].pipeType)).x / 2.0f;
				c++;
			}
		}

		SetPipeTexts();
		// Equal start and target factors give alpha 1, so the freshly written labels appear fully
		// opaque.
		EffectPipeTexts(1.0f, 1.0f, 1.0f, 1.0f);
	}

	// Texts cofigure

	public void SetPipeTexts() {
		// Rewrites each active label from its current pipeType, which is how the types rotated by
		// SwapCorridors become visible.
		for (int i = 0; i < 7; ++i) {
			if (m_Corridors[i].active) {
				SetPipeText(i, CTextDB.GetTextByEnglishKeyword(m_Corridors[i].pipeType));
			}
		}
	}

	/// <summary>
	/// Interpolates label alpha linearly by time/totalTime, so totalTime must not be zero. For
	/// example, start 0, target 1, time 0.5 and totalTime 2 give alpha 0.25. The phase is not
	/// clamped.
	/// </summary>
	public void EffectPipeTexts(float startFactor, float targetFactor, float time, float totalTime) {
		for (int i = 0; i < 7; ++i) {
			if (m_Corridors[i].active) {
				CPipe p = m_Corridors[i].pipeGO.GetComponent<CPipe>();
				p.SetPipeTextAlpha(startFactor + (targetFactor - startFactor) * (time / totalTime));
			}
		}
	}

	public void ScalePipeTexts(float startFactor, float endFactor, float time, float totalTime) {
		// Each active label gets defaultTextScale times a factor moving from startFactor to
		// endFactor; for example, 1 to 1.5 at phase 0.5 gives 1.25 times the default.
		float phase = time / totalTime;
		for (int i = 0; i < 7; ++i) {
			if (m_Corridors[i].active) {
				tk2dTextMesh tm = m_Corridors[i].pipeTextGO.GetComponent<tk2dTextMesh>();
				tm.scale = startFactor * m_Corridors[i].defaultTextScale + (endFactor - startFactor) * m_Corridors[i].defaultTextScale * phase;
				tm.Commit();
				// The text is measured at its new size so the anchor can shift by the gap between
				// the current half width and defaultHalfWidth; labels with other anchors stay in
				// place.
				Vector2 dim = tm.GetMeshDimensionsForString(tm.text);
				switch (tm.anchor) {
				// Subtracting Vector3.left moves a left-anchored label right. A measured width of
				// 140 against a stored half width of 50 gives a 20-unit shift. Right-anchored
				// labels move left by the same amount.
				case TextAnchor.MiddleLeft: tm.transform.position = m_Corridors[i].defaultTextPosition - Vector3.left * (dim.x / 2.0f - m_Corridors[i].defaultHalfWidth); break;
				case TextAnchor.MiddleRight: tm.transform.position = m_Corridors[i].defaultTextPosition - Vector3.right * (dim.x / 2.0f - m_Corridors[i].defaultHalfWidth); break;
				}
			}
		}
	}

	/// <summary>
	/// Makes each active label transparent white; SetPipeTextFullAlpha then reveals labels one at a
	/// time.
	/// </summary>
	public void SetPipeTextsZeroAlpha() {
		for (int i = 0; i < 7; ++i) {
			if (m_Corridors[i].active) {
				tk2dTextMesh tm = m_Corridors[i].pipeTextGO.GetComponent<tk2dTextMesh>();
				tm.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
				tm.Commit();
			}
		}
	}

	/// <summary>
	/// pipeIndex counts active corridors in plain id order 0-6, not display order as in
	/// GetPipeByOrderIndex; an index past the last active corridor changes nothing.
	/// </summary>
	public void SetPipeTextFullAlpha(int pipeIndex) {
		int k = 0;
		for (int i = 0; i < 7; ++i) {
			if (m_Corridors[i].active) {
				if (k == pipeIndex) {
					tk2dTextMesh tm = m_Corridors[i].pipeTextGO.GetComponent<tk2dTextMesh>();
					tm.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					tm.Commit();
					break;
				}
				k++;
			}
		}
	}

	// texts cofigure

	public void SetPipesToInvasionStartPos() {
		for (int i = 0; i < 7; ++i) {
			if (m_Corridors[m_CorridorsOrder[i]].active)
				m_Corridors[m_CorridorsOrder[i]].pipeGO.GetComponent<CPipe>().SetToInvasionStartPos();
		}
	}

	/// <summary>
	/// The first pass turns on each active pipe with its label hidden, so all pipes appear before
	/// any animation starts.
	/// </summary>
	public IEnumerator IntroducePipes() {
		for (int i = 0; i < 7; ++i) {
			if (m_Corridors[m_CorridorsOrder[i]].active) {
				CPipe p = m_Corridors[m_CorridorsOrder[i]].pipeGO.GetComponent<CPipe>();
				p.gameObject.SetActiveRecursively(true);
				m_Corridors[m_CorridorsOrder[i]].pipeGO.GetComponent<CPipe>().SetPipeTextAlpha(0.0f);
			}
		}

		// The second pass plays each IntroduceAnimation to completion, one pipe after another in
		// display order, with half a second after each one, the last included.
		for (int i = 0; i < 7; ++i) {
			if (m_Corridors[m_CorridorsOrder[i]].active) {
				yield return StartCoroutine(m_Corridors[m_CorridorsOrder[i]].pipeGO.GetComponent<CPipe>().IntroduceAnimation());
				yield return new WaitForSeconds(0.5f);
			}
		}
	}
	
	/// <summary>
	/// Returns the index-th active pipe in display order, or null when index is negative or not
	/// below the active count.
	/// </summary>
	public GameObject GetPipeByOrderIndex(int index) {
		int k = 0;
		for (int i = 0; i < 7; ++i) {
			if (m_Corridors[m_CorridorsOrder[i]].active) {
				if (k == index)
					return m_Corridors[m_CorridorsOrder[i]].pipeGO;
				k++;
			}
		}

		return null;
	}
	
	/// <summary>
	/// Takes a raw corridor id, not a display-order index; for an inactive corridor the coroutine
	/// ends at once.
	/// </summary>
	public IEnumerator InvadePipe(int index, bool textAfterMove, bool ignoreText) {
		if (m_Corridors[index].active) {
			yield return StartCoroutine(m_Corridors[index].pipeGO.GetComponent<CPipe>().InvadeAnimation(textAfterMove, ignoreText));
		}
	}

	public IEnumerator EvadePipe(int index, bool textAfterMove, bool waitForText = false, bool showParticle = false) {
		if (m_Corridors[index].active) {
			yield return StartCoroutine(m_Corridors[index].pipeGO.GetComponent<CPipe>().EvadeAnimation(textAfterMove, showParticle));
		}
	}

	/// <summary>
	/// Starts every active pipe's InvadeAnimation together and yields one frame, so callers resume
	/// before the animations finish.
	/// </summary>
	public IEnumerator InvadePipes(bool textAfterMove, bool ignoreText) {
		for (int i = 0; i < 7; ++i) {
			if (m_Corridors[m_CorridorsOrder[i]].active) {
				StartCoroutine(m_Corridors[m_CorridorsOrder[i]].pipeGO.GetComponent<CPipe>().InvadeAnimation(textAfterMove, ignoreText));
			}
		}
		yield return 0;
	}

	/// <summary>
	/// Works like InvadePipes for EvadeAnimation, adding a 0.3 second wait before the final frame
	/// when waitForText is set.
	/// </summary>
	public IEnumerator EvadePipes(bool textAfterMove, bool waitForText = false, bool showParticle = false) {
		for (int i = 0; i < 7; ++i) {
			if (m_Corridors[m_CorridorsOrder[i]].active) {
				StartCoroutine(m_Corridors[m_CorridorsOrder[i]].pipeGO.GetComponent<CPipe>().EvadeAnimation(textAfterMove, showParticle));
			}
		}
		if (waitForText)
			yield return new WaitForSeconds(0.3f);
		yield return 0;
	}

	/// <summary>
	/// Calls EvadePipe directly on each active pipe, without coroutines or waiting.
	/// </summary>
	public void ForceEvadePipes() {
		for (int i = 0; i < 7; ++i) {
			if (m_Corridors[m_CorridorsOrder[i]].active) {
				m_Corridors[m_CorridorsOrder[i]].pipeGO.GetComponent<CPipe>().EvadePipe();
			}
		}
	}

	/// <summary>
	/// True for the whole of MovePipeTexts, so other code can poll IsCorridorsMoving.
	/// </summary>
	bool m_CorridorsMoving = false;
	/// <summary>
	/// Needs at least one active corridor, because the final move reads the last entry of the ring.
	/// Each label moves to the next corridor in the ring and the last wraps to the first. With the
	/// ring 3, 4, 6, 5 the moves are 3 to 4, 4 to 6, 6 to 5 and 5 to 3.
	/// </summary>
	public IEnumerator MovePipeTexts(AnimationCurve moveAnimaton, AnimationCurve scaleAnimation) {
		m_CorridorsMoving = true;
		// order pipes
		m_CorridorsActiveOrdered.Clear();
		for (int i = 0; i < 7; ++i) {
			if (m_Corridors[m_CorridorsOrder[i]].active) {
				m_CorridorsActiveOrdered.Add(m_CorridorsOrder[i]);
			}
		}

		for (int i = 0; i < m_CorridorsActiveOrdered.Count - 1; ++i) {
			// These moves are not awaited; they start in the same frame with the same duration, so
			// waiting on the final move below outlasts them.
			StartCoroutine(MovePipeText(m_CorridorsActiveOrdered[i], m_CorridorsActiveOrdered[i + 1], moveAnimaton, scaleAnimation));
		}

		yield return StartCoroutine(MovePipeText(m_CorridorsActiveOrdered[m_CorridorsActiveOrdered.Count - 1], m_CorridorsActiveOrdered[0], moveAnimaton, scaleAnimation));

		// 'move' strings - replace texts
		for (int i = 0; i < 7; ++i) {
			if (m_Corridors[i].active) {
				m_Corridors[i].pipeTextGO.transform.position = m_Corridors[i].defaultTextPosition;
			}
		}

		SwapCorridors();
		m_CorridorsMoving = false;
	}

	public bool IsCorridorsMoving() {
		return m_CorridorsMoving;
	}

	/// <summary>
	/// The destination starts at the target label's position. When the anchors differ, it is offset
	/// by the moving text's full width between left and right anchors, or half its width when
	/// center is involved. The offset goes right when the target anchor lies further right and left
	/// otherwise.
	/// </summary>
	IEnumerator MovePipeText(int startCorridorIndex, int endCorridorIndex, AnimationCurve moveAnimaton, AnimationCurve scaleAnimation) {
		tk2dTextMesh movingText = m_Corridors[startCorridorIndex].pipeTextGO.GetComponent<tk2dTextMesh>();
		Vector3 startPos = m_Corridors[startCorridorIndex].pipeTextGO.transform.position;
		Vector3 endPos = m_Corridors[endCorridorIndex].pipeTextGO.transform.position;
		TextAnchor startAnchor = m_Corridors[startCorridorIndex].pipeTextGO.GetComponent<tk2dTextMesh>().anchor;
		TextAnchor endAnchor = m_Corridors[endCorridorIndex].pipeTextGO.GetComponent<tk2dTextMesh>().anchor;
		if (startAnchor != endAnchor) {
			if (startAnchor == TextAnchor.MiddleLeft && endAnchor == TextAnchor.MiddleRight) 
				endPos += Vector3.right * movingText.GetMeshDimensionsForString(movingText.text).x;
			if (startAnchor == TextAnchor.MiddleLeft && endAnchor == TextAnchor.MiddleCenter) 
				endPos += Vector3.right * movingText.GetMeshDimensionsForString(movingText.text).x / 2.0f;

			if (startAnchor == TextAnchor.MiddleCenter && endAnchor == TextAnchor.MiddleRight) 
				endPos += Vector3.right * movingText.GetMeshDimensionsForString(movingText.text).x / 2.0f;

			if (startAnchor == TextAnchor.MiddleRight && endAnchor == TextAnchor.MiddleLeft) 
				endPos -= Vector3.right * movingText.GetMeshDimensionsForString(movingText.text).x;
			if (startAnchor == TextAnchor.MiddleRight && endAnchor == TextAnchor.MiddleCenter) 
				endPos -= Vector3.right * movingText.GetMeshDimensionsForString(movingText.text).x / 2.0f;

			if (startAnchor == TextAnchor.MiddleCenter && endAnchor == TextAnchor.MiddleLeft) 
				endPos -= Vector3.right * movingText.GetMeshDimensionsForString(movingText.text).x / 2.0f;
		}

		float phase = 0.0f;
		while (phase < 1.0f) {
			// phase advances by deltaTime over c_MovePipeTextsTime and is clamped at 1, so at 60
			// frames per second a move takes about 120 frames. The curves map phase to the
			// fraction of the path covered and to a uniform x/y scale.
			phase = Mathf.Clamp01(phase + Time.deltaTime / CCorridors.c_MovePipeTextsTime);
			float movePhase = moveAnimaton.Evaluate(phase);
			float scaleFactor = scaleAnimation.Evaluate(phase);

			movingText.transform.position = startPos + (endPos - startPos) * movePhase;
			movingText.transform.localScale = new Vector3(scaleFactor, scaleFactor, 1.0f);

			yield return 0;
		}

		movingText.transform.position = endPos;
		movingText.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}

	/// <summary>
	/// The background's scale is its size relative to a 512 by 128 base, with 100 units of padding
	/// added to the text width.
	/// </summary>
	const float c_BaseWidth = 512.0f;
	const float c_BaseBgTextWidthAddition = 100.0f;
	const float c_BaseBgTextHeight = 128.0f;
	/// <summary>
	/// Fraction of the text height by which the background sits below the text center.
	/// </summary>
	const float c_BgTextUnderShift = 0.15f;
	/// <summary>
	/// Writes the text and commits it so the bounds match the new string, then fits the text_bg
	/// child around those bounds. For text 300 wide and 64 high, x scale is (300 + 100) / 512 =
	/// 0.78125 and y scale is 64 / 128 = 0.5, each times the default background scale.
	/// </summary>
	void SetPipeText(int corridorId, string pipeType) {
		TCorridor corridor = m_Corridors[corridorId];
		tk2dTextMesh tm = corridor.pipeTextGO.GetComponent<tk2dTextMesh>();
		tm.text = pipeType;
		tm.Commit();
		Bounds b = tm.GetBounds(true);
		Transform bgt = tm.transform.FindChild("text_bg");
		bgt.transform.localPosition = new Vector3(b.center.x, b.center.y - c_BgTextUnderShift * b.size.y, 0.1f);
		bgt.GetComponent<tk2dSprite>().scale = new Vector3((b.size.x + c_BaseBgTextWidthAddition) / c_BaseWidth * corridor.defaultTextBgScale.x, b.size.y / c_BaseBgTextHeight * corridor.defaultTextBgScale.y, corridor.defaultTextBgScale.z);
	}

	// used to swap pipe types
	void SwapCorridors() {
		// The ring is rebuilt in the same display order MovePipeText used, so the type rotation
		// matches the label moves.
		m_CorridorsActiveOrdered.Clear();
		for (int i = 0; i < 7; ++i) {
			if (m_Corridors[m_CorridorsOrder[i]].active)
				m_CorridorsActiveOrdered.Add(m_CorridorsOrder[i]);
		}

		// The last entry's type, word list and half width are saved before the loop overwrites
		// them, then placed on the first entry to close the rotation.
		string ps = m_Corridors[m_CorridorsActiveOrdered[m_CorridorsActiveOrdered.Count - 1]].pipeType;
		List<string> pps = m_Corridors[m_CorridorsActiveOrdered[m_CorridorsActiveOrdered.Count - 1]].splitedPipeType;
		float halfWidth = m_Corridors[m_CorridorsActiveOrdered[m_CorridorsActiveOrdered.Count - 1]].defaultHalfWidth;
		// Walks the ring backwards so each entry copies its predecessor before that predecessor is
		// overwritten. With the ring 3, 4, 6, 5, corridor 5 takes 6's data, 6 takes 4's and 4
		// takes 3's.
		for (int i = m_CorridorsActiveOrdered.Count - 1; i > 0; --i) {
			int j =  m_CorridorsActiveOrdered[(i - 1) % m_CorridorsActiveOrdered.Count];
			m_Corridors[m_CorridorsActiveOrdered[i]].pipeType = m_Corridors[j].pipeType;
			m_Corridors[m_CorridorsActiveOrdered[i]].splitedPipeType = m_Corridors[j].splitedPipeType;
			m_Corridors[m_CorridorsActiveOrdered[i]].defaultHalfWidth = m_Corridors[j].defaultHalfWidth;
		}
		m_Corridors[m_CorridorsActiveOrdered[0]].pipeType = ps;
		m_Corridors[m_CorridorsActiveOrdered[0]].splitedPipeType = pps;
		m_Corridors[m_CorridorsActiveOrdered[0]].defaultHalfWidth = halfWidth;

		SetPipeTexts();
	}

	// global corridors	
	public int GetCorridorIdByTouchPos(Vector2 touchPos) {
		// Turns a pixel touch into a vector from the screen center, then returns the first active
		// corridor in id order whose wedge contains it.
		Vector2 v = touchPos;
		v.x -= m_ScreenCenter.x;
		v.y -= m_ScreenCenter.y;

		for (int i = 0; i < 7; ++i) {
			if (!m_Corridors[i].active) 
				continue;

			// Vector2 values widen with z 0, so each cross product's z is l.x*v.y - l.y*v.x. With
			// two corridors, corridor 0's edges are up and down. A touch 100 pixels left of center
			// gives 100 > 0 and -100 < 0, so it lands in corridor 0. Points on an edge or at the
			// center give 0 and match nothing.
			if (Vector3.Cross(m_Corridors[i].leftEdgeGlobal, v).z > 0.0f)
				if (Vector3.Cross(m_Corridors[i].rightEdgeGlobal, v).z < 0.0f)
					return i;
		}

		// Reached only when no active corridor matched; the center-relative vector is logged
		// before returning -1.
		Debug.Log(v);

		return -1;
	}

	/// <summary>
	/// Same wedge test as GetCorridorIdByTouchPos, but v must already be relative to the screen
	/// center.
	/// </summary>
	public int GetCorridorByVector(Vector2 v) {
		for (int i = 0; i < 7; ++i) {
			if (!m_Corridors[i].active) 
				continue;

			if (Vector3.Cross(m_Corridors[i].leftEdgeGlobal, v).z > 0.0f)
				if (Vector3.Cross(m_Corridors[i].rightEdgeGlobal, v).z < 0.0f)
					return i;
		}

		return -1;
	}
	
	public GameObject GetCorridorTargetPipe(int corridorId) {
		// corridorId must be 0-6; inactive corridors still return their pipe.
		return m_Corridors[corridorId].pipeGO;
	}

	public Vector2 GetScreenCenter() {
		return m_ScreenCenter;
	}
	
	// corridor texts
	public string GetCorridorType(int corridorId) {
		// The value changes after each SwapCorridors; an inactive corridor returns whatever type
		// it was last given.
		return m_Corridors[corridorId].pipeType;
	}

	public bool IsRightTube(int corridorId, CFlyingObject flyingObject) {
		return flyingObject.IsRightTube(m_Corridors[corridorId].splitedPipeType);
	}

	// hints
	public void StartHintsForPipes(CFlyingObject flyingObject) {
		// Resets the pulse timer and adds a hint for each active corridor whose type suits
		// flyingObject, skipping pipes already listed so repeated calls do not double them.
		m_HintsTime = 0.0f;
		for (int i = 0; i < 7; ++i) {
			if (m_Corridors[i].active && IsRightTube(i, flyingObject)) {
				CPipe p = m_Corridors[i].pipeGO.GetComponent<CPipe>();
				if (!m_ActiveHints.Contains(p)) {
					m_ActiveHints.Add(p);
					p.ShowHint();
				}
			}
		}
	}

	/// <summary>
	/// Removes at most one hint per call. It uses fo2 when fo1 reports it can be touched and fo1
	/// otherwise. It then hides and drops the hint of the first active corridor, in id order, that
	/// suits that object and is listed. With exactly one hint left nothing changes, so the last
	/// hint stays shown.
	/// </summary>
	public void UpdateHintsForPipes(CFlyingObject fo1, CFlyingObject fo2) {
		if (m_ActiveHints.Count == 1)
			return;

		CFlyingObject fo = fo1.CanTouch() ? fo2 : fo1;

		for (int i = 0; i < 7; ++i) {
			if (m_Corridors[i].active && IsRightTube(i, fo)) {
				CPipe p = m_Corridors[i].pipeGO.GetComponent<CPipe>();
				for (int j = 0; j < m_ActiveHints.Count; ++j) {
					if (m_ActiveHints[j] == p) {
						m_ActiveHints[j].HideHint();
						m_ActiveHints.RemoveAt(j);
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// Hints are hidden before Clear, because after clearing the list no longer reaches them.
	/// </summary>
	public void StopHintsForPipes() {
		ShowHints(false);
		m_ActiveHints.Clear();
	}

	/// <summary>
	/// Toggles the listed hints without changing the list.
	/// </summary>
	public void ShowHints(bool state) {
		for (int k = 0; k < m_ActiveHints.Count; ++k) {
			if (!state)
				m_ActiveHints[k].HideHint();
			else 
				m_ActiveHints[k].ShowHint();
		}
	}

	public void UpdateHints() {
		// Alpha is a triangle wave with a one-second period built from the fractional part of the
		// timer. It rises from 0 to 1 over the first half second and falls over the second. At
		// 2.75 seconds alpha is 1 - 0.25 * 2 = 0.5. The timer advances after the alphas are set,
		// so call this once per frame.
		float thp = m_HintsTime - Mathf.FloorToInt(m_HintsTime);
		for (int k = 0; k < m_ActiveHints.Count; ++k) {
			if (thp <= 0.5f) {
				m_ActiveHints[k].SetHintAlpha(thp * 2.0f);
			}
			else {
				m_ActiveHints[k].SetHintAlpha(1.0f - (thp - 0.5f) * 2.0f);
			}
		}
		m_HintsTime += Time.deltaTime;
	}

	/// <summary>
	/// Builds each wedge from two unit vectors toward points on the screen border, with neighbours
	/// sharing an edge so the wedges tile the screen. For a count of 3, corridor 2 spans
	/// right-middle to left-middle (the top half), corridor 3 the lower-left quarter and corridor 5
	/// the lower-right quarter.
	/// </summary>
	void SetCorridorsGlobalEdges(int pipeCount) {
		switch (pipeCount) {
		case 2: 
			m_Corridors[0].leftEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth / 2, m_MainCamera.pixelHeight) - m_ScreenCenter).normalized; 
			m_Corridors[0].rightEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth / 2, 0.0f) - m_ScreenCenter).normalized; 

			m_Corridors[1].leftEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth / 2, 0.0f) - m_ScreenCenter).normalized;
			m_Corridors[1].rightEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth / 2, m_MainCamera.pixelHeight) - m_ScreenCenter).normalized;
			
			break;
		case 3: 
			m_Corridors[2].leftEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth, m_MainCamera.pixelHeight / 2) - m_ScreenCenter).normalized; 
			m_Corridors[2].rightEdgeGlobal = (new Vector2(0.0f, m_MainCamera.pixelHeight / 2) - m_ScreenCenter).normalized; 

			m_Corridors[3].leftEdgeGlobal = (new Vector2(0.0f, m_MainCamera.pixelHeight / 2) - m_ScreenCenter).normalized;
			m_Corridors[3].rightEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth / 2, 0.0f) - m_ScreenCenter).normalized;

			m_Corridors[5].leftEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth / 2, 0.0f) - m_ScreenCenter).normalized;
			m_Corridors[5].rightEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth, m_MainCamera.pixelHeight / 2) - m_ScreenCenter).normalized;

			break;
		// Four corridors split the screen into quarters around the center: 3 lower-left, 5
		// lower-right, 6 upper-right and 4 upper-left.
		case 4:
			m_Corridors[3].leftEdgeGlobal = (new Vector2(0.0f, m_MainCamera.pixelHeight / 2) - m_ScreenCenter).normalized;
			m_Corridors[3].rightEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth / 2, 0.0f) - m_ScreenCenter).normalized;

			m_Corridors[5].leftEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth / 2, 0.0f) - m_ScreenCenter).normalized;
			m_Corridors[5].rightEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth, m_MainCamera.pixelHeight / 2) - m_ScreenCenter).normalized;

			m_Corridors[6].leftEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth, m_MainCamera.pixelHeight / 2) - m_ScreenCenter).normalized;
			m_Corridors[6].rightEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth / 2, m_MainCamera.pixelHeight) - m_ScreenCenter).normalized;

			m_Corridors[4].leftEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth / 2, m_MainCamera.pixelHeight) - m_ScreenCenter).normalized;
			m_Corridors[4].rightEdgeGlobal = (new Vector2(0.0f, m_MainCamera.pixelHeight / 2) - m_ScreenCenter).normalized;

			break;
		// The lower half stays split between 3 and 5, while the top is cut at a quarter and three
		// quarters of the width into 6, 2 and 4 from right to left.
		case 5:
			m_Corridors[3].leftEdgeGlobal = (new Vector2(0.0f, m_MainCamera.pixelHeight / 2) - m_ScreenCenter).normalized;
			m_Corridors[3].rightEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth / 2, 0.0f) - m_ScreenCenter).normalized;

			m_Corridors[5].leftEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth / 2, 0.0f) - m_ScreenCenter).normalized;
			m_Corridors[5].rightEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth, m_MainCamera.pixelHeight / 2) - m_ScreenCenter).normalized;

			m_Corridors[6].leftEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth, m_MainCamera.pixelHeight / 2) - m_ScreenCenter).normalized;
			m_Corridors[6].rightEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth * 3.0f / 4.0f, m_MainCamera.pixelHeight) - m_ScreenCenter).normalized;

			m_Corridors[2].leftEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth * 3.0f / 4.0f, m_MainCamera.pixelHeight) - m_ScreenCenter).normalized;
			m_Corridors[2].rightEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth / 4.0f, m_MainCamera.pixelHeight) - m_ScreenCenter).normalized;

			m_Corridors[4].leftEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth / 4.0f, m_MainCamera.pixelHeight) - m_ScreenCenter).normalized;
			m_Corridors[4].rightEdgeGlobal = (new Vector2(0.0f, m_MainCamera.pixelHeight / 2) - m_ScreenCenter).normalized;

			break;
		// The sides are cut at a quarter and three quarters of the height, giving 0 on the left, 1
		// on the right and 3, 5, 6 and 4 in the corners. Seven corridors further split the top
		// among 6, 2 and 4.
		case 6:
			m_Corridors[0].leftEdgeGlobal = (new Vector2(0.0f, m_MainCamera.pixelHeight * 3.0f / 4.0f) - m_ScreenCenter).normalized;
			m_Corridors[0].rightEdgeGlobal = (new Vector2(0.0f, m_MainCamera.pixelHeight / 4.0f) - m_ScreenCenter).normalized;

			m_Corridors[3].leftEdgeGlobal = (new Vector2(0.0f, m_MainCamera.pixelHeight / 4.0f) - m_ScreenCenter).normalized;
			m_Corridors[3].rightEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth / 2, 0.0f) - m_ScreenCenter).normalized;

			m_Corridors[5].leftEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth / 2, 0.0f) - m_ScreenCenter).normalized;
			m_Corridors[5].rightEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth, m_MainCamera.pixelHeight / 4.0f) - m_ScreenCenter).normalized;

			m_Corridors[1].leftEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth, m_MainCamera.pixelHeight / 4.0f) - m_ScreenCenter).normalized;
			m_Corridors[1].rightEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth, m_MainCamera.pixelHeight * 3.0f / 4.0f) - m_ScreenCenter).normalized;

			m_Corridors[6].leftEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth, m_MainCamera.pixelHeight * 3.0f / 4.0f) - m_ScreenCenter).normalized;
			m_Corridors[6].rightEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth / 2, m_MainCamera.pixelHeight) - m_ScreenCenter).normalized;

			m_Corridors[4].leftEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth / 2, m_MainCamera.pixelHeight) - m_ScreenCenter).normalized;
			m_Corridors[4].rightEdgeGlobal = (new Vector2(0.0f, m_MainCamera.pixelHeight * 3.0f / 4.0f) - m_ScreenCenter).normalized;

			m_Corridors[0].leftEdgeGlobal = (new Vector2(0.0f, m_MainCamera.pixelHeight * 3.0f / 4.0f) - m_ScreenCenter).normalized;
			m_Corridors[0].rightEdgeGlobal = (new Vector2(0.0f, m_MainCamera.pixelHeight / 4.0f) - m_ScreenCenter).normalized;

			break;
		case 7:
			m_Corridors[0].leftEdgeGlobal = (new Vector2(0.0f, m_MainCamera.pixelHeight * 3.0f / 4.0f) - m_ScreenCenter).normalized;
			m_Corridors[0].rightEdgeGlobal = (new Vector2(0.0f, m_MainCamera.pixelHeight / 4.0f) - m_ScreenCenter).normalized;

			m_Corridors[3].leftEdgeGlobal = (new Vector2(0.0f, m_MainCamera.pixelHeight / 4.0f) - m_ScreenCenter).normalized;
			m_Corridors[3].rightEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth / 2, 0.0f) - m_ScreenCenter).normalized;

			m_Corridors[5].leftEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth / 2, 0.0f) - m_ScreenCenter).normalized;
			m_Corridors[5].rightEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth, m_MainCamera.pixelHeight / 4.0f) - m_ScreenCenter).normalized;

			m_Corridors[1].leftEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth, m_MainCamera.pixelHeight / 4.0f) - m_ScreenCenter).normalized;
			m_Corridors[1].rightEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth, m_MainCamera.pixelHeight * 3.0f / 4.0f) - m_ScreenCenter).normalized;

			m_Corridors[6].leftEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth, m_MainCamera.pixelHeight * 3.0f / 4.0f) - m_ScreenCenter).normalized;
			m_Corridors[6].rightEdgeGlobal = (new Vector2(3.0f * m_MainCamera.pixelWidth / 4.0f, m_MainCamera.pixelHeight) - m_ScreenCenter).normalized;

			m_Corridors[2].leftEdgeGlobal = (new Vector2(3.0f * m_MainCamera.pixelWidth / 4.0f, m_MainCamera.pixelHeight) - m_ScreenCenter).normalized;
			m_Corridors[2].rightEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth / 4.0f, m_MainCamera.pixelHeight) - m_ScreenCenter).normalized;

			m_Corridors[4].leftEdgeGlobal = (new Vector2(m_MainCamera.pixelWidth / 4.0f, m_MainCamera.pixelHeight) - m_ScreenCenter).normalized;
			m_Corridors[4].rightEdgeGlobal = (new Vector2(0.0f, m_MainCamera.pixelHeight * 3.0f / 4.0f) - m_ScreenCenter).normalized;

			m_Corridors[0].leftEdgeGlobal = (new Vector2(0.0f, m_MainCamera.pixelHeight * 3.0f / 4.0f) - m_ScreenCenter).normalized;
			m_Corridors[0].rightEdgeGlobal = (new Vector2(0.0f, m_MainCamera.pixelHeight / 4.0f) - m_ScreenCenter).normalized;

			break;
		}
	}

	public string GetPipeTypeByPipeComponent(CPipe comp) {
		// Searches all seven corridors, active or not, returning string.Empty when comp belongs to
		// none.
		for (int i = 0; i < 7; ++i) {
			if (m_Corridors[i].pipeGO.GetComponent<CPipe>() == comp)
				return m_Corridors[i].pipeType;
		}

		return string.Empty;
	}
}
