// Part of the Unity engine stand-in: WWW and WWWForm over HttpClient (and file://); GAME_SERVER redirects every http(s) request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<string> m_Fields = new List<string>();
		public void AddField(string fieldName, string value) { m_Fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
		public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", m_Fields)); } }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		readonly Task m_Task;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		public string url { get; private set; }

		public WWW(string url) : this(url, (byte[])null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			m_Task = Task.Run(() => Fetch(url, postData, headers));
		}

		// http(s) addresses go to GAME_SERVER (path and query kept) when it is set.
		internal static string Redirect(string url)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER");
			Uri u;
			if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out u) || (u.Scheme != "http" && u.Scheme != "https")) return url;
			return server.TrimEnd('/') + u.PathAndQuery;
		}

		async Task Fetch(string address, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				string local = null;
				if (address.StartsWith("file://")) { local = Uri.UnescapeDataString(address.Substring(7)); while (local.StartsWith("//")) local = local.Substring(1); }
				else if (Path.IsPathRooted(address) && !address.Contains("://")) local = address;
				if (local != null)
				{
					if (File.Exists(local)) m_Bytes = File.ReadAllBytes(local);
					else m_Error = "Couldn't open file " + local;
					return;
				}
				HttpRequestMessage req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, Redirect(address));
				string contentType = "application/x-www-form-urlencoded";
				if (headers != null)
					foreach (KeyValuePair<string, string> h in headers)
					{
						if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
						else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				if (postData != null)
				{
					req.Content = new ByteArrayContent(postData);
					req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
				}
				using (HttpResponseMessage resp = await s_Client.SendAsync(req).ConfigureAwait(false))
				{
					m_Bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e) { m_Error = e is TaskCanceledException ? "Request timeout" : e.GetBaseException().Message; }
		}

		// The game's frames are simulated, so a request is completed before its result is read.
		void Wait() { try { m_Task.Wait(TimeSpan.FromSeconds(25)); } catch (AggregateException) { } }
		public bool isDone { get { Wait(); return m_Task.IsCompleted; } }
		public string error { get { Wait(); return m_Error; } }
		public byte[] bytes { get { Wait(); return m_Bytes; } }
		public string text { get { return TextAsset.Decode(bytes); } }
		/// <summary>
		/// Gives an empty bundle named after the url whenever the request had no error, instead of
		/// loading a bundle from the downloaded bytes as Unity does.
		/// </summary>
		public AssetBundle assetBundle { get { return error == null ? new AssetBundle { name = url } : null; } }
		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }
		/// <summary>
		/// Does nothing here, while Unity's WWW frees the request.
		/// </summary>
		public void Dispose() { }
		public static string EscapeURL(string s) { return s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+"); }
	}
}
