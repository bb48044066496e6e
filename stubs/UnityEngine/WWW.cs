// Stand-in for the Unity engine: WWW, an HTTP GET on HttpClient that honours the http_proxy setting.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Dispose does nothing here, unlike Unity's WWW, which frees the download; reading bytes, text
	/// or error waits for the response.
	/// </summary>
	public class WWW : IDisposable
	{
		Task<HttpResponseMessage> request;
		byte[] data;
		string failure;
		public string url;

		public WWW(string url)
		{
			this.url = url;
			string proxy = Environment.GetEnvironmentVariable("http_proxy");
			var handler = new HttpClientHandler { UseProxy = proxy != null, Proxy = proxy != null ? new WebProxy(proxy) : null };
			request = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) }.GetAsync(url);
		}

		public bool isDone { get { return request.IsCompleted; } }
		public string error
		{
			get
			{
				Finish();
				return failure;
			}
		}
		public byte[] bytes { get { Finish(); return data ?? new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); t.name = System.IO.Path.GetFileName(new Uri(url).AbsolutePath); return t; } }
		public void Dispose() { }

		void Finish()
		{
			if (data != null || failure != null) return;
			try
			{
				HttpResponseMessage r = request.Result;
				if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
				data = r.Content.ReadAsByteArrayAsync().Result;
			}
			catch (Exception e) { failure = (e.InnerException ?? e).Message; }
		}
	}
}
