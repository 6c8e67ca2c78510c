/*
 * Holds level configuration. A pack keeps an ordered list of level definitions plus one float
 * multiplier. Each definition stores pipe and item settings, item type names, obstacle and bonus
 * counts, and a list of tricky item identifiers. Obstacle setters add to static running totals
 * that every definition shares, and use those totals to decide how many of this level's obstacles
 * get an info count. Across all levels, the first three of each obstacle kind get one. So the
 * order in which definitions have their setters called decides which levels receive info counts,
 * and nothing here resets the totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// Keeps levels in the order AddLevel was called, so the index passed to GetLevel is the insertion
/// position, starting at zero.
/// </summary>
public class CLevelPackDefinition
{
//fields
    private List<CLevelDefinition> m_Levels;
    /// <summary>
    /// Stored once by the constructor and only returned by GetTimeMinusMulti; nothing in this class
    /// reads it otherwise.
    /// </summary>
    private float m_TimeMinusMulti;
//constructor
    public CLevelPackDefinition(float timeMinusMulti)
    {
        m_Levels = new List<CLevelDefinition>();
        m_TimeMinusMulti = timeMinusMulti;
    }
//usage
    public void AddLevel(CLevelDefinition def, string nextLevelPack = "")
    {
        // Overwrites whatever next-pack value the definition already had. With the default empty
        // string, IsLast on that definition returns false.
        def.SetNextLevelPack(nextLevelPack);
        m_Levels.Add(def);
    }
    public CLevelDefinition GetLevel(int levelIndex)
    {
        // An index outside 0 to GetLevelsCount() - 1 makes the list indexer throw
        // ArgumentOutOfRangeException.
        return m_Levels[levelIndex];
    }
    public float GetTimeMinusMulti()
    {
        return m_TimeMinusMulti;
    }
    public int GetLevelsCount()
    {
        return m_Levels.Count;
    }
}

public class CLevelDefinition
{
    //fields
    private const int c_ShowObstacleInfoCount = 3;

    /// <summary>
    /// Stays null until SetNextLevelPack or AddLevel assigns it.
    /// </summary>
    private string m_NextLevelPack;
    //items
    private int m_PipesCount;
    /// <summary>
    /// Both the item count and the fast item count default to -1 when the constructor is not given
    /// a value.
    /// </summary>
    private int m_ItemCount;
    private int m_FastItemCount;
    private float m_ObjectFlyTime;
    /// <summary>
    /// Always seven slots after construction or GetCopy. Item types not passed to the constructor
    /// are empty strings.
    /// </summary>
    private string[] m_ItemTypes;
    //obstacles
    private int m_CactusesCount;
    private int m_SandstormCount;
    private int m_EarthquakeCount;
    private int m_SwapCount;
    private int m_SplitCount;
    private int m_SpeedCount;
    private int m_BlackoutCount;
    //obstacle info
    private int m_ShowSandstormInfoCount;
    private int m_ShowEarthquakeInfoCount;
    private int m_ShowSwapInfoCount;
    private int m_ShowSplitInfoCount;
    private int m_ShowSpeedInfoCount;
    private int m_ShowBlackoutInfoCount;
    //bonuses
    private int m_BonusCoinsCount;
    private int m_BonusRepairCount;
    private int m_BonusTimewarpCount;
    private int m_BonusHintCount;
    //letters eggs
    private List<string> m_TrickyItems;
    //obstacles total
    public static int s_CactusesCountTotal = 0;
    public static int s_SandstormCountTotal = 0;
    public static int s_EarthquakeCountTotal = 0;
    public static int s_SwapCountTotal = 0;
    public static int s_SplitCountTotal = 0;
    public static int s_SpeedCountTotal = 0;
    public static int s_BlackoutCountTotal = 0;
    //constructors
    private CLevelDefinition()
    {
    }

    public CLevelDefinition(int pipesCount, float objectFlyTime, string itemType1, string itemType2,
                            string itemType3 = "", string itemType4 = "", string itemType5 = "", string itemType6 = "", string itemType7 = "",
                            int itemCount = -1, int fastItemCount = -1)
    {
        m_PipesCount = pipesCount;
        m_ItemCount = itemCount;
        m_FastItemCount = fastItemCount;
        m_ObjectFlyTime = objectFlyTime;
        m_ItemTypes = new string[7];
        m_ItemTypes[0] = itemType1;
        m_ItemTypes[1] = itemType2;
        m_ItemTypes[2] = itemType3;
        m_ItemTypes[3] = itemType4;
        m_ItemTypes[4] = itemType5;
        m_ItemTypes[5] = itemType6;
        m_ItemTypes[6] = itemType7;
        //all null - obstacles
        m_CactusesCount = 0;
        m_SandstormCount = 0;
        m_EarthquakeCount = 0;
        m_SwapCount = 0;
        m_SplitCount = 0;
        m_SpeedCount = 0;
        m_BlackoutCount = 0;
        //all null - letters eggs
        m_TrickyItems = new List<string>();
        m_ShowSandstormInfoCount   = 0;
        m_ShowEarthquakeInfoCount  = 0;
        m_ShowSwapInfoCount        = 0;
        m_ShowSplitInfoCount       = 0;
        m_ShowSpeedInfoCount       = 0;
        m_ShowBlackoutInfoCount    = 0;
    }
//usage
    public int GetPipesCount()
    {
        return m_PipesCount;
    }
    public void SetPipesCount(int value)
    {
        m_PipesCount = value;
    }
    public int GetItemCount()
    {
        return m_ItemCount;
    }
    public void SetItemCount(int value)
    {
        m_ItemCount = value;
    }
    public int GetFastItemCount()
    {
        return m_FastItemCount;
    }
    public void SetFastItemCount(int value)
    {
        m_FastItemCount = value;
    }
    public float GetObjectFlyTime()
    {
        return m_ObjectFlyTime;
    }
    public void SetObjectFlyTime(float value)
    {
        m_ObjectFlyTime = value;
    }
    public string GetItemType(int index)
    {
        return m_ItemTypes[index];
    }
    public void SetItemType(int index, string itemType)
    {
        m_ItemTypes[index] = itemType;
    }
    public string GetNextLevelPack()
    {
        return m_NextLevelPack;
    }
    public void SetNextLevelPack(string lvlPackName)
    {
        m_NextLevelPack = lvlPackName;
    }
    //obstacles
    public int GetCactusesCount()
    {
        return m_CactusesCount;
    }
    public void SetCactusesCount(int count)
    {
        m_CactusesCount = count;
        // Cactuses only add to the shared total; no info count is computed for them.
        s_CactusesCountTotal += count;
    }
    public int GetSandstormCount()
    {
        return m_SandstormCount;
    }
    public void SetSandstormCount(int count)
    {
        m_SandstormCount = count;
        // Once the shared total reaches the limit, this block is skipped and the info count keeps
        // its previous value, which is 0 after construction.
        if (s_SandstormCountTotal < c_ShowObstacleInfoCount)
        {
            // Gives either the whole count or only the slots left under the limit. Example: total
            // 2, count 3. Since 2 + 3 = 5 exceeds 3, the info count is 3 - 2 = 1, and the total
            // becomes 5.
            m_ShowSandstormInfoCount = (s_SandstormCountTotal + count <= c_ShowObstacleInfoCount ? count : c_ShowObstacleInfoCount - s_SandstormCountTotal);
        }
        // The total is updated after the info count is computed, so the calculation sees only
        // earlier levels.
        s_SandstormCountTotal += count;
    }
    public int GetEarthquakeCount()
    {
        return m_EarthquakeCount;
    }
    public void SetEarthquakeCount(int count)
    {
        m_EarthquakeCount = count;
        if (s_EarthquakeCountTotal < c_ShowObstacleInfoCount)
        {
            // Same rule as sandstorm: with a total of 1 and a count of 1, 1 + 1 <= 3, so the info
            // count is 1 and the total becomes 2.
            m_ShowEarthquakeInfoCount = (s_EarthquakeCountTotal + count <= c_ShowObstacleInfoCount ? count : c_ShowObstacleInfoCount - s_EarthquakeCountTotal);
        }
        s_EarthquakeCountTotal += count;
    }
    public int GetSwapCount()
    {
        return m_SwapCount;
    }
    public void SetSwapCount(int count)
    {
        m_SwapCount = count;
        if (s_SwapCountTotal < c_ShowObstacleInfoCount)
        {
            m_ShowSwapInfoCount = (s_SwapCountTotal + count <= c_ShowObstacleInfoCount ? count : c_ShowObstacleInfoCount - s_SwapCountTotal);
        }
        s_SwapCountTotal += count;
    }
    public int GetSplitCount()
    {
        return m_SplitCount;
    }
    public void SetSplitCount(int count)
    {
        m_SplitCount = count;
        if (s_SplitCountTotal < c_ShowObstacleInfoCount)
        {
            m_ShowSplitInfoCount = (s_SplitCountTotal + count <= c_ShowObstacleInfoCount ? count : c_ShowObstacleInfoCount - s_SplitCountTotal);
        }
        s_SplitCountTotal += count;
    }
    public int GetSpeedCount()
    {
        return m_SpeedCount;
    }
    public void SetSpeedCount(int count)
    {
        m_SpeedCount = count;
        if (s_SpeedCountTotal < c_ShowObstacleInfoCount)
        {
            m_ShowSpeedInfoCount = (s_SpeedCountTotal + count <= c_ShowObstacleInfoCount ? count : c_ShowObstacleInfoCount - s_SpeedCountTotal);
        }
        s_SpeedCountTotal += count;
    }
    public int GetBlackoutCount()
    {
        return m_BlackoutCount;
    }
    public void SetBlackoutCount(int count)
    {
        m_BlackoutCount = count;
        if (s_BlackoutCountTotal < c_ShowObstacleInfoCount)
        {
            m_ShowBlackoutInfoCount = (s_BlackoutCountTotal + count <= c_ShowObstacleInfoCount ? count : c_ShowObstacleInfoCount - s_BlackoutCountTotal);
        }
        s_BlackoutCountTotal += count;
    }
    //bonuses
    public int GetBonusCoinsCount()
    {
        return m_BonusCoinsCount;
    }
    public void SetBonusCoinsCount(int count)
    {
        m_BonusCoinsCount = count;
    }
    public int GetBonusRepairCount()
    {
        return m_BonusRepairCount;
    }
    public void SetBonusRepairCount(int count)
    {
        m_BonusRepairCount = count;
    }
    public int GetBonusTimewarpCount()
    {
        return m_BonusTimewarpCount;
    }
    public void SetBonusTimewarpCount(int count)
    {
        m_BonusTimewarpCount = count;
    }
    public int GetBonusHintCount()
    {
        return m_BonusHintCount;
    }
    public void SetBonusHintCount(int count)
    {
        m_BonusHintCount = count;
    }
    /// <summary>
    /// Returns the stored list itself, so a caller that changes it changes this level's tricky
    /// items.
    /// </summary>
    public List<string> GetTrickyItems()
    {
        return m_TrickyItems;
    }
    public void SetTrickyItems(params string[] list)
    {
        // Replaces the earlier list. Called with no arguments, it leaves an empty list.
        m_TrickyItems = new List<string>(list);
    }
    public bool IsTrickyItem(string name)
    {
        // The name must contain '/'. Otherwise startIdx is -1, and IndexOf throws for a negative
        // start index.
        int startIdx = name.LastIndexOf('/');
        // The search starts at the last slash and looks for the first space after it.
        int endIdx = name.IndexOf(' ', startIdx);
        // A result of -1 means no space follows the slash, so there is no number to extract.
        if (endIdx <= 0)
        {
            return false;
        }
        // Takes the text between the last slash and that space. Example: "a/b/12 x" gives startIdx
        // 3 and endIdx 6, so Substring(4, 2) returns "12".
        string itemNumber = name.Substring(startIdx + 1, endIdx - startIdx - 1);
        // The comparison is an exact, case-sensitive string match against the stored identifiers.
        return m_TrickyItems.Contains(itemNumber);
    }
    public int GetSandstormInfoCount()
    {
        return m_ShowSandstormInfoCount;
    }
    public int GetEarthquakeInfoCount()
    {
        return m_ShowEarthquakeInfoCount;
    }
    public int GetSwapInfoCount()
    {
        return m_ShowSwapInfoCount;
    }
    public int GetSplitInfoCount()
    {
        return m_ShowSplitInfoCount;
    }
    public int GetSpeedInfoCount()
    {
        return m_ShowSpeedInfoCount;
    }
    public int GetBlackoutInfoCount()
    {
        return m_ShowBlackoutInfoCount;
    }
    public bool IsLast()
    {
        // A level is last only when its next-pack value equals this exact string; null or an empty
        // string gives false.
        return (m_NextLevelPack == "--menu--");
    }
    //helper
    public CLevelDefinition GetCopy()
    {
        // Copying through the private constructor assigns fields directly, so the static obstacle
        // totals are not increased again.
        var def = new CLevelDefinition();

        def.m_NextLevelPack         = m_NextLevelPack;

        def.m_PipesCount            = m_PipesCount;
        def.m_ItemCount             = m_ItemCount;
        def.m_FastItemCount         = m_FastItemCount;
        def.m_ObjectFlyTime         = m_ObjectFlyTime;
        // A new array and, further down, a new list keep later edits to the copy from reaching the
        // original.
        def.m_ItemTypes             = new string[m_ItemTypes.Length];
        for (int i = 0; i < m_ItemTypes.Length; ++i)
        {
            def.m_ItemTypes[i] = m_ItemTypes[i];
        }
        def.m_CactusesCount         = m_CactusesCount;
        def.m_SandstormCount        = m_SandstormCount;
        def.m_EarthquakeCount       = m_EarthquakeCount;
        def.m_SwapCount             = m_SwapCount;
        def.m_SplitCount            = m_SplitCount;
        def.m_SpeedCount            = m_SpeedCount;
        def.m_BlackoutCount         = m_BlackoutCount;
        def.m_ShowSandstormInfoCount = m_ShowSandstormInfoCount;
        def.m_ShowEarthquakeInfoCount = m_ShowEarthquakeInfoCount;
        def.m_ShowSwapInfoCount      = m_ShowSwapInfoCount ;
        def.m_ShowSplitInfoCount     = m_ShowSplitInfoCount;
        def.m_ShowSpeedInfoCount     = m_ShowSpeedInfoCount;
        def.m_ShowBlackoutInfoCount  = m_ShowBlackoutInfoCount;
        def.m_BonusCoinsCount       = m_BonusCoinsCount;
        def.m_BonusRepairCount      = m_BonusRepairCount;
        def.m_BonusTimewarpCount    = m_BonusTimewarpCount;
        def.m_BonusHintCount        = m_BonusHintCount;
        def.m_TrickyItems           = new List<string>();
        foreach (var item in m_TrickyItems)
        {
            def.m_TrickyItems.Add(item);
        }
        return def;
    }
}
