/*
 * Logs, then calls CGameSettings.LoadGame once on Awake, before any Start.
 */
using UnityEngine;

public class CStart : MonoBehaviour {

    void Awake()
    {
        Debug.Log("Start scene loaded!");
        CGameSettings.LoadGame();
    }
}
