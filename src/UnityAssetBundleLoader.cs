using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using At.Pkgs.Logging;

public class UnityAssetBundleLoader : MonoBehaviour
{
    List<string> toDownloadList = new List<string>();
    List<WWW> doingWWWList = new List<WWW>();
    int totalCount;
    Dictionary<string, GameObject> prefabCacheDict = new Dictionary<string, GameObject>();

    public static UnityAssetBundleLoader instance
    {
        get { return SingletonComponentContainer.GetInstance<UnityAssetBundleLoader>(); }
    }

    /// <summary>
    /// アセットバンドルマニフェスト
    /// </summary>
    public AssetBundleManifest assetBundleManifest { get; private set; }

    /// <summary>
    /// キャッシュされていないアセットバンドルが存在する場合は、true を返します
    /// </summary>
    public bool hasNotCachedAssetBundle
    {
        get
        {
            return assetBundleManifest == null ||
                assetBundleManifest.HasNotCachedAssetBundle();
        }
    }

    /// <summary>
    /// Unityアセット配布サーバーのマニフェストをダウンロードして、取得する
    /// assetBundleManifest に保存する
    /// </summary>
    public void LoadAssetBundleManifest(
        Action onSuccess,
        Action onError)
    {
        StartCoroutine(LoadAssetBundleManifestCo(onSuccess, onError));
    }

    IEnumerator LoadAssetBundleManifestCo(Action onSuccess, Action onError)
    {
        yield return null;

        var url = assetBundleManifestPath + "?version=" + System.Guid.NewGuid().ToString();
        DebugScreen.Log(url);
        var www = new WWW(url);
        yield return new WaitWhile(() => !www.isDone);
        if (string.IsNullOrEmpty(www.error) && www.assetBundle)
        {
            assetBundleManifest = www.assetBundle.LoadAsset<AssetBundleManifest>("assetbundlemanifest");
            www.assetBundle.Unload(false);
            onSuccess.Call();
        }
        else
        {
            Debug.LogError("LoadAssetBundleManifestCo url=" + url + " error=" + www.error);
            onError.Call();
        }
    }

    /// <summary>
    /// キャッシュした数
    /// </summary>
    int currentCount
    {
        get
        {
            return totalCount - (toDownloadList.Count + doingWWWList.Count);
        }
    }

    /// <summary>
    /// キャッシュされていないアセットバンドルの名前一覧を取得する
    /// </summary>
    public List<string> GetNotCachedAssetBundleNameList()
    {
        var allBundleNameList = assetBundleManifest.GetAllAssetBundles().ToList();
        var notCachedNameList = allBundleNameList.FindAll(aAssetBundleName =>
        {
            return !HasVersionCache(aAssetBundleName);
        }).FindAll(aAssetBundleName =>
        {
            return assetBundleManifest.ExistsAssetBundle(aAssetBundleName);
        });
        return notCachedNameList;
    }

    /// <summary>
    /// 未だキャッシュされていない、AssetBundleをダウンロードしてキャッシュする
    /// </summary>
    public void CacheAllAssetBundle(Action<string, float, float> onProgress = null, Action onComplete = null)
    {
        var notCachedNameList = GetNotCachedAssetBundleNameList();
        CacheAssetBundleList(notCachedNameList, onProgress, onComplete);
    }

    /// <summary>
    /// 指定したAssetBundleをチェックして、キャッシュされていないものをダウンロードしてキャッシュする
    /// </summary>
    public void CacheAssetBundleList(List<string> assetBundleNameList, Action<string, float, float> onProgress = null, Action onComplete = null)
    {
        StartCoroutine(LoadAssetBundleManifestCo(() =>
        {
            StartCoroutine(CacheAssetBundleListCo(assetBundleNameList, onProgress, onComplete));
        }, () =>
        {
            onComplete.Call();
        }));
    }

    /// <summary>
    /// キャッシュコルーチン
    /// </summary>
    IEnumerator CacheAssetBundleListCo(List<string> assetBundleNameList, Action<string, float, float> onProgress = null, Action onComplete = null)
    {
        // キャッシュからないAssetBundleNameのリストを作る
        toDownloadList = assetBundleNameList.FindAll(aAssetBundleName =>
        {
            return !HasVersionCache(aAssetBundleName);
        }).FindAll(aAssetBundleName =>
        {
            return assetBundleManifest.ExistsAssetBundle(aAssetBundleName);
        });
        doingWWWList = new List<WWW>();
        totalCount = toDownloadList.Count;

        while (toDownloadList.Count > 0 || doingWWWList.Count > 0)
        {
            while (toDownloadList.Count > 0 && doingWWWList.Count < 8)
            {
                var assetBundleName = toDownloadList[0];
                toDownloadList.RemoveAt(0);

                if (!assetBundleManifest.IsCached(assetBundleName))
                {
                    StartCoroutine(LoadAssetBundle(assetBundleName, onProgress));
                }
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        yield return YieldInstructionCache.WaitForFixedUpdate;

        ActionExtensions.Call(onComplete);
    }

    /// <summary>
    /// リスト内の Assetbundle をロードする
    /// </summary>
    IEnumerator LoadAssetBundleListCo(List<string> assetBundleNameList, Action onComplete = null, Action<AssetBundle> onLoaded = null)
    {
        toDownloadList = new List<string>(assetBundleNameList);
        doingWWWList = new List<WWW>();
        totalCount = toDownloadList.Count;

        while (toDownloadList.Count > 0 || doingWWWList.Count > 0)
        {
            while (toDownloadList.Count > 0 && doingWWWList.Count < 8)
            {
                var assetBundleName = toDownloadList[0];
                toDownloadList.RemoveAt(0);

                StartCoroutine(LoadAssetBundle(assetBundleName, null, onLoaded));
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        yield return YieldInstructionCache.WaitForFixedUpdate;

        ActionExtensions.Call(onComplete);
    }
        
    /// <summary>
    /// ベースのアセットバンドルパスを取得する
    /// </summary>
    static string assetBundleBasePath
    {
        get
        {
            var domain = ApplicationLogic.instance.versionInfo.unityAssetsDomain;
            if (Config.isDebug && !Config.isReleaseServer)
            {
                // 開発サーバーなら、ブランチ名も付ける
                domain = domain + "/" + Config.developBranchName;
            }

            // AppStore審査前の場合
            if (Config.isAppStoreInApply)
            {
                domain = "https://apply-assets.game-assets.example";
            }

            var url = domain + "/unity_asset_bundle/" + platformName + "/";
            return url;
        }
    }

    /// <summary>
    /// マニフェスト用アセットバンドルのパスを取得する
    /// </summary>
    static string assetBundleManifestPath
    {
        get { return assetBundleBasePath + platformName; }
    }

    /// <summary>
    /// プラットフォーム名を取得する
    /// </summary>
    static string platformName
    {
        get
        {
            var name = "webplayer";
            if (Application.platform == RuntimePlatform.Android)
            {
                name = "android";
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                name = "ios";
            }
            return name;
        }
    }

    /// <summary>
    /// アセットバンドルをダウンロードしてキャッシュする
    /// </summary>
    /// <param name="onLoadOne">アセットバンドルを読み込み終わったときに呼ばれるコールバック</param>
    public IEnumerator LoadAssetBundle(string assetBundleName, Action<string, float, float> onProgress, Action<AssetBundle> onLoadOne = null)
    {
        while (!Caching.ready)
        {
            yield return null;
        }

        if (assetBundleManifest.ExistsAssetBundle(assetBundleName))
        {
            var lowerAssetBundleName = assetBundleName.ToLower();
            var hash = assetBundleManifest.GetAssetBundleHash(lowerAssetBundleName);
            var url = assetBundleBasePath + WWW.EscapeURL(lowerAssetBundleName.ToLower()).Replace("+", "%20") + "?version=" + hash.ToString();
            DebugScreen.Log(url);

            var www = WWW.LoadFromCacheOrDownload(url, hash);
            doingWWWList.Add(www);
            yield return new WaitWhile(() => !www.isDone);

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("url=" + url + " error=" + www.error);
            }

            if (www.assetBundle != null)
            {
                onLoadOne.Call(www.assetBundle);
                www.assetBundle.Unload(false);
            }

            doingWWWList.Remove(www);

            onProgress.Call(lowerAssetBundleName, currentCount, totalCount);
        }
        else
        {
            onLoadOne.Call(null);
        }
    }

    /// <summary>
    /// キャッシュされているバージョンが最新かをチェックする
    /// </summary>
    public bool HasVersionCache(string assetBundleName)
    {
        return assetBundleManifest.IsCached(assetBundleName);
    }
    
    /// <summary>
    /// アトラスを取得する
    /// </summary>
    public void LoadAtlas(string assetBundleName, Action<AssetBundle> onLoadOne = null)
    {
        StartCoroutine(LoadAssetBundle(assetBundleName, null, onLoadOne));
    }

    #region Battle Effect Prefab

    /// <summary>
    /// バトルセクションデータ
    /// </summary>
    static BattleSectionData battleSectionData
    {
        get
        {
            return SectionDataManager.instance.battleSectionData;
        }
    }

    /// <summary>
    /// バトル中のアセットバンドルの切り替えを有効にするか
    /// </summary>
    static bool enableUseBattleAssetBundle
    {
        get
        {
            var enable = false;

            #if UNITY_EDITOR
            // Unityエディタだと、キャッシュが効かないのでアセットバンドルを使わない
            enable = false;
            #else
            // 実機だと、アセットバンドルを使う
            enable = true;
            #endif

            return enable;
        }
    }
    
    /// <summary>
    /// 次のバトルに必要なアセットバンドル
    /// prefab以外のアセットバンドルも含む
    /// プレイヤーの編成とステージデータの敵編成を見て決める
    /// </summary>
	public List<string> GetNextBattleRequiredAssetBundleNameList()
    {
        var tempSet = new HashSet<string>();
        var battleCharaList = new List<IBattleCharacterData>();
        battleSectionData.battleDeckData.playerHeroList.ForEach(aData => battleCharaList.Add(aData));
        battleSectionData.roundDataList.ForEach(aRoundData =>
        {
            aRoundData.roundEnemies.ForEach(aEnemyData => battleCharaList.Add(aEnemyData));
        });
        battleCharaList.ForEach(aData =>
        {
            tempSet.Add(aData.specialData.effectFileName);
            tempSet.Add(aData.tagSpecialData.effectFileName);
            tempSet.Add(aData.comboData.effectFileName);
        });

        var allNameList = assetBundleManifest.GetAllAssetBundles().ToList();
        allNameList.FindAll(aName => aName.Contains("atlas")).ForEach(aName =>
        {
            tempSet.Add(aName);
        });

        var resultList = tempSet.ToList().FindAll(aName => assetBundleManifest.ExistsAssetBundle(aName)).FindAll(aName => !HasVersionCache(aName));
        return resultList;
    }

    /// <summary>
    /// バトルエフェクトのPrefabを取得する
    /// </summary>
    public void LoadBattleEffectPrefab(string prefabName, Action<GameObject> onComplete)
    {
        // Unityエディタで、アセットバンドルを有効にしない場合はResources.Load
        if (!enableUseBattleAssetBundle)
        {
            onComplete.Call(null);
            return;
        }

        if (prefabCacheDict.ContainsKey(prefabName.ToLower()))
        {
            onComplete.Call(prefabCacheDict[prefabName.ToLower()]);
        }
        else
        {
            StartCoroutine(LoadAssetBundle(prefabName.ToLower(), null, (AssetBundle assetBundle) =>
            {
                GameObject result = null;

                if (assetBundle != null)
                {
                    // 一時的に LoadAllAssets ですべてのアセットを読み込む
                    // （アセットバンドルは圧縮された単位なので、解凍するのは同じだから無駄にキャッシュしておく）
                    assetBundle.LoadAllAssets<GameObject>().ForEach((GameObject aObj) =>
                   {
                       prefabCacheDict[aObj.name.ToLower()] = aObj;
                   });

                    result = assetBundle.LoadAsset<GameObject>(prefabName);
                }

                onComplete.Call(result);
            }));
        }
    }

    /// <summary>
    /// すでにメモリにキャッシュされていれば、返す
    /// </summary>
    public GameObject GetBattlePrefabFromMemoryCache(string assetBundleName)
    {
        // Unityエディタで、アセットバンドルを有効にしない場合はResources.Load
        if (!enableUseBattleAssetBundle)
        {
            return null;
        }

        GameObject result = null;
        if (prefabCacheDict.ContainsKey(assetBundleName.ToLower()))
        {
            result = prefabCacheDict[assetBundleName.ToLower()];
        }

        return result;
    }

    /// <summary>
    /// バトルPrefabのメモリーキャッシュをクリアする
    /// </summary>
    public void ClearBattlePrefabMemoryCache()
    {
        prefabCacheDict.Clear();
    }
    #endregion
}
