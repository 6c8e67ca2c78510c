/*
 * Builds analytics events and sends them to CPlatform.LogEvent. Each public Log method clears the
 * shared static dictionary, fills it with string pairs, and passes it with an event name. The
 * pairs come from the private Add helpers or from direct Add calls. The game mode comes either
 * from an argument or from CGameSettings.GameMode at the moment of the call. Because one
 * dictionary is reused, its contents describe only the latest event, and Clear has to come before
 * any Add.
 */
using System;
using System.Collections.Generic;

public class CEventHelper
{    
    /// <summary>
    /// Every Log method shares this dictionary, and it is public, so other code can read it.
    /// Dictionary.Add throws ArgumentException on a repeated key, which is why each method clears
    /// it first and adds each key at most once.
    /// </summary>
    public static Dictionary<string, string> m_parameters = new Dictionary<string,string>();

    /// <summary>
    /// Takes the mode explicitly, for events about a mode other than the current one, as
    /// LogContainerClick uses it.
    /// </summary>
    private static void AddGameModeName(EGameMode gameMode)
    {
        m_parameters.Add("GameMode", gameMode.ToString());
    }

    /// <summary>
    /// Reads the current mode from CGameSettings at the moment of logging, not when the event
    /// began.
    /// </summary>
    private static void AddGameModeName()
    {
        m_parameters.Add("GameMode", CGameSettings.GameMode.ToString());
    }
    
    private static void AddLevelPack(string levelPack)
    {
        m_parameters.Add("LevelPack", levelPack);
    }
    
    private static void AddLevel(int level)
    {
        m_parameters.Add("Level", level.ToString());
    }

    private static void AddPowerup(string name)
    {
        m_parameters.Add("Powerup", name);
    }

    private static void AddItemIndex(int itemIndex)
    {
        m_parameters.Add("ItemIndex", itemIndex.ToString());        
    }

    private static void AddGameState(string gameState)
    {
        m_parameters.Add("GameState", gameState);
    }

    public static void LogPowerupUsed(string name, string levelPack, int level)
    {
        m_parameters.Clear();
        
        AddPowerup(name);
        AddGameModeName();
        AddLevelPack(levelPack);
        AddLevel(level);

        CPlatform.LogEvent("Powerup Used", CEventHelper.m_parameters);
    }

    public static void LogLevelReplay(string gamestate, string levelPack, int level)
    {
        m_parameters.Clear();

        AddGameModeName();
        AddLevelPack(levelPack);
        AddLevel(level);
        AddGameState(gamestate);
        // GameLocation joins mode, pack and level with spaces so that one field carries the whole
        // location. With mode CLASSIC, pack "Pack1" and level 3 it is "CLASSIC Pack1 3".
        m_parameters.Add("GameLocation", String.Format("{0} {1} {2}", CGameSettings.GameMode, levelPack, level));

        CPlatform.LogEvent("Replay", CEventHelper.m_parameters);        
    }

    public static void LogLevelQuit(string gamestate, string levelPack, int level)
    {
        m_parameters.Clear();

        AddGameModeName();
        AddLevelPack(levelPack);
        AddLevel(level);
        AddGameState(gamestate);
        m_parameters.Add("GameLocation", String.Format("{0} {1} {2}", CGameSettings.GameMode, levelPack, level));

        CPlatform.LogEvent("Quit", CEventHelper.m_parameters);        
    }
             
    public static void LogFastModePlay(int itemIndex, string levelPack, int level)
    {
        m_parameters.Clear();

        AddGameModeName();
        AddLevelPack(levelPack);
        AddLevel(level);
        AddItemIndex(itemIndex);

        CPlatform.LogEvent("FastMode", CEventHelper.m_parameters);                
    }

    public static void LogUnlockScreen(bool fromMain, string action, string result)
    {
        m_parameters.Clear();

        m_parameters.Add("Source", fromMain ? "Main menu" : "Gameplay");
        m_parameters.Add("Action", action);
        m_parameters.Add("Result", result);
        // Joined repeats the three values in one field, using shorter source words. With fromMain
        // true, action "Open" and result "Cancel" it gives "Main Open Cancel".
        m_parameters.Add("Joined", String.Format("{0} {1} {2}", fromMain ? "Main" : "Game", action, result));

        CPlatform.LogEvent("Unlock", CEventHelper.m_parameters);                        
    }

    public static void LogGameplayProgress(string levelPack, int level)
    {
        m_parameters.Clear();

        AddGameModeName();
        AddLevelPack(levelPack);
        AddLevel(level);
        // Both values are read at logging time: the total score comes from CStatistics for the
        // CLASSIC mode, and the balance from CStore's coin count.
        m_parameters.Add("CoinsGained", CStatistics.GetTotalScore(EGameMode.CLASSIC).ToString());
        m_parameters.Add("Balance", CStore.GetCoinsCount().ToString());
        m_parameters.Add("GameLocation", String.Format("{0} {1} {2}", CGameSettings.GameMode.ToString(), levelPack, level));

        CPlatform.LogEvent("GameplayProgress", CEventHelper.m_parameters);                                
    }

    public static void LogInApp(string name, string result, string levelPack, int level)
    {
        m_parameters.Clear();

        AddGameModeName();
        AddLevelPack(levelPack);
        AddLevel(level);
        
        m_parameters.Add("Name", name);
        m_parameters.Add("Result", result);

        CPlatform.LogEvent("InApp", CEventHelper.m_parameters);        
    }

    public static void LogPowerupPurchase(string name, string levelPack, int level)
    {
        m_parameters.Clear();

        AddGameModeName();
        AddLevelPack(levelPack);
        AddLevel(level);
        
        // Here the powerup is added after the location keys, but key order does not matter, since
        // each key is added once.
        AddPowerup(name);
        
        CPlatform.LogEvent("PowerupPurchase", CEventHelper.m_parameters);        
    }

    public static void LogContainerClick(EGameMode gameMode)
    {
        m_parameters.Clear();

        AddGameModeName(gameMode);

        CPlatform.LogEvent("Container Click", CEventHelper.m_parameters);        
    }

    // Log a crash. isCactus indicates isCactus crash (name will be overriden).
    // Otherwise, assumes item names are "{item} {something}" and removes the something. (e.g. "TopHat WhiteFedora" -> "TopHat")
    public static void LogItemCrash(bool isCactus, string name, string levelPack, int level)
    {           
        // A space at index 0 leaves the name whole, as does a name with no space, so "Boots" is
        // logged as "Boots".
        if (!isCactus)
        {
            int index = name.IndexOf(' ');        
            if (index > 0)
            {
                name = name.Substring(0, index);
            }
        }
        else
        {
            name = "cactus";
        }

        // The dictionary is cleared only after the name is worked out, so the name logic never
        // touches it.
        m_parameters.Clear();

        m_parameters.Add("Item", name);
        m_parameters.Add("GameLocation", String.Format("{0} {1} {2}", CGameSettings.GameMode, levelPack, level));
        // Crash adds the item name to the location string, e.g. "CLASSIC Pack1 3 cactus" for a
        // cactus crash.
        m_parameters.Add("Crash", String.Format("{0} {1} {2} {3}", CGameSettings.GameMode, levelPack, level, name));

        CPlatform.LogEvent("ItemCrash", CEventHelper.m_parameters);        
    }

    public static void LogRewards(string action)
    {
        m_parameters.Clear();
        m_parameters.Add("Action", action);

        CPlatform.LogEvent("Rewards", CEventHelper.m_parameters);                
    }

    public static void LogChallenges(string action)
    {
        m_parameters.Clear();
        m_parameters.Add("Action", action);

        CPlatform.LogEvent("Challenges", CEventHelper.m_parameters);        
    }

    public static void LogChallengesDataLoad(int friendCount, int friendsWithScore, int challengableFriends)
    {
        m_parameters.Clear();

        string result = null;

        // The checks run in order and the first zero decides. With friendCount 5, friendsWithScore
        // 0 and challengableFriends 0 the result is "NoFriendsWithScore", not "Unavailable".
        if (friendCount == 0)
        {
            result = "NoFriends";
        }
        else if (friendsWithScore == 0)
        {
            result = "NoFriendsWithScore";
        }
        else if (challengableFriends == 0)
        {
            result = "Unavailable";
        }
        else
        {
            result = "Available";
        }

        m_parameters.Add("Result", result);
        // The raw counts are logged beside the result, so the result can be checked against them.
        m_parameters.Add("FriendCount", friendCount.ToString());
        m_parameters.Add("FriendsWithScore", friendsWithScore.ToString());
        m_parameters.Add("ChallengableFriends", challengableFriends.ToString());

        CPlatform.LogEvent("ChallengesDataLoad", CEventHelper.m_parameters);        
    }

    public static void LogTapjoy(string action)
    {
        m_parameters.Clear();
        m_parameters.Add("Action", action);

        CPlatform.LogEvent("Tapjoy", CEventHelper.m_parameters);                
    }

    public static void LogSkipRound(string result)
    {
        m_parameters.Clear();
        m_parameters.Add("Result", result);

        CPlatform.LogEvent("Tapjoy", CEventHelper.m_parameters);                        
    }

    public static void LogError(string source, string info)
    {        
        m_parameters.Clear();
        m_parameters.Add("Source", source);
        m_parameters.Add("Info", info);
        // Joined puts source and info in one field separated by a space, e.g. "ReportScoreFailed
        // timeout".
        m_parameters.Add("Joined", String.Format("{0} {1}", source, info));       
        
        CPlatform.LogEvent("LoggedError", CEventHelper.m_parameters);                                
    }  
}
