// Stand-in for the Unity engine's WWW: a real HTTP GET in the background. A coroutine that yields
// it resumes when it is done; offline it ends with an error.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task task;
		byte[] data = new byte[0];
		string strError;

		public string url { get; private set; }

		public WWW(string url) : this(url, null, null) { }
		// the game sends no post data
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			task = Fetch(headers);
		}

		async Task Fetch(Dictionary<string, string> headers)
		{
			try
			{
				HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
				if (headers != null)
					foreach (KeyValuePair<string, string> h in headers)
						req.Headers.TryAddWithoutValidation(h.Key, h.Value);
				using (HttpResponseMessage resp = await client.SendAsync(req).ConfigureAwait(false))
				{
					data = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!resp.IsSuccessStatusCode)
						strError = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				strError = (e.InnerException ?? e).Message;
			}
		}

		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return isDone ? strError : null; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(data) : string.Empty; } }
		// Images are not decoded: a blank texture.
		public Texture2D texture { get { return new Texture2D(8, 8) { name = url }; } }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }

		public void Dispose() { }
	}
}
