/*
 * Preloads and caches groups of asset bundles, either for the next battle or at start-up, and
 * reports combined progress. Each entry point builds two name lists, one from
 * UnityAssetBundleLoader and one from AssetBundleListMaker, then calls LoadList. LoadList caches
 * the first list through UnityAssetBundleLoader and only then loads the second through
 * AssetBundleListLoader, optionally showing the loading screen around both phases.
 */
using Beltelio;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 戦闘用アセットバンドル等を事前ロードし、キャッシュするためのクラスです。
/// </summary>
public class AssetBundlePreloader
{
    public static AssetBundlePreloader instance
    {
        // Resolved through SingletonContainer on every access, so this class keeps no static
        // instance of its own.
        get { return SingletonContainer.GetInstance<AssetBundlePreloader>(); }
    }

    private static AssetBundleListLoader assetBundleListLoader
    {
        get { return AssetBundleListLoader.Instance; }
    }

    private static UnityAssetBundleLoader unityAssetBundleListLoader
    {
        get { return UnityAssetBundleLoader.instance; }
    }

    #region 戦闘用ロード
    /// <summary>
    /// 戦闘用のAssetBundleをロード・キャッシュします。
    /// </summary>
    /// <param name="onProgress">onProgress(アセット名, 完了数, 合計アセット数)</param>
    public void PreBattleLoad(Action<string, float, float> onProgress, Action onComplete, bool showLoading = true)
    {
        // Battle preloading combines the bundles the next battle needs with the battle asset list.
        List<string> unityAssetNameList = UnityAssetBundleLoader.instance.GetNextBattleRequiredAssetBundleNameList();
        List<string> assetNameList = AssetBundleListMaker.instance.GetBattleAssetList();

        LoadList(unityAssetNameList, assetNameList, onProgress, onComplete, showLoading);
    }
    #endregion

    #region 初期ロード
    /// <summary>
    /// 初期用のAssetBundleをロード・キャッシュします。
    /// </summary>
    /// <param name="onProgress">onProgress(アセット名, 完了数, 合計アセット数)</param>
    public void InitialLoad(Action<string, float, float> onProgress, Action onComplete, bool showLoading = true)
    {
        //最初はconstant.AssetListが存在しないので、ここでひっぱりださないとまともな値にならない
        List<string> unityAssetNameList = UnityAssetBundleLoader.instance.GetNextBattleRequiredAssetBundleNameList();
        // Initial loading uses the same required-bundle list as battles but takes the start-up
        // asset list.
        List<string> assetNameList = AssetBundleListMaker.instance.GetInitAssetList();

        LoadList(unityAssetNameList, assetNameList, onProgress, onComplete, showLoading);
    }
    #endregion

    #region リストのロード
    /// <summary>
    /// リストで指定されたAssetBundleを順にロードし、キャッシュします。
    /// </summary>
    /// <param name="unityAssetNameList">AssetBundleのファイル名 複数キャッシュします。</param>
    /// <param name="assetNameList">AssetBundleのファイル名 一つのメモリキャッシュに統合されます。</param>
    /// <param name="onProgress">onProgress(アセット名, 完了数, 合計アセット数)</param>
    /// <param name="onComplete">全部のAssetBundleのキャッシュが完了</param>
    /// <param name="showLoading">Loading表示するか</param>
    private void LoadList(List<string> unityAssetNameList, List<string> assetNameList, Action<string, float, float> onProgress, Action onComplete, bool showLoading)
    {
        if (showLoading)
        {
            LoadingManager.Instance.ShowLoading();
        }

        // Progress is reported against the sum of both lists: 3 bundles plus 5 assets gives a
        // total of 8.
        float totalCount = unityAssetNameList.Count + assetNameList.Count;
        float completedCount = 0.0f;

        Action<string, float, float> onProgressWrapper =
            (name, progress, total) =>
            {
                // Adds the phase offset to the loader's own value, so progress keeps rising across
                // both phases instead of restarting at zero.
                onProgress.Call(name, completedCount + progress, totalCount);
            };

        unityAssetBundleListLoader.CacheAssetBundleList(unityAssetNameList, onProgressWrapper, () =>
        {
            // Set before the second phase starts: with 3 bundles done, a second-phase value of 2
            // is reported as 5 of 8.
            completedCount = unityAssetNameList.Count;
            // Disposeしないようにする
            assetBundleListLoader.Load(assetNameList, onProgressWrapper, () =>
            {
                // The caller's completion runs before the loading screen is hidden, and only after
                // both phases have finished.
                onComplete.Call();

                if (showLoading)
                {
                    LoadingManager.Instance.HideLoading();
                }
            }, false);
        });
    }
    #endregion
}
