// Stand-in for the Unity engine's WWW and WWWForm: a real HTTP POST through HttpClient; a coroutine that yields it waits until it is done.
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly MultipartFormDataContent content = new MultipartFormDataContent();

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			ByteArrayContent part = new ByteArrayContent(contents);
			// A null mimeType throws here, where Unity falls back to application/octet-stream.
			part.Headers.ContentType = new MediaTypeHeaderValue(mimeType);
			content.Add(part, fieldName, fileName);
		}
	}

	public class WWW
	{
		/// <summary>
		/// Requests here fail after ten seconds; Unity's WWW has no timeout.
		/// </summary>
		static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		internal static int s_pending;
		volatile bool _done;

		public WWW(string url, WWWForm form)
		{
			Interlocked.Increment(ref s_pending);
			Task.Run(() => Post(url, form));
		}

		async Task Post(string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage response = await s_client.PostAsync(url, form.content);
				text = await response.Content.ReadAsStringAsync();
				if (!response.IsSuccessStatusCode)
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			_done = true;
			Interlocked.Decrement(ref s_pending);
		}

		public bool isDone { get { return _done; } }
		public string text { get; private set; }
		public string error { get; private set; }
	}
}
