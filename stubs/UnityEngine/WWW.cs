// Stand-in for the Unity engine (UnityEngine), not Unity itself: WWW and WWWForm send real HTTP
// through HttpClient, which honours the standard proxy setting (http_proxy, or
// HttpClient.DefaultProxy set in-process). A failed request sets error, as Unity's does; while the
// phone has no connection, every request fails at once.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<(byte[] body, string error)> request;

		public string url { get; }

		public WWW(string url) : this(url, (HttpContent)null) { }

		public WWW(string url, WWWForm form) : this(url, new FormUrlEncodedContent(form.fields)) { }

		WWW(string url, HttpContent post)
		{
			this.url = url;
			request = Application.internetReachability == NetworkReachability.NotReachable
				? Task.FromResult((new byte[0], "no connection"))
				: Send(url, post);
		}

		static async Task<(byte[], string)> Send(string url, HttpContent post)
		{
			try
			{
				using (HttpResponseMessage response = post == null ? await client.GetAsync(url) : await client.PostAsync(url, post))
				{
					byte[] body = await response.Content.ReadAsByteArrayAsync();
					return (body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
				}
			}
			catch (Exception e)
			{
				return (new byte[0], e.GetBaseException().Message);
			}
		}

		public bool isDone => request.IsCompleted;
		public string error => Wait().error;
		public byte[] bytes => Wait().body;
		public string text => Encoding.UTF8.GetString(bytes);
		public Texture2D texture => Texture2D.Decode(bytes);

		internal (byte[] body, string error) Wait() =>
			request.Wait(TimeSpan.FromSeconds(Engine.webTimeout)) ? request.Result : (new byte[0], "timed out");

		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
		public static string EscapeURL(string s, Encoding e) => WebUtility.UrlEncode(s);
		public static string UnEscapeURL(string s) => WebUtility.UrlDecode(s);
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
	}
}
