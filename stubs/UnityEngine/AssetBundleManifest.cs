// Stand-in for UnityEngine.AssetBundleManifest: the names of the bundles and the hash of each.
// An unknown name gives the default (all-zero) hash.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AssetBundleManifest : Object
	{
		readonly Dictionary<string, Hash128> hashes = new Dictionary<string, Hash128>();

		public AssetBundleManifest(IDictionary<string, Hash128> bundleHashes = null)
		{
			if (bundleHashes != null) foreach (var pair in bundleHashes) hashes[pair.Key] = pair.Value;
		}

		public string[] GetAllAssetBundles() { return hashes.Keys.ToArray(); }

		public Hash128 GetAssetBundleHash(string assetBundleName)
		{
			Hash128 hash;
			return assetBundleName != null && hashes.TryGetValue(assetBundleName, out hash) ? hash : default(Hash128);
		}
	}
}
