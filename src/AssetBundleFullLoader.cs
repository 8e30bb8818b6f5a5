/*
 * Downloads every asset bundle not yet cached from two sources in turn, the Unity bundle loader
 * first and then the list-based loader, and reports progress across both as one running count.
 */
using Beltelio;
using System;
using UnityEngine;

public class AssetBundleFullLoader
{
    public AssetBundleFullLoader()
    {

   }

    public static AssetBundleFullLoader instance
    {
        get { return SingletonContainer.GetInstance<AssetBundleFullLoader>(); }
    }

    private static AssetBundleListMaker assetBundleListMaker
    {
        get { return AssetBundleListMaker.instance; }
    }

    private static AssetBundleListLoader assetBundleListLoader
    {
        get { return AssetBundleListLoader.Instance; }
    }

    private static UnityAssetBundleLoader unityAssetBundleLoader
    {
        get { return UnityAssetBundleLoader.instance; }
    }

    public bool hasNotCachedAssetBundle
    {
        get
        {
            return assetBundleListMaker.hasNotCachedAssetBundle || unityAssetBundleLoader.hasNotCachedAssetBundle;
        }
    }

    public void Load(Action<string, float, float> onProgress, Action onComplete)
    {
        var unityAssetNameList = unityAssetBundleLoader.GetNotCachedAssetBundleNameList();
        var assetNameList = assetBundleListMaker.GetNotCachedAssetBundleNameList();

        // Example: 3 Unity bundles and 2 others give a total of 5, and a progress of 0.5 in the
        // second phase is reported as 3.5 of 5.
        float totalCount = unityAssetNameList.Count + assetNameList.Count;
        var completedCount = 0f;

        //個別のダウンロード個数でonProgress発火
        Action<string, float, float> onProgressWrapper = (name, progress, total) =>
        {
            onProgress.Call(name, completedCount + progress, totalCount);
        };

        unityAssetBundleLoader.CacheAssetBundleList(unityAssetNameList, onProgressWrapper, () =>
        {
            // The first phase's count is added only after it finishes, which offsets the second
            // phase's reports.
            completedCount += unityAssetNameList.Count;
            assetBundleListLoader.Load(assetNameList, onProgressWrapper, onComplete, true);
        });
    }
}
