/*
 * Tests the rating code against a local RatingService: parsing the rating text, posting a rating
 * and the data connection's failure paths. xUnit makes a new instance for each test, so the
 * constructor puts back the reachability and time scale that one test changes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class RatingTests
{
	public RatingTests()
	{
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Time.timeScale = 1f;
		Time.deltaTime = 0.02f;
	}

	[Fact]
	public void AssignRatingsFillsTheAddedLevels()
	{
		RatingManager.ratings.Clear();
		RatingManager.Add("l1");
		// Adding the same level in another case keeps one entry, stored upper-case.
		RatingManager.Add("L1");
		Assert.Equal("L1", Assert.Single(RatingManager.ratings).level);

		// The head 3:40 goes to disconnectTimes and disconnectScore; L1's 4.7 reads back as 4 with
		// user rating 5, and L9, never added, stays at 0.
		RatingManager.AssignRatings("3:40|L1:4.7:5,L9:2:2");

		Assert.Equal(3, GameManager.disconnectTimes);
		Assert.Equal(40, GameManager.disconnectScore);
		Assert.Equal(4, RatingManager.GetAverageRating("l1"));
		Assert.Equal(5, RatingManager.GetUserRating("l1"));
		Assert.Single(RatingManager.ratings);
		Assert.Equal(0, RatingManager.GetAverageRating("L9"));
		Assert.Equal(0, RatingManager.GetUserRating("L9"));

		// Under de-DE, whose decimal sign is a comma, "3.9" must still read as 3.9 and give 3.
		InCommaCulture(() => RatingManager.AssignRatings("3:40|L1:3.9:5"));
		Assert.Equal(3, RatingManager.GetAverageRating("L1"));
	}

	private static void InCommaCulture(Action action)
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			action();
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	/// <summary>
	/// Catches what goes to the console, where Debug.Log prints, and restores the old writer even
	/// if the action throws.
	/// </summary>
	private static string Logged(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return log.ToString();
	}

	[Fact]
	public void SaveRatingPostsToTheServiceAndLogsItsAnswer()
	{
		using (RatingService service = new RatingService())
		{
			GameManager.personalIdentifier = "device-1";
			RatingManager.ratingURL = service.address + "scores/post_rating.php";

			// The service formats its average with the invariant culture, so the log shows
			// level01:4 under de-DE too; the form carries the identifier, level, rate and version
			// 1.06.
			InCommaCulture(() => Assert.Contains("Rating: level01:4", Logged(() => RatingManager.SaveRating(4, "level01"))));
			Assert.Equal(new[] { "device-1", "level01", "4", "1.06" }, new[] { service.received[0]["userid"], service.received[0]["level_name"], service.received[0]["rate"], service.received[0]["version"] });

			RatingManager.ratingURL = service.address + "scores/unknown.php";
			Assert.Contains("Rating: Error", Logged(() => RatingManager.SaveRating(4, "level01")));
		}
	}

	[Fact]
	public void DataConnectionFailsOnFailureTextNoNetworkAndTimeOut()
	{
		string text = null;
		bool success = true;
		Action<string, bool> callback = (t, s) => { text = t; success = s; };
		WWWForm form = new WWWForm();
		form.AddField("level_name", "Not Found");
		form.AddField("rate", 3);

		using (RatingService service = new RatingService())
		{
			// The service answers 200 with "Not Found:3" and the callback still reports failure;
			// the request reached the service once.
			CoroutineHandler.DataConnection(form, service.address + "scores/post_rating.php", callback);
			Assert.False(success);
			Assert.Single(service.received);

			// With no network nothing is sent: the count stays at one and the callback gets an
			// empty text.
			Application.internetReachability = NetworkReachability.NotReachable;
			success = true;
			CoroutineHandler.DataConnection(form, service.address + "scores/post_rating.php", callback);
			Assert.Equal(string.Empty, text);
			Assert.False(success);
			Assert.Single(service.received);
		}

		// This listener accepts connections but never answers; time scale 1000 turns each stub
		// frame of about 16 ms into a deltaTime near 16 s, and the call ends with "Failed to
		// connect".
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Time.timeScale = 1000f;
		CoroutineHandler.DataConnection(form, "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/", callback);
		Time.timeScale = 1f;
		silent.Stop();
		Assert.Equal("Failed to connect", text);
		Assert.False(success);
	}
}
