/*
 * Runs the start program once per script with HostRun.Run, passing newline-separated commands and
 * optional flags for a preferences file, a start scene or a config server, then checks the printed
 * dump. The tests cover the menu with saved scores, carousel snapping, level select and how the
 * online configuration controls the free-coins button.
 */
using System.IO;
using Xunit;

/// <summary>
/// The launch, the menu carousel, the level select and the online configuration, run from the
/// start program.
/// </summary>
public class StartTests
{
	[Fact]
	public void LaunchShowsTheMenuWithSavedScores()
	{
		string prefs = HostRun.NewPrefs("int\tClassic_TotalScore\t12345\nint\tFast_BestRound\t678\n");
		string output = HostRun.Run("wait 1\nshow\n", "--prefs", prefs);
		Assert.Contains("camera: MenuCamera", output);
		Assert.Contains("text ClassicCoinsCaption: Coins gained", output);
		// The saved 12345 is shown with a space as the thousands separator.
		Assert.Contains("text ClassicCoins: 12 345", output);
		Assert.Contains("buttons: PlayButton_Classic", output);
	}

	[Fact]
	public void CarouselSnapsToEachModeAndOnlyTheFrontPlayButtonPlays()
	{
		string prefs = HostRun.NewPrefs("int\tFast_BestRound\t678\n");
		// Splitting on "camera: " leaves the text before the first dump in shows[0], so shows[1]
		// to shows[4] are the four show outputs in order.
		string[] shows = HostRun.Run(
			"wait 1\ndrag 500,480 200,480 0.3\nwait 2\nshow\n" +
			"drag 500,480 200,480 0.3\nwait 2\nshow\n" +
			"drag 200,480 500,480 0.3\nwait 2\ndrag 200,480 500,480 0.3\nwait 2\n" +
			// Classic is in front again; the Fast container sits to the right.
			"tap Container_Fast\nwait 1\nshow\ntap PlayButton_Classic\nwait 3.5\nshow\n",
			"--prefs", prefs).Split("camera: ");
		Assert.Contains("FastCoins: 678", shows[1]);
		Assert.Contains("effect dest", shows[1]);
		Assert.Contains("buttons: PlayButton_Fast", shows[1]);
		Assert.Contains("buttons: PlayButton_Yours", shows[2]);
		Assert.DoesNotContain("effect dest", shows[2]);
		// Tapping the Fast container while Classic is in front keeps the menu camera; only the
		// front play button starts the round.
		Assert.StartsWith("MenuCamera", shows[3]);
		Assert.StartsWith("Main Camera", shows[4]);
		Assert.Contains("text countdown", shows[4]);
		Assert.Contains("text pipe01text: red", shows[4]);
	}

	[Fact]
	public void LevelSelectStartsThePackAndLevelPicked()
	{
		// Starting in the Menu scene skips the launch, and the two taps pick the pack and the
		// level that set the pipe labels.
		string output = HostRun.Run("wait 0.5\ntap item_lvl2\nwait 0.5\ntap item_start3\nwait 3\nshow\n", "--scene", "Menu");
		Assert.Contains("camera: Main Camera", output);
		Assert.Contains("text pipe03text: sharp", output);
		Assert.Contains("text pipe04text: rounded", output);
		Assert.Contains("text pipe06text: squared", output);
	}

	[Fact]
	public void FreeCoinsButtonFollowsTheOnlineConfiguration()
	{
		// The stub configuration enables the free-coins button, and a server offering only
		// store_coinpacks and unlockwall hides it.
		using (HostRun.ConfigServer server = new HostRun.ConfigServer(Path.Combine(HostRun.RepoRoot, "stubs", "config-server")))
		{
			Assert.Contains("FreeCoinsButton", HostRun.Run("wait 1\nshow\n", "--config-server", server.Url));
		}
		using (HostRun.ConfigServer server = HostRun.ConfigServer.With("store_coinpacks unlockwall"))
		{
			Assert.DoesNotContain("FreeCoinsButton", HostRun.Run("wait 1\nshow\n", "--config-server", server.Url));
		}
	}
}
