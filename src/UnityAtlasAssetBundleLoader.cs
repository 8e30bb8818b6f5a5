/*
 * Loads NGUI atlases from asset bundles and caches them in static dictionaries shared by all
 * callers. _LoadAtlas serves a cached atlas; otherwise it waits while another load of the same
 * name is flagged, flags its own load, fetches the bundle through UnityAssetBundleLoader and
 * caches the UIAtlas on it. _LoadRequiredAtlasCurrentScene runs this for every bundle atlas used
 * by UISprites in the scene and calls back once all have answered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class UnityAtlasAssetBundleLoader : Beltelio.Singleton<UnityAtlasAssetBundleLoader>
{
	public static Dictionary<string, bool> assetbundleNameInLoadingflag = new Dictionary<string, bool> ();

	static Dictionary<string, UIAtlas> assetBundleNameInAtlas = new Dictionary<string, UIAtlas> ();

	bool IsCacheItem (string assetBundleName)
	{
		return assetBundleNameInAtlas.ContainsKey (assetBundleName);
	}

	public void LoadAtlas (string assetBundleName, Action<UIAtlas> onComplete)
	{
		StartCoroutine (_LoadAtlas (assetBundleName, onComplete));
	}

	public IEnumerator _LoadAtlas (string assetBundleName, Action<UIAtlas> onComplete)
	{
		var loadAtlas = (UIAtlas)null;

		if (IsCacheItem (assetBundleName)) {
			onComplete (assetBundleNameInAtlas [assetBundleName]);
			assetbundleNameInLoadingflag [assetBundleName] = false;
			yield break;
		} 

		while (assetbundleNameInLoadingflag.ContainsKey(assetBundleName) && assetbundleNameInLoadingflag[assetBundleName]) {
			yield return null;
		}

		//他のところで同アセットをロード中なので一旦待つ
		assetbundleNameInLoadingflag [assetBundleName] = true;

		// Checked again after the wait, because the load that held the flag may already have
		// cached this atlas.
		if (IsCacheItem (assetBundleName)) {
			onComplete (assetBundleNameInAtlas [assetBundleName]);
			assetbundleNameInLoadingflag [assetBundleName] = false;
			yield break;
		} 

		UnityAssetBundleLoader.instance.LoadAtlas (assetBundleName, (assetBundle) => {

			if (assetBundle != null) {
				// The bundle's GameObject must share the bundle name. On a null bundle nothing is
				// cached and the callback gets null, but the flag is still cleared.
				var gameObject = assetBundle.LoadAsset<GameObject> (assetBundleName);
				loadAtlas = gameObject.GetComponent<UIAtlas> ();
				assetBundleNameInAtlas [assetBundleName] = loadAtlas;
			}

			onComplete (loadAtlas);
			assetbundleNameInLoadingflag [assetBundleName] = false;
		});
	}

	public void LoadRequiredAtlasCurrentScene (Action onComplete)
	{
		StartCoroutine (_LoadRequiredAtlasCurrentScene (onComplete));
	}

	public IEnumerator _LoadRequiredAtlasCurrentScene (Action onComplete)
	{
		var nameList = GetRequiredAssetBundleNames ();
		var loadCount = nameList.Count;

		foreach (var name in nameList) {
			LoadAtlas (name, (_) => {
				// loadCount drops by one per callback, null atlases included. An empty name set
				// skips both the loop and the wait, so onComplete runs at once.
				--loadCount;
			});
		}

		while (1 <= loadCount) {
			yield return null;
		}

		onComplete.Call ();
	}

	public void ClearCache ()
	{
		assetBundleNameInAtlas.Clear ();
	}
	HashSet<string> GetRequiredAssetBundleNames ()
	{
		var uiSprites = FindObjectsOfType (typeof(UISprite)) as UISprite[];
		var resultList = new HashSet<string> ();
		if (uiSprites != null) {
			var iter = uiSprites.Where (f => f.atlas != null && f.atlas.useAssetBundle);
			foreach (var i in iter) {
				resultList.Add (i.atlas.assetBundleName);
			}
		}
		return resultList;
	}
}
