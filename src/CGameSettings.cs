/*
 * Holds game-wide tuning constants and static settings that stay in place across scene loads, and
 * it switches scenes. Screen height picks one of three toolkit scenes and a matching sprite scale.
 * LoadGame with a pack and level stores that choice and sets LevelSelection before it loads the
 * "Start" scene. Every scene change here goes through LoadLevel, which calls CPlatform.Cleanup
 * first.
 */
using UnityEngine;

public static class CGameSettings
{
	public const float c_FlyingObjectMinSize = 50f;
	public const float c_FlyingObjectMaxSize = 512f;
	public const float c_PipeSwapPhaseTime = 0.2f;
	public const float c_SandstormDuration = 15f;
	public const float c_EarthquakeDuration = 15f;
	public const float c_SpeedDuration = 15f;
	public const float c_BlackoutDuration = 15f;
	public const float c_TimeWarpDuration = 15f;
	public const float c_MagicScrapDuration = 15f;
	public const float c_FlyingMaximalVelocity = 3800f;
	public const float c_FlyingFromPipeVelocity = 2300f;
	public const float c_FlyingRotationVelocity = 5f;
	public const float c_InterpolationTime = 0.3f;
	public const float c_ItemFallingDistance = 384f;
	/// <summary>
	/// Square of c_ItemFallingDistance (384 * 384 = 147456), so the two must be changed together.
	/// </summary>
	public const float c_ItemFallingDistanceSqr = 147456f;
	public const float c_ItemFallingHitTime = 0.2f;
	public const float c_RaycastDistance = 1000f;
	/// <summary>
	/// Set to true by LoadGame(levelPack, startLevel); nothing in this class sets it back to false.
	/// </summary>
	public static bool LevelSelection = false;
	
	private static bool s_SuddenDeathMode = false;
	private static EGameMode s_GameMode;
	
	// Start level
	private static string s_StartLevelPack = "3 tubes";
	private static int s_StartLevel = 4;
	
	private static float s_CorridorHalfAngle = 15f;
	private static float s_FlyingObjectTargetSize = 230f;
	private static bool s_GenerateObstacles = true;
	
	public static string StartLevelPack
	{
		get {
			return s_StartLevelPack;
		}
		set {
			s_StartLevelPack = value;
		}
	}

	public static int StartLevel
	{
		get {
			return s_StartLevel;
		}
		set {
			s_StartLevel = value;
		}
	}
	
	public static float CorridorHalfAngle
	{
		get {
			return s_CorridorHalfAngle;
		}
		set {
			s_CorridorHalfAngle = value;
		}
	}
	
	public static float FlyingObjectTargetSize
	{
		get {
			return s_FlyingObjectTargetSize;
		}
		set {
			s_FlyingObjectTargetSize = value;
		}
	}
	
	public static bool GenerateObstacles
	{
		get {
			return s_GenerateObstacles;
		}
		set {
			s_GenerateObstacles = value;
		}
	}
	
	public static bool SuddenDeathMode
	{
		get {
			return s_SuddenDeathMode;
		}
		set {
			s_SuddenDeathMode = value;
		}
	}
	
	public static EGameMode GameMode
	{
		get {
			return s_GameMode;
		}
		set {
			s_GameMode = value;
		}
	}
	
	/// <summary>
	/// Returns an index into the scene array in LoadGame: a height above 768 gives 2, 640 to 768
	/// gives 1, and below 640 gives 0. For example, a height of 720 gives 1, which loads
	/// "GameToolkitMedium".
	/// </summary>
	private static int GetResolution()
	{
		if (Screen.height > 768)
		{
			return 2;
		}
		else if (Screen.height >= 640)
		{
			return 1;
		}
		else
			return 0;
	}
	
	/// <summary>
	/// Uses the same height thresholds as GetResolution but in reverse, so smaller screens get a
	/// larger scale: a height of 900 gives 1, 700 gives 2 and 600 gives 4.
	/// </summary>
	public static float GetSpriteScale()
	{
		if (Screen.height > 768)
		{
			return 1.0f;
		}
		else if (Screen.height >= 640)
		{
			return 2.0f;
		}
		else
			return 4.0f;
	}
	
	private static void LoadLevel(string name)
	{
		// Cleanup runs before the scene load is requested.
		CPlatform.Cleanup();
		// Load level
		Application.LoadLevel(name);
	}
	
	public static void LoadGame()
	{
		// The order must match the indices 0 to 2 returned by GetResolution.
		string[] resolution = { "GameToolkitSmall", "GameToolkitMedium", "GameToolkitLarge" };
		Debug.Log("Loading level: " + resolution[GetResolution()]);
		LoadLevel(resolution[GetResolution()]);
	}
	
	public static void LoadGame(string levelPack, int startLevel)
	{
		LevelSelection = true;
		StartLevelPack = levelPack;
		StartLevel = startLevel;
		LoadLevel("Start");
	}
	
	public static void LoadMenu()
	{
		LoadLevel("Menu");
	}
	
}
