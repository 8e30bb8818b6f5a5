/*
 * Shows the event schedule page as four tabs, each backed by its own list container, and drives
 * return-match entry from those lists. Awake routes every toggle's change to OnChangeValue. That
 * handler stores the tab index in PlayerPrefs, saves the old tab's scroll and calls
 * LoadListContainer. LoadListContainer shows only the selected container and either resets it, if
 * already filled, or fills it through the LoadListItems coroutine. LoadNewToggleScroll then
 * restores that tab's scroll position and realigns the date banner. The return-match point label
 * and container callbacks feed OpenBattleTypeWindow, which branches into solo or co-op deck
 * selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;
using Niku.Models.Data;
using UnityEngine;

public class EventSchedulePageScene : ToggleSceneRoot
{
    /// <summary>
    /// The four toggles are gathered by toggleList in this field order, so a toggle's tab index is
    /// 0 for moushuKyushuToggle, 1 for raishuToggle, 2 for trainingToggle and 3 for coliseumToggle.
    /// </summary>
    [SerializeField]
    private Toggle moushuKyushuToggle;

    [SerializeField]
    private Toggle raishuToggle;

    [SerializeField]
    private Toggle trainingToggle;

    [SerializeField]
    private Toggle coliseumToggle;

    /// <summary>
    /// Indexed with selectedTabIndex, which is a position in toggleList, so the array must hold one
    /// container per toggle in the same order.
    /// </summary>
    [SerializeField]
    private EventScheduleListContainer[] listContainers;

    [SerializeField]
    private EventScheduleSeparatorBanner scheduleSeparatorBanner;

    [SerializeField]
    private ReturnMatchButton returnMatchButton;

    /// <summary>
    /// Lazily built backing list for toggleList; null until the property is first read.
    /// </summary>
    private List<Toggle> _toggleList;

    /// <summary>
    /// Container of the tab shown before the current one, set by LoadNewToggleScroll;
    /// SaveLastToggleScroll needs it to store that tab's scroll before the switch and skips saving
    /// while it is still null.
    /// </summary>
    private EventScheduleListContainer LastListContainer;

    #region Properticu

    public override string pageCode
    {
        get { return "sch-a001"; }
    }

    public override Type defaultGroupScene
    {
        get { return typeof(BattleGroupScene); }
    }

    public override Type defaultTransitionSource
    {
        get { return typeof(BattleMenuPageScene); }
    }

    public override string pageTitle
    {
        get { return "イベントスケジュール"; }
    }

    /// <summary>
    /// Persisted flag set by the tutorial's completion callback; LoadListItems shows the tutorial
    /// after each fresh load until it becomes true.
    /// </summary>
    public static bool isShownReturnMatchTutorial
    {
        get { return PlayerPrefsX.GetBool("is_shown_return_match_tutorial", false); }
        set { PlayerPrefsX.SetBool("is_shown_return_match_tutorial", value); }
    }

    /// <summary>
    /// Static so ReturnMatchStageCheckWindowScene reads the same source; every read calls
    /// GetPlayerReturnMatchPointData again rather than holding a cached value.
    /// </summary>
    public static PlayerReturnMatchPointData returnMatchPointData
    {
        get { return PlayerReturnMatchPointData.GetPlayerReturnMatchPointData(); }
    }

    private BattleSectionData battleSectionData
    {
        get { return SceneRoot.sectionDataManager.battleSectionData; }
    }

    /// <summary>
    /// Gets the current displaying schedule's assetbundles.
    /// </summary>
    public override List<string> requierdAssetBundleNames
    {
        get {
            // A HashSet so schedules sharing a hero add one bundle name, e.g. three schedules for
            // two heroes give a list of two names.
            var nameList = new HashSet<string>();
            var categoryList = GetQuestCategoryListBySelectedToggle();
            var scheduleList = Niku.Models.Data.EventScheduleData.GetDataListInSchedule(categoryList);
            scheduleList.ForEach(aData =>
                                     nameList.Add(
                                                  AssetNameHelper.GetHeroFullName(
                                                                                        aData.questData.heroId)));
            return nameList.ToList();
        }
    }

    private int selectedTabIndex
    {
        // Defaults to 1 on first visit, which selects raishuToggle; the setter saves immediately
        // so the tab survives a restart.
        get { return PlayerPrefsX.GetInt("niku_selected_event_schedule_tab", 1); }
        set { PlayerPrefsX.SetIntAndSave("niku_selected_event_schedule_tab", value); }
    }

    private List<Toggle> toggleList
    {
        get {
            if (_toggleList == null) {
                _toggleList = new List<Toggle>();
                _toggleList.Add(moushuKyushuToggle);
                _toggleList.Add(raishuToggle);
                _toggleList.Add(trainingToggle);
                _toggleList.Add(coliseumToggle);
            }
            return _toggleList;
        }
    }

    private Toggle selectedToggle
    {
        // Returns the first toggle that is on, or null when none is; SetScrollBar guards against
        // that null.
        get { return toggleList.Find(aToggle => aToggle.value); }
    }

    private EventScheduleListContainer selectedListContainer
    {
        get { return listContainers[selectedTabIndex]; }
    }

    /// <summary>
    /// Passed to SetScheduleData so the container can treat the training tab's data differently.
    /// </summary>
    private bool isTrainingSchedule
    {
        get { return selectedToggle == trainingToggle; }
    }

    #endregion

    #region Method

    /// <summary>
    /// Coliseum, or no selection, yields an empty list; coliseum rows are loaded from
    /// ColiseumScheduleData in LoadListItems instead.
    /// </summary>
    public List<Niku.Models.Data.QuestData.Category> GetQuestCategoryListBySelectedToggle()
    {
        List<Niku.Models.Data.QuestData.Category> categoryList = new List<Niku.Models.Data.QuestData.Category>();
        Toggle toggle = selectedToggle;
        if (toggle == moushuKyushuToggle) {
            categoryList.Add(Niku.Models.Data.QuestData.Category.Moushu);
            categoryList.Add(Niku.Models.Data.QuestData.Category.Kyushu);
            categoryList.Add(Niku.Models.Data.QuestData.Category.Gekishu);
        } else if (toggle == raishuToggle) {
            categoryList.Add(Niku.Models.Data.QuestData.Category.NormalEvent);
        } else if (toggle == trainingToggle) {
            categoryList.Add(Niku.Models.Data.QuestData.Category.Iwao);
            categoryList.Add(Niku.Models.Data.QuestData.Category.Natigron);
            categoryList.Add(Niku.Models.Data.QuestData.Category.DayQuest);
        }
        return categoryList;
    }

    public override void SlideIn(Action onComplete = null)
    {
        base.SlideIn(onComplete);
        // The scrollbar is shown only after the base slide starts and hidden before the base
        // slide-out, so it never stays visible on a hidden page.
        selectedListContainer.scrollview.verticalScrollBar.gameObject.SetActive(true);
    }

    public override void SlideOut(Action onComplete = null)
    {
        selectedListContainer.scrollview.verticalScrollBar.gameObject.SetActive(false);
        base.SlideOut(onComplete);
    }

    public override void Awake()
    {
        base.Awake();
        // Refreshes the booking list before snapshotting currentNotificationCount into
        // temporaryNotifCount, so the snapshot reflects the refreshed state.
        LocalNotificationHelper.RefreshEventBookingList();
        EventScheduleHelper.ScheduleData.temporaryNotifCount = LocalNotificationHelper.currentNotificationCount;
        // Plain assignment replaces any handler already on each toggle, so this page is the only
        // listener.
        toggleList.ForEach(aToggle => aToggle.onValueChanged = OnChangeValue);
    }

    public override void StartScene()
    {
        base.StartScene();
        LocalNotificationHelper.ClearHeroReserveNotifCache(true, true);
        // A tab that is already on would see no value change when set again, so its list is loaded
        // here directly; otherwise turning it on hands loading to OnChangeValue.
        if (!toggleList[selectedTabIndex].value) {
            toggleList[selectedTabIndex].value = true;
        } else {
            LoadListContainer();
        }

        returnMatchButton.SetReturnMatchLabel(returnMatchPointData.returnMatchPoint);
    }


    public override void Format()
    {
        base.Format();
        // Format empties every container and the separator list, so the next visit rebuilds them
        // through LoadListItems.
        scheduleSeparatorBanner.ClearSeparatorList();
        for (int i = 0; i < listContainers.Length; i++) {
            listContainers[i].ClearContainer();
        }
        LocalNotificationHelper.ResetAllLocalPushNotification();

        // Drops the cached schedule query so the next load fetches fresh data.
        Niku.Models.Data.EventScheduleData.ClearCachedDataListInScheduleInner();
    }

    public override void SetScrollBar()
    {
        if (selectedToggle != null) {
            // Scroll positions are keyed per tab as pageTitle plus the toggle's label text.
            ScrollBarHelper.GlobalKey = pageTitle + selectedToggle.text;
            this.SceneScrollView = selectedListContainer.scrollview;
            this.SceneScrollView.verticalScrollBar.value =
                ScrollBarHelper.Instance.ScrollbarDictValue(ScrollBarHelper.GlobalKey);
        }
    }

    protected override void SaveLastToggleScroll()
    {
        // On the first load there is no previous tab, so nothing is saved.
        if (currentToggle != null && LastListContainer != null) {
            // The base save works on SceneScrollView, so it is pointed at the previous tab's
            // scroll view first.
            this.SceneScrollView = LastListContainer.scrollview;
            base.SaveLastToggleScroll();
        }
    }

    protected override void LoadNewToggleScroll(Toggle selectedToggle)
    {
        ScrollBarHelper.GlobalKey = pageTitle + selectedToggle.text;
        this.SceneScrollView = selectedListContainer.scrollview;

        // On a tab's first visit the current bar value is recorded under its key; on later visits
        // the stored value is restored.
        if (!ScrollBarHelper.ScrollValueDict.ContainsKey(ScrollBarHelper.GlobalKey)) {
            ScrollBarHelper.Instance.SaveScrollToDict(ScrollBarHelper.GlobalKey, this.SceneScrollView.verticalScrollBar.value);
        } else {
            this.SceneScrollView.verticalScrollBar.value = ScrollBarHelper.Instance.ScrollbarDictValue(ScrollBarHelper.GlobalKey);
        }

        // Recorded here so the next tab switch saves scroll from this container.
        currentToggle = selectedToggle;
        LastListContainer = selectedListContainer;
        // Realigns the date banner with the restored scroll position.
        scheduleSeparatorBanner.OnScroll();
    }

    private void LoadListContainer()
    {
        // Callbacks are reassigned on the selected container at each load; onReturnMatch marks the
        // battle as a return match before opening the battle type window.
        selectedListContainer.onReturnMatch = () => {
            battleSectionData.isReturnMatch = true;
            OpenBattleTypeWindow();
        };
        selectedListContainer.onAddReturnMatch = () => { OnAddReturnMatchInner(); };

        // Only the selected container stays active; every other container is deactivated.
        for (int i = 0; i < listContainers.Length; i++) {
            listContainers[i].gameObject.SetActive(listContainers[i] == selectedListContainer);
        }
        // An already filled container is reset and the banner rebuilt at once; otherwise filling
        // runs as a coroutine and the scroll restore waits for its finish callback.
        if (selectedListContainer.isContainersLoaded) {
            selectedListContainer.Reset();
            scheduleSeparatorBanner.Init(selectedListContainer.separatorList);
            LoadNewToggleScroll(selectedToggle);
        } else {
            StartCoroutine(LoadListItems(() => { LoadNewToggleScroll(selectedToggle); }));
        }
    }

    private IEnumerator LoadListItems(Action onFinish = null)
    {
        Debug.Log(name + "#LoadListItems -in-");
        // Waits to the end of the frame before building the data.
        yield return YieldInstructionCache.WaitForEndOfFrame;

        var categoryList = GetQuestCategoryListBySelectedToggle();

        var dataList = new List<EventScheduleHelper.ScheduleData>();
        // Coliseum schedules come from their own data source; every other tab queries
        // EventScheduleData with its category list.
        if (selectedToggle == coliseumToggle) {
            var coliseumDataList = Niku.Models.Data.ColiseumScheduleData.GetDataList();
            coliseumDataList.ForEach(aData => dataList.Add(new EventScheduleHelper.ScheduleData(aData)));
        } else {
            var questDataList = Niku.Models.Data.EventScheduleData.GetDataListInSchedule(categoryList);
            questDataList.ForEach(aData => dataList.Add(new EventScheduleHelper.ScheduleData(aData)));
        }

        // Waits for the container to finish building its rows, so separatorList is complete before
        // the banner sorts it.
        yield return StartCoroutine(selectedListContainer.SetScheduleData(dataList, isTrainingSchedule));
        scheduleSeparatorBanner.Init(selectedListContainer.separatorList);

        // Runs on every fresh fill until the tutorial's completion callback sets the flag.
        if (!isShownReturnMatchTutorial) {
            ShowReturnMatchTutorial();
        }

        onFinish.Call();
    }

    private void OnAddReturnMatchInner()
    {
        returnMatchButton.SetReturnMatchLabel(returnMatchPointData.returnMatchPoint);

        // Refreshes return-challenge display on every container's items, not just the visible one,
        // skipping containers whose eventList is still null.
        for (int i = 0; i < listContainers.Length; i++) {
            if (listContainers[i].eventList != null) {
                for (int k = 0; k < listContainers[i].eventList.Count; k++) {
                    listContainers[i].eventList[k].SetReturnChallengeDisplay();
                }
            }
        }
    }

    private void ShowReturnMatchTutorial()
    {
        TutorialManager.instance.ShowTutorial(TutorialData.Code.ReturnMatchTutorial, null, () => { isShownReturnMatchTutorial = true; }
        );
    }
    #endregion

    #region MonoBehaviour

    private void OnApplicationPause(bool paused)
    {
        if (paused) {
            // Clears pending local notifications whenever the app is paused.
            LocalNotificationHelper.ResetAllLocalPushNotification();
        }
    }

    #endregion

    #region Event Handler

    public void OnChangeValue(Toggle toggle)
    {
        Debug.Log("#OnChangeValue toggle.text=" + toggle.text + " toggle.value=" + toggle.value);
        // The toggle turned off by the same switch also reports here and is ignored; only the
        // newly turned-on toggle loads.
        if (toggle.value) {
            // IndexOf returns -1 for a toggle outside the list, which the clamp turns into tab 0;
            // the index is stored before LoadListContainer reads selectedListContainer.
            selectedTabIndex = Mathf.Clamp(toggleList.IndexOf(toggle), 0, toggleList.Count - 1);
            SaveLastToggleScroll();
            LoadListContainer();
        }
    }

    public void OnClickReturnMatchButton()
    {
        if (returnMatchPointData.returnMatchPoint <= 0) {
            // リターンマッチポイントが 0 以下の場合、ポイント交換を促す
            // 交換に失敗したらスルー。ポイントは増えていないので
            ReturnMatchHelper.ShowReturnMatchAddPointWindowScene(() => {
                OnAddReturnMatchInner();
            });
            return;
        }
    }

    public void OpenBattleTypeWindow()
    {
        // Needs a stage already placed in battleSectionData; with none, no window opens.
        Niku.Models.Data.PlayerStageData playerStageData = battleSectionData.playerStageData;
        if (playerStageData == null) {
            return;
        }

        var itemParam = new ListItemParam(playerStageData);

        BattleSelectHelper.OnClickStageListItem(itemParam, () => {
            // Solo route: clears multi mode and goes to helper selection.
            battleSectionData.isMultiMode = false;
            this.ChangePageSceneWithSlideFade<HelperSelectPageScene>();
        }
                                               ,
                                                (mode, OpenModeSelectWindow) => {
                                                    // Co-op route: while co-op is disabled in Config,
                                                    // only a message window is shown and no scene
                                                    // changes.
                                                    if (!Config.coopQuestEnable) {
                                                        MessageWindowScene.Open("協力バトル停止中"
                                                                               , "協力プレイを一時停止しております。\n詳細は[ニュース]をご確認下さい。"
                                                                               , new Button.Params("OK"));
                                                        return;
                                                    }
                                                    battleSectionData.isMultiMode = true;

                                                    var sceneParam = new CoopDeckSelectPageScene.SceneParams();
                                                    // Line mode skips the room-properties step and goes
                                                    // straight to deck selection.
                                                    sceneParam.isLineBattle = mode == RoomModeSelectWindow.GameMode.Line;

                                                    if (sceneParam.isLineBattle) {
                                                        this.ChangePageSceneWithSlideFade<CoopDeckSelectPageScene>(sceneParam);
                                                    } else if (PlayerDataManager.instance.playerData.rank >= BattleValueData.coopFilterRank) {
                                                        RoomPropertiesSelectWindow.Open((lvlMax, kzn30) => {
                                                            sceneParam.isLvlMax = lvlMax;
                                                            sceneParam.isKzn30 = kzn30;

                                                            this.ChangePageSceneWithSlideFade<CoopDeckSelectPageScene>(sceneParam);
                                                        }, OpenModeSelectWindow);
                                                    } else {
                                                        // Below the rank threshold, both room flags are
                                                        // forced off.
                                                        sceneParam.isLvlMax = false;
                                                        sceneParam.isKzn30 = false;

                                                        this.ChangePageSceneWithSlideFade<CoopDeckSelectPageScene>(sceneParam);
                                                    }
                                                }
                                               , true);
    }

    #endregion
}
