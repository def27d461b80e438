/*
 * Runs GameManager as the engine would, Awake then Update, with no saved settings, and expects
 * defaults applied, 27 achievements and hints loaded, and 30 frames of 0.05 s giving 1 / 0.05 = 20
 * fps.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void AwakeLoadsAllAndUpdateCountsFrames()
	{
		PlayerPrefs.DeleteKey("GameSettings");
		PlayerPrefs.DeleteKey("LastHint");
		GameManager.optionsReset = false;
		GameManager.opt_resolutionWidth = 1024;
		GameManager game = new GameObject("Game Manager").AddComponent<GameManager>();

		game.SendMessage("Awake");

		Assert.True(GameManager.optionsReset);
		Assert.Equal(800, Screen.width);
		Assert.Equal(27, AchievementManager.achievements.Count);
		Assert.NotEqual(string.Empty, HintManager.GetNextHint());

		Time.timeScale = 1f;
		Time.deltaTime = 0.05f;
		for (int i = 0; i < 30; i++)
		{
			game.SendMessage("Update");
		}
		Assert.Equal(20, GameManager.p_fps);
	}
}
