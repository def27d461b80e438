/*
 * Holds the game's global state as statics: options, play statistics, first-time hint flags,
 * purchase flags, network connection slots and a frame-rate counter. Awake loads settings, then
 * sets up achievements and hints and starts the frame counter; Update feeds the counter every
 * frame. Settings and stats live in PlayerPrefs as '|'-joined strings passed through fileIO, under
 * "GameSettings", "FirstTimeSettings" and "GameStats". LoadSettings reads them, falls back to
 * defaults when the field count is wrong, and always ends by calling SaveSettings, which also
 * saves the stats.
 */
using System;
using System.Text;
using System.Collections.Generic;

using UnityEngine;

public enum State
{
	Intro
}

/// <summary>
/// GameModes, Quality, Speed, PlayModes, Versus, SkinPacks, VisualFeatures and Difficulty are saved
/// by their integer values. Reordering their members would change what existing saved values mean.
/// </summary>
public enum GameModes
{
	Classic
}

public enum Quality
{
	GoodComputer
}

public enum Speed
{
	Normal
}

public enum PlayModes
{
	Defense
}

public enum Versus
{
	Computer
}

public enum SkinPacks
{
	BlueRed
}

public enum VisualFeatures
{
	Normal
}

public enum Difficulty
{
	Chicken
}

public enum UnitColors
{
}

public class NewsItem
{
	public string newsDate;
	public string newsItem;
	public int newsLength;
	public int newsID;
}


public class WaveDetails
{
	public int waveNumber;
	public float waveCountdown;
	public float waveSpawnTime;
	public int waveDifficulty;
	
	public List<WaveAgents> waveAgents;
}

public class WaveAgents
{
	public int spawner;
	public int[] agents;
}


/*
 * CONNECTION CLASS THAT STORES ALL THE DETAILS ABOUT THE SERVER AND CLIENTS
 */

public class ConnectionDetails
{
	public string pName;
	public string pDeviceID;
	public bool pReady; // Is the client ready?
	
	public bool pServer; // Is it a server?
	public int pPlayerID; // The ID of the player?

	public PhotonPlayer pNetworkPlayerID; // Ref to their network ID

	public string pCountry;
	public Texture2D pFlag;
	public UnitColors pColor;

	public Texture2D pPlatform;
	
	/// <summary>
	/// Each new slot starts not ready and not a server, with empty name and country and no
	/// textures. Its device id is copied from GameManager.personalIdentifier at construction time.
	/// </summary>
	public ConnectionDetails()
	{
		pReady = false;
		pServer = false;
		pDeviceID = GameManager.personalIdentifier;
		pCountry = GameManager.playerCountryCode;
		pName = string.Empty;
		pCountry = string.Empty;
		pPlatform = null;
		pFlag = null;
	}
}


public class GameManager : Photon.MonoBehaviour
{
	public static State GameState;
	public static int m_playerid;
	public static int n_playerid;
	public static ConnectionDetails connectionDetails;

	public static GameModes GameMode = GameModes.Classic;
	public static string PlatformErrorMessage = string.Empty;
	public static int platformID = 0;
	public static string personalIdentifier = "localplayer";
	public static string playerCountry = string.Empty;
	public static string playerCountryCode = string.Empty;
	public static float version = 1.06f;
	public static string versionName = string.Empty;
	public static string specialName = string.Empty;

	// OPTIONS
	public static bool opt_dropFX = true;
	public static bool opt_dropFX_Active = false;
	public static Quality opt_quality = Quality.GoodComputer;
	public static string opt_imagePath = string.Empty;
	public static string opt_playername = string.Empty;
	private static bool opt_soundfx = true;
	private static bool opt_music = true;
	public static string opt_levelname = string.Empty;
	public static string opt_levelnameMP = string.Empty;
	public static string opt_levelnameMH = string.Empty;
	public static int opt_levelNumber = 0;
	public static int opt_levelNumberMP = 0;
	public static int opt_levelNumberMH = 0;
	public static int opt_resolution = 0;
	public static int opt_resolutionWidth = 800;
	public static int opt_resolutionHeight = 600;
	public static bool opt_resolutionFS = false;
	public static bool opt_cameraOrth = false;
	public static bool opt_firstLevel = true;
	public static bool opt_firstKill = true;
	public static bool opt_firstMultiplier = true;
	public static bool opt_firstLifeLost = true;
	public static bool opt_firstWaveDiff = true;
	public static bool opt_firstPlayerSpawn = true;
	public static bool opt_firstPurchase = true;
	public static Speed opt_mouseSpeed = Speed.Normal;
	public static GameModes opt_gameMode = GameModes.Classic;
	public static PlayModes opt_playMode = PlayModes.Defense;
	public static Versus opt_versus = Versus.Computer;
	public static SkinPacks opt_skinpack = SkinPacks.BlueRed;
	public static VisualFeatures opt_visuals = VisualFeatures.Normal;
	public static Difficulty opt_difficulty = Difficulty.Chicken;
	public static bool opt_invertScroll = false;
	public static bool opt_autoScore = false;
	/// <summary>
	/// Saved in settings, but LoadSettings resets it to -1 after every load.
	/// </summary>
	public static int firstEnemyIndex = -1;
	/// <summary>
	/// Set when LoadSettings falls back to defaults. Nothing in this class clears it.
	/// </summary>
	public static bool optionsReset = false;
	public static bool isIpadRetina = false;
	public static Texture2D opt_photo = null;
	public static bool SteamAvailable = true;
	public static int disconnectTimes = 0;
	public static int disconnectScore = 0;

	// STATS
	public static int stat_multiplier5 = 0;
	public static int stat_multiplier10 = 0;
	public static int stat_kills = 0;
	public static int stat_bought = 0;
	public static int stat_earned = 0;

	public static int lastNews = 0;
	public static bool allLoaded = false;
	public static bool pausing = false;
	/// <summary>
	/// Holds one score per side. ResetGameSettings zeroes both.
	/// </summary>
	public static int[] score = new int[2];
	public static int lastLevel = 0;
	public static int highestMultiplier = 1;
	public static string testStartResources = "35";
	public static string networkPassword = string.Empty;
	public static bool joiningPrivateRoom = false;
	public static bool joiningPrivateRoomFailed = false;
	public static float joiningPrivateRoomFailedTimer = 0f;
	public static string testlevel = string.Empty;

	public static bool show_firstLevel = false;
	public static bool show_firstKill = false;
	public static bool show_firstWaveDiff = false;
	public static bool show_firstMultiplier = false;
	public static bool show_firstLifeLost = false;
	public static bool show_firstPlayerSpawn = false;
	public static bool show_firstPurchase = false;

	// IN APP PURCHASES
	public static bool IAP_LevelPack01 = false;
	public static bool IAP_LevelPack02 = false;
	public static bool IAP_LevelPack03 = false;
	public static bool IAP_LevelPack04 = false;
	public static bool IAP_LevelPack05 = false;
	public static bool IAP_PlayOtherTeam = true;
	public static bool IAP_GameModesPack = false;
	public static bool IAP_GameOptionsPack = false;
	public static bool IAP_MultiplayerPack = false;
	public static bool IAP_SkinPack = true;
	public static bool IAP_Visuals = true;

	public static float midPosition = 0f;
	public static float boxAmount = 0f;
	public static float divAmount = 0f;
	public static float bottomAmount = 0f;
	public static float topAmount = 0f;
	public static float bottomClosed = 0f;
	public static float topClosed = 0f;
	public static float topY = 0f;
	public static float bottomY = 0f;

	public static bool PlayOtherTeam = false;

	public static List<ConnectionDetails> connectionList = new List<ConnectionDetails>();

	/// <summary>
	/// DataConnectionString returns this as the address for server requests.
	/// </summary>
	private static string p_WebAuthPath = "http://www.gameserver.example/spherical/harmonics.php";

	// FPS COUNTER
	private static float p_updateInterval = 0.5f;
	private static float p_accum = 0f;
	private static int p_frames = 0;
	private static float p_timeleft = 0f;
	/// <summary>
	/// Latest window reading, clamped to the range 0 to 600.
	/// </summary>
	public static int p_fps = 0;
	/// <summary>
	/// Integer mean of all window readings so far: p_fpsAccum divided by p_counter.
	/// </summary>
	public static int p_fpsAvg = 0;
	public static int p_fpsAccum = 0;
	public static int p_counter = 0;

	/// <summary>
	/// CheckName fills this list the first time it is used.
	/// </summary>
	private static List<string> BadWords = new List<string>();


	/// <summary>
	/// Settings load first, which also loads stats. Achievements and hints then read their own
	/// PlayerPrefs keys.
	/// </summary>
	void Awake()
	{
		LoadSettings();
		AchievementManager.Setup();
		HintManager.Load();
		fpsStart();
	}

	void Update()
	{
		fpsCounter();
	}

	/// <summary>
	/// Besides zeroing scores, this unpauses and restores a time scale of 1, so a game left paused
	/// does not carry a frozen clock into the next one.
	/// </summary>
	public static void ResetGameSettings()
	{
		for (int i = 0; i < score.Length; i++)
		{
			score[i] = 0;
		}

		pausing = false;
		Time.timeScale = 1f;
		GameState = State.Intro;
	}

	public static void fpsStart()
	{
		p_timeleft = p_updateInterval;
	}

	public static void fpsCounter()
	{
		p_timeleft -= Time.deltaTime;
		// Adds this frame's rate, scaled by timeScale. At 60 frames per second with timeScale 1,
		// each frame adds 60, so 30 frames sum to 1800.
		p_accum += Time.timeScale / Time.deltaTime;
		p_frames++;

		// Interval ended, update the readings
		if (p_timeleft <= 0f)
		{
			// Averages the window: 1800 over 30 frames gives 60. The clamp caps spikes from very
			// short frames at 600.
			p_fps = (int)Mathf.Clamp(p_accum / p_frames, 0f, 600f);
			p_timeleft = p_updateInterval;
			p_accum = 0f;
			p_frames = 0;

			p_counter++;
			p_fpsAccum += p_fps;
			// Keeps an integer running mean: readings of 60 and then 50 give 110 / 2 = 55.
			p_fpsAvg = p_fpsAccum / p_counter;
		}
	}

	public static string DataConnectionString()
	{
		return p_WebAuthPath;
	}

	public static string GetOSVersion()
	{
		return SystemInfo.operatingSystem;
	}

	public static bool CanIAP()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return true;
		}

		if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
		{
			// Needs OS X 10.7 or newer
			string[] osParts = SystemInfo.operatingSystem.Split(" "[0]);
			// Treats the last space-separated word of the OS string as a dotted version. "10.8.2"
			// has a minor part of 8, which is at least 7, so the result is true; "11.0" passes
			// because the major part is above 10. The version needs at least two dotted parts, or
			// the index lookup fails.
			string[] versionParts = osParts[osParts.Length - 1].Split("."[0]);

			return (Convert.ToInt32(versionParts[1]) >= 7 || Convert.ToInt32(versionParts[0]) > 10);
		}

		return false;
	}

	public static bool canSFX()
	{
		return opt_soundfx;
	}

	public static bool canMUSIC()
	{
		return opt_music;
	}

	public static void SetSFX(bool state)
	{
		opt_soundfx = state;
		// Each toggle saves immediately, and through SaveSettings it also rewrites the stats.
		SaveSettings();
	}

	public static void SetMUSIC(bool state)
	{
		opt_music = state;
		SaveSettings();
	}

	public static bool LoadSettings()
	{
		// Stats load first so that the SaveSettings call at the end writes back the loaded stats
		// rather than zeros.
		LoadStats();

		lastNews = PlayerPrefs.GetInt("LastNews",0);

		string deviceName = SystemInfo.graphicsDeviceName;
		// Sets the error message when the graphics name contains "GMA" in any case and a 9, and
		// the vendor mentions Intel. Only the message is set; loading continues.
		if (deviceName.ToUpper().Contains("GMA") && deviceName.Contains("9") && SystemInfo.graphicsDeviceVendor.ToLower().Contains("intel"))
		{
			PlatformErrorMessage = "SORRY THERE IS A PROBLEM\nTHIS GAME DOES NOT SUPPORT INTEL GMA 9XX SERIES GRAPHICS CARDS";
		}

		platformID = 2;

		// A missing key reads as an empty string before fileIO.Decrypt. Unless the result splits
		// into exactly 29 fields, the defaults branch runs.
		string[] settings = fileIO.Decrypt(PlayerPrefs.GetString("GameSettings",string.Empty)).Split("|"[0]);

		// Field positions match SaveSettings: 0 is the device id, 1 is the country, and the 27
		// option fields follow in order. Only the count is checked, so a numeric field that does
		// not parse makes Convert.ToInt32 throw. The enum casts accept any integer, whether or not
		// it names a member.
		if (settings.Length == 29)
		{
			personalIdentifier = settings[0];
			playerCountryCode = settings[1];
			opt_music = (Convert.ToInt32(settings[2]) != 0);
			opt_soundfx = (Convert.ToInt32(settings[3]) != 0);
			opt_playername = settings[4];
			opt_levelname = settings[5];
			opt_levelnameMP = settings[6];
			opt_levelnameMH = settings[7];
			opt_levelNumber = Convert.ToInt32(settings[8]);
			opt_levelNumberMP = Convert.ToInt32(settings[9]);
			opt_levelNumberMH = Convert.ToInt32(settings[10]);
			opt_quality = (Quality)Convert.ToInt32(settings[11]);
			opt_difficulty = (Difficulty)Convert.ToInt32(settings[12]);
			opt_playMode = (PlayModes)Convert.ToInt32(settings[13]);
			opt_versus = (Versus)Convert.ToInt32(settings[14]);
			opt_skinpack = (SkinPacks)Convert.ToInt32(settings[15]);
			opt_visuals = (VisualFeatures)Convert.ToInt32(settings[16]);
			opt_resolution = Convert.ToInt32(settings[17]);
			opt_resolutionWidth = Convert.ToInt32(settings[18]);
			opt_resolutionHeight = Convert.ToInt32(settings[19]);
			opt_resolutionFS = (Convert.ToInt32(settings[20]) != 0);
			opt_gameMode = (GameModes)Convert.ToInt32(settings[21]);
			// These flags compare text against "1". Music, sound and fullscreen are parsed as
			// integers instead, and any non-zero value counts as true.
			opt_cameraOrth = (settings[22] == "1");
			firstEnemyIndex = Convert.ToInt32(settings[23]);
			opt_imagePath = settings[24];
			opt_mouseSpeed = (Speed)Convert.ToInt32(settings[25]);
			opt_invertScroll = (settings[26] == "1");
			opt_autoScore = (settings[27] == "1");
			opt_dropFX = (settings[28] == "1");
		}
		else
		{
			// Removes the bad entry. SaveSettings at the end writes a fresh one from these
			// defaults.
			PlayerPrefs.DeleteKey("GameSettings");
			Debug.Log("Corrupt or missing game settings file, creating defaults...");

			personalIdentifier = "*";
			playerCountryCode = "*";
			opt_playername = string.Empty;
			opt_difficulty = Difficulty.Chicken;
			opt_quality = Quality.GoodComputer;
			opt_levelname = string.Empty;
			opt_levelnameMP = string.Empty;
			opt_levelnameMH = string.Empty;
			opt_levelNumber = 0;
			opt_levelNumberMP = 0;
			opt_levelNumberMH = 0;
			opt_music = true;
			opt_soundfx = true;
			opt_versus = Versus.Computer;
			opt_skinpack = SkinPacks.BlueRed;
			opt_visuals = VisualFeatures.Normal;
			opt_playMode = PlayModes.Defense;
			opt_gameMode = GameModes.Classic;
			opt_resolution = 0;
			opt_resolutionWidth = 800;
			opt_resolutionHeight = 600;
			opt_resolutionFS = false;
			opt_cameraOrth = false;
			opt_invertScroll = false;
			opt_autoScore = false;
			opt_dropFX = true;
			firstEnemyIndex = -1;
			opt_imagePath = string.Empty;
			opt_mouseSpeed = Speed.Normal;
			optionsReset = true;
		}

		string[] firstTime = fileIO.Decrypt(PlayerPrefs.GetString("FirstTimeSettings",string.Empty)).Split("|"[0]);

		// Seven flags in the order SaveSettings writes them. Any other count resets all of them to
		// true, so every first-time hint shows again.
		if (firstTime.Length == 7)
		{
			opt_firstLevel = (firstTime[0] == "1");
			opt_firstKill = (firstTime[1] == "1");
			opt_firstMultiplier = (firstTime[2] == "1");
			opt_firstLifeLost = (firstTime[3] == "1");
			opt_firstPlayerSpawn = (firstTime[4] == "1");
			opt_firstPurchase = (firstTime[5] == "1");
			opt_firstWaveDiff = (firstTime[6] == "1");
		}
		else
		{
			opt_firstLevel = true;
			opt_firstKill = true;
			opt_firstMultiplier = true;
			opt_firstLifeLost = true;
			opt_firstPlayerSpawn = true;
			opt_firstPurchase = true;
			opt_firstWaveDiff = true;
		}

		// Whatever was loaded or defaulted, the identifier is replaced by the device's own id
		// before saving.
		personalIdentifier = SystemInfo.deviceUniqueIdentifier;

		// Uses the Quality enum value directly as the quality level index. Passing false skips
		// applying the expensive changes.
		QualitySettings.SetQualityLevel((int)opt_quality, false);

		firstEnemyIndex = -1;

		// Applies the loaded or default resolution; the default is 800x600 windowed.
		Screen.SetResolution(opt_resolutionWidth, opt_resolutionHeight, opt_resolutionFS);

		// Saving at once rewrites the stored data, so a corrupt or missing entry is replaced on
		// the first load.
		SaveSettings();

		return true;
	}

	public static void SaveSettings()
	{
		// The order here sets indices 2 to 28 in LoadSettings. Adding or moving a field means
		// changing both methods and the count of 29.
		string[] fields = new string[]
		{
			opt_music ? "1" : "0",
			opt_soundfx ? "1" : "0",
			opt_playername.Replace("|", string.Empty),
			opt_levelname,
			opt_levelnameMP,
			opt_levelnameMH,
			opt_levelNumber.ToString(),
			opt_levelNumberMP.ToString(),
			opt_levelNumberMH.ToString(),
			((int)opt_quality).ToString(),
			((int)opt_difficulty).ToString(),
			((int)opt_playMode).ToString(),
			((int)opt_versus).ToString(),
			((int)opt_skinpack).ToString(),
			((int)opt_visuals).ToString(),
			opt_resolution.ToString(),
			opt_resolutionWidth.ToString(),
			opt_resolutionHeight.ToString(),
			opt_resolutionFS ? "1" : "0",
			((int)opt_gameMode).ToString(),
			opt_cameraOrth ? "1" : "0",
			firstEnemyIndex.ToString(),
			opt_imagePath.Replace("|", string.Empty),
			((int)opt_mouseSpeed).ToString(),
			opt_invertScroll ? "1" : "0",
			opt_autoScore ? "1" : "0",
			opt_dropFX ? "1" : "0"
		};

		// The player name and image path have '|' removed because it is the field separator. A
		// stray '|' would shift every later field and fail the count check.
		string settings = string.Join("|", fields);

		// Country and device come first in the file
		settings = (playerCountryCode.Length > 0 ? playerCountryCode : "*") + "|" + settings;
		// Prepending in this order puts the device id at index 0 and the country at 1. Empty
		// values become "*" so the fields are never empty.
		settings = (personalIdentifier.Length > 0 ? personalIdentifier : "*") + "|" + settings;

		PlayerPrefs.SetString("GameSettings", fileIO.Encrypt(settings));

		string firstTime = (opt_firstLevel ? "1" : "0") + "|" +
			(opt_firstKill ? "1" : "0") + "|" +
			(opt_firstMultiplier ? "1" : "0") + "|" +
			(opt_firstLifeLost ? "1" : "0") + "|" +
			(opt_firstPlayerSpawn ? "1" : "0") + "|" +
			(opt_firstPurchase ? "1" : "0") + "|" +
			(opt_firstWaveDiff ? "1" : "0");

		PlayerPrefs.SetString("FirstTimeSettings", fileIO.Encrypt(firstTime));
		// PlayerPrefs.Save writes the prefs to disk now instead of waiting for the application to
		// quit.
		PlayerPrefs.Save();

		SaveStats();
	}

	public static bool LoadStats()
	{
		string[] stats = fileIO.Decrypt(PlayerPrefs.GetString("GameStats",string.Empty)).Split("|"[0]);

		// Five counters, in the order SaveStats writes them.
		if (stats.Length == 5)
		{
			stat_multiplier5 = Convert.ToInt32(stats[0]);
			stat_multiplier10 = Convert.ToInt32(stats[1]);
			stat_kills = Convert.ToInt32(stats[2]);
			stat_bought = Convert.ToInt32(stats[3]);
			stat_earned = Convert.ToInt32(stats[4]);
		}
		else
		{
			// Removes the bad entry and writes zeros back straight away.
			PlayerPrefs.DeleteKey("GameStats");
			Debug.Log("Corrupt or missing game stats file, creating defaults...");

			stat_multiplier5 = 0;
			stat_multiplier10 = 0;
			stat_kills = 0;
			stat_bought = 0;
			stat_earned = 0;

			SaveStats();
		}

		return true;
	}

	public static void SaveStats()
	{
		// The format is multiplier5|multiplier10|kills|bought|earned, for example "2|0|140|12|30".
		string stats = stat_multiplier5.ToString() + "|" + stat_multiplier10.ToString() + "|" + stat_kills.ToString() + "|" + stat_bought.ToString() + "|" + stat_earned.ToString();

		PlayerPrefs.SetString("GameStats", fileIO.Encrypt(stats));
		PlayerPrefs.Save();
	}

	private static void LoadBadWords()
	{
		BadWords.Add("CUNT");
		BadWords.Add("FUCK");
		BadWords.Add("SHIT");
		BadWords.Add("ARSE");
		BadWords.Add("DICK");
	}

	public static bool CheckName()
	{
		// An empty name, or ANONYMOUS in any case, is rejected before the word list is checked.
		if (opt_playername == string.Empty || opt_playername.ToUpper() == "ANONYMOUS")
		{
			return false;
		}

		// The list is built on first use only; later calls reuse it.
		if (BadWords.Count == 0)
		{
			LoadBadWords();
		}

		// Comparisons are done in upper case throughout, so the check ignores case.
		string upperName = opt_playername.ToUpper();

		if (BadWords.Contains(upperName))
		{
			return false;
		}

		bool valid = true;
		// Rejects a name that starts or ends with any listed word. The loop keeps going after a
		// match, but the result stays false.
		foreach (string word in BadWords)
		{
			if (upperName.EndsWith(word))
			{
				valid = false;
			}

			if (upperName.StartsWith(word))
			{
				valid = false;
			}
		}

		return valid;
	}

	public static void SetConnectionList(int items)
	{
		// Replaces the list with the given number of fresh slots; zero gives an empty list. Each
		// slot reads GameManager.personalIdentifier when it is built, so that id should be set
		// first.
		connectionList = new List<ConnectionDetails>(items);

		for (int i = 0; i < items; i++)
		{
			connectionList.Add(new ConnectionDetails());
		}

		Debug.Log("Set connectlist list length to " + items);
	}
}
