// Stand-in for UnityEngine.Caching: the asset bundle cache. The build downloads no bundles, so nothing is
// cached; the settings are kept.
namespace UnityEngine
{
	public static class Caching
	{
		public static bool ready { get { return true; } }
		public static int expirationDelay { get; set; } = 150 * 24 * 3600;
		public static bool CleanCache() { return true; }
		public static bool IsVersionCached(string url, int version) { return false; }
		public static bool IsVersionCached(string url, Hash128 hash) { return false; }
	}
}
