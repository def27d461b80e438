// Stand-in for the game's ratings web service: a small HTTP server on 127.0.0.1 (.NET's
// HttpListener) on a free port. A POST on /scores/post_rating.php with userid, level_name, rate and
// version is kept, and the answer is the level name and the average of that level's ratings so far,
// as "level:average". Any other request answers 404.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;

public class RatingService : IDisposable
{
	private HttpListener listener = new HttpListener();

	/// <summary>
	/// The forms received, in order.
	/// </summary>
	public List<NameValueCollection> received = new List<NameValueCollection>();

	/// <summary>
	/// "http://127.0.0.1:port/"
	/// </summary>
	public string address;

	public RatingService()
	{
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		address = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
		free.Stop();

		listener.Prefixes.Add(address);
		listener.Start();
		Task.Run(Serve);
	}

	private async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = await listener.GetContextAsync();
			}
			catch (Exception)
			{
				return;
			}
			Answer(context.Request, context.Response);
		}
	}

	private void Answer(HttpListenerRequest request, HttpListenerResponse response)
	{
		if (request.HttpMethod == "POST" && request.Url.AbsolutePath == "/scores/post_rating.php")
		{
			NameValueCollection form;
			using (StreamReader reader = new StreamReader(request.InputStream))
			{
				form = HttpUtility.ParseQueryString(reader.ReadToEnd());
			}
			received.Add(form);

			string level = form["level_name"];
			double average = received.Where(f => f["level_name"] == level).Average(f => Convert.ToInt32(f["rate"]));
			response.OutputStream.Write(Encoding.UTF8.GetBytes(level + ":" + average.ToString(CultureInfo.InvariantCulture)));
		}
		else
		{
			response.StatusCode = 404;
		}
		response.Close();
	}

	public void Dispose()
	{
		listener.Close();
	}
}
