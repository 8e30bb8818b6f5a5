/*
 * Takes a list of asset names and has AssetBundleLoader fetch them, with at most eight loads in
 * flight at once, reporting progress along the way and calling a completion callback at the end.
 * Load stores the list and callbacks, then starts LoadAllExec. LoadAllExec copies the names into a
 * pending queue and, each frame, starts LoadFileExec for the head of the queue while under the
 * limit. LoadFileExec tracks a name in inLoadingAssetSet until its bundle callback fires. If the
 * bundle is not in the version cache, it re-queues the name and raises an error flag, unless
 * ignoreError is set. The main loop then waits on a retry dialog before going on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
  外部参照用AssetBundleリストを読み込み、AssetBundleLoaderへのロードリクエストを行う
*/
public class AssetBundleListLoader : Beltelio.Singleton<AssetBundleListLoader>
{
	/// <summary>
	/// Upper bound on inLoadingAssetSet size, checked before each new LoadFileExec is started.
	/// </summary>
	private const int MaxParallelDownloadNum = 8;

  private System.Action<string, float, float> onProgress;
  private System.Action onComplete;

	private List<string> assetNameList = new List<string>();
	private List<string> toDownloadAssetList = new List<string>();
	private bool ignoreError = false;
	private bool hasDownloadError;
	private HashSet<string> inLoadingAssetSet = new HashSet<string>();
	
	private static AssetBundleLoader assetBundleLoader 
	{ 
		get 
		{
			return Beltelio.Singleton<AssetBundleLoader>.Instance;
		}
	}

	private bool hasToDownloadAsset 
	{
		get 
		{
			return 0 < toDownloadAssetList.Count;
		}
	}

	private bool hasInLoadingAsset
	{
		get
		{
			return 0 < inLoadingAssetSet.Count;
		}
	}
	private bool isParallelLoadCountMax
	{
		get
		{
			return MaxParallelDownloadNum <= inLoadingAssetSet.Count;
		}
	}

	
	public void Load(List<string> assetNameList, System.Action<string, float, float> onProgress = null, System.Action onComplete = null, bool ignoreError = false )
  {
		this.assetNameList = assetNameList;
    this.onProgress = onProgress;
    this.onComplete = onComplete;
		this.ignoreError = ignoreError;

		StartCoroutine (LoadAllExec ());
	}

	
	IEnumerator LoadAllExec()
  {
		toDownloadAssetList.AddRange (assetNameList);
    inLoadingAssetSet = new HashSet<string>();

    onProgress.Call(string.Empty, 0, assetNameList.Count);

		// The loop ends only when the queue is empty and nothing is in flight. At most one new
		// load starts per frame.
		while(hasToDownloadAsset || hasInLoadingAsset)
    {
			if(hasToDownloadAsset && !isParallelLoadCountMax)
      {
				StartCoroutine(LoadFileExec());
			}

			yield return null;

			// エラーだったらダイアログ表示する。
			if(hasDownloadError)
      {
				// This coroutine waits here until the dialog's retry button is pressed, so no new
				// loads start meanwhile. Loads already in flight keep running.
				yield return StartCoroutine(ShowErrorDialog());
			}
		}
	  
		yield return 0;
		Beltelio.Singleton<LoadingManager>.Instance.HideLoading();

		onComplete.Call();
	}

	IEnumerator LoadFileExec()
	{ 
		string aAssetName = toDownloadAssetList[0];
		toDownloadAssetList.RemoveAt(0);

		// Names missing from the materials dictionary are dropped with no progress report and no
		// error.
		if (assetBundleLoader.Exists (aAssetName)) 
		{
			inLoadingAssetSet.Add (aAssetName);

			StartCoroutine(assetBundleLoader.LoadAssetBundleCo(aAssetName, assetBundle => 
			{
				inLoadingAssetSet.Remove (aAssetName);
				if (assetBundleLoader.HasVersionCache (aAssetName)) 
				{
					// Queued names are the only ones not counted, so in-flight loads already count
					// as done. For example, with 10 names and 3 still queued, progress reports 7
					// of 10.
					int doneCount = assetNameList.Count - toDownloadAssetList.Count;
					int totalCount = assetNameList.Count;

          onProgress.Call(aAssetName, doneCount, totalCount);
				} 
				else 
				{
					// LocalCacheが取れなかったらリトライ
					Debug.LogError ("aAssetName=" + aAssetName);
					if(!this.ignoreError)
					{
						// The name goes to the back of the queue, and the flag makes LoadAllExec
						// show the retry dialog.
						toDownloadAssetList.Add (aAssetName);
						this.hasDownloadError = true;
					}
				}
			}));
		}
		yield return null;
	}

	public IEnumerator ShowErrorDialog()
	{
		Beltelio.Singleton<LoadingManager>.Instance.HideLoading();
		bool isPopupShow = true;

		yield return null;

		SystemMessageManager.OpenDialog("通信エラー", "電波のよい所で通信を行ってください", 
		                                new Button.Params("リトライ", () => isPopupShow = false ),null, null);
		
		while (isPopupShow)
		{
			yield return null;
		}

		hasDownloadError = false;
	}
}
