/*
 * Plays rounds through HostSession: each test seeds preferences as tab-separated type, key and
 * value lines, drives the game with timed commands, reads screens with Show and checks the
 * preferences Quit returns, parsed by Pref. Play throws right or wrong by what each screen shows,
 * so crashes and round ends happen on purpose.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Rounds played from the start program: classic, fast and yours, pausing, power-ups,
/// obstacles, item help and skipping a round.
/// </summary>
public class RoundTests
{
	/// <summary>
	/// Every seed line ends in a newline, so these constants can be joined with other lines into
	/// one seed.
	/// </summary>
	internal const string NoTutorials = "int\tTutorials On\t0\n";
	const string Level2 = "string\tClassic_ActLevelPack\t2 tubes\nint\tClassic_ActLevel\t2\n";

	internal static void StartClassic(HostSession h)
	{
		// Taps the classic play button, waits out the change to the round, then taps at 320,480
		// and lets a second pass.
		h.Send("wait 1", "tap PlayButton_Classic", "wait 4", "tap 320,480", "wait 1");
	}

	internal static int Pref(string prefs, string key)
	{
		// The tab on each side of the key keeps Classic_ActLevel from matching
		// Classic_ActLevelPack; a missing key leaves the group empty, so int.Parse throws.
		return int.Parse(Regex.Match(prefs, "\t" + key + "\t(-?\\d+)").Groups[1].Value);
	}

	[Fact]
	public void ClassicRoundSavesCoinsAndStatisticsAndResumesToTheNextLevel()
	{
		using (HostSession h = new HostSession(""))
		{
			StartClassic(h);
			h.Play(40);
			h.Send("wait 8");
			string end = h.Show();
			Assert.Contains("text coins_gained: Coins gained", end);
			int score = int.Parse(Regex.Match(end, "text total_score: (\\d+)").Groups[1].Value);
			// The first resume on level 1 shows the score tutorial; the second goes on.
			h.Send("tap ResumeButton", "wait 1", "tap ResumeButton", "wait 5");
			Assert.Contains("text pipe01text: paper", h.Show());
			string prefs = h.Quit();
			Assert.True(score > 0);
			// The preferences started empty, so the coins and the classic total both equal this
			// one round's score.
			Assert.Equal(score, Pref(prefs, "CoinsCount"));
			Assert.Equal(score, Pref(prefs, "Classic_TotalScore"));
			Assert.Equal(10, Pref(prefs, "Classic_ItemsCollected"));
			Assert.Equal(2, Pref(prefs, "Classic_ActLevel"));
		}
	}

	[Fact]
	public void TwoCrashesBringFightForLifeAndTheThirdEndsTheRound()
	{
		// The fifth level of "2 tubes" awards its achievement only when it is finished.
		using (HostSession h = new HostSession(NoTutorials + "string\tClassic_ActLevelPack\t2 tubes\nint\tClassic_ActLevel\t5\n"))
		{
			StartClassic(h);
			h.Play(10, true, 2);
			h.Send("wait 5");
			string screen = h.Show();
			Assert.Contains("crash2_left", screen);
			// Seen holds every screen read, including those read inside Play, where the warning
			// may have come and gone.
			Assert.Contains("FIGHT FOR LIFE", h.Seen.ToString());
			h.Play(10, true, 1);
			h.Send("wait 10");
			screen = h.Show();
			Assert.Contains("buttons: ", screen);
			Assert.Contains("ReplayButton", screen);
			Assert.DoesNotContain("ResumeButton", screen);
			h.Send("tap QuitButton", "wait 3", "tap GameCenterButton", "wait 0.5");
			Assert.DoesNotContain("achievement.baby", h.Show());
			Assert.Equal(3, Pref(h.Quit(), "Classic_ShieldHits"));
		}
	}

	[Fact]
	public void FastRunSaveMeRepairsForCoinsAndSkipEndsTheRun()
	{
		using (HostSession h = new HostSession(NoTutorials + "int\tCoinsCount\t7500\n"))
		{
			// The swipe from 500,480 to 200,480 on the menu comes before the fast play button; the
			// yours test swipes the opposite way.
			h.Send("wait 1", "drag 500,480 200,480 0.3", "wait 2", "tap PlayButton_Fast", "wait 4", "tap 320,480", "wait 1");
			h.Play(10, true, 1);
			h.Send("wait 1");
			Assert.Contains("text save_me_me: ME!", h.Show());
			h.Send("tap SaveMeBottle", "wait 0.5");
			Assert.Contains("text item_score", h.Play(3, false, 1));
			h.Play(10, true, 1);
			h.Send("wait 1", "tap SaveMeSkip", "wait 12");
			h.Show();
			// The run's end has already saved the file, so it is read with the game still running;
			// the match is the whole Fast_TimeSpent line, since . stops at a newline.
			string time = Regex.Match(System.IO.File.ReadAllText(h.Prefs), "Fast_TimeSpent\t.+").Value;
			Assert.NotEqual("", time);
			// The skip button belongs to classic rounds; in a fast run it is hidden and untouchable.
			h.Send("tap SkipRoundButton", "wait 1", "tap QuitButton", "wait 3");
			Assert.Contains("camera: MenuCamera", h.Show());
			string prefs = h.Quit();
			Assert.Equal(2, Pref(prefs, "Fast_ShieldHits"));
			// The run's time is counted once, at its end.
			Assert.Contains(time + "\n", prefs);
			// 2000 coins paid for the repair; the run's own coins come on top.
			Assert.Equal(5500 + Pref(prefs, "Fast_TotalScore"), Pref(prefs, "CoinsCount"));
		}
	}

	[Fact]
	public void YoursRoundItemsWaitInsteadOfCrashing()
	{
		using (HostSession h = new HostSession(NoTutorials))
		{
			h.Send("wait 1", "drag 200,480 500,480 0.3", "wait 2", "tap PlayButton_Yours", "wait 4", "tap 320,480", "wait 10");
			string screen = h.Show();
			// After ten seconds with no throw, the first item still waits, its score text at 1,
			// and there is no crash.
			Assert.Contains("text item_score: 1", screen);
			Assert.DoesNotContain("crash1", screen);
			h.Play(40);
			h.Send("wait 8");
			Assert.Equal(2, Pref(h.Quit(), "Kids_ActLevel"));
		}
	}

	[Fact]
	public void PauseResumeReplayAndQuitToTheMenu()
	{
		using (HostSession h = new HostSession(NoTutorials + Level2 + "int\tClassic_TotalScore\t500\n"))
		{
			StartClassic(h);
			h.Send("tap PauseButton", "wait 1");
			string screen = h.Show();
			Assert.Contains("text pause_text: PAUSE", screen);
			Assert.Contains("ResumeButton, ReplayButton, QuitButton", screen);
			h.Send("tap ResumeButton", "wait 1");
			Assert.Contains("text countdown3: 3", h.Show());
			h.Send("tap 320,480", "wait 0.5", "tap PauseButton", "wait 1", "tap ReplayButton", "wait 1");
			Assert.DoesNotContain("item_score", h.Show());
			h.Send("wait 3", "tap 320,480", "wait 0.5", "tap PauseButton", "wait 1", "tap QuitButton", "wait 2");
			screen = h.Show();
			Assert.Contains("camera: MenuCamera", screen);
			// ClassicCoins shows the seeded classic total of 500; the replayed and quit rounds
			// added nothing to it.
			Assert.Contains("text ClassicCoins: 500", screen);
		}
	}

	[Fact]
	public void RepairUsesStockThenCoinsAndNothingWithoutEither()
	{
		// One stocked repair, one magic scrap and 2000 coins, the price of one bought repair.
		using (HostSession h = new HostSession(NoTutorials + Level2 + "int\tPwrRepairCount\t1\nint\tPwrMagicScrapCount\t1\nint\tCoinsCount\t2000\n"))
		{
			StartClassic(h);
			h.Send("tap powerup_scrap", "wait 0.2");
			Assert.Contains("hint_back", h.Show());
			for (int paid = 0; paid < 3; paid++)
			{
				h.Play(10, true, 1);
				h.Send("wait 1.5", "tap powerup_repair", "wait 1");
				// Pass 0 uses the stocked repair and pass 1 the 2000 coins, both clearing
				// crash1_left; on pass 2 neither is left, so the crash stays on screen.
				Assert.Equal(paid == 2, h.Show().Contains("crash1_left"));
			}
			h.Send("tap PauseButton", "wait 1", "tap QuitButton", "wait 3");
			string prefs = h.Quit();
			Assert.Equal(0, Pref(prefs, "PwrRepairCount"));
			Assert.Equal(0, Pref(prefs, "PwrMagicScrapCount"));
			Assert.Equal(0, Pref(prefs, "CoinsCount"));
		}
	}

	/// <summary>
	/// Plays a level of "3 tubes" picked in the level select through; returns every screen seen.
	/// </summary>
	static string PlayPackThreeLevel(int level)
	{
		// Starts in the menu scene, taps item_lvl2 and the level's item_start button, then plays
		// for up to 120 seconds; the using block ends the process on return.
		using (HostSession h = new HostSession(NoTutorials, "--scene", "Menu"))
		{
			h.Send("wait 0.5", "tap item_lvl2", "wait 0.3", "tap item_start" + level, "wait 5", "tap 320,480", "wait 0.5");
			h.Play(120);
			return h.Seen.ToString();
		}
	}

	[Fact]
	public void EarthquakeSpeedAndCactiComeAndZappedCactiDoNotCrash()
	{
		string seen = PlayPackThreeLevel(3);
		Assert.Contains("text earthquake_text: EARTHQUAKE", seen);
		Assert.Contains("text speed_text: SPEED", seen);
		Assert.Contains("cactus", seen);
		Assert.Contains("text final_move: LAST MOVE", seen);
		// Play zaps cacti with a two-finger touch and throws every item to the right pipe, so no
		// crash is expected.
		Assert.DoesNotContain("crash1_left", seen);
	}

	[Fact]
	public void SwapTurnsThePipeLabelsAndSplitThrowsTwoItems()
	{
		string seen = PlayPackThreeLevel(1);
		// IndexOf from one past the first "camera: " finds the second one, so the text before it
		// holds the whole first screen, read before any swap.
		string first = seen.Substring(0, seen.IndexOf("camera: ", seen.IndexOf("camera: ") + 1));
		Assert.Contains("text swap_text: SWAP", seen);
		Assert.Contains("picture flying_object_split", seen);
		string after = seen.Substring(seen.IndexOf("swap_text"));
		// The third pipe's label on that first screen must differ from its label on the first
		// screen that shows an item score after the swap.
		Assert.NotEqual(Regex.Match(first, "text pipe03text: (.*)").Groups[1].Value, Regex.Match(after.Substring(after.IndexOf("text item_score")), "text pipe03text: (.*)").Groups[1].Value);
	}

	[Fact]
	public void HoldingAPipeShowsItsItemsAndTheSwipeTutorialShowsOnce()
	{
		string prefs;
		using (HostSession h = new HostSession(""))
		{
			StartClassic(h);
			Assert.Contains("text tutorial_swipe: Swipe", h.Show());
			prefs = h.Quit();
		}
		using (HostSession h = new HostSession(prefs))
		{
			StartClassic(h);
			Assert.DoesNotContain("tutorial_swipe", h.Show());
		}
		using (HostSession h = new HostSession(NoTutorials + Level2))
		{
			StartClassic(h);
			h.Send("hold pipe01collider 1");
			Assert.Contains("picture HelpItem0", h.Show());
			h.Send("wait 1");
			Assert.Contains("text item_score", h.Show());
		}
	}

	[Fact]
	public void SkipRoundCostsFiveThousandCoinsAndGoesToTheNextLevel()
	{
		using (HostSession h = new HostSession(NoTutorials + Level2 + "int\tCoinsCount\t6000\n"))
		{
			StartClassic(h);
			// Three wrong throws end the round without coins, and the skip button is tapped ten
			// seconds later.
			h.Play(20, true, 3);
			h.Send("wait 10", "tap SkipRoundButton", "wait 6");
			Assert.Contains("text pipe01text: outdoor", h.Show());
			h.Send("tap 320,480", "wait 0.5", "tap PauseButton", "wait 1", "tap QuitButton", "wait 3");
			// 6000 seeded minus 5000 for the skip leaves 1000.
			Assert.Equal(1000, Pref(h.Quit(), "CoinsCount"));
		}
	}

	[Fact]
	public void BlackoutHidesThePipeLabelsAndSandstormBlows()
	{
		string seen = PlayPackThreeLevel(4);
		Assert.Contains("text blackout_text: BLACKOUT", seen);
		// Some screen during the blackout has an item but no pipe label.
		Assert.Contains(seen.Substring(seen.IndexOf("blackout_text")).Split("camera: "),
			screen => screen.Contains("picture flying_object") && !screen.Contains("text pipe0"));
		Assert.Contains("effect sandstorm", PlayPackThreeLevel(2));
	}
}
