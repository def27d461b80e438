using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class WebTests
{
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
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			GameManager.personalIdentifier = "device-1";
			RatingManager.ratingURL = service.address + "scores/post_rating.php";

			Assert.Contains("Rating: level01:4", Logged(() => RatingManager.SaveRating(4, "level01")));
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
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			CoroutineHandler.DataConnection(form, service.address + "scores/post_rating.php", callback);
			Assert.False(success);
			Assert.Single(service.received);

			Application.internetReachability = NetworkReachability.NotReachable;
			success = true;
			CoroutineHandler.DataConnection(form, service.address + "scores/post_rating.php", callback);
			Assert.Equal(string.Empty, text);
			Assert.False(success);
			Assert.Single(service.received);
		}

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
