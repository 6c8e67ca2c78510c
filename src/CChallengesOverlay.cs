/*
 * Shows an overlay listing the player's friends from the CLASSIC leaderboard, split into friends
 * the player can challenge and friends who lead, and lets the player drag the list or tap a row to
 * send a score challenge. LoadData subscribes to the score event; ScoresRetrieved then decides
 * whether the send-challenge button is offered. Enter takes over input from the current screen and
 * builds the rows through UpdateList and AddListRows. Touch handlers scroll m_RowAnchor within
 * m_DragRange or pick a row, and StartExit animates, tears down, restores the frames and hands
 * input back through Exit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CChallengesOverlay: MonoBehaviour, IInput
{
        private const float c_FadeTime = 0.25f;
        /// <summary>
        /// Squared distance, so a touch must move more than 20 units from the anchor before it
        /// counts as a drag.
        /// </summary>
        private const float c_DragThresholdSqr = 400f;
        private const float c_RowAnimationDistance = 4000f;
        public CInput m_Input;
        public CBubbleText m_BubbleText;
        public CGameCenterHelper m_GameCenter;
        public CTouchManager m_TouchManager;
		public CLayer m_ElementsToHide;
		public Transform m_RowAnchor;
		public GameObject m_RowPrefab;
        public tk2dTextMesh m_SendChallengeText;
        public tk2dSprite m_SendChallengeTextBg;
		public tk2dTextMesh m_ScoreText;
		public tk2dTextMesh m_LeadersText;
        public tk2dSprite m_LeadersTextBg;
        public GameObject m_TopFrame;
        public GameObject m_BottomFrame;
		public float m_RowAnimationPeriod;
		public AnimationCurve m_RowAnimation;
		/// <summary>
		/// Set only by ScoresRetrieved when at least one friend is beatable; LoadData resets it.
		/// </summary>
		private bool m_DataLoadedAndCanChallenge = false;
        private IInput m_ParentScreen;
        private List<CChallengesRow> m_Rows = new List<CChallengesRow>();
        /// <summary>
        /// Player ids already challenged while this overlay is in use; UpdateList drops them so
        /// each friend can be challenged only once per LoadData.
        /// </summary>
        private List<string> m_challengedPlayers = new List<string>();
        private Vector3 m_DragAnchor;
        private bool m_Dragging;
        /// <summary>
        /// x is the lowest and y the highest allowed local y of m_RowAnchor, computed in
        /// UpdateList.
        /// </summary>
        private Vector2 m_DragRange;
		private float m_TopFrameZ;
		private float m_BottomFrameZ;
		
		public void SetTextsByLanguageSettings()
		{
			m_SendChallengeText.text = CTextDB.GetTextByID(540);
			m_LeadersText.text = CTextDB.GetTextByID(541);
			
			m_SendChallengeText.Commit();
            m_LeadersText.Commit();
            
			CTextDB.ScaleTextBg(m_SendChallengeText, m_SendChallengeTextBg, 30f, 30f, false);
			CTextDB.ScaleTextBg(m_LeadersText, m_LeadersTextBg, 30f, 30f, false);
			
			// Places the score text at 615 minus the rendered width of the send-challenge label,
			// so the layout follows the label's length in each language.
			SetHorizontalPosition(m_ScoreText.transform, 615f - CTextDB.GetTextWidth(m_SendChallengeText));
		}
        
        /// <summary>
        /// Clears state and rows, then waits for ScoresRetrieved. DismissLoadData removes the same
        /// handler, so the two calls are meant to be paired.
        /// </summary>
        public void LoadData()
        {
            m_DataLoadedAndCanChallenge = false;
            m_challengedPlayers.Clear();
            DestroyRows();
            m_GameCenter.e_ScoresRetrievedEvent += ScoresRetrieved;
            m_GameCenter.RetrieveScores(ELeaderboards.CLASSIC);
        }
        
        public void DismissLoadData()
        {
            m_GameCenter.e_ScoresRetrievedEvent -= ScoresRetrieved;
        }
        
        public bool DataLoadedAndCanChallenge()
        {
            return m_DataLoadedAndCanChallenge;
        }
        
		public void Enter()
        {
            CEventHelper.LogChallenges("Enter");
            
            // The previous screen is kept so Exit can return input to it.
            m_ParentScreen = m_Input.m_CurrentScreen;
            m_Input.m_CurrentScreen = this;
            
			m_RowAnchor.localPosition = new Vector3(m_RowAnchor.localPosition.x, 0f, m_RowAnchor.localPosition.z);
			
			// The original Z of both frames is saved before pushing them back by 200; StartExit
			// restores these saved values, so Enter must run before StartExit.
			Vector3 pos = m_TopFrame.transform.localPosition;
			m_TopFrameZ = pos.z;
			pos.z += 200f;
			m_TopFrame.transform.localPosition = pos;
			pos = m_BottomFrame.transform.localPosition;
			m_BottomFrameZ = pos.z;
			pos.z += 200f;
			m_BottomFrame.transform.localPosition = pos;
            
            m_BubbleText.HideSendChallengeButton();
            
            StartCoroutine(m_ElementsToHide.FadeOut(c_FadeTime));
            
            UpdateList();
            
            // Subscribed here and removed at the start of StartExit, so photos arriving while the
            // overlay is shown trigger a list rebuild.
            m_GameCenter.e_ProfilePhotoLoaded += ProfilePhotoLoaded;
        }
        
        /// <summary>
        /// Runs every frame while rows exist, to stream profile textures in and out.
        /// </summary>
        public void Update()
        {
            if (m_Rows.Count > 0)
            {
                UpdateTextures();
            }
        }
        
        public void Exit()
        {
            CEventHelper.LogChallenges("Exit");
            
            m_Input.m_CurrentScreen = m_ParentScreen;
        }
        
        /// <summary>
        /// Exit sequence: input is blocked for the whole animation and fade, rows are destroyed,
        /// headers hidden and frame depths restored, then the hidden layer fades back in and
        /// control returns to the parent screen.
        /// </summary>
        private IEnumerator StartExit(CChallengesRow row, bool revealSendChallengeButton)
        {
            m_GameCenter.e_ProfilePhotoLoaded -= ProfilePhotoLoaded;
            
			m_Input.BlockControls(true);
			
			// With a null row RowAnimation yields nothing and teardown starts at once.
			yield return StartCoroutine(RowAnimation(row));
            
			DestroyRows();
			
			m_SendChallengeText.gameObject.SetActiveRecursively(false);
			m_ScoreText.gameObject.SetActiveRecursively(false);
			m_LeadersText.gameObject.SetActiveRecursively(false);
			
			Vector3 pos = m_TopFrame.transform.localPosition;
			pos.z = m_TopFrameZ;
			m_TopFrame.transform.localPosition = pos;
			pos = m_BottomFrame.transform.localPosition;
			pos.z = m_BottomFrameZ;
			m_BottomFrame.transform.localPosition = pos;
			
            if (revealSendChallengeButton)
            {
                m_BubbleText.ShowSendChallengeButton();
            }
			
			yield return StartCoroutine(m_ElementsToHide.FadeIn(c_FadeTime, false));
			
			m_Input.BlockControls(false);
            
            Exit();
        }
		
		/// <summary>
		/// Slides the chosen row left by the curve value times 4000 over m_RowAnimationPeriod
		/// seconds; phase is clamped to 1, so the last frame uses the curve's end value.
		/// </summary>
		private IEnumerator RowAnimation(CChallengesRow row)
		{
			if (row != null)
			{
				Vector3 pos = row.transform.localPosition;
				float initialPosition = pos.x;
				float phase = 0f;
				while (phase < 1f)
				{
					phase = Mathf.Clamp01(phase + Time.deltaTime / m_RowAnimationPeriod);
                    pos.x = initialPosition - m_RowAnimation.Evaluate(phase) * c_RowAnimationDistance;
					row.transform.localPosition = pos;
                    yield return 0;
				}
			}
		}
        
        /// <summary>
        /// A friend counts as beatable if they have no classic score or a score strictly below the
        /// player's total. Example: scores 500, 1200 and no score against a total of 1000 give
        /// friendsWithScore 2 and friendsWithLessScore 2, so the button is shown.
        /// </summary>
        private void ScoresRetrieved(object sender, EventArgs args)
        {
            int playerScore = CStatistics.GetTotalScore(EGameMode.CLASSIC);
            List<GameCenterPlayerData> friends = m_GameCenter.GetFriends();
            int friendsWithScore = 0;
            int friendsWithLessScore = 0;
            foreach (GameCenterPlayerData player in friends)
            {
                if (player.ClassicScore != null)
                {
                    friendsWithScore++;
                    if (playerScore > player.ClassicScore.value)
                    {
                        friendsWithLessScore++;
                    }
                }
                else
                {
                    friendsWithLessScore++;
                }
            }
            if (friendsWithLessScore > 0)
            {
                m_DataLoadedAndCanChallenge = true;
                m_BubbleText.ShowSendChallengeButton();
            }
            CEventHelper.LogChallengesDataLoad(friends.Count, friendsWithScore, friendsWithLessScore);
        }
        
        private void ProfilePhotoLoaded(object sender, EventArgs args)
        {
            if (m_Rows.Count > 0)
            {
                UpdateList();
            }
        }
        
		/// <summary>
		/// Sort order: friends with scores first by ascending rank, then friends without a score;
		/// two unscored friends compare equal.
		/// </summary>
		private int ComparePlayerScore(GameCenterPlayerData x, GameCenterPlayerData y)
		{
			if (x.ClassicScore != null && y.ClassicScore != null)
			{
				return x.ClassicScore.rank.CompareTo(y.ClassicScore.rank);
			}
			if (x.ClassicScore == null && y.ClassicScore != null)
			{
				return 1;
			}
			if (x.ClassicScore != null && y.ClassicScore == null)
			{
				return -1;
			}
			return 0;
		}
        
		private void UpdateList()
		{
            int totalScore = CStatistics.GetTotalScore(EGameMode.CLASSIC);
			List<GameCenterPlayerData> friends = m_GameCenter.GetFriends();
            // Already challenged friends are removed before splitting, so they appear in neither
            // section.
            friends.RemoveAll(a => m_challengedPlayers.Contains(a.Player.playerId));
			friends.Sort(ComparePlayerScore);
			
			List<GameCenterPlayerData> playerLeaders = new List<GameCenterPlayerData>();
			List<GameCenterPlayerData> playerChallengers = new List<GameCenterPlayerData>();
			foreach (GameCenterPlayerData player in friends)
			{
				// Ties count as leaders: a friend whose score equals the player's total cannot be
				// challenged. Friends without a score always become challengers.
				if (player.ClassicScore != null && player.ClassicScore.value >= totalScore)
				{
					playerLeaders.Add(player);
				}
				else
				{
					playerChallengers.Add(player);
				}
			}
            
			m_SendChallengeText.gameObject.SetActiveRecursively(false);
			m_ScoreText.gameObject.SetActiveRecursively(false);
			m_LeadersText.gameObject.SetActiveRecursively(false);
			
			// Running y of the next item, decreasing downward. Each section header takes 200 and
			// each row takes 250.
			int position = -125;
			if (playerChallengers.Count > 0)
			{
				position -= 200;
				m_SendChallengeText.gameObject.SetActiveRecursively(true);
				m_ScoreText.gameObject.SetActiveRecursively(true);
                m_ScoreText.text = FormatScore(CStatistics.GetTotalScore(EGameMode.CLASSIC));
				m_ScoreText.Commit();
			}
			
			DestroyRows();
			// Collider list is rebuilt from scratch so only the rows added below can be hit by
			// GetTouchedGO.
			m_TouchManager.m_Colliders.Clear();
			
			AddListRows(playerChallengers, ref position, true);
			
			if (playerLeaders.Count > 0)
			{
				// The leaders header is placed 28 above the slot it reserves before the leader
				// rows.
				m_LeadersText.transform.localPosition = new Vector3(m_LeadersText.transform.localPosition.x, position + 28, m_LeadersText.transform.localPosition.z);
				m_LeadersText.gameObject.SetActiveRecursively(true);
				position -= 200;
			}
			
			AddListRows(playerLeaders, ref position, false);
			
			// Example: two challengers and one leader end at position -1275, giving range 1150 and
			// a drag range of (575, 575), so the list cannot scroll. A range of 1400 gives (600,
			// 850), allowing 250 of scrolling.
			int range = -position - 125;
			m_DragRange = (range > 1150) ? new Vector2(600f, 600 + (range - 1150)) : new Vector2(range / 2, range / 2);
            // Clamping the current anchor keeps the scroll position valid when the list shrinks
            // after a rebuild.
            m_RowAnchor.localPosition = new Vector3(m_RowAnchor.localPosition.x, Mathf.Clamp(m_RowAnchor.localPosition.y, m_DragRange.x, m_DragRange.y), m_RowAnchor.localPosition.z);
		}
		
		private void AddListRows(List<GameCenterPlayerData> players, ref int position, bool touchable)
		{
			foreach (GameCenterPlayerData player in players)
			{
				GameObject obj = (GameObject)Instantiate(m_RowPrefab);
				CChallengesRow row = obj.GetComponent<CChallengesRow>();
				// Rows with no classic score show "0"; touchable is true only for the challengers
				// section.
				row.Setup(player.Player.playerId, player.ProfilePhotoPath, player.Player.displayName, player.ClassicScore == null ? "0" : player.ClassicScore.formattedValue, touchable);
				obj.transform.parent = m_RowAnchor;
				row.transform.localPosition = new Vector3(0f, position, 0f);
				m_Rows.Add(row);
				m_TouchManager.m_Colliders.Add(row.m_Collider);
				position -= 250;
			}
		}
		
		private void DestroyRows()
		{
			foreach (CChallengesRow row in m_Rows)
			{
				// Each row's own cleanup runs before its GameObject is destroyed.
				row.Destroy();
				Destroy(row.gameObject);
			}
			m_Rows.Clear();
		}
        
        private GameObject GetTouchedGO(Vector3 pos)
        {
            Ray ray = Camera.main.ScreenPointToRay(pos);
            GameObject hit;
            if (m_TouchManager.Raycast(ray, out hit))
            {
                return hit;
            }
            return null;
        }
        
        private void ClearHighlights()
        {
            foreach (CChallengesRow row in m_Rows)
            {
                row.SetHighlight(false);
            }
        }

        private void SetHorizontalPosition(Transform objectTransform, float x)
        {
            objectTransform.localPosition = new Vector3(x, objectTransform.localPosition.y, objectTransform.localPosition.z);
        }
        
		/// <summary>
		/// Groups digits in threes with dots and appends the "coins" suffix. Example: 1234567 gives
		/// ".567coins", then ".234.567coins", then "1.234.567coins"; the top group is not
		/// zero-padded because subScore equals score there. Zero gives "0coins".
		/// </summary>
		public static string FormatScore(int score)
		{
			bool negative = false;
			if (score < 0)
			{
				negative = true;
				score = -score;
			}
			string result = "coins";
			do
			{
				int subScore = score % 1000;
				if (subScore < score)
				{
					result = string.Format(".{0:000}{1}", subScore, result);
				}
				else
				{
					result = string.Format("{0}{1}", subScore, result);
				}
				score = score / 1000;
			} while (score > 0);
			if (negative)
			{
				result = '-' + result;
			}
			return result;
		}
		
		/// <summary>
		/// Textures are freed for rows that are not visible, then new loads start for visible rows
		/// without one, with no more than 3 loading at the same time across all rows.
		/// </summary>
		public void UpdateTextures()
		{
			foreach (CChallengesRow row in m_Rows)
			{
				if (!row.IsVisible() && row.IsTextureLoaded())
				{
					row.DestroyTexture();
				}
			}
			int loadingImages = 0;
            foreach(CChallengesRow row in m_Rows)
			{
				if (row.IsLoadingTexture())
				{
					loadingImages++;
				}
			}
			foreach (CChallengesRow row in m_Rows)
			{
				if (loadingImages >= 3)
				{
				    break;
				}
                if (row.IsVisible() && !row.IsTextureLoaded() && !row.IsLoadingTexture())
				{
					loadingImages++;
					row.LoadTexture();
				}
			}
		}
        
        # region IInput
        public void OnTouchDown(Vector3 pos)
        {
            // The drag anchor is reset on each touch so movement is measured from this touch's
            // start.
            m_DragAnchor = CInput.GetScreenPosition(pos, 0f);
            GameObject hit = GetTouchedGO(pos);
            if (hit != null)
            {
                CChallengesRow row = hit.GetComponent<CChallengesRow>();
                if (row != null && row.IsTouchable())
                {
                    row.SetHighlight(true);
                }
            }
        }
        
        public void OnTouchDown(Vector3 pos, int index)
        { }
        
        /// <summary>
        /// Highlights are cleared on every move; while dragging the list scrolls by the vertical
        /// change since the last move and no row is highlighted, otherwise the row under the finger
        /// is highlighted.
        /// </summary>
        public void OnTouchMove(Vector3 pos)
        {
            GameObject hit = null;
            
            ClearHighlights();
            
            Vector3 currentPosition = CInput.GetScreenPosition(pos, 0f);
            Vector3 difference = currentPosition - m_DragAnchor;
            
            if (!m_Dragging && difference.sqrMagnitude > c_DragThresholdSqr)
            {
                m_Dragging = true;
            }
            if (m_Dragging)
            {
                m_RowAnchor.localPosition = new Vector3(m_RowAnchor.localPosition.x, Mathf.Clamp(m_RowAnchor.localPosition.y + currentPosition.y - m_DragAnchor.y, m_DragRange.x, m_DragRange.y), m_RowAnchor.localPosition.z);
                m_DragAnchor = currentPosition;
            }
            else
            {
                hit = GetTouchedGO(pos);
            }
            
            if (hit != null)
            {
                CChallengesRow row = hit.GetComponent<CChallengesRow>();
                if (row != null && row.IsTouchable())
                {
                    row.SetHighlight(true);
                }
            }
        }
        
        public void OnTouchMove(Vector3 pos, int index)
        { }
        
        /// <summary>
        /// Repeats the move logic once more so a fast flick past the threshold still scrolls. A tap
        /// on empty space exits and reveals the send button; a tap on a touchable row sends the
        /// challenge; a tap on anything else does nothing.
        /// </summary>
        public void OnTouchUp(Vector3 pos)
        {
            GameObject hit = null;
            
            ClearHighlights();
            
            Vector3 currentPosition = CInput.GetScreenPosition(pos, 0f);
            Vector3 difference = currentPosition - m_DragAnchor;
            
            if (!m_Dragging && difference.sqrMagnitude > c_DragThresholdSqr)
            {
                m_Dragging = true;
            }
            if (m_Dragging)
            {
                m_RowAnchor.localPosition = new Vector3(m_RowAnchor.localPosition.x, Mathf.Clamp(m_RowAnchor.localPosition.y + currentPosition.y - m_DragAnchor.y, m_DragRange.x, m_DragRange.y), m_RowAnchor.localPosition.z);
                m_Dragging = false;
            }
            else
            {
                hit = GetTouchedGO(pos);
                if (hit == null)
                {
                    StartCoroutine(StartExit(null, true));
                }
            }
            
            if (hit != null)
            {
                CChallengesRow row = hit.GetComponent<CChallengesRow>();
                if (row != null && row.IsTouchable())
                {
                    CEventHelper.LogChallenges("ChallengeSended");
                    CPlatform.IssueScoreChallenge(CStatistics.GetTotalScore(EGameMode.CLASSIC), 0L, CPlatform.GetLeaderboardIdentifier(ELeaderboards.CLASSIC), new[] {row.GetPlayerID()}, "Beat me!");
                    m_challengedPlayers.Add(row.GetPlayerID());
                    // The button is offered again only if some other row is still touchable, that
                    // is, another friend remains to challenge.
                    bool sendChallengeButton = false;
                    foreach (CChallengesRow r in m_Rows)
                    {
                        if (r != row && r.IsTouchable())
                        {
                            sendChallengeButton = true;
                            break;
                        }
                    }
                    StartCoroutine(StartExit(row, sendChallengeButton));
                }
            }
        }
        
        public void OnTouchUp(Vector3 pos, int index)
        { }
        # endregion
}
