// Stand-in for UnityEngine.Caching: the asset bundle cache. A bundle that WWW.LoadFromCacheOrDownload
// fetched is cached at its version for the rest of the process (by the file name of its url); the bytes
// are not kept, so a later load downloads again. The settings are kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Caching
	{
		static readonly HashSet<string> cached = new HashSet<string>();

		static string Key(string url, string version)
		{
			string name = url.Split('?')[0];
			return name.Substring(name.LastIndexOf('/') + 1).ToLowerInvariant() + "@" + version;
		}

		internal static void Add(string url, string version) { lock (cached) cached.Add(Key(url, version)); }

		public static bool ready { get { return true; } }
		public static int expirationDelay { get; set; } = 150 * 24 * 3600;
		public static bool CleanCache() { lock (cached) cached.Clear(); return true; }
		public static bool IsVersionCached(string url, int version) { lock (cached) return cached.Contains(Key(url, version.ToString())); }
		public static bool IsVersionCached(string url, Hash128 hash) { lock (cached) return cached.Contains(Key(url, hash.ToString())); }
	}
}
