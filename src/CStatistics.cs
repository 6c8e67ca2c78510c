/*
 * Keeps player statistics for the classic, kids and fast game modes in three static structs and
 * stores them through Unity's PlayerPrefs, under keys made of a mode prefix plus a field name,
 * such as "Classic_TotalScore". Load fills all three structs from the stored keys and falls back
 * to defaults where a key is missing. The Set, Add, CheckOrSet and Get methods then change or read
 * only these in-memory copies. Values reach storage only when Save writes one mode's keys and
 * flushes, or when SaveLevelStats writes the current level's pickup counters without flushing;
 * Reset deletes every key and reloads the defaults.
 */
using UnityEngine;

public static class CStatistics
{
    /// <summary>
    /// Key suffixes shared by all modes. Renaming any of these strings makes Load miss the value
    /// already stored under the old key and fall back to the default, so existing players would
    /// lose that statistic.
    /// </summary>
    private const string c_ActLevelPackName = "ActLevelPack";
    private const string c_ActLevelName = "ActLevel";
    private const string c_ActLevelCoinsPickedUpName = "ActLevelCoinsPickedUp";
    private const string c_ActLevelRepairsPickedUpName = "ActLevelRepairsPickedUp";
    private const string c_ActLevelTimeWarpsPickedUpName = "ActLevelTimeWarpsPickedUp";
    private const string c_ActLevelHintsPickedUpName = "ActLevelHintsPickedUp";
    /// <summary>
    /// Mode prefixes added in front of the suffixes above. Classic and kids use the same set of
    /// suffixes, so only the prefix keeps their stored values apart.
    /// </summary>
    private const string c_ClassicPrefix = "Classic_";
    private const string c_KidsPrefix = "Kids_";
    /// <summary>
    /// Fast mode stores no act-level, pickup or LevelsDone keys, but it is the only mode that has a
    /// BestProgress key.
    /// </summary>
    private const string c_FastPrefix = "Fast_";
    private const string c_LevelsDoneName = "LevelsDone";
    private const string c_TotalScoreName = "TotalScore";
    private const string c_BestRoundName = "BestRound";
    private const string c_PowerupsUsedName = "PowerupsUsed";
    private const string c_TimeSpentName = "TimeSpent";
    private const string c_ShieldHitsName = "ShieldHits";
    private const string c_ItemsCollectedName = "ItemsCollected";
    private const string c_BestProgressName = "BestProgress";

    /// <summary>
    /// In-memory copy of the classic-mode statistics, kept between Load and Save; each field
    /// matches one Classic_ key.
    /// </summary>
    private struct TClassicStats
    {
        /// <summary>
        /// Null after construction and until Load runs, because the struct initializer leaves
        /// reference fields at their default; Load then fills it with the stored pack name or "2
        /// tubes".
        /// </summary>
        public string ActLevelPack;
        /// <summary>
        /// Zero until Load runs, but Load defaults it to 1 when no key exists, so a fresh profile
        /// starts at level 1 and not at 0.
        /// </summary>
        public int ActLevel;
        /// <summary>
        /// The four ActLevel...PickedUp counters cover only the level in progress; SaveLevelStats
        /// writes just these four, apart from a full Save.
        /// </summary>
        public int ActLevelCoinsPickedUp;
        public int ActLevelRepairsPickedUp;
        public int ActLevelTimeWarpsPickedUp;
        public int ActLevelHintsPickedUp;
        public int LevelsDone;
        public int TotalScore;
        public int BestRound;
        public int PowerupsUsed;
        /// <summary>
        /// Float, written with SetFloat and read with GetFloat; its unit is whatever callers pass
        /// to SetTimeSpent and AddTimeSpent.
        /// </summary>
        public float TimeSpent;
        public int ShieldHits;
        public int ItemsCollected;
    }

    /// <summary>
    /// Same layout as TClassicStats but a separate type and instance, so kids progress never shares
    /// values with classic; Load gives it a different default pack.
    /// </summary>
    private struct TKidsStats
    {
        public string ActLevelPack;
        public int ActLevel;
        public int ActLevelCoinsPickedUp;
        public int ActLevelRepairsPickedUp;
        public int ActLevelTimeWarpsPickedUp;
        public int ActLevelHintsPickedUp;
        public int LevelsDone;
        public int TotalScore;
        public int BestRound;
        public int PowerupsUsed;
        public float TimeSpent;
        public int ShieldHits;
        public int ItemsCollected;
    }

    /// <summary>
    /// Fast-mode record with no level pack, level index, level pickups or LevelsDone. Apart from
    /// Load, CheckOrSetBestProgress is the only method that changes its BestProgress, and it only
    /// raises it.
    /// </summary>
    private struct TFastStats
    {
        public int TotalScore;
        public int BestRound;
        public int PowerupsUsed;
        public float TimeSpent;
        public int ShieldHits;
        public int ItemsCollected;
        public float BestProgress;
    }

    /// <summary>
    /// These are static struct fields, so an assignment such as s_ClassicStats.ActLevel = x writes
    /// straight into the stored instance. Copying one into a local variable and editing the copy
    /// would leave these fields unchanged. Their values stay at type defaults until Load runs.
    /// </summary>
    private static TClassicStats s_ClassicStats = new TClassicStats();
    private static TKidsStats s_KidsStats = new TKidsStats();
    private static TFastStats s_FastStats = new TFastStats();

    /// <summary>
    /// Reads every key for all three modes in one pass, using GetString, GetInt or GetFloat to
    /// match the setter Save uses for each key. A missing key yields the given default: 1 for
    /// ActLevel, the pack names below, and zero for everything else. Any in-memory changes not yet
    /// saved are overwritten, so calling it mid-session discards them.
    /// </summary>
    public static void Load()
    {
        // Example: on a first run there is no Classic_ActLevelPack key, so the classic pack
        // becomes "2 tubes".
        s_ClassicStats.ActLevelPack = PlayerPrefs.GetString(c_ClassicPrefix + c_ActLevelPackName, "2 tubes");
        s_ClassicStats.ActLevel = PlayerPrefs.GetInt(c_ClassicPrefix + c_ActLevelName, 1);
        s_ClassicStats.ActLevelCoinsPickedUp = PlayerPrefs.GetInt(c_ClassicPrefix + c_ActLevelCoinsPickedUpName, 0);
        s_ClassicStats.ActLevelRepairsPickedUp = PlayerPrefs.GetInt(c_ClassicPrefix + c_ActLevelRepairsPickedUpName, 0);
        s_ClassicStats.ActLevelTimeWarpsPickedUp = PlayerPrefs.GetInt(c_ClassicPrefix + c_ActLevelTimeWarpsPickedUpName, 0);
        s_ClassicStats.ActLevelHintsPickedUp = PlayerPrefs.GetInt(c_ClassicPrefix + c_ActLevelHintsPickedUpName, 0);
        s_ClassicStats.LevelsDone = PlayerPrefs.GetInt(c_ClassicPrefix + c_LevelsDoneName, 0);
        s_ClassicStats.TotalScore = PlayerPrefs.GetInt(c_ClassicPrefix + c_TotalScoreName, 0);
        s_ClassicStats.BestRound = PlayerPrefs.GetInt(c_ClassicPrefix + c_BestRoundName, 0);
        s_ClassicStats.PowerupsUsed = PlayerPrefs.GetInt(c_ClassicPrefix + c_PowerupsUsedName, 0);
        s_ClassicStats.TimeSpent = PlayerPrefs.GetFloat(c_ClassicPrefix + c_TimeSpentName, 0.0f);
        s_ClassicStats.ShieldHits = PlayerPrefs.GetInt(c_ClassicPrefix + c_ShieldHitsName, 0);
        s_ClassicStats.ItemsCollected = PlayerPrefs.GetInt(c_ClassicPrefix + c_ItemsCollectedName, 0);

        // Kids reads the same suffixes under its own prefix; a fresh profile starts on the pack
        // "kids 2 tubes" at level 1.
        s_KidsStats.ActLevelPack = PlayerPrefs.GetString(c_KidsPrefix + c_ActLevelPackName, "kids 2 tubes");
        s_KidsStats.ActLevel = PlayerPrefs.GetInt(c_KidsPrefix + c_ActLevelName, 1);
        s_KidsStats.ActLevelCoinsPickedUp = PlayerPrefs.GetInt(c_KidsPrefix + c_ActLevelCoinsPickedUpName, 0);
        s_KidsStats.ActLevelRepairsPickedUp = PlayerPrefs.GetInt(c_KidsPrefix + c_ActLevelRepairsPickedUpName, 0);
        s_KidsStats.ActLevelTimeWarpsPickedUp = PlayerPrefs.GetInt(c_KidsPrefix + c_ActLevelTimeWarpsPickedUpName, 0);
        s_KidsStats.ActLevelHintsPickedUp = PlayerPrefs.GetInt(c_KidsPrefix + c_ActLevelHintsPickedUpName, 0);
        s_KidsStats.LevelsDone = PlayerPrefs.GetInt(c_KidsPrefix + c_LevelsDoneName, 0);
        s_KidsStats.TotalScore = PlayerPrefs.GetInt(c_KidsPrefix + c_TotalScoreName, 0);
        s_KidsStats.BestRound = PlayerPrefs.GetInt(c_KidsPrefix + c_BestRoundName, 0);
        s_KidsStats.PowerupsUsed = PlayerPrefs.GetInt(c_KidsPrefix + c_PowerupsUsedName, 0);
        s_KidsStats.TimeSpent = PlayerPrefs.GetFloat(c_KidsPrefix + c_TimeSpentName, 0.0f);
        s_KidsStats.ShieldHits = PlayerPrefs.GetInt(c_KidsPrefix + c_ShieldHitsName, 0);
        s_KidsStats.ItemsCollected = PlayerPrefs.GetInt(c_KidsPrefix + c_ItemsCollectedName, 0);

        // Fast mode loads only its seven keys, since its struct has no act-level fields to fill.
        s_FastStats.TotalScore = PlayerPrefs.GetInt(c_FastPrefix + c_TotalScoreName, 0);
        s_FastStats.BestRound = PlayerPrefs.GetInt(c_FastPrefix + c_BestRoundName, 0);
        s_FastStats.PowerupsUsed = PlayerPrefs.GetInt(c_FastPrefix + c_PowerupsUsedName, 0);
        s_FastStats.TimeSpent = PlayerPrefs.GetFloat(c_FastPrefix + c_TimeSpentName, 0.0f);
        s_FastStats.ShieldHits = PlayerPrefs.GetInt(c_FastPrefix + c_ShieldHitsName, 0);
        s_FastStats.ItemsCollected = PlayerPrefs.GetInt(c_FastPrefix + c_ItemsCollectedName, 0);
        s_FastStats.BestProgress = PlayerPrefs.GetFloat(c_FastPrefix + c_BestProgressName, 0.0f);
    }

    /// <summary>
    /// Writes every field of the chosen mode's struct to its prefixed key, then calls
    /// PlayerPrefs.Save, which flushes all pending PlayerPrefs changes to disk. That includes
    /// changes left pending by SaveLevelStats or Reset. The other modes' in-memory values are not
    /// written. A mode outside the three cases writes nothing but still flushes.
    /// </summary>
    public static void Save(EGameMode category)
    {
        switch (category)
        {
            case EGameMode.CLASSIC:
                PlayerPrefs.SetString(c_ClassicPrefix + c_ActLevelPackName, s_ClassicStats.ActLevelPack);
                PlayerPrefs.SetInt(c_ClassicPrefix + c_ActLevelName, s_ClassicStats.ActLevel);
                PlayerPrefs.SetInt(c_ClassicPrefix + c_ActLevelCoinsPickedUpName, s_ClassicStats.ActLevelCoinsPickedUp);
                PlayerPrefs.SetInt(c_ClassicPrefix + c_ActLevelRepairsPickedUpName, s_ClassicStats.ActLevelRepairsPickedUp);
                PlayerPrefs.SetInt(c_ClassicPrefix + c_ActLevelTimeWarpsPickedUpName, s_ClassicStats.ActLevelTimeWarpsPickedUp);
                PlayerPrefs.SetInt(c_ClassicPrefix + c_ActLevelHintsPickedUpName, s_ClassicStats.ActLevelHintsPickedUp);
                PlayerPrefs.SetInt(c_ClassicPrefix + c_LevelsDoneName, s_ClassicStats.LevelsDone);
                PlayerPrefs.SetInt(c_ClassicPrefix + c_TotalScoreName, s_ClassicStats.TotalScore);
                PlayerPrefs.SetInt(c_ClassicPrefix + c_BestRoundName, s_ClassicStats.BestRound);
                PlayerPrefs.SetInt(c_ClassicPrefix + c_PowerupsUsedName, s_ClassicStats.PowerupsUsed);
                PlayerPrefs.SetFloat(c_ClassicPrefix + c_TimeSpentName, s_ClassicStats.TimeSpent);
                PlayerPrefs.SetInt(c_ClassicPrefix + c_ShieldHitsName, s_ClassicStats.ShieldHits);
                PlayerPrefs.SetInt(c_ClassicPrefix + c_ItemsCollectedName, s_ClassicStats.ItemsCollected);
                break;
            case EGameMode.KIDS:
                PlayerPrefs.SetString(c_KidsPrefix + c_ActLevelPackName, s_KidsStats.ActLevelPack);
                PlayerPrefs.SetInt(c_KidsPrefix + c_ActLevelName, s_KidsStats.ActLevel);
                PlayerPrefs.SetInt(c_KidsPrefix + c_ActLevelCoinsPickedUpName, s_KidsStats.ActLevelCoinsPickedUp);
                PlayerPrefs.SetInt(c_KidsPrefix + c_ActLevelRepairsPickedUpName, s_KidsStats.ActLevelRepairsPickedUp);
                PlayerPrefs.SetInt(c_KidsPrefix + c_ActLevelTimeWarpsPickedUpName, s_KidsStats.ActLevelTimeWarpsPickedUp);
                PlayerPrefs.SetInt(c_KidsPrefix + c_ActLevelHintsPickedUpName, s_KidsStats.ActLevelHintsPickedUp);
                PlayerPrefs.SetInt(c_KidsPrefix + c_LevelsDoneName, s_KidsStats.LevelsDone);
                PlayerPrefs.SetInt(c_KidsPrefix + c_TotalScoreName, s_KidsStats.TotalScore);
                PlayerPrefs.SetInt(c_KidsPrefix + c_BestRoundName, s_KidsStats.BestRound);
                PlayerPrefs.SetInt(c_KidsPrefix + c_PowerupsUsedName, s_KidsStats.PowerupsUsed);
                PlayerPrefs.SetFloat(c_KidsPrefix + c_TimeSpentName, s_KidsStats.TimeSpent);
                PlayerPrefs.SetInt(c_KidsPrefix + c_ShieldHitsName, s_KidsStats.ShieldHits);
                PlayerPrefs.SetInt(c_KidsPrefix + c_ItemsCollectedName, s_KidsStats.ItemsCollected);
                break;
            // Fast writes its seven keys, BestProgress included, and none of the act-level keys.
            case EGameMode.FAST:
                PlayerPrefs.SetInt(c_FastPrefix + c_TotalScoreName, s_FastStats.TotalScore);
                PlayerPrefs.SetInt(c_FastPrefix + c_BestRoundName, s_FastStats.BestRound);
                PlayerPrefs.SetInt(c_FastPrefix + c_PowerupsUsedName, s_FastStats.PowerupsUsed);
                PlayerPrefs.SetFloat(c_FastPrefix + c_TimeSpentName, s_FastStats.TimeSpent);
                PlayerPrefs.SetInt(c_FastPrefix + c_ShieldHitsName, s_FastStats.ShieldHits);
                PlayerPrefs.SetInt(c_FastPrefix + c_ItemsCollectedName, s_FastStats.ItemsCollected);
                PlayerPrefs.SetFloat(c_FastPrefix + c_BestProgressName, s_FastStats.BestProgress);
                break;
        }

        // Placed after the switch so the flush happens once per call, whichever branch ran.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Writes only the four act-level pickup counters for classic or kids into PlayerPrefs and does
    /// not call PlayerPrefs.Save, so they reach disk on the next flush, such as the one at the end
    /// of Save. Fast and any other mode write nothing.
    /// </summary>
    public static void SaveLevelStats(EGameMode category)
    {
        switch (category)
        {
            case EGameMode.CLASSIC:
                // These are the same Classic_ keys that Save writes, so a later Save for classic
                // rewrites them with whatever is in memory at that time.
                PlayerPrefs.SetInt(c_ClassicPrefix + c_ActLevelCoinsPickedUpName, s_ClassicStats.ActLevelCoinsPickedUp);
                PlayerPrefs.SetInt(c_ClassicPrefix + c_ActLevelRepairsPickedUpName, s_ClassicStats.ActLevelRepairsPickedUp);
                PlayerPrefs.SetInt(c_ClassicPrefix + c_ActLevelTimeWarpsPickedUpName, s_ClassicStats.ActLevelTimeWarpsPickedUp);
                PlayerPrefs.SetInt(c_ClassicPrefix + c_ActLevelHintsPickedUpName, s_ClassicStats.ActLevelHintsPickedUp);
                break;
            case EGameMode.KIDS:
                PlayerPrefs.SetInt(c_KidsPrefix + c_ActLevelCoinsPickedUpName, s_KidsStats.ActLevelCoinsPickedUp);
                PlayerPrefs.SetInt(c_KidsPrefix + c_ActLevelRepairsPickedUpName, s_KidsStats.ActLevelRepairsPickedUp);
                PlayerPrefs.SetInt(c_KidsPrefix + c_ActLevelTimeWarpsPickedUpName, s_KidsStats.ActLevelTimeWarpsPickedUp);
                PlayerPrefs.SetInt(c_KidsPrefix + c_ActLevelHintsPickedUpName, s_KidsStats.ActLevelHintsPickedUp);
                break;
            case EGameMode.FAST:
                // Fast has no per-level pickup counters, so nothing is written.
                break;
        }
    }

    /// <summary>
    /// Deletes every key this class reads for all three modes, then calls Load so the in-memory
    /// structs return to their defaults as well. Without that Load the old values would stay in
    /// memory and the next Save would write them back. The deletions are not flushed here; they
    /// reach disk on the next PlayerPrefs.Save.
    /// </summary>
    public static void Reset()
    {
        PlayerPrefs.DeleteKey(c_ClassicPrefix + c_ActLevelPackName);
        PlayerPrefs.DeleteKey(c_ClassicPrefix + c_ActLevelName);
        PlayerPrefs.DeleteKey(c_ClassicPrefix + c_ActLevelCoinsPickedUpName);
        PlayerPrefs.DeleteKey(c_ClassicPrefix + c_ActLevelRepairsPickedUpName);
        PlayerPrefs.DeleteKey(c_ClassicPrefix + c_ActLevelTimeWarpsPickedUpName);
        PlayerPrefs.DeleteKey(c_ClassicPrefix + c_ActLevelHintsPickedUpName);
        PlayerPrefs.DeleteKey(c_ClassicPrefix + c_LevelsDoneName);
        PlayerPrefs.DeleteKey(c_ClassicPrefix + c_TotalScoreName);
        PlayerPrefs.DeleteKey(c_ClassicPrefix + c_BestRoundName);
        PlayerPrefs.DeleteKey(c_ClassicPrefix + c_PowerupsUsedName);
        PlayerPrefs.DeleteKey(c_ClassicPrefix + c_TimeSpentName);
        PlayerPrefs.DeleteKey(c_ClassicPrefix + c_ShieldHitsName);
        PlayerPrefs.DeleteKey(c_ClassicPrefix + c_ItemsCollectedName);

        PlayerPrefs.DeleteKey(c_KidsPrefix + c_ActLevelPackName);
        PlayerPrefs.DeleteKey(c_KidsPrefix + c_ActLevelName);
        PlayerPrefs.DeleteKey(c_KidsPrefix + c_ActLevelCoinsPickedUpName);
        PlayerPrefs.DeleteKey(c_KidsPrefix + c_ActLevelRepairsPickedUpName);
        PlayerPrefs.DeleteKey(c_KidsPrefix + c_ActLevelTimeWarpsPickedUpName);
        PlayerPrefs.DeleteKey(c_KidsPrefix + c_ActLevelHintsPickedUpName);
        PlayerPrefs.DeleteKey(c_KidsPrefix + c_LevelsDoneName);
        PlayerPrefs.DeleteKey(c_KidsPrefix + c_TotalScoreName);
        PlayerPrefs.DeleteKey(c_KidsPrefix + c_BestRoundName);
        PlayerPrefs.DeleteKey(c_KidsPrefix + c_PowerupsUsedName);
        PlayerPrefs.DeleteKey(c_KidsPrefix + c_TimeSpentName);
        PlayerPrefs.DeleteKey(c_KidsPrefix + c_ShieldHitsName);
        PlayerPrefs.DeleteKey(c_KidsPrefix + c_ItemsCollectedName);

        // Fast has no act-level keys, so only its seven statistic keys, BestProgress included, are
        // removed.
        PlayerPrefs.DeleteKey(c_FastPrefix + c_TotalScoreName);
        PlayerPrefs.DeleteKey(c_FastPrefix + c_BestRoundName);
        PlayerPrefs.DeleteKey(c_FastPrefix + c_PowerupsUsedName);
        PlayerPrefs.DeleteKey(c_FastPrefix + c_TimeSpentName);
        PlayerPrefs.DeleteKey(c_FastPrefix + c_ShieldHitsName);
        PlayerPrefs.DeleteKey(c_FastPrefix + c_ItemsCollectedName);
        PlayerPrefs.DeleteKey(c_FastPrefix + c_BestProgressName);
        // After the deletions every lookup misses, so this puts ActLevel back to 1, the pack names
        // back to their defaults and every counter back to zero.
        Load();
    }

    /// <summary>
    /// Only classic and kids track a current pack. Fast logs an error and stores nothing, and a
    /// mode outside the three cases is ignored without a log, because the switch has no default
    /// branch.
    /// </summary>
    public static void SetActLevelPack(EGameMode gameMode, string levelPack)
    {
        switch (gameMode)
        {
            case EGameMode.CLASSIC:
                s_ClassicStats.ActLevelPack = levelPack;
                break;
            case EGameMode.KIDS:
                s_KidsStats.ActLevelPack = levelPack;
                break;
            case EGameMode.FAST:
                // Logged rather than thrown, so the caller carries on and the stored pack stays as
                // it was.
                Debug.LogError("CStatistics: SetActLevelPack called for fast mode");
                break;
        }
    }

    /// <summary>
    /// Returns the in-memory pack name, which is null if Load has not run yet. Fast or any other
    /// mode logs an error and returns an empty string instead.
    /// </summary>
    public static string GetActLevelPack(EGameMode gameMode)
    {
        switch (gameMode)
        {
            case EGameMode.CLASSIC:
                return s_ClassicStats.ActLevelPack;
            case EGameMode.KIDS:
                return s_KidsStats.ActLevelPack;
            default:
                Debug.LogError("CStatistics: GetActLevelPack called for mode " + gameMode);
                return string.Empty;
        }
    }

    /// <summary>
    /// Follows the same mode rules as SetActLevelPack. There is no range check, so any int, 0 and
    /// negatives included, is stored and later saved as given.
    /// </summary>
    public static void SetActLevel(EGameMode gameMode, int level)
    {
        switch (gameMode)
        {
            case EGameMode.CLASSIC:
                s_ClassicStats.ActLevel = level;
                break;
            case EGameMode.KIDS:
                s_KidsStats.ActLevel = level;
                break;
            case EGameMode.FAST:
                Debug.LogError("CStatistics: SetActLevel called for fast mode");
                break;
        }
    }

    /// <summary>
    /// Fast or any unknown mode logs an error and returns 0, which differs from the default of 1
    /// that Load gives a fresh profile.
    /// </summary>
    public static int GetActLevel(EGameMode gameMode)
    {
        switch (gameMode)
        {
            case EGameMode.CLASSIC:
                return s_ClassicStats.ActLevel;
            case EGameMode.KIDS:
                return s_KidsStats.ActLevel;
            default:
                Debug.LogError("CStatistics: GetActLevel called for mode " + gameMode);
                return 0;
        }
    }

    /// <summary>
    /// Overwrites the current level's coin count. Unlike the ActLevel setters, fast and any unknown
    /// mode both land in the default branch and log an error.
    /// </summary>
    public static void SetActLevelCoinsPickedUp(EGameMode gameMode, int val)
    {
        switch (gameMode)
        {
            case EGameMode.CLASSIC:
                s_ClassicStats.ActLevelCoinsPickedUp = val;
                break;
            case EGameMode.KIDS:
                s_KidsStats.ActLevelCoinsPickedUp = val;
                break;
            default:
                Debug.LogError("CStatistics: SetActLevelCoinsPickedUp called for mode " + gameMode);
                break;
        }
    }

    /// <summary>
    /// Adds val to the running count, so a negative val lowers it; for example, a count of 3 plus 2
    /// gives 5. Nothing is stored until SaveLevelStats or Save runs for the same mode.
    /// </summary>
    public static void AddActLevelCoinsPickedUp(EGameMode gameMode, int val)
    {
        switch (gameMode)
        {
            case EGameMode.CLASSIC:
                s_ClassicStats.ActLevelCoinsPickedUp += val;
                break;
            case EGameMode.KIDS:
                s_KidsStats.ActLevelCoinsPickedUp += val;
                break;
            default:
                Debug.LogError("CStatistics: AddActLevelCoinsPickedUp called for mode " + gameMode);
                break;
        }
    }

    /// <summary>
    /// Fast and unknown modes log an error and return 0, which looks the same as a real count of
    /// zero, so callers need to pass only classic or kids.
    /// </summary>
    public static int GetActLevelCoinsPickedUp(EGameMode gameMode)
    {
        switch (gameMode)
        {
            case EGameMode.CLASSIC:
                return s_ClassicStats.ActLevelCoinsPickedUp;
            case EGameMode.KIDS:
                return s_KidsStats.ActLevelCoinsPickedUp;
            default:
                Debug.LogError("CStatistics: GetActLevelCoinsPickedUp called for mode " + gameMode);
                return 0;
        }
    }

    /// <summary>
    /// Follows the same pattern as the coin counter: Set replaces, Add accumulates and Get reads,
    /// and all three are limited to classic and kids.
    /// </summary>
    public static void SetActLevelRepairsPickedUp(EGameMode gameMode, int val)
    {
        switch (gameMode)
        {
            case EGameMode.CLASSIC:
                s_ClassicStats.ActLevelRepairsPickedUp = val;
                break;
            case EGameMode.KIDS:
                s_KidsStats.ActLevelRepairsPickedUp = val;
                break;
            default:
                Debug.LogError("CStatistics: SetActLevelRepairsPickedUp called for mode " + gameMode);
                break;
        }
    }

    public static void AddActLevelRepairsPickedUp(EGameMode gameMode, int val)
    {
        switch (gameMode)
        {
            case EGameMode.CLASSIC:
                s_ClassicStats.ActLevelRepairsPickedUp += val;
                break;
            case EGameMode.KIDS:
                s_KidsStats.ActLevelRepairsPickedUp += val;
                break;
            default:
                Debug.LogError("CStatistics: AddActLevelRepairsPickedUp called for mode " + gameMode);
                break;
        }
    }

    public static int GetActLevelRepairsPickedUp(EGameMode gameMode)
    {
        switch (gameMode)
        {
            case EGameMode.CLASSIC:
                return s_ClassicStats.ActLevelRepairsPickedUp;
            case EGameMode.KIDS:
                return s_KidsStats.ActLevelRepairsPickedUp;
            default:
                Debug.LogError("CStatistics: GetActLevelRepairsPickedUp called for mode " + gameMode);
                return 0;
        }
    }

    public static void SetActLevelTimeWarpsPickedUp(EGameMode gameMode, int val)
    {
        switch (gameMode)
        {
            case EGameMode.CLASSIC:
                s_ClassicStats.ActLevelTimeWarpsPickedUp = val;
                break;
            case EGameMode.KIDS:
                s_KidsStats.ActLevelTimeWarpsPickedUp = val;
                break;
            default:
                Debug.LogError("CStatistics: SetActLevelTimeWarpsPickedUp called for mode " + gameMode);
                break;
        }
    }

    /// <summary>
    /// The name writes Timewarps with a lower-case w while the setter uses TimeWarps; both change
    /// the same ActLevelTimeWarpsPickedUp field.
    /// </summary>
    public static void AddActLevelTimewarpsPickedUp(EGameMode gameMode, int val)
    {
        switch (gameMode)
        {
            case EGameMode.CLASSIC:
                s_ClassicStats.ActLevelTimeWarpsPickedUp += val;
                break;
            case EGameMode.KIDS:
                s_KidsStats.ActLevelTimeWarpsPickedUp += val;
                break;
            default:
                Debug.LogError("CStatistics: AddActLevelTimewarpsPickedUp called for mode " + gameMode);
                break;
        }
    }

    /// <summary>
    /// Reads the field that SetActLevelTimeWarpsPickedUp and AddActLevelTimewarpsPickedUp change;
    /// unlisted modes log an error and get 0.
    /// </summary>
    public static int GetActLevelTimewarpsPickedUp(EGameMode gameMode)
    {
        switch (gameMode)
        {
            case EGameMode.CLASSIC:
                return s_ClassicStats.ActLevelTimeWarpsPickedUp;
            case EGameMode.KIDS:
                return s_KidsStats.ActLevelTimeWarpsPickedUp;
            default:
                Debug.LogError("CStatistics: GetActLevelTimewarpsPickedUp called for mode " + gameMode);
                return 0;
        }
    }

    /// <summary>
    /// The hint counter follows the same rules, and SaveLevelStats writes it along with coins,
    /// repairs and time warps.
    /// </summary>
    public static void SetActLevelHintsPickedUp(EGameMode gameMode, int val)
    {
        switch (gameMode)
        {
            case EGameMode.CLASSIC:
                s_ClassicStats.ActLevelHintsPickedUp = val;
                break;
            case EGameMode.KIDS:
                s_KidsStats.ActLevelHintsPickedUp = val;
                break;
            default:
                Debug.LogError("CStatistics: SetActLevelHintsPickedUp called for mode " + gameMode);
                break;
        }
    }

    public static void AddActLevelHintsPickedUp(EGameMode gameMode, int val)
    {
        switch (gameMode)
        {
            case EGameMode.CLASSIC:
                s_ClassicStats.ActLevelHintsPickedUp += val;
                break;
            case EGameMode.KIDS:
                s_KidsStats.ActLevelHintsPickedUp += val;
                break;
            default:
                Debug.LogError("CStatistics: AddActLevelHintsPickedUp called for mode " + gameMode);
                break;
        }
    }

    public static int GetActLevelHintsPickedUp(EGameMode gameMode)
    {
        switch (gameMode)
        {
            case EGameMode.CLASSIC:
                return s_ClassicStats.ActLevelHintsPickedUp;
            case EGameMode.KIDS:
                return s_KidsStats.ActLevelHintsPickedUp;
            default:
                Debug.LogError("CStatistics: GetActLevelHintsPickedUp called for mode " + gameMode);
                return 0;
        }
    }

    /// <summary>
    /// Keeps the highest fast-mode progress seen, so it takes no mode argument. Because the test is
    /// a strict less-than, an equal value changes nothing, and a NaN progress is never stored,
    /// since every comparison with NaN is false. Example: with a best of 0.4, progress 0.7 stores
    /// 0.7; a later 0.5 leaves 0.7.
    /// </summary>
    public static void CheckOrSetBestProgress(float progress)
    {
        if (s_FastStats.BestProgress < progress)
        {
            s_FastStats.BestProgress = progress;
        }
    }

    /// <summary>
    /// Returns the in-memory best, including any raises not yet saved.
    /// </summary>
    public static float GetBestProgress()
    {
        return s_FastStats.BestProgress;
    }

    /// <summary>
    /// Adds one to the completed-level count for classic or kids. Fast logs an error, and unknown
    /// modes do nothing.
    /// </summary>
    public static void AddLevelDone(EGameMode category)
    {
        switch (category)
        {
            case EGameMode.CLASSIC:
                s_ClassicStats.LevelsDone++;
                break;
            case EGameMode.KIDS:
                s_KidsStats.LevelsDone++;
                break;
            case EGameMode.FAST:
                Debug.LogError("CStatistics: LevelDone not exist in fast mode");
                break;
        }
    }

    /// <summary>
    /// Replaces the count outright without comparing it to the current value, so it can also lower
    /// it.
    /// </summary>
    public static void SetLevelsDone(EGameMode category, int levelsDone)
    {
        switch (category)
        {
            case EGameMode.CLASSIC:
                s_ClassicStats.LevelsDone = levelsDone;
                break;
            case EGameMode.KIDS:
                s_KidsStats.LevelsDone = levelsDone;
                break;
            case EGameMode.FAST:
                Debug.LogError("CStatistics: LevelDone not exist in fast mode");
                break;
        }
    }

    /// <summary>
    /// Classic and kids return their counts directly. Fast breaks out of the switch into the shared
    /// tail, so it logs both the fast-mode message and the unknown-category message and returns -1,
    /// the same result an unrecognized mode gets.
    /// </summary>
    public static int GetLevelsDone(EGameMode category)
    {
        switch (category)
        {
            case EGameMode.CLASSIC:
                return s_ClassicStats.LevelsDone;
            case EGameMode.KIDS:
                return s_KidsStats.LevelsDone;
            case EGameMode.FAST:
                Debug.LogError("CStatistics: LevelDone not exist in fast mode");
                break;
        }

        Debug.LogError("CStatistics: Unknown category");
        return -1;
    }

    /// <summary>
    /// Adds score for any of the three modes; unknown modes are ignored without a log. In C#'s
    /// default unchecked context, a sum past int.MaxValue (2,147,483,647) wraps around to a
    /// negative total.
    /// </summary>
    public static void AddTotalScore(EGameMode category, int val)
    {
        switch (category)
        {
            case EGameMode.CLASSIC:
                s_ClassicStats.TotalScore += val;
                break;
            case EGameMode.KIDS:
                s_KidsStats.TotalScore += val;
                break;
            case EGameMode.FAST:
                s_FastStats.TotalScore += val;
                break;
        }
    }

    /// <summary>
    /// Replaces the total only with a strictly larger value, so it keeps a maximum instead of a
    /// sum. Example: with 1200 stored, a call with 900 keeps 1200 and a call with 1500 stores 1500.
    /// </summary>
    public static void CheckOrSetTotalScore(EGameMode category, int totalScore)
    {
        switch (category)
        {
            case EGameMode.CLASSIC:
                if (totalScore > s_ClassicStats.TotalScore)
                {
                    s_ClassicStats.TotalScore = totalScore;
                }
                break;
            case EGameMode.KIDS:
                if (totalScore > s_KidsStats.TotalScore)
                {
                    s_KidsStats.TotalScore = totalScore;
                }
                break;
            case EGameMode.FAST:
                if (totalScore > s_FastStats.TotalScore)
                {
                    s_FastStats.TotalScore = totalScore;
                }
                break;
        }
    }

    /// <summary>
    /// Overwrites the total unconditionally. CheckOrSetTotalScore keeps a maximum and AddTotalScore
    /// sums into the same field, so callers choose the update rule by choosing the method.
    /// </summary>
    public static void SetTotalScore(EGameMode category, int totalScore)
    {
        switch (category)
        {
            case EGameMode.CLASSIC:
                s_ClassicStats.TotalScore = totalScore;
                break;
            case EGameMode.KIDS:
                s_KidsStats.TotalScore = totalScore;
                break;
            case EGameMode.FAST:
                s_FastStats.TotalScore = totalScore;
                break;
        }
    }

    /// <summary>
    /// Each listed mode returns its field directly; the tail logs an error and returns -1 for a
    /// mode outside the three cases.
    /// </summary>
    public static int GetTotalScore(EGameMode category)
    {
        switch (category)
        {
            case EGameMode.CLASSIC:
                return s_ClassicStats.TotalScore;
            case EGameMode.KIDS:
                return s_KidsStats.TotalScore;
            case EGameMode.FAST:
                return s_FastStats.TotalScore;
        }

        Debug.LogError("CStatistics: Unknown category");
        return -1;
    }

    /// <summary>
    /// Raises the mode's best round only when the new value is strictly greater; equal or lower
    /// rounds leave it unchanged.
    /// </summary>
    public static void CheckOrSetBestRound(EGameMode category, int bestRound)
    {
        switch (category)
        {
            case EGameMode.CLASSIC:
                if (bestRound > s_ClassicStats.BestRound)
                {
                    s_ClassicStats.BestRound = bestRound;
                }
                break;
            case EGameMode.KIDS:
                if (bestRound > s_KidsStats.BestRound)
                {
                    s_KidsStats.BestRound = bestRound;
                }
                break;
            case EGameMode.FAST:
                if (bestRound > s_FastStats.BestRound)
                {
                    s_FastStats.BestRound = bestRound;
                }
                break;
        }
    }

    /// <summary>
    /// Overwrites the best round even with a lower value, skipping the comparison that
    /// CheckOrSetBestRound makes.
    /// </summary>
    public static void SetBestRound(EGameMode category, int bestRound)
    {
        switch (category)
        {
            case EGameMode.CLASSIC:
                s_ClassicStats.BestRound = bestRound;
                break;
            case EGameMode.KIDS:
                s_KidsStats.BestRound = bestRound;
                break;
            case EGameMode.FAST:
                s_FastStats.BestRound = bestRound;
                break;
        }
    }

    public static int GetBestRound(EGameMode category)
    {
        switch (category)
        {
            case EGameMode.CLASSIC:
                return s_ClassicStats.BestRound;
            case EGameMode.KIDS:
                return s_KidsStats.BestRound;
            case EGameMode.FAST:
                return s_FastStats.BestRound;
        }

        Debug.LogError("CStatistics: Unknown category");
        return -1;
    }

    /// <summary>
    /// Adds exactly one per call; there is no amount parameter, so using several powerups takes
    /// several calls.
    /// </summary>
    public static void AddPowerupUsed(EGameMode category)
    {
        switch (category)
        {
            case EGameMode.CLASSIC:
                s_ClassicStats.PowerupsUsed++;
                break;
            case EGameMode.KIDS:
                s_KidsStats.PowerupsUsed++;
                break;
            case EGameMode.FAST:
                s_FastStats.PowerupsUsed++;
                break;
        }
    }

    public static void SetPowerupsUsed(EGameMode category, int powerupsUsed)
    {
        switch (category)
        {
            case EGameMode.CLASSIC:
                s_ClassicStats.PowerupsUsed = powerupsUsed;
                break;
            case EGameMode.KIDS:
                s_KidsStats.PowerupsUsed = powerupsUsed;
                break;
            case EGameMode.FAST:
                s_FastStats.PowerupsUsed = powerupsUsed;
                break;
        }
    }

    /// <summary>
    /// Includes increments not yet saved; an unlisted mode logs an error and gets -1.
    /// </summary>
    public static int GetPowerupsUsed(EGameMode category)
    {
        switch (category)
        {
            case EGameMode.CLASSIC:
                return s_ClassicStats.PowerupsUsed;
            case EGameMode.KIDS:
                return s_KidsStats.PowerupsUsed;
            case EGameMode.FAST:
                return s_FastStats.PowerupsUsed;
        }

        Debug.LogError("CStatistics: Unknown category");
        return -1;
    }

    /// <summary>
    /// Replaces the stored time for the mode with the given float, whatever its size or sign.
    /// </summary>
    public static void SetTimeSpent(EGameMode category, float timeSpend)
    {
        switch (category)
        {
            case EGameMode.CLASSIC:
                s_ClassicStats.TimeSpent = timeSpend;
                break;
            case EGameMode.KIDS:
                s_KidsStats.TimeSpent = timeSpend;
                break;
            case EGameMode.FAST:
                s_FastStats.TimeSpent = timeSpend;
                break;
        }
    }

    /// <summary>
    /// Sums time into a float, which has 24 bits of precision. Once a total reaches 16,777,216,
    /// adding 1.0 no longer changes it, and much smaller additions stop counting well before that.
    /// </summary>
    public static void AddTimeSpent(EGameMode category, float timeSpend)
    {
        switch (category)
        {
            case EGameMode.CLASSIC:
                s_ClassicStats.TimeSpent += timeSpend;
                break;
            case EGameMode.KIDS:
                s_KidsStats.TimeSpent += timeSpend;
                break;
            case EGameMode.FAST:
                s_FastStats.TimeSpent += timeSpend;
                break;
        }
    }

    /// <summary>
    /// Listed modes return the in-memory float, including additions not yet saved; an unlisted mode
    /// logs an error and gets -1.0f.
    /// </summary>
    public static float GetTimeSpent(EGameMode category)
    {
        switch (category)
        {
            case EGameMode.CLASSIC:
                return s_ClassicStats.TimeSpent;
            case EGameMode.KIDS:
                return s_KidsStats.TimeSpent;
            case EGameMode.FAST:
                return s_FastStats.TimeSpent;
        }

        Debug.LogError("CStatistics: Unknown category");
        return -1.0f;
    }

    /// <summary>
    /// Counts one shield hit per call for any of the three modes; unknown modes are skipped without
    /// a log.
    /// </summary>
    public static void AddShieldHits(EGameMode category)
    {
        switch (category)
        {
            case EGameMode.CLASSIC:
                s_ClassicStats.ShieldHits++;
                break;
            case EGameMode.KIDS:
                s_KidsStats.ShieldHits++;
                break;
            case EGameMode.FAST:
                s_FastStats.ShieldHits++;
                break;
        }
    }

    public static void SetShieldHits(EGameMode category, int shieldHits)
    {
        switch (category)
        {
            case EGameMode.CLASSIC:
                s_ClassicStats.ShieldHits = shieldHits;
                break;
            case EGameMode.KIDS:
                s_KidsStats.ShieldHits = shieldHits;
                break;
            case EGameMode.FAST:
                s_FastStats.ShieldHits = shieldHits;
                break;
        }
    }

    public static int GetShieldHits(EGameMode category)
    {
        switch (category)
        {
            case EGameMode.CLASSIC:
                return s_ClassicStats.ShieldHits;
            case EGameMode.KIDS:
                return s_KidsStats.ShieldHits;
            case EGameMode.FAST:
                return s_FastStats.ShieldHits;
        }

        Debug.LogError("CStatistics: Unknown category");
        return -1;
    }

    /// <summary>
    /// Overwrites the collected-item count for a listed mode with no comparison.
    /// </summary>
    public static void SetItemsCollected(EGameMode category, int itemsCollected)
    {
        switch (category)
        {
            case EGameMode.CLASSIC:
                s_ClassicStats.ItemsCollected = itemsCollected;
                break;
            case EGameMode.KIDS:
                s_KidsStats.ItemsCollected = itemsCollected;
                break;
            case EGameMode.FAST:
                s_FastStats.ItemsCollected = itemsCollected;
                break;
        }
    }

    /// <summary>
    /// Sums into the mode's count. Because SetItemsCollected and CheckOrSetItemsCollected also
    /// change this field, it holds a total or a best depending on which method callers use.
    /// </summary>
    public static void AddItemsCollected(EGameMode category, int itemsCollected)
    {
        switch (category)
        {
            case EGameMode.CLASSIC:
                s_ClassicStats.ItemsCollected += itemsCollected;
                break;
            case EGameMode.KIDS:
                s_KidsStats.ItemsCollected += itemsCollected;
                break;
            case EGameMode.FAST:
                s_FastStats.ItemsCollected += itemsCollected;
                break;
        }
    }

    /// <summary>
    /// Acts only for fast mode, where it keeps the largest count seen: with 8 stored, a call with
    /// 12 stores 12, and a later 10 keeps 12. Classic and kids fall into empty cases, so their
    /// counts are left as they are.
    /// </summary>
    public static void CheckOrSetItemsCollected(EGameMode category, int itemsCollected)
    {
        switch (category)
        {
            case EGameMode.CLASSIC:
                break;
            case EGameMode.KIDS:
                break;
            case EGameMode.FAST:
                if( itemsCollected > s_FastStats.ItemsCollected )
                {
                    s_FastStats.ItemsCollected = itemsCollected;
                }
                break;
        }
    }

    /// <summary>
    /// Returns the in-memory count for a listed mode; any other mode logs an error and gets -1.
    /// </summary>
    public static int GetItemsCollected(EGameMode category)
    {
        switch (category)
        {
            case EGameMode.CLASSIC:
                return s_ClassicStats.ItemsCollected;
            case EGameMode.KIDS:
                return s_KidsStats.ItemsCollected;
            case EGameMode.FAST:
                return s_FastStats.ItemsCollected;
        }

        Debug.LogError("CStatistics: Unknown category");
        return -1;
    }
}
