// Stand-in for the Game Center plugin. A local player signs in; reported scores and achievements
// are kept and read back; friends and their scores come from the file named by FriendsFile (none
// by default), one friend a line: player id, display name, then any number of leaderboard=score,
// tab-separated. Challenges and the achievements view are printed.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public enum GameCenterLeaderboardTimeScope
{
	Today,
	Week,
	AllTime
}

public class GameCenterPlayer
{
	public string playerId;
	public string displayName;
}

public class GameCenterScore
{
	public string category;
	public string formattedValue;
	public long value;
	public string playerId;
	public int rank;
}

public class GameCenterAchievement
{
	public string identifier;
	public bool completed;
	public float percentComplete;
}

public static class GameCenterManager
{
	public static event Action playerAuthenticated;
	public static event Action<string> playerFailedToAuthenticate;
	public static event Action<List<GameCenterPlayer>> playerDataLoaded;
	public static event Action<string> loadPlayerDataFailed;
	public static event Action<string> profilePhotoLoaded;
	public static event Action<string> profilePhotoFailed;
	public static event Action<List<GameCenterScore>> scoresLoaded;
	public static event Action<string> retrieveScoresFailed;
	public static event Action<List<GameCenterAchievement>> achievementsLoaded;
	public static event Action<string> loadAchievementsFailed;
	public static event Action<string> reportAchievementFinished;
	public static event Action<string> reportAchievementFailed;
	public static event Action<string> reportScoreFinished;
	public static event Action<string> reportScoreFailed;
	public static event Action resetAchievementsFinished;
	public static event Action<string> resetAchievementsFailed;

	internal static void PlayerAuthenticated() { if (playerAuthenticated != null) playerAuthenticated(); }
	internal static void PlayerDataLoaded(List<GameCenterPlayer> p) { if (playerDataLoaded != null) playerDataLoaded(p); }
	internal static void ScoresLoaded(List<GameCenterScore> s) { if (scoresLoaded != null) scoresLoaded(s); }
	internal static void AchievementsLoaded(List<GameCenterAchievement> a) { if (achievementsLoaded != null) achievementsLoaded(a); }
	internal static void ReportAchievementFinished(string id) { if (reportAchievementFinished != null) reportAchievementFinished(id); }
	internal static void ReportScoreFinished(string id) { if (reportScoreFinished != null) reportScoreFinished(id); }
	internal static void ResetAchievementsFinished() { if (resetAchievementsFinished != null) resetAchievementsFinished(); }
}

public static class GameCenterBinding
{
	public const string LocalPlayerId = "G:local";

	/// <summary>
	/// Friends file, or null for no friends.
	/// </summary>
	public static string FriendsFile;

	static bool s_Authenticated;
	static readonly Dictionary<string, GameCenterAchievement> s_Achievements = new Dictionary<string, GameCenterAchievement>();
	static readonly Dictionary<string, long> s_Scores = new Dictionary<string, long>();

	public static void authenticateLocalPlayer()
	{
		// Sign-in always succeeds here, one frame later, and playerFailedToAuthenticate is never
		// raised, unlike Game Center, where authentication can fail or need the player's input.
		PluginQueue.Later(() =>
		{
			s_Authenticated = true;
			UnityStub.Engine.Output("Game Center: signed in as " + LocalPlayerId);
			GameCenterManager.PlayerAuthenticated();
		});
	}

	public static bool isPlayerAuthenticated() { return s_Authenticated; }

	public static void showCompletionBannerForAchievements() { }

	public static void showAchievements()
	{
		List<string> lines = new List<string>();
		foreach (GameCenterAchievement a in s_Achievements.Values)
		{
			lines.Add(a.identifier + " " + a.percentComplete + "%");
		}
		UnityStub.Engine.Output("Game Center achievements: " + (lines.Count == 0 ? "none" : string.Join(", ", lines.ToArray())));
	}

	public static void getAchievements()
	{
		List<GameCenterAchievement> list = new List<GameCenterAchievement>(s_Achievements.Values);
		PluginQueue.Later(() => GameCenterManager.AchievementsLoaded(list));
	}

	public static void reportAchievement(string identifier, float percentComplete)
	{
		s_Achievements[identifier] = new GameCenterAchievement { identifier = identifier, completed = percentComplete >= 100f, percentComplete = percentComplete };
		PluginQueue.Later(() => GameCenterManager.ReportAchievementFinished(identifier));
	}

	public static void resetAchievements()
	{
		s_Achievements.Clear();
		PluginQueue.Later(GameCenterManager.ResetAchievementsFinished);
	}

	/// <summary>
	/// The leaderboard keeps the player's best score.
	/// </summary>
	public static void reportScore(long score, string leaderboardId)
	{
		long best;
		if (!s_Scores.TryGetValue(leaderboardId, out best) || score > best)
		{
			s_Scores[leaderboardId] = score;
		}
		UnityStub.Engine.Log.WriteLine("Game Center: score " + score + " reported to " + leaderboardId);
		PluginQueue.Later(() => GameCenterManager.ReportScoreFinished(leaderboardId));
	}

	static List<string[]> ReadFriends()
	{
		List<string[]> friends = new List<string[]>();
		if (FriendsFile != null && File.Exists(FriendsFile))
		{
			foreach (string line in File.ReadAllLines(FriendsFile))
			{
				string[] fields = line.Split('\t');
				if (fields.Length >= 2 && fields[0].Length > 0)
				{
					friends.Add(fields);
				}
			}
		}
		return friends;
	}

	/// <summary>
	/// The image flags are ignored and no photo is ever loaded, so profilePhotoLoaded and
	/// profilePhotoFailed never fire here.
	/// </summary>
	public static void retrieveFriends(bool loadProfileImages, bool loadHiResImages)
	{
		List<GameCenterPlayer> players = new List<GameCenterPlayer>();
		foreach (string[] f in ReadFriends())
		{
			players.Add(new GameCenterPlayer { playerId = f[0], displayName = f[1] });
		}
		PluginQueue.Later(() => GameCenterManager.PlayerDataLoaded(players));
	}

	/// <summary>
	/// The player's and the friends' scores on the leaderboard, ranked from 1 by value, then the
	/// ranks from start to end.
	/// </summary>
	public static void retrieveScores(bool friendsOnly, GameCenterLeaderboardTimeScope timeScope, int start, int end, string leaderboardId)
	{
		List<GameCenterScore> scores = new List<GameCenterScore>();
		long own;
		if (s_Scores.TryGetValue(leaderboardId, out own))
		{
			scores.Add(new GameCenterScore { playerId = LocalPlayerId, value = own });
		}
		foreach (string[] f in ReadFriends())
		{
			for (int i = 2; i < f.Length; i++)
			{
				long value;
				if (f[i].StartsWith(leaderboardId + "=") && long.TryParse(f[i].Substring(leaderboardId.Length + 1), out value))
				{
					scores.Add(new GameCenterScore { playerId = f[0], value = value });
				}
			}
		}
		scores.Sort((a, b) => b.value.CompareTo(a.value));
		List<GameCenterScore> page = new List<GameCenterScore>();
		for (int i = 0; i < scores.Count; i++)
		{
			scores[i].rank = i + 1;
			scores[i].category = leaderboardId;
			scores[i].formattedValue = scores[i].value.ToString();
			if (scores[i].rank >= start && scores[i].rank <= end)
			{
				page.Add(scores[i]);
			}
		}
		PluginQueue.Later(() => GameCenterManager.ScoresLoaded(page));
	}

	/// <summary>
	/// The challenge is only printed, and no player is sent anything.
	/// </summary>
	public static void issueScoreChallenge(long score, long context, string leaderboardId, string[] playerIds, string message)
	{
		UnityStub.Engine.Output("Game Center challenge: " + score + " on " + leaderboardId + " to " + string.Join(", ", playerIds) + ": " + message);
	}
}
