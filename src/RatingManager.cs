/*
 * Keeps an in-memory list of per-level ratings keyed by upper-cased level id, fills it from a
 * server reply string, and posts a user's rating to the ratings service. Levels must be registered
 * with Add before AssignRatings, because the parser only updates records that already exist.
 * SaveRating sends a form through CoroutineHandler, which calls back RatingComplete with the reply
 * and a success flag.
 */
using UnityEngine;
using System.Collections.Generic;


public class Rating
{
    public string level;
    public int userRating;
    public int averageRating;
}

public class RatingManager
{

    public static List<Rating> ratings = new List<Rating>();

    public static bool statsReady = true;
    public static bool statsErrorInternet = false;

    public static bool scoresSavedInternet = false;
    public static bool scoresErrorInternet = false;
    public static bool scoresReady = true;

    // The address of the ratings service; a run or a test may point it elsewhere.
    public static string ratingURL = "http://ratings.example/scores/post_rating.php";

    public static void Add(string id)
    {
        // Ids are stored and compared upper-cased, so "lvl1" and "LVL1" name the same record; a
        // second Add for it only logs.
        Rating r = ratings.Find(p => p.level == id.ToUpper());
        if(r == null)
        {
            r = new Rating();
            r.level = id.ToUpper();
            r.userRating = 0;
            r.averageRating = 0;
            ratings.Add(r);
            r = null;
        }
        else
        {
            Debug.Log("ERROR RatingManager: Record for " + id + " already exists in Add()");
        }
    }

    /// <summary>
    /// Expects "times:score|LEVEL:avg:user,..."; e.g. "3:120|L1:4.7:5" sets the disconnect values
    /// to 3 and 120, and L1's average to 4 and user rating to 5.
    /// </summary>
    public static void AssignRatings(string scores)
    {
        string[] stats = scores.Split('|');

        string[] disconnect = stats[0].Split(':');
        // With no colon in the first section, the disconnect values are left as they were.
        if (disconnect.Length > 1)
        {
            GameManager.disconnectTimes = System.Convert.ToInt32(disconnect[0]);
            GameManager.disconnectScore = System.Convert.ToInt32(disconnect[1]);
        }

        string[] levels = stats[1].Split(',');
        foreach (string level in levels)
        {
            string[] tempStat = level.Split(':');
            // Entries with fewer than three fields are skipped, as are levels never added.
            if (tempStat.Length > 2)
            {
                Rating r = ratings.Find(p => p.level == tempStat[0].ToUpper());

                if (r != null)
                {
                    // The average is parsed with invariant culture and truncated, so "4.7" becomes
                    // 4.
                    r.averageRating = (int)System.Convert.ToDouble(tempStat[1], System.Globalization.CultureInfo.InvariantCulture);
                    r.userRating = System.Convert.ToInt32(tempStat[2]);
                }

            }
        }

    }

    public static int GetAverageRating(string id)
    {
        id = id.ToUpper();

        Rating r = ratings.Find(p => p.level == id);

        if (r != null)
        {
            return r.averageRating;
        }
        // Unknown ids give 0, the same as a level with no rating.
        return 0;
    }

    public static int GetUserRating(string id)
    {
        id = id.ToUpper();

        Rating r = ratings.Find(p => p.level == id);

        if (r != null)
        {
            return r.userRating;
        }
        return 0;
    }

    public static void SaveRating(int rate, string id)
    {
        WWWForm form = new WWWForm();
        form.AddField("userid", GameManager.personalIdentifier);
        form.AddField("level_name", id);
        form.AddField("rate", rate);
        // Invariant culture keeps a dot as the decimal separator whatever the device's locale.
        form.AddField("version", GameManager.version.ToString(System.Globalization.CultureInfo.InvariantCulture));

        CoroutineHandler.DataConnection(form, ratingURL, RatingComplete);
    }

    /// <summary>
    /// Only logs the reply; no stored rating changes here.
    /// </summary>
    public static void RatingComplete (string data, bool success)
    {
        if (success)
        {
            Debug.Log("Rating: " + data);
        }
        else
        {
            Debug.Log("Rating: Error");
        }
    }
}
