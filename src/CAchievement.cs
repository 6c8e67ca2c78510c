/*
 * Tracks game events against a fixed table of achievements, counting progress and reporting each
 * achievement to the platform once its condition is met. Init must run first: it fills the table,
 * indexed by EAchievement, and reloads the three persisted counters. After that, LoadValues can
 * merge remote Done and Percent values by identifier. The game's event handlers update per-level
 * streaks and watcher flags, and all of them funnel into ReportAchievement, which marks an entry
 * Done so it is not sent twice. Lifetime counters are written to PlayerPrefs on application quit
 * and deleted by Reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class CAchievements : MonoBehaviour 
{
	/// <summary>
	/// Indexed by (int)EAchievement, and Init fills 29 entries. Until Init runs the entries are
	/// null, so LoadValues or any handler that reaches ReportAchievement would throw on them.
	/// </summary>
	private CAchievement[] m_Achievements = new CAchievement[29];
	
	/// <summary>
	/// Lifetime count of sorted items. It is persisted and drives the Scrap, Garbage, Grit and
	/// Waste thresholds of 250, 500, 1000 and 3000.
	/// </summary>
	private int m_TotalItemsSortedCounter = 0;
	/// <summary>
	/// Items sorted since the last crash. It is persisted, but Crash zeroes it; it drives the 100,
	/// 200 and 300 cycle achievements.
	/// </summary>
	private int m_ReXXXCycleCounter = 0;
	/// <summary>
	/// Consecutive items sorted with exactly 9 coins; any other coin value resets it to 0.
	/// </summary>
	private int m_CrusherCounter = 0;
	/// <summary>
	/// Items sorted with 0 coins in the current level. Other coin values do not reset it; Crash,
	/// InitLevel and ExitLevel do.
	/// </summary>
	private int m_LivingOnTheEdgeCounter = 0;
	/// <summary>
	/// One counter per tool: [0] repairs, [1] hints, [2] timewarps. Cleared by InitLevel and
	/// ExitLevel but not by Crash.
	/// </summary>
	private int[] m_WhateverItTakesCounters = new int[3];
	
	/// <summary>
	/// Watchers are armed by ObstacleStarted in CLASSIC mode and cleared by Crash, InitLevel and
	/// ExitLevel. A finish event or a sorted item counts toward a survivor achievement only while
	/// its flag is set.
	/// </summary>
	private bool m_SwapSurvivorWatcher = false;
	/// <summary>
	/// Items sorted while the swap watcher is armed; restarted to 0 each time a swap obstacle
	/// starts.
	/// </summary>
	private int m_SwapSurvivorCounter = 0;
	private bool m_SplitSurvivorWatcher = false;
	private int m_SplitSurvivorCounter = 0;
	private bool m_EarthquakeSurvivorWatcher = false;
	private bool m_BlackoutSurvivorWatcher = false;
	private bool m_SandstormSurvivorWatcher = false;
	private bool m_SpeedSurvivorWatcher = false;

	/// <summary>
	/// PlayerPrefs keys shared by SaveProgress, ReloadProgress and ResetProgress; all three must
	/// use the same names or saved counts are lost or left behind.
	/// </summary>
	private const string c_TotalItemsSortedCounterName = "TotalItemsSortedCounter";
	private const string c_ReXXXCycleCounterName = "ReXXXCycleCounter";
	private const string c_CactusDestroyerCounterName = "CactusDestroyerCounter";

	/// <summary>
	/// Cactus hits in CLASSIC mode, persisted; the raw count is used directly as the
	/// CactusDestroyer percent.
	/// </summary>
	private int m_CactusDestroyerCounter = 0;

	/// <summary>
	/// Zeroes the counters and deletes their saved keys. Each achievement's Done and Percent are
	/// left as they are, so achievements already reported are not sent again.
	/// </summary>
	public void Reset()
	{
		m_CrusherCounter = 0;
		m_ReXXXCycleCounter = 0;
		m_LivingOnTheEdgeCounter = 0;
		m_TotalItemsSortedCounter = 0;
		m_CactusDestroyerCounter = 0;

		// Removing the keys makes a later Init reload start from 0 instead of the old totals.
		ResetProgress();
	}

	public void Init()
	{
		// Each slot is keyed by its enum value. LoadValues matches remote data against these
		// identifier strings, so they must equal the IDs the platform reports back.
		m_Achievements[(int)EAchievement.Scrap] = new CAchievement("com.garnezo.sortee.achievement.scrap");
		m_Achievements[(int)EAchievement.Garbage] = new CAchievement("com.garnezo.sortee.achievement.garbage");
		m_Achievements[(int)EAchievement.Grit] = new CAchievement("com.garnezo.sortee.achievement.grit");
		m_Achievements[(int)EAchievement.Waste] = new CAchievement("com.garnezo.sortee.achievement.waste");
		
		m_Achievements[(int)EAchievement.Re100Cycle] = new CAchievement("com.garnezo.sortee.achievement.re100cycle");
		m_Achievements[(int)EAchievement.Re200Cycle] = new CAchievement("com.garnezo.sortee.achievement.re200cycle");
		m_Achievements[(int)EAchievement.Re300Cycle] = new CAchievement("com.garnezo.sortee.achievement.re300cycle");
		
		m_Achievements[(int)EAchievement.Crusher] = new CAchievement("com.garnezo.sortee.achievement.crusher");
		m_Achievements[(int)EAchievement.LivingOnTheEdge] = new CAchievement("com.garnezo.sortee.achievement.edge");
		m_Achievements[(int)EAchievement.EscapeFromTheDeath] = new CAchievement("com.garnezo.sortee.achievement.escape");
		
		m_Achievements[(int)EAchievement.WhateverItTakes] = new CAchievement("com.garnezo.sortee.achievement.whatever");

		m_Achievements[(int)EAchievement.SilverDust] = new CAchievement("com.garnezo.sortee.achievement.silver");
		m_Achievements[(int)EAchievement.GoldDust] = new CAchievement("com.garnezo.sortee.achievement.gold");
		m_Achievements[(int)EAchievement.KingOfTheDump] = new CAchievement("com.garnezo.sortee.achievement.king");
		
		m_Achievements[(int)EAchievement.SwapSurvivor] = new CAchievement("com.garnezo.sortee.achievement.swap");
		m_Achievements[(int)EAchievement.SplitSurvivor] = new CAchievement("com.garnezo.sortee.achievement.split");
		m_Achievements[(int)EAchievement.EarthquakeSurvivor] = new CAchievement("com.garnezo.sortee.achievement.earthquake");
		m_Achievements[(int)EAchievement.BlackoutSurvivor] = new CAchievement("com.garnezo.sortee.achievement.blackout");
		m_Achievements[(int)EAchievement.SandstormSurvivor] = new CAchievement("com.garnezo.sortee.achievement.sandstorm");
		m_Achievements[(int)EAchievement.SpeedSurvivor] = new CAchievement("com.garnezo.sortee.achievement.speed");

		m_Achievements[(int)EAchievement.CactusDestroyer] = new CAchievement("com.garnezo.sortee.achievement.cactus");

		m_Achievements[(int)EAchievement.BabySorter] = new CAchievement("com.garnezo.sortee.achievement.baby");
		m_Achievements[(int)EAchievement.GreatSorter] = new CAchievement("com.garnezo.sortee.achievement.great");
		m_Achievements[(int)EAchievement.MegaSorter] = new CAchievement("com.garnezo.sortee.achievement.mega");
		m_Achievements[(int)EAchievement.UltraSorter] = new CAchievement("com.garnezo.sortee.achievement.ultra");
		m_Achievements[(int)EAchievement.InsaneSorter] = new CAchievement("com.garnezo.sortee.achievement.insane");
		m_Achievements[(int)EAchievement.NonHumanSorter] = new CAchievement("com.garnezo.sortee.achievement.nonhuman");

		m_Achievements[(int)EAchievement.CuriousMind] = new CAchievement("com.garnezo.sortee.achievement.curious");
		m_Achievements[(int)EAchievement.RestlessFingers] = new CAchievement("com.garnezo.sortee.achievement.fingers");

		// Runs after the table is built, so the event handlers resume from the saved totals.
		ReloadProgress();
	}

	/// <summary>
	/// Merges remote state with a linear search per remote entry and copies Done and Percent over
	/// the local values as given. Remote entries with no local match are logged and skipped; local
	/// entries absent from data keep their values.
	/// </summary>
	public void LoadValues(List<CAchievement> data)
	{
		foreach(CAchievement remote in data)
		{
			bool matched = false;
			foreach(CAchievement achievement in m_Achievements)
			{
				if(remote.Identifier == achievement.Identifier)
				{
					achievement.Done = remote.Done;
					achievement.Percent = remote.Percent;
					matched = true;
					break;
				}
			}
			if(!matched)
			{
				Debug.Log("Unmatched achievement \"" + remote.Identifier + "\"");
			}
		}
	}

	// game event handlers

	public void InitLevel(EGameMode mode, string levelPack, int level)
	{
		// Clears per-level state: the streaks, the tool counters and every watcher. Lifetime
		// counters are kept, and so are the swap and split item counts, which restart when their
		// obstacle starts.
		m_CrusherCounter = 0;
		m_LivingOnTheEdgeCounter = 0;
		m_WhateverItTakesCounters[0] = m_WhateverItTakesCounters[1] = m_WhateverItTakesCounters[2] = 0;
		m_SwapSurvivorWatcher = false;
		m_SplitSurvivorWatcher = false;
		m_EarthquakeSurvivorWatcher = false;
		m_BlackoutSurvivorWatcher = false;
		m_SandstormSurvivorWatcher = false;
		m_SpeedSurvivorWatcher = false;
	}

	/// <summary>
	/// Same clearing as InitLevel, so a streak or armed watcher from this level cannot count toward
	/// the next one.
	/// </summary>
	public void ExitLevel(EGameMode mode, string levelPack, int level)
	{
		m_CrusherCounter = 0;
		m_LivingOnTheEdgeCounter = 0;
		m_WhateverItTakesCounters[0] = m_WhateverItTakesCounters[1] = m_WhateverItTakesCounters[2] = 0;
		m_SwapSurvivorWatcher = false;
		m_SplitSurvivorWatcher = false;
		m_EarthquakeSurvivorWatcher = false;
		m_BlackoutSurvivorWatcher = false;
		m_SandstormSurvivorWatcher = false;
		m_SpeedSurvivorWatcher = false;
	}

	/// <summary>
	/// KingOfTheDump needs FAST mode with level 5 done. The CLASSIC switch reports at most one
	/// sorter achievement per call. FAST score checks run whether or not the level was done; for
	/// example, a score of 6500 passes both and reports SilverDust and GoldDust in one call.
	/// </summary>
	public void EndLevel(EGameMode mode, string levelPack, int level, bool leveldone, int score)
	{
		if(mode == EGameMode.FAST && leveldone && level == 5)
		{
			ReportAchievement(EAchievement.KingOfTheDump);
		}
		switch(mode)
		{
		case EGameMode.CLASSIC:
			// Like KingOfTheDump, the sorter achievements need the milestone level finished.
			if(!leveldone)
			{
				break;
			}
			// Pack names must match these literal strings exactly. The 2-tube milestone is level 5
			// and the 7-tube one is level 1, unlike the others at 10.
			if(levelPack == "2 tubes" && level == 5)
			{
				ReportAchievement(EAchievement.BabySorter);
			}
			else if(levelPack == "3 tubes" && level == 10)
			{
				ReportAchievement(EAchievement.GreatSorter);
			}
			else if(levelPack == "4 tubes" && level == 10)
			{
				ReportAchievement(EAchievement.MegaSorter);
			}
			else if(levelPack == "5 tubes" && level == 10)
			{
				ReportAchievement(EAchievement.UltraSorter);
			}
			else if(levelPack == "6 tubes" && level == 10)
			{
				ReportAchievement(EAchievement.InsaneSorter);
			}
			else if(levelPack == "7 tubes" && level == 1)
			{
				ReportAchievement(EAchievement.NonHumanSorter);
			}
			break;
		}
		
		if(mode == EGameMode.FAST)
		{
			if(score >= 4000)
			{
				ReportAchievement(EAchievement.SilverDust);
			}
			if(score >= 6000)
			{
				ReportAchievement(EAchievement.GoldDust);
			}
		}
	}

	/// <summary>
	/// Runs on every sorted item in any mode; only EscapeFromTheDeath is limited to CLASSIC. The
	/// thresholds use &gt;=, so counts loaded above a threshold still report. Repeat reports are
	/// absorbed by the Done check in ReportAchievement.
	/// </summary>
	public void ItemSorted(EGameMode mode, int coins, bool fightForLife)
	{
		// Example: coins 9, 9, 5, 9, 9, 9 give counts 1, 2, 0, 1, 2, 3, so Crusher is reported on
		// the sixth item.
		if(coins == 9)
		{
			++m_CrusherCounter;
			if(m_CrusherCounter == 3)
			{
				ReportAchievement(EAchievement.Crusher);
			}
		}
		else
		{
			m_CrusherCounter = 0;
		}
		
		// The three checks are separate, so a count at or above 300 reports all three cycle
		// achievements on the same call.
		++m_ReXXXCycleCounter;
		if(m_ReXXXCycleCounter >= 100)
		{
			ReportAchievement(EAchievement.Re100Cycle);
		}
		if(m_ReXXXCycleCounter >= 200)
		{
			ReportAchievement(EAchievement.Re200Cycle);
		}
		if(m_ReXXXCycleCounter >= 300)
		{
			ReportAchievement(EAchievement.Re300Cycle);
		}
		
		// There is no else branch, so three 0-coin items anywhere in the level qualify, as long as
		// no crash happens between them.
		if(coins == 0)
		{
			++m_LivingOnTheEdgeCounter;
			if(m_LivingOnTheEdgeCounter == 3)
			{
				ReportAchievement(EAchievement.LivingOnTheEdge);
			}
		}
		
		++m_TotalItemsSortedCounter;
		if(m_TotalItemsSortedCounter >= 250)
		{
			ReportAchievement(EAchievement.Scrap);
		}
		if(m_TotalItemsSortedCounter >= 500)
		{
			ReportAchievement(EAchievement.Garbage);
		}
		if(m_TotalItemsSortedCounter >= 1000)
		{
			ReportAchievement(EAchievement.Grit);
		}
		if(m_TotalItemsSortedCounter >= 3000)
		{
			ReportAchievement(EAchievement.Waste);
		}
		
		// fightForLife comes from the caller; it only counts in CLASSIC mode.
		if(mode == EGameMode.CLASSIC && fightForLife)
		{
			ReportAchievement(EAchievement.EscapeFromTheDeath);
		}
		
		// Swap needs three items sorted while armed and split needs two. The counts are compared
		// with ==, so each achievement fires at most once per arming.
		if(m_SwapSurvivorWatcher)
		{
			++m_SwapSurvivorCounter;
			if(m_SwapSurvivorCounter == 3)
			{
				ReportAchievement(EAchievement.SwapSurvivor);
			}
		}

		if(m_SplitSurvivorWatcher)
		{
			++m_SplitSurvivorCounter;
			if(m_SplitSurvivorCounter == 2)
			{
				ReportAchievement(EAchievement.SplitSurvivor);
			}
		}
	}

	/// <summary>
	/// The percent equals the raw count, so 100 hits complete the achievement; for example, the
	/// 37th hit reports 37 percent. Hits above 100 are still counted but no longer reported.
	/// </summary>
	public void CactusDestroyed(EGameMode mode)
	{
		if(mode == EGameMode.CLASSIC)
		{
			++m_CactusDestroyerCounter;
			if(m_CactusDestroyerCounter <= 100)
			{
				ReportAchievement(EAchievement.CactusDestroyer, m_CactusDestroyerCounter);
			}
		}
	}

	/// <summary>
	/// Breaks every streak and disarms all watchers, so an obstacle in progress can no longer be
	/// survived. The persisted cycle counter is zeroed too; the lifetime totals and tool counters
	/// are untouched.
	/// </summary>
	public void Crash(EGameMode mode)
	{
		m_CrusherCounter = 0;
		m_ReXXXCycleCounter = 0;
		m_LivingOnTheEdgeCounter = 0;
		
		m_SwapSurvivorWatcher = false;
		m_SplitSurvivorWatcher = false;
		m_EarthquakeSurvivorWatcher = false;
		m_BlackoutSurvivorWatcher = false;
		m_SandstormSurvivorWatcher = false;
		m_SpeedSurvivorWatcher = false;
	}

	/// <summary>
	/// Only CLASSIC mode arms the watchers. Swap and split also restart their item counts.
	/// </summary>
	public void ObstacleStarted(EGameMode mode, EObstacleTypes obstacleType)
	{
		// Obstacle types without a case fall through the switch with no effect.
		if(mode == EGameMode.CLASSIC)
		{
			switch(obstacleType)
			{
			case EObstacleTypes.OT_SWAP:
				m_SwapSurvivorWatcher = true;
				m_SwapSurvivorCounter = 0;
				break;
			case EObstacleTypes.OT_SPLIT:
				m_SplitSurvivorWatcher = true;
				m_SplitSurvivorCounter = 0;
				break;
			case EObstacleTypes.OT_EARTHQUAKE:
				m_EarthquakeSurvivorWatcher = true;
				break;
			case EObstacleTypes.OT_BLACKOUT:
				m_BlackoutSurvivorWatcher = true;
				break;
			case EObstacleTypes.OT_SANDSTORM:
				m_SandstormSurvivorWatcher = true;
				break;
			case EObstacleTypes.OT_SPEED:
				m_SpeedSurvivorWatcher = true;
				break;
			}
		}
	}

	/// <summary>
	/// An obstacle counts as survived only if it started in CLASSIC mode and no crash happened before
	/// it finished.
	/// </summary>
	public void ObstacleFinished(EGameMode mode, EObstacleTypes obstacleType)
	{
		// Swap and split have no case here because ItemSorted judges them. The watcher is not
		// cleared after reporting; a repeat finish is absorbed by the Done check.
		if(mode == EGameMode.CLASSIC)
		{
			switch(obstacleType)
			{
			case EObstacleTypes.OT_EARTHQUAKE:
				if(m_EarthquakeSurvivorWatcher)
				{
					ReportAchievement(EAchievement.EarthquakeSurvivor);
				}
				break;
			case EObstacleTypes.OT_BLACKOUT:
				if(m_BlackoutSurvivorWatcher)
				{
					ReportAchievement(EAchievement.BlackoutSurvivor);
				}
				break;
			case EObstacleTypes.OT_SANDSTORM:
				if(m_SandstormSurvivorWatcher)
				{
					ReportAchievement(EAchievement.SandstormSurvivor);
				}
				break;
			case EObstacleTypes.OT_SPEED:
				if(m_SpeedSurvivorWatcher)
				{
					ReportAchievement(EAchievement.SpeedSurvivor);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Each of the three tool methods bumps its own counter and then tests all three.
	/// WhateverItTakes therefore fires on the call that completes the set within a level; for
	/// example, hint, repair, hint, timewarp reports on the timewarp call.
	/// </summary>
	public void RepairUsed(EGameMode mode)
	{
		++m_WhateverItTakesCounters[0];
		if(m_WhateverItTakesCounters[0] > 0 && m_WhateverItTakesCounters[1] > 0 && m_WhateverItTakesCounters[2] > 0)
		{
			ReportAchievement(EAchievement.WhateverItTakes);
		}
	}

	public void HintUsed(EGameMode mode)
	{
		++m_WhateverItTakesCounters[1];
		if(m_WhateverItTakesCounters[0] > 0 && m_WhateverItTakesCounters[1] > 0 && m_WhateverItTakesCounters[2] > 0)
		{
			ReportAchievement(EAchievement.WhateverItTakes);
		}
	}

	public void TimewarpUsed(EGameMode mode)
	{
		++m_WhateverItTakesCounters[2];
		if(m_WhateverItTakesCounters[0] > 0 && m_WhateverItTakesCounters[1] > 0 && m_WhateverItTakesCounters[2] > 0)
		{
			ReportAchievement(EAchievement.WhateverItTakes);
		}
	}

	/// <summary>
	/// Sends 100 percent once, then sets Done so later calls do nothing. Done is set even when the
	/// player is not authenticated, so nothing is kept for a later report.
	/// </summary>
	private void ReportAchievement(EAchievement achievement)
	{
		CAchievement a = m_Achievements[(int)achievement];
		if(!a.Done)
		{
			if(CPlatform.IsGamecenterAuthenticated())
			{
				CPlatform.ReportAchievement(a.Identifier, 100.0f);
			}
			a.Done = true;
		}
	}

	/// <summary>
	/// Reports only when the new percent is higher than the stored one, and sets Done once it
	/// reaches 100. Example: with 37 stored, a call with 37 does nothing, while a call with 38
	/// reports and stores 38.
	/// </summary>
	private void ReportAchievement(EAchievement achievement, float percent)
	{
		CAchievement a = m_Achievements[(int)achievement];
		if(!a.Done && a.Percent < percent)
		{
			if(CPlatform.IsGamecenterAuthenticated())
			{
				CPlatform.ReportAchievement(a.Identifier, percent);
			}
			a.Percent = percent;
			a.Done = (percent >= 100.0f);
		}
	}

	public void CreditsShown()
	{
		ReportAchievement(EAchievement.CuriousMind);
	}

	public void HourglassTap()
	{
		ReportAchievement(EAchievement.RestlessFingers);
	}

	// progress

	void SaveProgress()
	{
		// Writes only the three lifetime counters; per-level streaks and watchers are not saved.
		PlayerPrefs.SetInt(c_TotalItemsSortedCounterName, m_TotalItemsSortedCounter);
		PlayerPrefs.SetInt(c_ReXXXCycleCounterName, m_ReXXXCycleCounter);
		PlayerPrefs.SetInt(c_CactusDestroyerCounterName, m_CactusDestroyerCounter);
	}

	void ReloadProgress()
	{
		// A missing key, such as one removed by ResetProgress, reads back as 0.
		m_TotalItemsSortedCounter = PlayerPrefs.GetInt(c_TotalItemsSortedCounterName, 0);
		m_ReXXXCycleCounter = PlayerPrefs.GetInt(c_ReXXXCycleCounterName, 0);
		m_CactusDestroyerCounter = PlayerPrefs.GetInt(c_CactusDestroyerCounterName, 0);
	}

	void ResetProgress()
	{
		PlayerPrefs.DeleteKey(c_TotalItemsSortedCounterName);
		PlayerPrefs.DeleteKey(c_ReXXXCycleCounterName);
		PlayerPrefs.DeleteKey(c_CactusDestroyerCounterName);
	}

	/// <summary>
	/// This is the only caller of SaveProgress, so counts gained in a session reach PlayerPrefs
	/// only if this callback runs.
	/// </summary>
	void OnApplicationQuit()
	{	
		SaveProgress();
	}
}

// UTILS

public class CAchievement
{
	/// <summary>
	/// Identifier is the key LoadValues matches on. Percent is on a 0 to 100 scale and is compared
	/// against 100 when setting Done.
	/// </summary>
	public string Identifier;
	public bool Done;
	public float Percent;

	public CAchievement(string identifier)
	{
		Identifier = identifier;
		Done = false;
		Percent = 0.0f;
	}

	/// <summary>
	/// Sets all three fields as given, with no range check on percent.
	/// </summary>
	public CAchievement(string identifier, bool done, float percent)
	{
		Identifier = identifier;
		Done = done;
		Percent = percent;
	}
}
