/*
 * Keeps the player's coin balance, three power-up counts and an unlocked flag in static fields,
 * and mirrors them to PlayerPrefs under fixed keys. Load must run before the getters return stored
 * values. The Add and Sub methods change only memory, and nothing persists until Save writes every
 * key and flushes. Reset deletes the keys and reloads, so every count returns to 0 and the flag to
 * false. The public price and reward constants are only declared here.
 */
using UnityEngine;

//store manager
public static class CStore {
    private const string m_UnlockedName = "Unlocked";

    //coins count
    private const string c_CoinsCountName = "CoinsCount";
    //power ups count
    private const string c_PwrRepairCountName = "PwrRepairCount";
    private const string c_PwrTimeWarpCountName = "PwrTimeWarpCount";
    private const string c_PwrMagicScrapCountName = "PwrMagicScrapCount";

    //prices of coins
    public const int c_SkipRoundPrice   = 5000;

    /// <summary>
    /// Each c_SafeNNPrice pairs by number with a c_SafeNNRealPrice float below; this class reads
    /// none of them.
    /// </summary>
    public const int c_Safe10Price      = 12000;
    public const int c_Safe20Price      = 40000;
    public const int c_Safe30Price      = 150000;
    public const int c_Safe40Price      = 400000;

    public const float c_Safe10RealPrice = 0.99f;
    public const float c_Safe20RealPrice = 2.99f;
    public const float c_Safe30RealPrice = 8.99f;
    public const float c_Safe40RealPrice = 26.99f;

    //prices of bottles
    public const int c_RedBottlePrice   = 2000;
    public const int c_BlueBottlePrice  = 2500;
    public const int c_GreenBottlePrice = 3000;

    public const int c_LikeReward       = 2500;

    private static bool m_Unlocked;

    private static int m_CoinsCount;  
    private static int m_PwrRepairCount;
    private static int m_PwrTimeWarpCount;
    private static int m_PwrMagicScrapCount;
  
    public static void Load() {
        // Any nonzero stored int counts as unlocked, and a missing key yields the default 0,
        // meaning locked.
        m_Unlocked = PlayerPrefs.GetInt(m_UnlockedName, 0) != 0;

        //load coins
        m_CoinsCount = PlayerPrefs.GetInt(c_CoinsCountName, 0);
        //load power ups
        m_PwrRepairCount = PlayerPrefs.GetInt(c_PwrRepairCountName, 0);
        m_PwrTimeWarpCount = PlayerPrefs.GetInt(c_PwrTimeWarpCountName, 0);
        m_PwrMagicScrapCount = PlayerPrefs.GetInt(c_PwrMagicScrapCountName, 0);
    }
    
    public static void Save() {
        // The flag is stored as 1 or 0 because PlayerPrefs has no bool type.
        PlayerPrefs.SetInt(m_UnlockedName, (m_Unlocked) ? 1 : 0);

        //save coins
        PlayerPrefs.SetInt(c_CoinsCountName, m_CoinsCount);
        //save power ups
        PlayerPrefs.SetInt(c_PwrRepairCountName, m_PwrRepairCount);
        PlayerPrefs.SetInt(c_PwrTimeWarpCountName, m_PwrTimeWarpCount);
        PlayerPrefs.SetInt(c_PwrMagicScrapCountName, m_PwrMagicScrapCount);

        // Flushes all PlayerPrefs writes to disk, including any made earlier by SetUnlocked.
        PlayerPrefs.Save();
    }
    public static void Reset() {
        PlayerPrefs.DeleteKey(c_CoinsCountName);
        PlayerPrefs.DeleteKey(c_PwrRepairCountName);
        PlayerPrefs.DeleteKey(c_PwrTimeWarpCountName);
        PlayerPrefs.DeleteKey(c_PwrMagicScrapCountName);

        PlayerPrefs.DeleteKey(m_UnlockedName);

        // With the keys gone, Load falls back to its defaults, so memory matches the cleared
        // storage.
        Load();
    }

    public static bool GetUnlocked() {
        return m_Unlocked;
    }
    public static void SetUnlocked( bool unlocked, bool forceSave ) {
        m_Unlocked = unlocked;

        // Writes only this key and does not call PlayerPrefs.Save, so the value reaches disk at
        // the next flush.
        if ( forceSave ) {
            PlayerPrefs.SetInt(m_UnlockedName, (m_Unlocked) ? 1 : 0);
        }
    }

    //coins
    public static int GetCoinsCount( ) {
        return m_CoinsCount;
    }
    public static void AddCoins(int count) {
        // No clamp is applied, and the new total lives only in memory until Save.
        m_CoinsCount += count;
    }
    public static void SubCoins(int count) {
        m_CoinsCount -= count;
    }
    //power ups
    //repair
    public static int GetPwrRepairCount() {
        return m_PwrRepairCount;
    }
    /// <summary>
    /// The power-up counters follow the same pattern as coins: the change is made in memory and
    /// persisted only by Save.
    /// </summary>
    public static void AddPwrRepair( int count ) {
        m_PwrRepairCount += count;
    }
    public static void SubPwrRepair(int count) {
        m_PwrRepairCount -= count;
    }
    //time warp
    public static int GetPwrTimeWarpCount() {
        return m_PwrTimeWarpCount;
    }
    public static void AddPwrTimeWarp(int count) {
        m_PwrTimeWarpCount += count;
    }
    public static void SubPwrTimeWarp(int count) {
        m_PwrTimeWarpCount -= count;
    }
    //magic scrap
    public static int GetPwrMagicScrapCount() {
        return m_PwrMagicScrapCount;
    }
    public static void AddPwrMagicScrap(int count) {
        m_PwrMagicScrapCount += count;
    }
    public static void SubPwrMagicScrap(int count) {
        m_PwrMagicScrapCount -= count;
    }
}
