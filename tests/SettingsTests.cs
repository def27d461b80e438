using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SettingsTests
{
	private static void SetOptions(bool on, string text, int number)
	{
		GameManager.playerCountryCode = text;
		GameManager.SetMUSIC(on);
		GameManager.SetSFX(on);
		GameManager.opt_playername = text;
		GameManager.opt_levelname = text + "1";
		GameManager.opt_levelnameMP = text + "2";
		GameManager.opt_levelnameMH = text + "3";
		GameManager.opt_levelNumber = number;
		GameManager.opt_levelNumberMP = number + 1;
		GameManager.opt_levelNumberMH = number + 2;
		GameManager.opt_quality = (Quality)number;
		GameManager.opt_difficulty = (Difficulty)number;
		GameManager.opt_playMode = (PlayModes)number;
		GameManager.opt_versus = (Versus)number;
		GameManager.opt_skinpack = (SkinPacks)number;
		GameManager.opt_visuals = (VisualFeatures)number;
		GameManager.opt_resolution = number;
		GameManager.opt_resolutionWidth = number * 100;
		GameManager.opt_resolutionHeight = number * 50;
		GameManager.opt_resolutionFS = on;
		GameManager.opt_gameMode = (GameModes)number;
		GameManager.opt_cameraOrth = on;
		GameManager.opt_imagePath = text + "/photo.png";
		GameManager.opt_mouseSpeed = (Speed)number;
		GameManager.opt_invertScroll = on;
		GameManager.opt_autoScore = on;
		GameManager.opt_dropFX = !on;
		GameManager.opt_firstLevel = !on;
		GameManager.opt_firstKill = on;
		GameManager.opt_firstMultiplier = !on;
		GameManager.opt_firstLifeLost = on;
		GameManager.opt_firstPlayerSpawn = !on;
		GameManager.opt_firstPurchase = on;
		GameManager.opt_firstWaveDiff = !on;
	}

	[Fact]
	public void SavedSettingsLoadBack()
	{
		SetOptions(false, "GB", 3);
		GameManager.firstEnemyIndex = 5;
		GameManager.SaveSettings();
		string saved = PlayerPrefs.GetString("GameSettings");
		SetOptions(true, "XX", 0);
		PlayerPrefs.SetString("GameSettings", saved);
		GameManager.optionsReset = false;

		Assert.True(GameManager.LoadSettings());

		Assert.False(GameManager.optionsReset);
		Assert.Equal("GB", GameManager.playerCountryCode);
		Assert.False(GameManager.canMUSIC());
		Assert.False(GameManager.canSFX());
		Assert.Equal(new[] { "GB", "GB1", "GB2", "GB3", "GB/photo.png" }, new[] { GameManager.opt_playername, GameManager.opt_levelname, GameManager.opt_levelnameMP, GameManager.opt_levelnameMH, GameManager.opt_imagePath });
		Assert.Equal(new[] { 3, 4, 5, 3, 300, 150 }, new[] { GameManager.opt_levelNumber, GameManager.opt_levelNumberMP, GameManager.opt_levelNumberMH, GameManager.opt_resolution, GameManager.opt_resolutionWidth, GameManager.opt_resolutionHeight });
		Assert.Equal(new[] { 3, 3, 3, 3, 3, 3, 3, 3 }, new[] { (int)GameManager.opt_quality, (int)GameManager.opt_difficulty, (int)GameManager.opt_playMode, (int)GameManager.opt_versus, (int)GameManager.opt_skinpack, (int)GameManager.opt_visuals, (int)GameManager.opt_gameMode, (int)GameManager.opt_mouseSpeed });
		Assert.Equal(new[] { false, false, false, false, true }, new[] { GameManager.opt_resolutionFS, GameManager.opt_cameraOrth, GameManager.opt_invertScroll, GameManager.opt_autoScore, GameManager.opt_dropFX });
		Assert.Equal(new[] { true, false, true, false, true, false, true }, new[] { GameManager.opt_firstLevel, GameManager.opt_firstKill, GameManager.opt_firstMultiplier, GameManager.opt_firstLifeLost, GameManager.opt_firstPlayerSpawn, GameManager.opt_firstPurchase, GameManager.opt_firstWaveDiff });
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, GameManager.personalIdentifier);
		Assert.Equal(-1, GameManager.firstEnemyIndex);
	}
}
