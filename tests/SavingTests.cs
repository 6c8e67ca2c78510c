using System.IO;
using UnityEngine;
using UnityStub;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Coins, power-ups and statistics go to the PlayerPrefs file and come back on the next start.
/// </summary>
public class SavingTests
{
	static string FreshPrefsFile()
	{
		string file = Path.GetTempFileName();
		File.Delete(file);
		Engine.PrefsFile = file;
		return file;
	}

	/// <summary>
	/// Forgets the values held in memory, as a new start of the program does.
	/// </summary>
	static void Restart(string file)
	{
		Engine.PrefsFile = null;
		PlayerPrefs.HasKey("x");
		Engine.PrefsFile = file;
	}

	[Fact]
	public void StoreSurvivesARestartOnlyAfterSave()
	{
		string file = FreshPrefsFile();
		CStore.Load();
		CStore.AddCoins(2500);
		CStore.AddPwrRepair(2);
		CStore.Save();
		CStore.AddCoins(100);

		Restart(file);
		CStore.Load();
		Assert.Equal(2500, CStore.GetCoinsCount());
		Assert.Equal(2, CStore.GetPwrRepairCount());

		CStore.Reset();
		Assert.Equal(0, CStore.GetCoinsCount());
		Assert.False(CStore.GetUnlocked());
	}

	[Fact]
	public void StatisticsKeepEachModeApart()
	{
		string file = FreshPrefsFile();
		CStatistics.Load();
		Assert.Equal("2 tubes", CStatistics.GetActLevelPack(EGameMode.CLASSIC));
		CStatistics.AddTotalScore(EGameMode.CLASSIC, 360);
		CStatistics.SetActLevelPack(EGameMode.CLASSIC, "3 tubes");
		CStatistics.AddTotalScore(EGameMode.FAST, 90);
		CStatistics.Save(EGameMode.CLASSIC);

		Restart(file);
		CStatistics.Load();
		Assert.Equal(360, CStatistics.GetTotalScore(EGameMode.CLASSIC));
		Assert.Equal("3 tubes", CStatistics.GetActLevelPack(EGameMode.CLASSIC));
		// Only the classic values were saved.
		Assert.Equal(0, CStatistics.GetTotalScore(EGameMode.FAST));
		Assert.Equal("kids 2 tubes", CStatistics.GetActLevelPack(EGameMode.KIDS));
	}
}
