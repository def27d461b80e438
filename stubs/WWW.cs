// Stand-in for the Unity engine's web classes, WWWForm and WWW: the form is posted with .NET's
// HttpClient, and the answer comes in without blocking the caller.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		public List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}
	}

	public class WWW : IDisposable
	{
		private static HttpClient client = new HttpClient();
		private CancellationTokenSource cancel = new CancellationTokenSource();
		private Task request;

		/// <summary>
		/// The body of the answer.
		/// </summary>
		public string text = string.Empty;

		/// <summary>
		/// Null on a 2xx answer, else the status code and reason, or the failure's message when
		/// nothing answered.
		/// </summary>
		public string error = null;

		public WWW(string url, WWWForm form)
		{
			request = Post(url, form);
		}

		public bool isDone
		{
			get { return request.IsCompleted; }
		}

		private async Task Post(string url, WWWForm form)
		{
			try
			{
				using (HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields), cancel.Token))
				{
					text = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode)
					{
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public void Dispose()
		{
			cancel.Cancel();
		}
	}
}
