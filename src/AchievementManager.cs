/*
 * Keeps a fixed table of achievement ids with earned flags, plus display-name and description
 * tables keyed by the same ids. Setup fills all three once and then calls Load, which builds a
 * sorted id list and overlays values stored under the "ache" PlayerPrefs key as "id:value," pairs
 * passed through fileIO. Award flips an id from 0 to 1 and saves at once. Setup must run before
 * any lookup or award, and GameManager.Awake calls it. CountAll, ClearAll, Check and Award all
 * read and write the same shared static state.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

public class AchievementManager
{
	// ACHIEVEMENTS
	public static Hashtable achievements = new Hashtable(); // Set of achievements
	public static Hashtable achievementName = new Hashtable(); // Achievement Name
	public static Hashtable achievementDesc = new Hashtable(); // Achievement Description

	public static List<string> achievementQueue = new List<string>();
	/// <summary>
	/// Ids in sorted order, filled by Load from the keys that exist before stored data is applied.
	/// CountAll and ClearAll walk this list, not the table.
	/// </summary>
	public static List<string> achievementsSorted = new List<string>();
	/// <summary>
	/// True only while ClearAll rewrites the stored data.
	/// </summary>
	public static bool processing = false;


	/// <summary>
	/// Setup needs this guard because Hashtable.Add throws on a duplicate key, so a second full run
	/// would fail on the first entry.
	/// </summary>
	private static bool doneSetup = false;


	public static void Setup()
	{
		if (!doneSetup)
		{
			doneSetup = true;
			
			// Every id starts at 0 and gets a matching entry in achievementName and
			// achievementDesc, 27 ids in all. The three tables must share keys, or GetName and
			// GetDesc fall back to the raw id.
			achievements.Add("FIRST_BRONZE",0);
			achievementName.Add("FIRST_BRONZE","SCOUT");
			achievementDesc.Add("FIRST_BRONZE","FIRST TIME YOU EARN A BRONZE MEDAL");
			
			achievements.Add("FIRST_SILVER",0);
			achievementName.Add("FIRST_SILVER","TROOPER");
			achievementDesc.Add("FIRST_SILVER","FIRST TIME YOU EARN A SILVER MEDAL");
			
			achievements.Add("FIRST_GOLD",0);
			achievementName.Add("FIRST_GOLD","IRONHIDE");
			achievementDesc.Add("FIRST_GOLD","FIRST TIME YOU EARN A GOLD MEDAL");

			achievements.Add("FIRST_PLATINUM",0);
			achievementName.Add("FIRST_PLATINUM","THUMPER");
			achievementDesc.Add("FIRST_PLATINUM","FIRST TIME YOU EARN A PLATINUM MEDAL");

			achievements.Add("PLATINUM_5",0);
			achievementName.Add("PLATINUM_5","MEDAL MASTER");
			achievementDesc.Add("PLATINUM_5","EARN 5x PLATINUM MEDALS");


			achievements.Add("MULTIPLIER_2",0);
			achievementName.Add("MULTIPLIER_2","HOT SHOT");
			achievementDesc.Add("MULTIPLIER_2","FIRST TIME YOU EARN A 2x MULTIPLIER");

			achievements.Add("MULTIPLIER_4",0);
			achievementName.Add("MULTIPLIER_4","SUPER SHOT");
			achievementDesc.Add("MULTIPLIER_4","FIRST TIME YOU EARN A 4x MULTIPLIER");

			achievements.Add("MULTIPLIER_5",0);
			achievementName.Add("MULTIPLIER_5","BLASTER");
			achievementDesc.Add("MULTIPLIER_5","FIRST TIME YOU EARN A 5x MULTIPLIER");

			achievements.Add("MULTIPLIER_7",0);
			achievementName.Add("MULTIPLIER_7","SUPER BLASTER");
			achievementDesc.Add("MULTIPLIER_7","FIRST TIME YOU EARN A 7x MULTIPLIER");

			achievements.Add("MULTIPLIER_10",0);
			achievementName.Add("MULTIPLIER_10","DESTROYER");
			achievementDesc.Add("MULTIPLIER_10","FIRST TIME YOU EARN A 10x MULTIPLIER");


			achievements.Add("FIRST_WIN",0);
			achievementName.Add("FIRST_WIN","MAESTRO");
			achievementDesc.Add("FIRST_WIN","FIRST TIME YOU WIN A DEFENSE GAME");

			achievements.Add("FIRST_WIN_S",0);
			achievementName.Add("FIRST_WIN_S","SKIR-MAESTRO");
			achievementDesc.Add("FIRST_WIN_S","FIRST TIME YOU WIN A SKIRMISH GAME");

			achievements.Add("WIN_ALL_LEVELS",0);
			achievementName.Add("WIN_ALL_LEVELS","CUBEMEN MASTER");
			achievementDesc.Add("WIN_ALL_LEVELS","PLAY & WIN ALL DEFENSE LEVELS");

			achievements.Add("KILLS_00025",0);
			achievementName.Add("KILLS_00025","HUNTER");
			achievementDesc.Add("KILLS_00025","KILL 25 ENEMY TROOPS");

			achievements.Add("KILLS_00250",0);
			achievementName.Add("KILLS_00250","MARKSMAN");
			achievementDesc.Add("KILLS_00250","KILL 250 ENEMY TROOPS");

			achievements.Add("KILLS_01500",0);
			achievementName.Add("KILLS_01500","HITMAN");
			achievementDesc.Add("KILLS_01500","KILL 1500 ENEMY TROOPS");

			achievements.Add("KILLS_05000",0);
			achievementName.Add("KILLS_05000","SPEARHEAD");
			achievementDesc.Add("KILLS_05000","KILL 5000 ENEMY TROOPS");

			achievements.Add("KILLS_10000",0);
			achievementName.Add("KILLS_10000","BULLDOZER");
			achievementDesc.Add("KILLS_10000","KILL 10000 ENEMY TROOPS");

			achievements.Add("KILLS_50000",0);
			achievementName.Add("KILLS_50000","WARRIOR LEGEND");
			achievementDesc.Add("KILLS_50000","KILL 50000 ENEMY TROOPS");


			achievements.Add("EARN_0050",0);
			achievementName.Add("EARN_0050","CUBEMAN");
			achievementDesc.Add("EARN_0050","EARN 50 CUBES");

			achievements.Add("EARN_0150",0);
			achievementName.Add("EARN_0150","CUBEISM");
			achievementDesc.Add("EARN_0150","EARN 150 CUBES");

			achievements.Add("EARN_0500",0);
			achievementName.Add("EARN_0500","CUBEIST");
			achievementDesc.Add("EARN_0500","EARN 500 CUBES");

			achievements.Add("EARN_1500",0);
			achievementName.Add("EARN_1500","CUBE MOGAL");
			achievementDesc.Add("EARN_1500","EARN 1500 CUBES");

			achievements.Add("EARN_5000",0);
			achievementName.Add("EARN_5000","CUBE MASTER");
			achievementDesc.Add("EARN_5000","EARN 5000 CUBES");


			achievements.Add("BUY_050",0);
			achievementName.Add("BUY_050","STOREMAN");
			achievementDesc.Add("BUY_050","BUY 50 CUBEMEN");

			achievements.Add("BUY_150",0);
			achievementName.Add("BUY_150","QUATERMASTER");
			achievementDesc.Add("BUY_150","BUY 150 CUBEMEN");

			achievements.Add("BUY_500",0);
			achievementName.Add("BUY_500","Q.MASTER ELITE");
			achievementDesc.Add("BUY_500","BUY 500 CUBEMEN");


			// Load runs after all defaults exist, so stored values overwrite the zeros rather than
			// the other way round.
			Load();
		}
	}

	/// <summary>
	/// Sums the stored values over the sorted ids. Earned entries hold 1, so this gives the earned
	/// count: 3 earned out of 27 gives 3.
	/// </summary>
	public static int CountAll()
	{
		int count = 0;
		foreach (string id in achievementsSorted)
		{
			count += Convert.ToInt32(achievements[id]);
		}
		return count;
	}

	public static void ClearAll()
	{
		processing = true;
		// Builds "ID:0," for every sorted id, for example "BUY_050:0,BUY_150:0,...". The trailing
		// comma leaves an empty piece that Load skips.
		string buildTo = string.Empty;
		foreach (string id in achievementsSorted)
		{
			achievements[id] = 0;
			buildTo += id + ":0,";
		}
		// Writes directly rather than through Save, but in the same format, so Load reads it back
		// the same way.
		PlayerPrefs.SetString("ache",fileIO.Encrypt(buildTo));
		processing = false;
	}

	public static void Load()
	{
		// The sorted list comes from the defaults only. Ids that appear in stored data but not in
		// Setup are added to the table, but they are never counted or cleared.
		foreach (DictionaryEntry de in achievements)
		{
			achievementsSorted.Add((string)de.Key);
		}
		achievementsSorted.Sort();

		if (PlayerPrefs.HasKey("ache"))
		{
			// Stored text is split on ',' and then on ':'. For example,
			// "FIRST_GOLD:1,KILLS_00025:0," gives three pieces, the last one empty. The value part
			// must parse as an integer, or Convert.ToInt32 throws.
			string[] pairs = fileIO.Decrypt(PlayerPrefs.GetString("ache")).Split(","[0]);
			foreach (string pair in pairs)
			{
				// Skips the empty piece left by the trailing comma.
				if (pair.Length > 0)
				{
					string[] parts = pair.Split(":"[0]);
					achievements[parts[0]] = Convert.ToInt32(parts[1]);
				}
			}
		}
		else
		{
			Debug.Log("No Achievement Settings File Found!");
		}

	}

	public static void Save()
	{
		string buildTo = string.Empty;
		foreach (DictionaryEntry de in achievements)
		{
			// Hashtable order is unspecified, which does not matter because Load matches entries
			// by id, not by position.
			buildTo += string.Format("{0}:{1},",de.Key,de.Value);
		}

		PlayerPrefs.SetString("ache",fileIO.Encrypt(buildTo));

	}

	public static bool Check(string id)
	{
		// An unknown id reads as null, and Convert.ToInt32 turns null into 0, so Check returns
		// false instead of throwing.
		return (Convert.ToInt32(achievements[id]) != 0);
	}
	
	public static bool Award(string id)
	{
		// Returns true only on the first award of a known id. Unknown ids and ids already earned
		// return false without saving, so callers can use the result to show a notice once.
		if (achievements.ContainsKey(id))
		{
			if (Convert.ToInt32(achievements[id]) == 0)
			{
				achievements[id] = 1;
				// Saves on every new award, so progress is kept even if no later Save call
				// happens.
				Save();
				return true;
			}
		}
		return false;
	}

	public static bool Awarded(string id)
	{
		// Any non-zero value passes Check, but only a value of exactly 1 counts here. A stored 2
		// passes Check yet returns false.
		if (Check(id))
		{
			return (Convert.ToInt32(achievements[id]) == 1);
		}
		return false;
	}

	public static string GetName(string id)
	{
		// Falls back to the id so the caller still gets a non-empty label for ids missing from the
		// name table; GetDesc does the same.
		if (achievementName.Contains(id))
		{
			return achievementName[id].ToString();
		}
		else
		{
			return id;
		}
	}

	public static string GetDesc(string id)
	{
		if (achievementDesc.Contains(id))
		{
			return achievementDesc[id].ToString();
		}
		else
		{
			return id;
		}
	}
	
	
}
