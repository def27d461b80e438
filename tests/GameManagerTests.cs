/*
 * Exercises GameManager's statics without the frame loop: settings and stats make a round trip
 * through PlayerPrefs, and name checks, connection lists, the frame counter, reset and purchase
 * rules are checked against fixed inputs.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameManagerTests
{
	/// <summary>
	/// Sets every saved option from three seeds so a save-and-load round trip can show each field
	/// coming back; the first-time flags alternate between on and its opposite, so a swapped pair
	/// would be noticed.
	/// </summary>
	private static void SetOptions(bool on, string text, int number)
	{
		GameManager.personalIdentifier = text;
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
		// Saving with off, "GB" and 3 and then overwriting everything with on, "XX" and 0 means
		// each value asserted below can only have come from the saved text.
		SetOptions(false, "GB", 3);
		GameManager.firstEnemyIndex = 5;
		GameManager.SaveSettings();
		string saved = PlayerPrefs.GetString("GameSettings");
		SetOptions(true, "XX", 0);
		// SetOptions calls SetMUSIC and SetSFX, which the sound test shows storing the settings
		// themselves, so the captured text is put back before loading.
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
		// The identifier and first enemy index do not follow the saved text: the identifier is the
		// device's and the index ends at -1, although 5 was set before saving.
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, GameManager.personalIdentifier);
		Assert.Equal(-1, GameManager.firstEnemyIndex);
		Assert.Equal(3, QualitySettings.GetQualityLevel());
		Assert.Equal(new[] { 300, 150 }, new[] { Screen.width, Screen.height });
		Assert.False(Screen.fullScreen);
	}

	[Fact]
	public void CorruptSettingsAndWrongFlagCountGiveDefaults()
	{
		// This text is not Base64, so Decrypt makes it empty, and the first-time text holds two
		// flags, not the saved count; both fall back to defaults such as an empty name and width
		// 800.
		PlayerPrefs.SetString("GameSettings", "not saved by fileIO!");
		PlayerPrefs.SetString("FirstTimeSettings", fileIO.Encrypt("0|0"));
		GameManager.optionsReset = false;
		GameManager.opt_playername = "Player";
		GameManager.opt_resolutionWidth = 1024;
		GameManager.opt_firstKill = false;

		GameManager.LoadSettings();

		Assert.True(GameManager.optionsReset);
		Assert.Equal(string.Empty, GameManager.opt_playername);
		Assert.Equal(800, GameManager.opt_resolutionWidth);
		Assert.True(GameManager.opt_firstKill);
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, GameManager.personalIdentifier);
	}

	[Fact]
	public void OnlyAnIntelGma9xxCardSetsThePlatformError()
	{
		// A GMA 950 card sets the message while a GMA X3100 from the same vendor leaves it empty;
		// clearing it before each load makes each check see only that load.
		SystemInfo.graphicsDeviceVendor = "Intel Inc.";
		SystemInfo.graphicsDeviceName = "Intel GMA 950 OpenGL Engine";
		GameManager.PlatformErrorMessage = string.Empty;
		GameManager.LoadSettings();
		Assert.NotEqual(string.Empty, GameManager.PlatformErrorMessage);

		SystemInfo.graphicsDeviceName = "Intel GMA X3100 OpenGL Engine";
		GameManager.PlatformErrorMessage = string.Empty;
		GameManager.LoadSettings();
		Assert.Equal(string.Empty, GameManager.PlatformErrorMessage);
	}

	[Fact]
	public void StatsLoadBackAndAWrongCountZeroesThem()
	{
		GameManager.stat_multiplier5 = 1;
		GameManager.stat_multiplier10 = 2;
		GameManager.stat_kills = 3;
		GameManager.stat_bought = 4;
		GameManager.stat_earned = 5;
		GameManager.SaveStats();
		GameManager.stat_kills = 0;
		GameManager.LoadStats();
		Assert.Equal(new[] { 1, 2, 3, 4, 5 }, new[] { GameManager.stat_multiplier5, GameManager.stat_multiplier10, GameManager.stat_kills, GameManager.stat_bought, GameManager.stat_earned });

		// Three values where five are saved make LoadStats zero every stat instead of filling
		// some.
		PlayerPrefs.SetString("GameStats", fileIO.Encrypt("1|2|3"));
		GameManager.LoadStats();
		Assert.Equal(new[] { 0, 0, 0, 0, 0 }, new[] { GameManager.stat_multiplier5, GameManager.stat_multiplier10, GameManager.stat_kills, GameManager.stat_bought, GameManager.stat_earned });
	}

	[Fact]
	public void SoundAndMusicSwitchesAreSaved()
	{
		// With no saved settings, the loaded switches can only come from what SetSFX and SetMUSIC
		// stored.
		PlayerPrefs.DeleteKey("GameSettings");
		GameManager.SetSFX(false);
		GameManager.SetMUSIC(false);
		GameManager.LoadSettings();
		Assert.False(GameManager.canSFX());
		Assert.False(GameManager.canMUSIC());
	}

	[Fact]
	public void CheckNameRefusesEmptyAnonymousAndListedWordsAtEitherEnd()
	{
		foreach (string name in new[] { "", "anonymous", "arse", "ArseFace", "bigdick" })
		{
			// ArseFace is refused as well as arse, so the check ignores case; the empty name and
			// anonymous are refused outright.
			GameManager.opt_playername = name;
			Assert.False(GameManager.CheckName(), name);
		}
		foreach (string name in new[] { "Scunthorpe", "Player1" })
		{
			GameManager.opt_playername = name;
			Assert.True(GameManager.CheckName(), name);
		}
	}

	[Fact]
	public void SetConnectionListGivesFreshEntries()
	{
		GameManager.SetConnectionList(2);
		GameManager.connectionList[0].pReady = true;
		GameManager.personalIdentifier = "device-2";

		// Entries set ready by the first call must not survive: the second call builds new ones,
		// each carrying the identifier current at that call.
		GameManager.SetConnectionList(3);

		Assert.Equal(3, GameManager.connectionList.Count);
		Assert.All(GameManager.connectionList, c => Assert.False(c.pReady || c.pServer));
		Assert.All(GameManager.connectionList, c => Assert.Equal("device-2", c.pDeviceID));
	}

	/// <summary>
	/// Runs the frame counter count times with the same frame length, as if that many frames had
	/// passed.
	/// </summary>
	private static void Frames(float deltaTime, int count)
	{
		Time.deltaTime = deltaTime;
		for (int i = 0; i < count; i++)
		{
			GameManager.fpsCounter();
		}
	}

	[Fact]
	public void FpsCounterPublishesEveryHalfSecondAndHoldsAt600()
	{
		Time.timeScale = 1f;
		// The one-second frame and the zeroed fields put the counter at a known start, whatever
		// earlier tests left.
		Frames(1f, 1);
		GameManager.p_fpsAccum = 0;
		GameManager.p_counter = 0;
		GameManager.fpsStart();

		// 24 frames of 0.02 s are 0.48 s and publish nothing; the 25th reaches 0.5 s and gives 25
		// / 0.5 = 50.
		Frames(0.02f, 24);
		Assert.Equal(0, GameManager.p_counter);
		Frames(0.02f, 1);
		Assert.Equal(50, GameManager.p_fps);
		// 51 frames of 0.01 s pass the next half second at 100, and the average of 50 and 100 is
		// 75; then 501 frames of 0.001 s would be about 1000 but hold at 600.
		Frames(0.01f, 51);
		Assert.Equal(100, GameManager.p_fps);
		Assert.Equal(75, GameManager.p_fpsAvg);
		Frames(0.001f, 501);
		Assert.Equal(600, GameManager.p_fps);
	}

	[Fact]
	public void ResetGameSettingsStartsAgainFromTheIntro()
	{
		GameManager.score[0] = 10;
		GameManager.score[1] = 20;
		GameManager.pausing = true;
		Time.timeScale = 0f;
		GameManager.GameState = (State)1;

		GameManager.ResetGameSettings();

		Assert.Equal(new[] { 0, 0 }, GameManager.score);
		Assert.False(GameManager.pausing);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(State.Intro, GameManager.GameState);
	}

	[Fact]
	public void PurchasesNeedAnIPhoneOrOSX107()
	{
		// The iPhone player allows purchases; OSXPlayer allows them for 10.8.2 but not 10.6.8,
		// read from the operating system text; the Linux player does not.
		Application.platform = RuntimePlatform.IPhonePlayer;
		Assert.True(GameManager.CanIAP());
		Application.platform = RuntimePlatform.OSXPlayer;
		SystemInfo.operatingSystem = "Mac OS X 10.8.2";
		Assert.True(GameManager.CanIAP());
		Assert.Equal("Mac OS X 10.8.2", GameManager.GetOSVersion());
		SystemInfo.operatingSystem = "Mac OS X 10.6.8";
		Assert.False(GameManager.CanIAP());
		Application.platform = RuntimePlatform.LinuxPlayer;
		Assert.False(GameManager.CanIAP());
		Assert.StartsWith("http://", GameManager.DataConnectionString());
	}
}
