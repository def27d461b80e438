/*
 * Checks the achievement store through its static members: each test calls Setup first, then
 * awards, reloads or counts, and one reads the saved text under the "ache" key to see what was
 * written.
 */
using UnityEngine;
using Xunit;

public class AchievementTests
{
	[Fact]
	public void AwardEarnsARegisteredIdOnceAndSavesIt()
	{
		AchievementManager.Setup();
		// Zeroing the entry first means the first Award must earn it, even if an earlier test
		// already did.
		AchievementManager.achievements["FIRST_GOLD"] = 0;

		Assert.True(AchievementManager.Award("FIRST_GOLD"));
		Assert.False(AchievementManager.Award("FIRST_GOLD"));
		Assert.False(AchievementManager.Award("NO_SUCH_ID"));

		// Forgetting the earned state in memory before Load shows it came back from what Award
		// saved; an entry set to 2 instead counts as checked but not awarded.
		AchievementManager.achievements["FIRST_GOLD"] = 0;
		AchievementManager.achievementsSorted.Clear();
		AchievementManager.Load();
		Assert.True(AchievementManager.Check("FIRST_GOLD"));
		Assert.True(AchievementManager.Awarded("FIRST_GOLD"));

		AchievementManager.achievements["FIRST_WIN"] = 2;
		Assert.True(AchievementManager.Check("FIRST_WIN"));
		Assert.False(AchievementManager.Awarded("FIRST_WIN"));
	}

	[Fact]
	public void CountAllCountsTheEarnedAndClearAllSavesNone()
	{
		AchievementManager.Setup();
		AchievementManager.ClearAll();
		Assert.Equal(0, AchievementManager.CountAll());

		AchievementManager.Award("KILLS_00025");
		AchievementManager.Award("BUY_050");
		Assert.Equal(2, AchievementManager.CountAll());

		AchievementManager.ClearAll();
		Assert.Equal(0, AchievementManager.CountAll());
		Assert.Contains("KILLS_00025:0,", fileIO.Decrypt(PlayerPrefs.GetString("ache")));
	}

	[Fact]
	public void NamesAndDescriptionsFallBackToTheId()
	{
		AchievementManager.Setup();
		Assert.Equal("IRONHIDE", AchievementManager.GetName("FIRST_GOLD"));
		Assert.Equal("FIRST TIME YOU EARN A GOLD MEDAL", AchievementManager.GetDesc("FIRST_GOLD"));
		Assert.Equal("NO_SUCH_ID", AchievementManager.GetName("NO_SUCH_ID"));
		Assert.Equal("NO_SUCH_ID", AchievementManager.GetDesc("NO_SUCH_ID"));
	}
}
