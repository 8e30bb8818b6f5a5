/// <summary>
/// Releases every cached asset bundle listed in the loader's materials dictionary, then empties
/// Unity's cache. CleanCacheAsync resets isClearAssetBundle to false and starts the
/// CleanCacheAsyncExec coroutine. That coroutine opens cached bundles in batches and unloads each
/// one as its request finishes. It reports progress as a count of finished requests against the
/// dictionary size, then calls Caching.CleanCache and onComplete.
/// </summary>
public class AsyncAssetCacheRemover : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// インスタンスを取得する.
	/// </summary>
	public static AsyncAssetCacheRemover instance
	{
		get { return SingletonComponentContainer.GetInstance<AsyncAssetCacheRemover>(); }
	}

	public bool isClearAssetBundle;

	/// <summary>
	/// アセットバンドルのキャッシュを非同期でクリーンする
	/// </summary>
	/// <param name="onComplete"></param>
	/// <param name="onProgress"></param>
	public void CleanCacheAsync(System.Action onComplete = null, System.Action<string, float, float> onProgress = null)
	{
		isClearAssetBundle = false;
		StartCoroutine(CleanCacheAsyncExec(onComplete, onProgress));
	}

	public System.Collections.IEnumerator CleanCacheAsyncExec(System.Action onComplete = null, System.Action<string, float, float> onProgress = null)
	{
		yield return null;
		var start = System.DateTime.Now;

		var dict = Beltelio.Singleton<AssetBundleLoader>.Instance.materialsDictionary;
		// The keys are copied into a list, so names can be removed as they are queued without
		// changing the dictionary.
		var toRemoveAssetBundleNameList = System.Linq.Enumerable.ToList(dict.Keys);
		var wwwList = new System.Collections.Generic.List<UnityEngine.WWW>();
		var progress = 0;

		// The loop runs until no names are left to queue and no requests are still pending.
		while (toRemoveAssetBundleNameList.Count > 0 || wwwList.Count > 0)
		{
			{
				// アセットバンドルをキャッシュからロード
				while (toRemoveAssetBundleNameList.Count > 0 && wwwList.Count < 30)
				{
					var assetName = toRemoveAssetBundleNameList[0];
					var filename = assetName + ".unity3d";
					// The dictionary value is used as the cache version, so it must convert to an
					// int.
					var version = System.Convert.ToInt32(dict[assetName]);
					wwwList.Add(UnityEngine.WWW.LoadFromCacheOrDownload(filename, version, 1));
					toRemoveAssetBundleNameList.RemoveAt(0);
				}
			}
			yield return null;

			{
				// ロードが終わったアセットバンドルを削除
				progress += wwwList.RemoveAll((aWWW)=>
				{
					if (!aWWW.isDone) return false;
					// Unload(false) frees the bundle but keeps any objects already loaded from it.
					if (string.IsNullOrEmpty(aWWW.error) && aWWW.assetBundle != null) aWWW.assetBundle.Unload(false);
					aWWW.Dispose();
					return true;
				});

				// For example, with 100 entries, progress reads 30 of 100 once the first full
				// batch has finished.
				onProgress.Call(string.Empty, progress, dict.Count);
			}
		}
		yield return YieldInstructionCache.WaitForFixedUpdate;

		UnityEngine.Caching.CleanCache();

		DebugScreen.Log ("totaltime=" + (System.DateTime.Now - start), false);

		onComplete.Call();
	}
}
