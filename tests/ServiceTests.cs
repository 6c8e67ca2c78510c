/*
 * Covers services around play: HostRun.ConfigServer serves a switches file and an ads line that
 * turn features such as the unlock wall and ads on, while sessions without it get the closed
 * default port and none of them. Results come from screens, from the standard-error log through
 * Logged, which waits because that pipe may trail, and from the preferences Quit returns.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The unlock wall, Game Center, challenges, ads, the review prompt and what a new start keeps.
/// </summary>
public class ServiceTests
{
	/// <summary>
	/// Seed lines for "3 tubes" that end after the level key's tab; each test appends its level and
	/// a newline.
	/// </summary>
	const string Pack3Level = "string\tClassic_ActLevelPack\t3 tubes\nint\tClassic_ActLevel\t";

	[Fact]
	public void UnlockWallAtLevelFiveAnswersUnpaidAndQuitsToTheMenu()
	{
		using (HostRun.ConfigServer server = HostRun.ConfigServer.With("unlockwall"))
		using (HostSession h = new HostSession(RoundTests.NoTutorials + Pack3Level + "5\n", "--config-server", server.Url))
		{
			h.Send("wait 2", "tap PlayButton_Classic", "wait 4");
			// With the unlockwall switch, starting classic at level 5 of this pack shows the wall
			// instead of a round.
			Assert.Contains("text unlock_play: Play on", h.Show());
			h.Send("tap unlock_pull", "wait 1");
			string screen = h.Show();
			Assert.Contains("StoreKit: purchase com.garnezo.sortee.unlock (unpaid)", screen);
			h.Send("alert OK", "tap unlock_restore", "wait 1");
			screen = h.Show();
			Assert.Contains("StoreKit: restore purchases (0 found)", screen);
			Assert.Contains("text unlock_play: Play on", screen);
			// Restoring found nothing, so the wall stays and no round has started.
			Assert.DoesNotContain("item_score", screen);
			h.Send("tap unlock_quit", "wait 3");
			Assert.Contains("camera: MenuCamera", h.Show());
			Assert.Equal(0, RoundTests.Pref(h.Quit(), "Unlocked"));
		}
	}

	[Fact]
	public void UnlockWallFollowsLevelFourAndStaysAwayWithoutTheConfig()
	{
		using (HostRun.ConfigServer server = HostRun.ConfigServer.With("unlockwall"))
		using (HostSession h = new HostSession(RoundTests.NoTutorials + Pack3Level + "4\n", "--config-server", server.Url))
		{
			RoundTests.StartClassic(h);
			h.Play(90);
			// Finishing level 4 and resuming leads straight to the wall for level 5.
			h.Send("wait 8", "tap ResumeButton", "wait 3");
			Assert.Contains("text unlock_play: Play on", h.Show());
		}
		// Same level without a config server: the hosts point at a closed port, so no wall shows
		// and the countdown starts.
		using (HostSession h = new HostSession(RoundTests.NoTutorials + Pack3Level + "5\n"))
		{
			h.Send("wait 2", "tap PlayButton_Classic", "wait 4.5");
			string screen = h.Show();
			Assert.DoesNotContain("unlock_play", screen);
			Assert.Contains("text countdown3: 3", screen);
		}
	}

	[Fact]
	public void ChallengeListsFriendsAndSendsTheChallengeToTheTappedOne()
	{
		string friends = Path.GetTempFileName();
		// Each friend line holds a player id, a name and an optional leaderboard=score pair; the
		// third friend has no score.
		File.WriteAllText(friends, "G:1\tAnna\tcom.garnezo.sortee.leaderboard.classic=20\nG:2\tBoris\tcom.garnezo.sortee.leaderboard.classic=99999\nG:3\tCyril\n");
		using (HostSession h = new HostSession(RoundTests.NoTutorials, "--friends", friends))
		{
			int score = int.Parse(Regex.Match(SideScreenTests.FinishRound(h), "text total_score: (\\d+)").Groups[1].Value);
			h.Send("tap ChallengeButton", "wait 1");
			string screen = h.Show();
			// The friend without a score is listed with 0, and the leader's row comes last.
			Assert.Contains("text name: Anna\ntext score: 20\ntext name: Cyril\ntext score: 0\ntext name: Boris\ntext score: 99999", screen);
			// Boris leads, so only Anna's and Cyril's rows can be tapped.
			Assert.Equal(2, Regex.Matches(Regex.Match(screen, "buttons: .*").Value, "ChallengeRow").Count);
			// Tapping the first row clone sends the round's score as a challenge to G:1, the first
			// friend in the file.
			h.Send("tap ChallengeRow(Clone)", "wait 1.5");
			Assert.Contains("Game Center challenge: " + score + " on com.garnezo.sortee.leaderboard.classic to G:1: Beat me!", h.Show());
		}
	}

	[Fact]
	public void GameCenterGetsAchievementsAndTheRoundScore()
	{
		using (HostSession h = new HostSession(RoundTests.NoTutorials))
		{
			h.Send("wait 1", "tap GameCenterButton", "wait 0.5");
			string screen = h.Show();
			Assert.Contains("Game Center: signed in as G:local", screen);
			Assert.Contains("Game Center achievements: none", screen);
			h.Send("tap PlayButton_Classic", "wait 4", "tap 320,480", "wait 1");
			h.Play(40);
			h.Send("wait 3", "tap waypoint_up", "wait 1.5", "tap copy", "wait 1", "tap 480,320", "wait 1", "drag 480,100 480,500 0.3", "wait 1.5");
			// The score is read after further taps on the result screen, then Logged waits for the
			// matching Game Center report in the log.
			int score = int.Parse(Regex.Match(h.Show(), "text total_score: (\\d+)").Groups[1].Value);
			Assert.True(h.Logged("Game Center: score " + score + " reported to com.garnezo.sortee.leaderboard.classic"));
			h.Send("tap QuitButton", "wait 3", "tap GameCenterButton", "wait 0.5");
			screen = h.Show();
			Assert.Contains("com.garnezo.sortee.achievement.crusher 100%", screen);
			Assert.Contains("com.garnezo.sortee.achievement.curious 100%", screen);
		}
	}

	[Fact]
	public void AdsFollowTheConfiguredFrequenciesAndTheRoundGoesOn()
	{
		// The switch words are split by a tab and a CRLF, and both ad kinds turn on, so the
		// switches text accepts either separator.
		using (HostRun.ConfigServer server = HostRun.ConfigServer.With("tapjoy_interstitials\ttapjoy_banners\r\n", "2 1 2"))
		using (HostSession h = new HostSession(RoundTests.NoTutorials, "--config-server", server.Url))
		{
			RoundTests.StartClassic(h);
			h.Play(40);
			h.Send("wait 8");
			string screen = h.Show();
			Assert.Contains("Tapjoy: no banner to show", h.Seen.ToString());
			Assert.Contains("ResumeButton", screen);
			// Both log lines are searched as one text, so the second must come right after the
			// first.
			Assert.True(h.Logged("Selected Vungle\nVungle available False"));
			Assert.False(h.Logged("Selected Applifier"));
			h.Send("tap QuitButton", "wait 3");
			h.Show();
			// Quitting the first round requests a full-screen ad on fade-in, while the other
			// interstitial is not displayed yet.
			Assert.True(h.Logged("Requesting Tapjoy FullScreen Ad From FadeIn"));
			Assert.False(h.Logged("Ad Chartboost displaying"));
			h.Send("tap PlayButton_Classic", "wait 4", "tap 320,480", "wait 1", "tap PauseButton", "wait 1", "tap QuitButton", "wait 3");
			h.Show();
			// After a second round, quit from the pause menu, that interstitial is displayed and
			// another is cached.
			Assert.True(h.Logged("Ad Chartboost displaying"));
			Assert.True(h.Logged("Chartboost: cache interstitial Default"));
		}
	}

	[Fact]
	public void ReviewPromptAfterTheFourthFastRunAndNoStopsIt()
	{
		using (HostSession h = new HostSession(RoundTests.NoTutorials + "int\tReviewFastGameCount\t3\n"))
		{
			h.Send("wait 1", "drag 500,480 200,480 0.3", "wait 2", "tap PlayButton_Fast", "wait 4", "tap 320,480", "wait 1");
			h.Play(10, true, 1);
			h.Send("wait 1", "tap SaveMeSkip", "wait 12");
			Assert.Contains("Alert: Do you like the game? Rate it! [Rate now] [Later] [No, thanks]", h.Show());
			Assert.True(h.Logged("Etcetera: push registration requested"));
			h.Send("alert No, thanks", "wait 0.5");
			string prefs = h.Quit();
			// Answering No, thanks saves the don't-ask-again flag as 1, with the prompt counted
			// once.
			Assert.Equal(1, RoundTests.Pref(prefs, "ReviewDontAskAgainName"));
			Assert.Equal(1, RoundTests.Pref(prefs, "ReviewShownCount"));
		}
	}

	[Fact]
	public void ReviewPromptReturnsAfterTwoDaysAndTwoStartsAndLaterKeepsAsking()
	{
		// Three days before now, in the current culture's default text form, beyond the two-day
		// gap.
		string asked = System.DateTime.Now.AddDays(-3).ToString();
		using (HostSession h = new HostSession(RoundTests.NoTutorials + "int\tReviewShownCount\t1\nint\tReviewAppStartCount\t1\nstring\tReviewLastShowTime\t" + asked + "\n"))
		{
			RoundTests.StartClassic(h);
			h.Play(40);
			h.Send("wait 8");
			// The prompt may come during Play or after it, so every screen seen plus a fresh one
			// is searched.
			Assert.Contains("Alert: Do you like the game? Rate it!", h.Seen.ToString() + h.Show());
			h.Send("alert Later", "wait 0.5");
			Assert.DoesNotContain("OpenURL", h.Show());
			string prefs = h.Quit();
			// Answering Later writes no don't-ask-again key, so the prompt can return; the shown
			// count goes from 1 to 2.
			Assert.DoesNotContain("ReviewDontAskAgainName", prefs);
			Assert.Equal(2, RoundTests.Pref(prefs, "ReviewShownCount"));
		}
	}

	[Fact]
	public void ProgressCoinsSettingsAndLanguageSurviveANewStart()
	{
		string prefs;
		using (HostSession h = new HostSession(RoundTests.NoTutorials))
		{
			SideScreenTests.FinishRound(h);
			// Opens settings through waypoint_up, taps music and language, drags once and quits
			// the round to the menu.
			h.Send("tap waypoint_up", "wait 1.5", "tap music", "tap language", "wait 0.6", "drag 480,100 480,500 0.3", "wait 1.5", "tap QuitButton", "wait 3");
			prefs = h.Quit();
		}
		int coins = RoundTests.Pref(prefs, "CoinsCount");
		Assert.True(coins > 0);
		using (HostSession h = new HostSession(prefs))
		{
			h.Send("wait 1");
			string screen = h.Show();
			// On the next start the menu comes in Portuguese and shows the coins saved before.
			Assert.Contains("text ClassicContainerText: Clássico", screen);
			Assert.Contains("text ClassicCoins: " + coins, screen);
			h.Send("tap PlayButton_Classic", "wait 4", "tap 320,480", "wait 1");
			Assert.Contains("text pipe01text: papel", h.Show());
			h.Send("tap PauseButton", "wait 1", "tap waypoint_up", "wait 1.5");
			screen = h.Show();
			Assert.Contains("text language_4: Português", screen);
			// The music tap persisted too: music_light no longer shows.
			Assert.DoesNotContain("music_light", screen);
		}
	}
}
