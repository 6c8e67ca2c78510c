/*
 * Holds the music and vibration switches in memory and persists them in PlayerPrefs as 1 or 0. The
 * properties change only memory, so Save must follow to keep a change. Both read false until Load
 * runs, and Load treats missing keys as on.
 */
using UnityEngine;

public static class CSettings
{
    private const string c_MusicOnRegName = "Music On";
    private const string c_VibrationsOnRegName = "Vibrations On";

    public static void Load()
    {
        s_MusicOn = PlayerPrefs.GetInt(c_MusicOnRegName, 1) > 0;
        s_VibrationsOn = PlayerPrefs.GetInt(c_VibrationsOnRegName, 1) > 0;
    }

    public static void Save()
    {
        PlayerPrefs.SetInt(c_MusicOnRegName, s_MusicOn ? 1 : 0);
        PlayerPrefs.SetInt(c_VibrationsOnRegName, s_VibrationsOn ? 1 : 0);
    }

    public static bool Music
    {
        get { return s_MusicOn; }
        set { s_MusicOn = value; }
    }

    public static bool Vibrations
    {
        get { return s_VibrationsOn; }
        set { s_VibrationsOn = value; }
    }

    static bool s_MusicOn;
    static bool s_VibrationsOn;
}
