// Stand-in for UnityEngine.WWW: sends a real HTTP request through HttpClient on a worker task;
// isDone turns true when the reply is in (a coroutine that yields it waits till then). POST when post data is given, GET otherwise.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient();

		Task task;
		byte[] _bytes = new byte[0];
		string _error;
		Dictionary<string, string> _responseHeaders = new Dictionary<string, string>();

		public ThreadPriority threadPriority { get; set; }
		public string url { get; private set; }

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, WWWForm form) : this(url, form.data, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			var message = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, Pointed(url));
			if (postData != null)
			{
				message.Content = new ByteArrayContent(postData);
				message.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			if (headers != null)
			{
				foreach (var pair in headers)
				{
					if (!message.Headers.TryAddWithoutValidation(pair.Key, pair.Value) && message.Content != null)
					{
						// A content header given here replaces the form's own, such as Content-Type.
						message.Content.Headers.Remove(pair.Key);
						message.Content.Headers.TryAddWithoutValidation(pair.Key, pair.Value);
					}
				}
			}
			task = Send(message);
		}

		/// <summary>Not an engine member: the setting HOSTS (`name=host:port` entries split by commas; a name
		/// `*.domain` stands for each of its subdomains) points a fixed host that the code names at this machine, as a
		/// hosts file would; such a request goes over plain HTTP. A host it does not name is asked as it is.</summary>
		static string Pointed(string url)
		{
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) return url;
			foreach (string entry in (Environment.GetEnvironmentVariable("HOSTS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] pair = entry.Split('=');
				string name = pair[0].Trim();
				if (uri.Host == name || (name.StartsWith("*.") && uri.Host.EndsWith(name.Substring(1))))
					return "http://" + pair[1].Trim() + uri.PathAndQuery;
			}
			return url;
		}

		/// <summary>Not an engine member: the requests sent and not answered yet, which the start waits for; while there are any, EngineLoop keeps game time to the clock.</summary>
		public static int pending;

		async Task Send(HttpRequestMessage message)
		{
			System.Threading.Interlocked.Increment(ref pending);
			try
			{
				using (var response = await client.SendAsync(message).ConfigureAwait(false))
				{
					_bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					var headers = new Dictionary<string, string>();
					foreach (var h in response.Headers.Concat(response.Content.Headers))
						headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					_responseHeaders = headers;
					if (!response.IsSuccessStatusCode)
						_error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				_error = e.GetBaseException().Message;
			}
			finally
			{
				System.Threading.Interlocked.Decrement(ref pending);
			}
		}

		public bool isDone { get { return task.IsCompleted; } }
		public override bool keepWaiting { get { return !isDone; } }
		public string error { get { return isDone ? _error : null; } }
		public byte[] bytes { get { return isDone ? _bytes : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Dictionary<string, string> responseHeaders { get { return isDone ? _responseHeaders : new Dictionary<string, string>(); } }

		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s).Replace("%20", "+");
		}

		public void Dispose() { }

		public static string EscapeURL(string s, System.Text.Encoding e)
		{
			return System.Web.HttpUtility.UrlEncode(s, e);
		}

		/// <summary>Nothing reports partial downloads here: 0 until the request is done, then 1.</summary>
		public float progress { get { return isDone ? 1f : 0f; } }

		public static string UnEscapeURL(string s)
		{
			return Uri.UnescapeDataString(s.Replace('+', ' '));
		}

		/// <summary>Downloads every time; the bundle then counts as cached (see Caching).</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc = 0)
		{
			return new WWW(url).Caches(version.ToString());
		}

		/// <summary>Once downloaded without error, the bundle counts as cached at that version (see Caching), before the
		/// download is done, so the loader that asks the cache when it is done finds the bundle there.</summary>
		WWW Caches(string version)
		{
			task = task.ContinueWith(_ => { if (_error == null) Caching.Add(url, version); });
			return this;
		}

		AssetBundle _assetBundle;

		/// <summary>A finished download without error in the stand-in's plain bundle form (see AssetBundle), else null.</summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (!isDone || _error != null) return null;
				return _assetBundle ?? (_assetBundle = AssetBundle.Read(_bytes));
			}
		}

		/// <summary>Downloads every time; the bundle then counts as cached (see Caching).</summary>
		public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc = 0)
		{
			return new WWW(url).Caches(hash.ToString());
		}

		Texture2D _texture;

		/// <summary>The downloaded image (PNG, see Texture2D.LoadImage); data it can't read leaves a blank 2×2 texture.</summary>
		public Texture2D texture
		{
			get
			{
				if (!isDone) return null;
				if (_texture == null)
				{
					_texture = new Texture2D(2, 2);
					_texture.LoadImage(_bytes);
				}
				return _texture;
			}
		}
	}
}
