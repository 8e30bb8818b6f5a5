/*
 * Extension methods that query an AssetBundleManifest: whether a bundle's current hash is in
 * Unity's cache, whether any listed bundle is not cached, and whether a name has a non-default
 * hash.
 */
using System.Linq;
using UnityEngine;

public static class AssetBundleManifestExtensions {
	
	
	private static readonly Hash128 DefaultHash128 = default(Hash128);

	public static bool IsCached(this AssetBundleManifest thisVal, string assetBundleName) {
		// The cache key is the lower-cased name, URL-escaped with spaces as %20 rather than +. The
		// hash is still looked up with the name as given.
		var escapeUrl = WWW.EscapeURL(assetBundleName.ToLower()).Replace("+", "%20");
		return Caching.IsVersionCached(escapeUrl, thisVal
		                               .GetAssetBundleHash(assetBundleName));
	}

	public static bool HasNotCachedAssetBundle(this AssetBundleManifest thisVal) {
		return thisVal.GetAllAssetBundles().ToList().Exists(aAssetBundleName => !thisVal.IsCached(aAssetBundleName));
	}

	/**
	 * 該当のAssetBundle名が存在するか判定する。
	 */
	public static bool ExistsAssetBundle(this AssetBundleManifest thisValue, string assetBundleName) {
		// A null manifest, or a name whose hash equals the default Hash128, counts as absent.
		return thisValue != null
			&& thisValue.GetAssetBundleHash(assetBundleName.ToLower()) != DefaultHash128;
	}
}
