/*
 * Shows a download screen that plays while asset bundles are fetched, cycling through hero
 * introduction pages as a slideshow. ShowIfNeeded stores the requested download type, completion
 * callback and back-on-finish flag in static fields. It jumps to this scene only when something
 * must be loaded or the cache is marked for clearing; otherwise it calls the callback at once.
 * Once loaded, InitAsync fetches the bundles the introduction pages need and builds and fills one
 * page per entry, then StartScene optionally clears the cache before StartDownloadAssetBundle
 * picks a loader by download type. Loader progress feeds the progress panel, and completion runs
 * the tutorial event check, the optional back navigation and the stored callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AssetBundleDownloadPageScene : PageSceneRoot
{
    public enum DownloadType
    {
        Battle, // 戦闘用(敵)
        All, // フル
        Init, // 初回（本編）
        AfterTutorial, // チュートリアル後～インゲーム可能になるまで
    }

    /// <summary>
    /// Method names passed to Invoke and CancelInvoke; they must match the private methods
    /// MoveSlider and UpdateHeroIntroductionData, because Unity looks them up by string.
    /// </summary>
    private const string MethodNameMoveSlider = "MoveSlider";
    private const string MethodNameUpdateHeroIntroductionData = "UpdateHeroIntroductionData";

    [SerializeField] private UITexture heroFullTexture;
    [SerializeField] private GameObject effectContainer;
    [SerializeField] private List<GameObject> effectList;
    [SerializeField] private PageContainer pageContainer;
    [SerializeField] private DownloadProgressPanel progressPanel;

    public override string pageCode
    {
        get
        {
            return "-";
        }
    }

    public override bool isShowCommonScene { get { return false; } }
    public override bool isUnloadUnusedAssets { get { return false; } }

    /// <summary>
    /// Static because ShowIfNeeded sets them before the scene instance exists; the instance reads
    /// them later in InitAsync, StartDownloadAssetBundle and OnCompleteDownload.
    /// </summary>
    private static System.Action _onCompleteDownload;
    private static bool _backOnFinish;
    public static bool isClearAssetBundle;
    private static Niku.Models.Data.HeroIntroductionData.Type _type = Niku.Models.Data.HeroIntroductionData.Type.Initial;
    private static DownloadType _downloadType = DownloadType.All;
    private List<Niku.Models.Data.HeroIntroductionData> heroIntroductionDataList = new List<Niku.Models.Data.HeroIntroductionData>();
    private List<HeroIntroductionPanel> heroIntroductionPanelList = new List<HeroIntroductionPanel>();

    /// <summary>
    /// Starts as the generated Null entry, so the first real entry passed to
    /// SetHeroIntroductionData differs from it and schedules the texture update.
    /// </summary>
    private Niku.Models.Data.HeroIntroductionData currentIntroductionData = Valtetec.Models.Data.HeroIntroductionDataGenerated.Null;

    private int lastPage = -1;
    private bool needUpdateTexture = true;

    /// <summary>
    /// _type depends on whether the initial download has completed, selecting Initial or Update
    /// introduction entries. When nothing needs loading the scene is never shown and
    /// onCompleteDownload runs immediately, so backOnFinish has no effect and the tutorial
    /// completion event is not sent on that path.
    /// </summary>
    public static void ShowIfNeeded(DownloadType downloadType, System.Action onCompleteDownload = null, bool backOnFinish = false)
    {
        if (!TutorialManager.instance.isInitialDownloadCompleted)
        {
            _type = Niku.Models.Data.HeroIntroductionData.Type.Initial;
        }
        else
        {
            _type = Niku.Models.Data.HeroIntroductionData.Type.Update;
        }
        _downloadType = downloadType;
        _onCompleteDownload = onCompleteDownload;
        _backOnFinish = backOnFinish;

        if (HasAssetBundleToLoad(_downloadType)
            || AsyncAssetCacheRemover.instance.isClearAssetBundle
        )
        {
            SceneRoot.sceneManager.JumpPageSceneWithBlackOut<AssetBundleDownloadPageScene>();
        }
        else
        {
            onCompleteDownload.Call();
        }
    }
    
    /// <summary>
    /// Acts only on the first completed AfterTutorial download: it sends the tutorial-complete ad
    /// event and sets isInitialDownloadCompleted, which prevents a repeat send and makes later
    /// ShowIfNeeded calls use Update introduction entries.
    /// </summary>
    private static void SendTutorialCompleteEventIfNeeded()
    {
        if (!TutorialManager.instance.isInitialDownloadCompleted
            && _downloadType == AssetBundleDownloadPageScene.DownloadType.AfterTutorial
        )
        {
            Debug.Log("#SendTutorialCompleteEvent -in-");
            MobageAdEventSender.SendTutorialCompleteEvent();

            TutorialManager.instance.isInitialDownloadCompleted = true;
        }
    }

    /// <summary>
    /// All needs the tutorial finished and some uncached bundle; Init and AfterTutorial need a
    /// non-empty init or battle list; Battle always yields false, so a Battle request shows the
    /// scene only when the cache is marked for clearing.
    /// </summary>
    private static bool HasAssetBundleToLoad(DownloadType downloadType)
    {
        bool aIsExists = true;
        if (downloadType == DownloadType.All)
        {
            aIsExists = TutorialManager.instance.isTutorialCompleted && AssetBundleFullLoader.instance.hasNotCachedAssetBundle;
        }
        else if (downloadType == DownloadType.Init)
        {
            aIsExists = AssetBundleListMaker.instance.GetInitAssetList().Count >= 1;
        }
        else if(downloadType == DownloadType.AfterTutorial)
        {
            aIsExists = AssetBundleListMaker.instance.GetBattleAssetList().Count >= 1;
        }
        else
        {
            aIsExists = false;
        }
        return aIsExists;
    }

    /// <summary>
    /// Subscribes to page changes before any page exists, then loads the bundles listed for the
    /// introduction entries of _type; pages are built only after that load finishes, and onComplete
    /// is called only at the end of that coroutine.
    /// </summary>
    public override void InitAsync(System.Action onComplete)
    {
        pageContainer.onChangePage += OnChangePage;

        List<string> aAssetBundleNameList = Niku.Models.Data.HeroIntroductionData.GetAssetBundleNameList(_type);
        Beltelio.Singleton<AssetBundleListLoader>.Instance.Load(aAssetBundleNameList, null, () =>
        {
            StartCoroutine(InitAsyncExecute(onComplete));
        }, false);
    }

    private IEnumerator InitAsyncExecute(System.Action onComplete)
    {
        // Yields one frame so the page building starts on the next frame rather than inside the
        // loader's callback.
        yield return null;

        heroIntroductionDataList = Niku.Models.Data.HeroIntroductionData.GetDataListByType(_type);
        pageContainer.GeneratePage(heroIntroductionDataList.Count);
        yield return StartCoroutine(pageContainer.WaitForGeneratePageComplete());

        // Cleared first so a repeated build does not keep panels from an earlier one; panel order
        // follows pageList.
        heroIntroductionPanelList.Clear();
        for (int i = 0; i < pageContainer.pageList.Count; i++ )
        {
            heroIntroductionPanelList.Add(pageContainer.pageList[i].GetComponent<HeroIntroductionPanel>());
        }

        for (int i = 0; i < heroIntroductionPanelList.Count; i++)
        {
            // In loop mode the page list is offset by one from the data: panel 1 gets entry 0 and
            // panel 0 gets the index CustomModulo wraps i - 1 to. Without looping, panel i shows
            // entry i.
            int dataIndex = pageContainer.IsFlickableLoop ? (i - 1).CustomModulo(heroIntroductionDataList.Count) : i;
            var aData = heroIntroductionDataList[dataIndex];
            var aPanel = heroIntroductionPanelList[i];
            aPanel.SetHeroIntroductionData(aData);
        }

        onComplete.Call();
    }

    public override void StartScene()
    {
        base.StartScene();

        // With a cache clear pending, the pages are reset and the panel shows the clearing state;
        // CleanCacheAsync reports through the same progress handler and is given
        // StartDownloadAssetBundle as its completion callback, so the download comes after the
        // clear.
        if (AsyncAssetCacheRemover.instance.isClearAssetBundle)
        {
            const int nonLoopPage = 0;
            // Loop mode resets to page 1, which holds data entry 0 given the offset set in
            // InitAsyncExecute; otherwise page 0.
            int loopPage = pageContainer.IsFlickableLoop ? 1 : 0;
            pageContainer.SetCurrentPage(pageContainer.IsFlickableLoop ? loopPage : nonLoopPage, false); // リセット
            progressPanel.stateText = "データクリア中";
            OnProgressDownload(string.Empty, 0, 0);
            AsyncAssetCacheRemover.instance.CleanCacheAsync(StartDownloadAssetBundle, OnProgressDownload);
        }
        else
        {
            StartDownloadAssetBundle();
        }
    }

    /// <summary>
    /// アセットバンドルのダウンロードを開始
    /// ※エンジン側からコールバックしているわけではない
    /// </summary>
    public void StartDownloadAssetBundle()
    {
        progressPanel.stateText = "ダウンロード中";
        // With a total of zero the panel's progress reads 1, so the bar shows 100.0% until the
        // loader's first real report.
        OnProgressDownload(string.Empty, 0, 0);

        {
            const int nonLoopPage = 0;
            int loopPage = pageContainer.IsFlickableLoop ? 1 : 0;
            pageContainer.SetCurrentPage(pageContainer.IsFlickableLoop ? loopPage : nonLoopPage, false); // リセット
            // Calls OnChangePage directly with data index 0 so the first entry's texture and the
            // five-second slide timer are set when the download starts, in loop and non-loop mode
            // alike.
            OnChangePage(0, heroIntroductionPanelList.Count);
        }

        // Starts the elapsed-time clock for the debug label; because it runs only here, any cache
        // clearing time before the download is not counted.
        progressPanel.SetStartTime();
        // Each branch hands OnProgressDownload and OnCompleteDownload to a different loader: All
        // to the full loader, Init to the initial preloader, AfterTutorial to the battle asset
        // list, and Battle to the pre-battle preload.
        if (_downloadType == DownloadType.All)
        {
            AssetBundleFullLoader.instance.Load(OnProgressDownload, OnCompleteDownload);
        }
        else if (_downloadType == DownloadType.Init)
        {
            // 初回ダウンロード
            if (!TutorialManager.instance.isInitialDownloadCompleted)
            {
                Beltelio.Singleton<SoundManagerUI>.Instance.PlayBGM(BgmId.BGM_12, SoundManagerUI.CrossFadeTypes.SpendTime, 0.5f, 0f);
            }

            bool needsDebugTimer = false;
            AssetBundlePreloader.instance.InitialLoad(OnProgressDownload, OnCompleteDownload, needsDebugTimer);
        }
        else if (_downloadType == DownloadType.AfterTutorial)
        {
            // アセットバンドルダウンロード
            // 対象となる最小限のものだけ手動でダウンロードする
            Beltelio.Singleton<AssetBundleListLoader>.Instance.Load(AssetBundleListMaker.instance.GetBattleAssetList(), OnProgressDownload, OnCompleteDownload, false);
        }
        else
        {
            // 戦闘用
            AssetBundlePreloader.instance.PreBattleLoad(OnProgressDownload, OnCompleteDownload, false);
        }
    }

    /// <summary>
    /// Back on this page offers the exit dialog instead of navigating away from a running download.
    /// </summary>
    public override void OnPressBackKey()
    {
        SystemHelper.ShowConfirmExitWindow();
    }

    /// <summary>
    /// Invoked by name after five seconds without a page change; it advances one page to the right.
    /// </summary>
    private void MoveSlider()
    {
        Debug.Log("slider move");
        pageContainer.OnClickRightButton();
    }

    private void SetHeroIntroductionData(Niku.Models.Data.HeroIntroductionData heroIntroductionData)
    {
        Debug.Log(name + "#UpdateHeroIntroductionData heroIntroductionData=" + heroIntroductionData.name);
        // Only a different entry restarts the delayed texture update, so flicking through several
        // pages within SlideInOutDuration applies just the last one reached.
        if (currentIntroductionData != heroIntroductionData)
        {
            currentIntroductionData = heroIntroductionData;
            CancelInvoke(MethodNameUpdateHeroIntroductionData);
            Invoke(MethodNameUpdateHeroIntroductionData, SlideInOutDuration);
        }

        CancelInvoke(MethodNameMoveSlider);
        Invoke(MethodNameMoveSlider, 5.0f);
    }

    private void UpdateHeroIntroductionData()
    {
        Debug.Log(name + "#UpdateHeroIntroductionData -in-");
        var aHeroData = currentIntroductionData.heroData;
        heroFullTexture.SetHeroFullTexture(aHeroData.id, true);

        // Attributes 1 to 5 map to effectList indices 0 to 4: attribute 3 activates effectList[2]
        // and hides the other four, and an attribute outside 1 to 5 hides all five. effectList
        // must hold at least five entries.
        for(int i = 1; i <= 5; i++)
        {
            bool isActive = (i == (int)aHeroData.heroAttribute);
            effectList[i-1].SetActive(isActive);
        }
    }

    private void OnProgressDownload(string filename, float currentCount, float totalCount)
    {
        progressPanel.UpdateProgress(filename, currentCount, totalCount);
    }

    /// <summary>
    /// Order matters: the tutorial flag is set before the stored callback runs, so a ShowIfNeeded
    /// issued from that callback already sees the initial download as done; back navigation is
    /// requested before the callback too.
    /// </summary>
    private void OnCompleteDownload()
    {
        // Tutorial終了後にはじめてのDLだったら
        SendTutorialCompleteEventIfNeeded();

        if (_backOnFinish) BackPageScene();
        _onCompleteDownload.Call();
    }
    
    /// <summary>
    /// ページ切り替わった時のコールバック
    /// </summary>
    void OnChangePage(int currentPageIndex, int totalPageCount)
    {
        Debug.Log(name + "#OnChangePage lastPage=" + lastPage + " currentPage=" + currentPageIndex + " totalPage=" + totalPageCount);

        // Skipped while the data list is still empty, because this handler is subscribed in
        // InitAsync before InitAsyncExecute fills the list.
        if (heroIntroductionDataList.Count > 0)
        {
            var aData = heroIntroductionDataList[currentPageIndex];
            SetHeroIntroductionData(aData);
            Resources.UnloadUnusedAssets();
        }
        lastPage = currentPageIndex;

        // Every page change, manual or automatic, restarts the five-second countdown to the next
        // automatic slide.
        CancelInvoke(MethodNameMoveSlider);
        Invoke(MethodNameMoveSlider, 5.0f);
    }
}
