/*
 * Drives a HostSession with scripted input commands (tap, drag, wait, alert) and checks the text
 * dump from Show and the saved preferences from Quit. PauseAndGo starts a classic round, pauses it
 * and taps a waypoint to reach one side screen, while FinishRound plays a round to its end screen
 * first. Each test seeds preferences from RoundTests.NoTutorials plus tab-separated typed entries,
 * and some also point the session at a config server that switches store features on.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The side screens of the paused or finished round: store, settings, stats and cargo.
/// </summary>
public class SideScreenTests
{
	static void PauseAndGo(HostSession h, string waypoint)
	{
		// Starts a round, pauses it and moves to the screen behind the given waypoint; the last
		// wait lets that transition finish before the caller reads the screen.
		RoundTests.StartClassic(h);
		h.Send("tap PauseButton", "wait 1", "tap " + waypoint, "wait 1.5");
	}

	/// <summary>
	/// Plays the first classic level through and returns the round-end screen.
	/// </summary>
	internal static string FinishRound(HostSession h)
	{
		RoundTests.StartClassic(h);
		// Play and the following wait let the round run to its end screen before Show reads it.
		h.Play(40);
		h.Send("wait 3");
		return h.Show();
	}

	[Fact]
	public void StoreSellsBottlesForCoinsAndCoinPacksAnswerUnpaid()
	{
		// The config server switches on the coin packs and the free-coins wall; without it those
		// buttons are missing, as the next test shows.
		using (HostRun.ConfigServer server = HostRun.ConfigServer.With("store_coinpacks tapjoy_offerwall"))
		using (HostSession h = new HostSession(RoundTests.NoTutorials + "int\tCoinsCount\t3000\n", "--config-server", server.Url))
		{
			PauseAndGo(h, "waypoint_right");
			// The seeded 3000 coins drop to 1000, so the red bottle costs 2000 here.
			h.Send("tap store_bottles_red", "wait 1.5");
			string screen = h.Show();
			Assert.Contains("text store_coins: 1000", screen);
			Assert.Contains("text store_count_red: 1", screen);
			// With only 1000 coins left, the green bottle is not bought: both the coins and the
			// green count stay unchanged.
			h.Send("tap store_bottles_green", "wait 1.5");
			screen = h.Show();
			Assert.Contains("text store_coins: 1000", screen);
			Assert.Contains("text store_count_green: 0", screen);
			// The coin-pack purchase goes through unpaid and raises an alert, which "alert OK" has
			// to dismiss before any further tap is taken.
			h.Send("tap store_button1", "wait 0.5");
			screen = h.Show();
			Assert.Contains("StoreKit: purchase com.garnezo.sortee.purchase1 (unpaid)", screen);
			Assert.Contains("Alert: Purchase Failed", screen);
			h.Send("alert OK", "wait 0.5", "tap store_button_free_coins", "wait 0.5");
			screen = h.Show();
			Assert.Contains("Tapjoy: offer wall has no offers", screen);
			Assert.Contains("text store_coins: 1000", screen);
			// The swipe leaves the store before quitting; the saved preferences show the red
			// bottle stored as PwrRepairCount.
			h.Send("drag 200,320 800,320 0.3", "wait 1.5", "tap QuitButton", "wait 3");
			string prefs = h.Quit();
			Assert.Equal(1000, RoundTests.Pref(prefs, "CoinsCount"));
			Assert.Equal(1, RoundTests.Pref(prefs, "PwrRepairCount"));
		}
	}

	[Fact]
	public void CoinPacksAndFreeCoinsWaitForTheOnlineConfig()
	{
		using (HostSession h = new HostSession(RoundTests.NoTutorials))
		{
			PauseAndGo(h, "waypoint_right");
			// Only the "buttons:" line is kept, so the checks cannot match the same names
			// elsewhere in the dump.
			string buttons = Regex.Match(h.Show(), "buttons: .*").Value;
			Assert.Contains("store_bottles_red", buttons);
			Assert.DoesNotContain("store_button1", buttons);
			Assert.DoesNotContain("store_button_free_coins", buttons);
		}
	}

	[Fact]
	public void SettingsSaveSoundAndLanguageAndTheFlushResetsProgress()
	{
		// The seeded coins and total score are there so the flush reset has something to erase.
		using (HostSession h = new HostSession(RoundTests.NoTutorials + "int\tCoinsCount\t500\nint\tClassic_TotalScore\t300\n"))
		{
			PauseAndGo(h, "waypoint_up");
			// Music and vibrations toggle off and the language moves on one step, so the captions
			// come back in Portuguese.
			h.Send("tap music", "tap vibrations", "tap language", "wait 0.6");
			string screen = h.Show();
			Assert.Contains("text music_caption: Música", screen);
			Assert.Contains("text vibrations_caption: Vibração", screen);
			h.Send("tap fb", "tap twitt", "tap mail", "tap copy", "wait 1");
			screen = h.Show();
			Assert.Contains("OpenURL http://cs-cz.facebook.com/", screen);
			Assert.Contains("OpenURL http://twitter.com/", screen);
			Assert.Contains("Mail to ", screen);
			Assert.Contains("text credits_programming: Programação", screen);
			// The flush is pulled by dragging splachovadlo upward, which asks for confirmation in
			// the active language.
			h.Send("tap 480,320", "wait 1", "drag splachovadlo 480,60 0.3", "wait 1");
			Assert.Contains("Alert: Reset - Reiniciar todo o progresso? [Reiniciar] [Cancelar]", h.Show());
			// The finger lifted while the alert held the input does not stay pressed: the flush can
			// be pulled again.
			h.Send("alert Reiniciar", "wait 1", "drag splachovadlo 480,60 0.3", "wait 1");
			Assert.Contains("Alert: Reset", h.Show());
			// Cancelling the second alert does not undo the reset already confirmed by the first.
			h.Send("alert Cancelar", "wait 1", "drag 480,100 480,500 0.3", "wait 1.5", "tap QuitButton", "wait 3", "tap GameCenterButton", "wait 0.5");
			Assert.Contains("Game Center achievements: none", h.Show());
			string prefs = h.Quit();
			Assert.Equal(0, RoundTests.Pref(prefs, "Music On"));
			Assert.Equal(0, RoundTests.Pref(prefs, "Vibrations On"));
			Assert.Equal(4, RoundTests.Pref(prefs, "Language settings"));
			// Zero coins and the missing total score show that the first confirmation reset the
			// progress.
			Assert.Equal(0, RoundTests.Pref(prefs, "CoinsCount"));
			Assert.DoesNotContain("Classic_TotalScore", prefs);
		}
	}

	[Fact]
	public void StatsShowTheRoundJustPlayed()
	{
		using (HostSession h = new HostSession(RoundTests.NoTutorials))
		{
			// The total score is read from the end screen because the stats screen must show it as
			// coins gained.
			int score = int.Parse(Regex.Match(FinishRound(h), "text total_score: (\\d+)").Groups[1].Value);
			h.Send("tap waypoint_left", "wait 1.5");
			string screen = h.Show();
			Assert.Contains("text stats_mode: Classic", screen);
			Assert.Contains("text stats_CoinsGained: " + score, screen);
			Assert.Contains("text stats_ItemsCollected: 10", screen);
			Assert.Contains("text stats_ShieldHits: 0", screen);
		}
	}

	[Fact]
	public void CargoShowsTheSortedItemsAndASwipeTurnsThem()
	{
		using (HostSession h = new HostSession(RoundTests.NoTutorials))
		{
			FinishRound(h);
			h.Send("tap waypoint_down", "wait 1.5");
			string screen = h.Show();
			// Ten cargo pictures match the ten items the stats screen counts for this level.
			Assert.Equal(10, Regex.Matches(screen, "picture cargo\\d_item\\d: ").Count);
			string before = Regex.Match(screen, "picture cargo1_item1: .*").Value;
			// A right-to-left swipe turns the cargo, so the first picture changes.
			h.Send("drag 700,320 300,320 0.3", "wait 0.5");
			string after = Regex.Match(h.Show(), "picture cargo1_item1: .*").Value;
			Assert.NotEqual(before, after);
		}
	}
}
