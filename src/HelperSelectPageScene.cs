/*
 * Runs the scene where the player picks a helper before a battle. On start it either fetches a
 * fresh helper list from the quest service, when the cached one is missing or at least five
 * minutes old, or rebuilds the list from that cache. The response and its receive time are kept
 * through HelperCacheManager, keyed by the stage's quest ID. The player's own helper row is
 * rebuilt from FriendData on every reload, and which response list is shown depends on whether the
 * quest is a no-limit-rarity quest. A manual refresh button is throttled by a timestamp stored in
 * PlayerPrefsX, and picking a helper stores it in the battle section data and moves on to deck
 * selection.
 */
using UnityEngine;

using System;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;

using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;
using Valtetec.Service;

using UE = UnityEngine;
using Valtetec.Service;

/// <summary>
/// 助っ人を取得、表示、選択するシーン
/// CALLED_BY:QuestTopPageScene or BattleTopPageScene or (StageSelectPageScene)
/// NEXT_SCENE:BattleDeckSelectPageScene
/// </summary>
public class HelperSelectPageScene : AbstractOtherPlayerListPageScene
{
    /// <summary>自分の助っ人</summary>
    [SerializeField]
    private FriendListItem myHelperListItem;

    /// <summary>アップデートボタンの文字スプライト</summary>
    [SerializeField]
    private UISprite updateButtonSprite;

    /// <summary>
    /// Holds the dummy friend entry for the player, rebuilt in ReloadListItem and read by
    /// OnClickChangeMyHelper.
    /// </summary>
    private FriendData meAsFriendData;

    /// <summary>
    /// Selects the slide-out direction; BackPageScene sets it and Init resets it.
    /// </summary>
    private bool isBackToBattleSelect;

    #region overrids

    /// <summary>pageSceneCode</summary>
    public override string pageCode { get { return "spt-a001"; } }

    public override Type defaultGroupScene { get { return typeof(BattleGroupScene); } }

    public override Type defaultTransitionSource { get { return typeof(StageSelectPageScene); } }

    /// <summary>ソートや絞込みの設定</summary>
    public override SortFilteringMode sortFilteringMode { get { return SortFilteringMode.FriendList; } }

    #endregion

    /// <summary>ページタイトル</summary>
    public override string pageTitle
    {
        get
        {
            return "熱き仲間選択";
        }
    }

    /// <summary>バトルセクションデータ</summary>
    private static BattleSectionData battleSectionData
    {
        get { return SceneRoot.sectionDataManager.battleSectionData; }
    }

    /// <summary>クエストID</summary>
    private static int selectedQuestId
    {
        get { return battleSectionData.stageData.questId; }
    }

    public bool isNoLimitRarityQuest
    {
        get 
        { 
            var battleSection = SceneRoot.sectionDataManager.battleSectionData;
            // True only when the battle section is flagged no-limit-rarity and no sub-event of the
            // stage has isRarity5AndBelow set. A single such sub-event makes the quest count as
            // rarity-limited.
            return battleSection.isNoLimitRarityQuest
                && battleSection.stageData.stageSubEventDataList.Find(aData => aData.isRarity5AndBelow) == null ;
        }
    }

    public static DateTime lastHelperRefresh
    {
        // Stored in PlayerPrefsX rather than on the scene instance, so the throttle outlives this
        // scene.
        get { return PlayerPrefsX.GetDateTime("niku_last_helper_refresh"); }
        set { PlayerPrefsX.SetDateTime("niku_last_helper_refresh", value); }
    }

    private bool updateHelperEnabled
    {
        get { return ApplicationLogic.instance.versionInfo.updateHelperEnable; }
    }

    private bool canUpdateHelper
    {
        get
        {
            // A refresh is allowed once updateHelperWaitTime seconds have passed since the last
            // manual refresh. For example, with a wait of 60 and a refresh at time t, the button
            // becomes usable at t + 60 s.
            var refreshableTime = HelperSelectPageScene.lastHelperRefresh.AddSeconds(BattleValueData.updateHelperWaitTime);
            return (DateTimeUtil.Now.CompareTo(refreshableTime) >= 0);
        }
    }

    public static HelpersResponse helpersResponseCache
    {
        // These static accessors read and write the cache slot for the currently selected quest,
        // so they follow whichever stage is in the battle section data.
        get { return HelperCacheManager.instance.GetHelpersResponseCache(selectedQuestId); }
        set { HelperCacheManager.instance.SetHelpersResponseCache(selectedQuestId, value); }
    }

    public static DateTime lastHelpersReceivedDateTime
    {
        get { return HelperCacheManager.instance.GetLastHelpersReceivedDateTime(selectedQuestId); }
        set { HelperCacheManager.instance.SetLastHelpersReceivedDateTime(selectedQuestId, value); }
    }

    public static void SetHelpersResponseCache(HelpersResponse response, DateTime dateTime)
    {
        helpersResponseCache = response;
        lastHelpersReceivedDateTime = dateTime;
    }

    public static bool needsReloadHelpers
    {
        // With nothing cached the receive time is DateTime.MinValue, so this is true. Otherwise,
        // data received at time t triggers a reload from t + 5 min onward.
        get { return (DateTimeUtil.Now - lastHelpersReceivedDateTime).TotalMinutes >= 5d; }
    }


    #region コンストラクタ

    /// <summary>初期化処理</summary>
    public override void Init()
    {
        isBackToBattleSelect = false;
        base.Init();
    }

    /// <summary>非同期の初期化処理</summary>
    public override void InitAsync(System.Action onComplete)
    {
        // Changing the sort rebuilds the rows from the cache without a network call.
        Singleton<SortModePanel>.Instance.SetOnChangeSortSetting(() => ReloadListItem());
        // The pooled items and the list are cleared before the base initialisation, so no rows
        // from an earlier visit are reused.
        ListItemPoolContainer.instance.Clear();
        listContainer.Clear();
        
        // The base initialisation, the saved scroll restore and the scroll bar update all wait for
        // WaitForSkipFrame, so onComplete is reported only after that wait.
        StartCoroutine(WaitForSkipFrame(() =>
        {
         base.InitAsync (onComplete);
         LoadScrollValue ();  
         listContainer.scrollView.OnScrollBar();
        }));
    }

    public override void SetScrollBar()
    {
        ScrollBarHelper.GlobalKey = Singleton<SceneManager>.Instance.currentPageScene.pageTitle;
    }

    public override void StartScene()
    {
        base.StartScene();
        // The player's own row is hidden at start and refilled by ReloadListItem.
        this.myHelperListItem.ShowListItem(false);

        if (needsReloadHelpers)
        {
            RefreshHelper();
        }
        else
        {
            StartCoroutine(WaitForEndOfFrameAndCall(() =>
            {
                ReloadListItem();
            }));
        }
    }

    /// <summary>非同期の後始末処理</summary>
    public override void TermAsync(System.Action onComplete)
    {
        // Saves the scroll position before the base teardown runs.
        listContainer.SaveScrollPosition();
        base.TermAsync(onComplete);
    }

    #endregion

    /// <summary>
    /// Clears the list and requests helpers for the stage. On response it records the player's own
    /// helper last-use time in either the no-limit or the normal FriendData field, caches the
    /// response stamped with the current time, and rebuilds the list with the scroll reset to the
    /// top.
    /// </summary>
    private void RefreshHelper()
    {
        // Runs first so the button reflects a refresh just recorded by OnClickRefreshListButton.
        this.SetUpdateButton();

        this.listContainer.Clear();

        var questId = SceneRoot.sectionDataManager.battleSectionData.stageData.id;
        QuestServiceGenerated.New().Helpers(questId, response =>
        {
            if(isNoLimitRarityQuest)
            {
                FriendData.lastUsingNoLimitMyHelperTime = response.lastPlayDate;
            }
            else
            {
                FriendData.lastUsingMyHelperTime = response.lastPlayDate;
            }

            HelperSelectPageScene.SetHelpersResponseCache(response, DateTimeUtil.Now);
            this.ReloadListItem(OnRefreshListComplete);
        });

    }

    /// <summary>
    /// Shows the update button only when the version info enables it, picks the on or off sprite
    /// from canUpdateHelper, and restarts the re-check coroutine. Unity stops a coroutine by name
    /// only if it was started by name, which is why both calls use the string form.
    /// </summary>
    private void SetUpdateButton()
    {
        if (this.updateButtonSprite != null)
        {
            if (updateHelperEnabled)
            {
                this.updateButtonSprite.transform.parent.gameObject.SetActive(true);
                this.updateButtonSprite.spriteName = this.canUpdateHelper ? "btn_update" : "btn_update_off";

                this.StopCoroutine("CO_RefreshUpdateButton");
                this.StartCoroutine("CO_RefreshUpdateButton");
            }
            else
            {
                this.updateButtonSprite.transform.parent.gameObject.SetActive(false);
            }
        }
    }

    private IEnumerator CO_RefreshUpdateButton()
    {
        var nextRefreshTime = HelperSelectPageScene.lastHelperRefresh.AddSeconds(BattleValueData.updateHelperWaitTime);
        // Seconds left until the wait expires. The extra 0.5 s puts the following check after that
        // moment, so canUpdateHelper is true by then.
        var refreshWaitTime = (float)(nextRefreshTime - DateTimeUtil.Now).TotalSeconds;
        yield return new WaitForSeconds(refreshWaitTime + 0.5f);

        // Calls back into SetUpdateButton, which starts this coroutine again.
        this.SetUpdateButton();
    } 
    
    /// <summary>
    /// Rebuilds the player's own row and the other helpers from the cached response, using helpers
    /// for no-limit quests and rarity5Helpers otherwise. onReloadFinish is passed on to
    /// SetOtherPlayerListData.
    /// </summary>
    private void ReloadListItem(System.Action onReloadFinish = null)
    {
        this.meAsFriendData = FriendData.CreateDummyMeAsFriendData(isNoLimitRarityQuest);
        this.myHelperListItem.SetMyPlayerHeroData(this.meAsFriendData, this.OnClickHelperListItem, this.OnClickUsedHelperListItem, this.OnClickNullHelperListItem);
        this.SetOtherPlayerListData(isNoLimitRarityQuest ? helpersResponseCache.helpers : helpersResponseCache.rarity5Helpers, OnClickHelperListItem, onReloadFinish);
        var positionY = 35.0f;
        // With the Ability sort, the player's row sits at local Y -10 instead of 35.
        if (friendListSortFilteringManager.sortParameter == SortParameter.Ability)
        {
            positionY = -10.0f;
        }
        ((MonoBehaviour)myHelperListItem).gameObject.transform.SetLocalPositionY(positionY);
        this.SetUpdateButton();
    }

    private void OnRefreshListComplete()
    {
        // Scrolls back to the top after a fresh fetch; reloads from the cache keep their scroll
        // position.
        this.listContainer.scrollView.verticalScrollBar.value = 0;
    }

    #region スライドイン/アウト

    public override void SlideIn(Action onComplete)
    {
        // Enters from the right when moving forward and from the left otherwise.
        var start = (this.isForward) ? Vector3.right : Vector3.left;
        base.SlideIn(onComplete, start);
    }

    public override void SlideOut(Action onComplete)
    {
        // Exits to the right only when going back, and to the left when moving on.
        var end = (this.isBackToBattleSelect) ? Vector3.right : Vector3.left;
        base.SlideOut(onComplete, end);
    }

    public override void BackPageScene()
    {
        // Set before the base call so the flag is already true when SlideOut reads it.
        this.isBackToBattleSelect = true;
        this.listContainer.Clear();
        ListItemPoolContainer.instance.Clear();
        base.BackPageScene();
    }

    #endregion スライドイン/アウト

    public void OnClickHelperListItem(ListItemParam param) 
    {
        var playerHelperData = (PlayerHelperData)param.itemValue;
        // BattleLimitCheckHelper.CheckLimit receives the hero, the stage and a delegate that
        // stores the picked helper and moves to BattleDeckSelectPageScene.
        BattleLimitCheckHelper.CheckLimit(playerHelperData.leaderPlayerHero, battleSectionData.stageData, delegate
        {
            SceneRoot.sectionDataManager.battleSectionData.playerHelperData = playerHelperData;
            this.ChangePageSceneWithSlideFade<BattleDeckSelectPageScene>();
        });
    }

    public void OnClickUsedHelperListItem(ListItemParam param)
    {
        // itemValue is shown through ToString as the remaining time until the helper can be used.
        var date = param.itemValue.ToString();

        MessageWindowScene.Open("注意", string.Format("\n使用可能まで、あと{0}です。",date)); 
    }

    public void OnClickNullHelperListItem(ListItemParam param)
    {
        MessageWindowScene.Open("設定されていません", "★5制限バトル用超人が\n設定されていません。\n使用する超人を設定してください。");
    }
    

    public void OnClickChangeMyHelper()
    {
        // Passes the player's current leader hero and whether the quest is no-limit-rarity to the
        // edit scene.
        var sceneParam = new DeckHelperDataEditPageScene.SceneParams(this.meAsFriendData.leaderPlayerHero , isNoLimitRarityQuest);
        this.ChangePageSceneWithSlideFade<DeckHelperDataEditPageScene>(sceneParam);
    }

    public void OnClickRefreshListButton()
    {
        if (this.canUpdateHelper)
        {
            // The timestamp is written before RefreshHelper, so its SetUpdateButton call already
            // shows the off sprite and schedules the re-enable.
            HelperSelectPageScene.lastHelperRefresh = DateTimeUtil.Now;
            this.RefreshHelper();
        }
        else
        {
            DynamicMessageWindowScene.Open("注意", "時間をおいてから再度タップしてください。");
        }
    }
}
