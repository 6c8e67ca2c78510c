/*
 * Keeps a table of Game Center friends with their profile photos and leaderboard scores, filled by
 * callbacks from CPlatform. Init registers the callbacks and starts authentication. On success,
 * achievements and friends are requested, and the friends callback rebuilds the table keyed by
 * player id. Photo and score callbacks then fill entries in that table and raise events for
 * listeners. RetrieveScores sends a request only once friends have loaded, and answers at once
 * while the table is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class CGameCenterHelper : MonoBehaviour
{
    private Dictionary<string, GameCenterPlayerData> m_Friends = new Dictionary<string, GameCenterPlayerData>();
    /// <summary>
    /// Keyed by player id and never cleared, so photo paths survive each rebuild of m_Friends.
    /// </summary>
    private Dictionary<string, string> m_CachedProfilePhotoPaths = new Dictionary<string, string>();
        
	public event System.EventHandler e_ScoresRetrievedEvent;
	public event System.EventHandler e_ProfilePhotoLoaded;

	/// <summary>
	/// Callbacks are registered before GamecenterAuthenticate, so no result can arrive unhandled.
	/// Achievement values go straight to the CAchievements that was passed in.
	/// </summary>
	public void Init(CAchievements achievements)
	{
        CPlatform.RegisterGamecenterAuthenticateFinished(GamecenterAuthenticateFinished);
        CPlatform.RegisterGamecenterAuthenticateFailed(GamecenterAuthenticateFailed);
        CPlatform.RegisterPlayerDataLoaded(GameCenterPlayerDataLoaded);
        CPlatform.RegisterLoadPlayerDataFailed(GameCenterLoadPlayerDataFailed);
        CPlatform.RegisterProfilePhotoLoaded(GameCenterProfilePhotoLoaded);
        CPlatform.RegisterProfilePhotoFailed(GameCenterProfilePhotoFailed);
        CPlatform.RegisterScoresLoaded(GameCenterScoresLoaded);
        CPlatform.RegisterRetrieveScoresFailed(GameCenterRetrieveScoresFailed);
        CPlatform.RegisterGetAchievementsFinished(achievements.LoadValues);
        CPlatform.RegisterGetAchievementsFailed(GetAchievementsFailed);
        CPlatform.RegisterReportScoreFailed(ReportScoreFailed);
        CPlatform.RegisterReportAchievementFailed(ReportAchievementFailed);
                
        CPlatform.GamecenterAuthenticate();
    }

    public void RetrieveScores(ELeaderboards leaderboard)
    {
        // Scores are cleared first so that friends missing from the new results show no score
        // instead of an old one.
        ClearScores();
        
        // With no friends or no authentication, listeners get the event at once with every score
        // null, so they never wait for a request that was not sent.
        if (m_Friends.Count <= 0 || !CPlatform.IsGamecenterAuthenticated())
        {
            if (e_ScoresRetrievedEvent != null)
            {
                e_ScoresRetrievedEvent(this, System.EventArgs.Empty);
            }
            return;
        }
        
        CPlatform.RetrieveScores(1, 100, CPlatform.GetLeaderboardIdentifier(leaderboard));
    }
    
    public List<GameCenterPlayerData> GetFriends()
    {
        // Returns a new list on each call, but its items are the same objects held in the table.
        List<GameCenterPlayerData> lst = new List<GameCenterPlayerData>();
        foreach (KeyValuePair<string, GameCenterPlayerData> pair in m_Friends)
        {
            lst.Add(pair.Value);
        }
        return lst;
    }
    
    private void ClearScores()
    {
        foreach (KeyValuePair<string, GameCenterPlayerData> pair in m_Friends)
        {
            pair.Value.ClassicScore = null;
            pair.Value.FastScore = null;            
        }
    }

    private void GamecenterAuthenticateFinished()
    {
        CPlatform.GetAchievements();
	    CPlatform.GetPlayerFriends();        
    }
    
    private void GamecenterAuthenticateFailed(string text)
    {
        Debug.Log("GamecenterAuthenticateFailed \"" + text + "\"");
    }

    private void GameCenterPlayerDataLoaded(List<GameCenterPlayer> players)
    {
        // The table is rebuilt from scratch on each load, and a repeated player id in the list
        // would make Add throw.
        m_Friends.Clear();

        if (players != null && players.Count > 0)
        {
            for (int i = 0; i < players.Count; i++) {
                string playerId = players[i].playerId;

                string profilePhotoPath = null;
                // On a miss TryGetValue leaves null, so the entry starts without a photo.
                m_CachedProfilePhotoPaths.TryGetValue(playerId, out profilePhotoPath);

                m_Friends.Add(playerId, new GameCenterPlayerData(players[i], profilePhotoPath));
            }
        }
    }
    
    private void GameCenterLoadPlayerDataFailed(string msg)
    {
        Debug.Log("GameCenterLoadPlayerDataFailed: " + msg);
    }
    
    private void GameCenterProfilePhotoLoaded(string path)
    {
        // Every friend is checked, and the event fires once for each friend whose expected
        // filename matches the path.
        foreach (KeyValuePair<string, GameCenterPlayerData> pair in m_Friends)
        {
            if (pair.Value.TryAssignProfilePhoto(path))
            {
                string pathUrl = pair.Value.ProfilePhotoPath;
                string identifier = pair.Value.Player.playerId;

                // Stores or overwrites the path for this player so that a later friends reload can
                // reuse it.
                if (m_CachedProfilePhotoPaths.ContainsKey(identifier))
                {
                    m_CachedProfilePhotoPaths[identifier] = pathUrl;
                }
                else
                {
                    m_CachedProfilePhotoPaths.Add(identifier, pathUrl);
                }

                if (e_ProfilePhotoLoaded != null)
                {
                    e_ProfilePhotoLoaded(this, System.EventArgs.Empty);
                }
            }
        }      
    }
    
    private void GameCenterProfilePhotoFailed(string msg)
    {
        Debug.Log("GameCenterProfilePhotoFailed: " + msg);
    }
    
    
    private void GameCenterScoresLoaded(List<GameCenterScore> scores)
    {
        foreach (GameCenterScore score in scores)
        {
            GameCenterPlayerData playerData;
            // Scores for players not in the table are dropped.
            if (m_Friends.TryGetValue(score.playerId, out playerData))
            {
                // Both checks run on each score, matched on the leaderboard identifier, so a score
                // lands only in the field for its own board.
                if (score.category == CPlatform.GetLeaderboardIdentifier(ELeaderboards.CLASSIC))
                {
                    playerData.ClassicScore = score;
                }
                if (score.category == CPlatform.GetLeaderboardIdentifier(ELeaderboards.FAST))
                {
                    playerData.FastScore = score;
                }
            }
        }

        // Raised once after all scores are placed, even when none matched a friend.
        if (e_ScoresRetrievedEvent != null)
        {
            e_ScoresRetrievedEvent(this, System.EventArgs.Empty);
        }
    }
    
    private void GameCenterRetrieveScoresFailed(string msg)
    {
        Debug.Log("GameCenterRetrieveScoresFailed: " + msg);
        // Listeners are not left waiting when the scores cannot be had.
        if (e_ScoresRetrievedEvent != null)
        {
            e_ScoresRetrievedEvent(this, System.EventArgs.Empty);
        }
    }
    
    private void GetAchievementsFailed(string text)
    {
        Debug.Log("GetAchievementsFailed \"" + text + "\"");
    }
        
    private void ReportScoreFailed(string msg)
    {
        Debug.Log("ReportScoreFailed \"" + msg + "\"");
        // Report failures are also sent as analytics errors, while the other failures are only
        // written to the debug log.
        CEventHelper.LogError("ReportScoreFailed", msg);
    }
    
    private void ReportAchievementFailed(string msg)
    {
        Debug.Log("ReportAchievementFailed \"" + msg + "\"");
        CEventHelper.LogError("ReportAchievementFailed", msg);
    }
}

public class GameCenterPlayerData
{
    public GameCenterPlayer Player;
    public string ProfilePhotoPath;
    private string ExpectedFilename;

    public GameCenterScore ClassicScore;
    public GameCenterScore FastScore;
    
    public GameCenterPlayerData(GameCenterPlayer player, string profilePhotoPath)
    {
        this.Player = player;
        this.ProfilePhotoPath = profilePhotoPath;

        // Only the first colon is removed: "G:123" becomes "G123", and "A:B:C" becomes "AB:C".
        int firstIdx = player.playerId.IndexOf(":");
        this.ExpectedFilename = firstIdx >= 0 ? player.playerId.Remove(firstIdx, 1) : player.playerId;
    }

    public bool TryAssignProfilePhoto(string path)
    {
        // Directory and extension are ignored, e.g. "/tmp/G123.png" compares as "G123". The path is
        // kept as a file URL, the form the cache holds and WWW loads.
        string filename = System.IO.Path.GetFileNameWithoutExtension(path);
        if (filename == ExpectedFilename)
        {
            this.ProfilePhotoPath = "file://" + path;
            return true;
        }
        return false;
    }
}
