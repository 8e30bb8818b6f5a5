/*
 * Drives the page for picking a base hero to awaken, where four tabs each filter the player's
 * heroes by the kind of awakening they allow and show them in their own grid. A toggle change sets
 * selectedTabIndex, which picks both the filter in filteredNotSortPlayerHeroData and the grid pair
 * in gridContainers, so the toggle order and the container order must match. Each container keeps
 * the list last loaded for its tab, and a null list means that tab must be reloaded. Choosing an
 * eligible hero stores it in shared section data and moves on to AwakingHeroPageScene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Niku.Models;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;

/// <summary>
/// 進化ベース超人選択画面
/// </summary>
public class AwakingBaseHeroSelectPageScene : AbstractHeroGridPageScene
{
    private const string HelperDeckErrorText = "上記アイコンの超人が\nフレンド使用超人に設定されています。\nフレンド使用超人より\n該当超人を外して下さい。";
    public override string pageCode { get { return "kks-a001"; } }
    public override Type defaultGroupScene { get { return typeof(HeroGroupScene); } }
    public override Type defaultTransitionSource { get { return typeof(HeroMenuPageScene); } }
    public override string pageTitle { get { return "ベース選択"; } }
    
    /// <summary>
    /// Grids for one tab, plus the list last loaded for that tab. dataList is hidden from the
    /// inspector because it is only filled at runtime.
    /// </summary>
    [Serializable]
    class CustomMultiGridContainer
    {
        public HeroGridContainer heroGrid;
        public HeroAbilityGridContainer abilityGrid;
        [HideInInspector]
        public List<PlayerHeroData> dataList;
    }
    
    [SerializeField]
    private Toggle allToggle;
    [SerializeField]
    private Toggle awakingToggle;
    [SerializeField]
    private Toggle kizunaAwakingToggle;
    [SerializeField]
    private Toggle limitBreakToggle;
    [SerializeField]
    private CustomMultiGridContainer[] gridContainers;
    private int selectedTabIndex;
    
    private List<Toggle> _toggleList;
    /// <summary>
    /// Built once on first use. The order all, awaking, kizuna awaking, limit break gives each
    /// toggle the index used by the filter switch and by gridContainers.
    /// </summary>
    private List<Toggle> toggleList 
    {
        get 
        {
            if(_toggleList == null) 
            {
                _toggleList = new List<Toggle>();
                _toggleList.Add(allToggle);
                _toggleList.Add(awakingToggle);
                _toggleList.Add(kizunaAwakingToggle);
                _toggleList.Add(limitBreakToggle);
            }
            return _toggleList;
        }
    }
    
    /// <summary>
    /// The first toggle whose value is on, or null if none is on.
    /// </summary>
    private Toggle selectedToggle { get { return toggleList.Find((Toggle aToggle) => { return aToggle.value; }); } }
    protected override HeroAbilityGridContainer heroAbilityGridContainer { get { return gridContainers[selectedTabIndex].abilityGrid; } }
    protected override HeroGridContainer heroGridContainer { get { return gridContainers[selectedTabIndex].heroGrid; } }
    /// <summary>
    /// Runs the sort manager over the current tab's unsorted filter result.
    /// </summary>
    protected override List<PlayerHeroData> filteredPlayerHeroData { get { return heroListSortFilteringManager.SortFilteringPlayerHeroDataList(filteredNotSortPlayerHeroData); } }
    private List<PlayerHeroData> filteredNotSortPlayerHeroData
    {
        get 
        {
            var playerHeroDataList = PlayerHeroData.GetDataList();

            List<PlayerHeroData> filteredPlayerHeroDataList = null;
            // Case 0 and the default keep heroes that canEvolve or canKizunaEvolve, and case 1
            // keeps canEvolve only. Cases 2 and 3 split the canKizunaEvolve heroes by
            // isCanOverLimit, so such a hero appears on tab 2 or tab 3, never on both.
            switch(selectedTabIndex) {
                case 0:
                    filteredPlayerHeroDataList = playerHeroDataList.FindAll((PlayerHeroData aData) => { return aData.canEvolve || aData.canKizunaEvolve; });
                break;
                case 1:
                    filteredPlayerHeroDataList = playerHeroDataList.FindAll((PlayerHeroData aData) => { return aData.canEvolve; });
                break;
                case 2:
                    filteredPlayerHeroDataList = playerHeroDataList.FindAll((PlayerHeroData aData) => { return aData.canKizunaEvolve && !aData.isCanOverLimit; });
                break;
                case 3:
                    filteredPlayerHeroDataList = playerHeroDataList.FindAll((PlayerHeroData aData) => { return aData.canKizunaEvolve && aData.isCanOverLimit; });
                break;
                default:
                    filteredPlayerHeroDataList = playerHeroDataList.FindAll((PlayerHeroData aData) => { return aData.canEvolve || aData.canKizunaEvolve; });
                break;
            }

            return filteredPlayerHeroDataList;
        }
    }

    public override void SlideIn(Action onComplete = null)
    {
        base.SlideIn(onComplete);
        // The scroll bar is shown only after the base slide-in runs and is hidden before the
        // slide-out starts.
        heroGridContainer.scrollView.verticalScrollBar.gameObject.SetActive(true);
    }
    
    public override void SlideOut(Action onComplete = null)
    {
        heroGridContainer.scrollView.verticalScrollBar.gameObject.SetActive(false);
        base.SlideOut(onComplete);
    }

    
    public override void OnPressBackKey()
    {
        // Every tab's cached list is nulled before the page is left.
        for(int i = 0; i < gridContainers.Length; i++) { gridContainers[i].dataList = null; }
        base.OnPressBackKey();
    }

    public override void Awake()
    {
        base.Awake();

        // The isCanOverLimit values are computed only once, guarded by a static flag, and this
        // happens before any filter on tabs 2 and 3 reads them.
        if(!HeroData.isInitedCanOverLimit)
        {
            HeroData.SetIsCanOverLimit();
            HeroData.isInitedCanOverLimit = true;
        }
        // Every tab toggle reports its changes to OnChangeValue.
        toggleList.ForEach((Toggle aToggle) => { aToggle.onValueChanged = OnChangeValue; });
    }

    public override void StartScene()
    {
        base.StartScene();

        // Clearing all caches makes each tab reload when it is shown. The remembered tab's toggle
        // is turned on only if it isn't on already.
        for(int i = 0; i < gridContainers.Length; i++) { gridContainers[i].dataList = null; }
        if(!toggleList[selectedTabIndex].value) { toggleList[selectedTabIndex].value = true; }
    }

    public override void SetScrollBar()
    {
        if(selectedToggle != null) 
        {
            // The key joins the page title and the tab's text, so each tab gets a distinct key.
            ScrollBarHelper.GlobalKey = pageTitle + selectedToggle.text;
            SetScrollBarByContainer();
        }
    }

    protected override void UpdatePlayerHeroGridIcon(PlayerHeroGridIcon playerHeroGridIcon)
    {
        base.UpdatePlayerHeroGridIcon(playerHeroGridIcon);

        // A hero that has canHeroKizunaAwake but not canHeroAwake gets a heavy mask. It then gets
        // a friend mark if it is in neither the current coliseum deck nor the current regular
        // deck, and a using mark otherwise.
        if(!playerHeroGridIcon.playerHeroData.canHeroAwake && playerHeroGridIcon.playerHeroData.canHeroKizunaAwake) 
        {
            playerHeroGridIcon.SetState(PlayerHeroGridIcon.State.MaskedHeavy);

            if(!playerHeroGridIcon.playerHeroData.isInCurrentColiseumDeck && !playerHeroGridIcon.playerHeroData.isInCurrentRegularDeck) { playerHeroGridIcon.SetFriend(true); }
            else { playerHeroGridIcon.SetUsing(true); }
        }

        // A reserve icon appears when any cached reserve notification's id_2 equals this hero's id
        // as text.
        var reserveData = LocalNotificationHelper.kakuseiCachedHeroReserveNotification.Exists((LocalNotificationHelper.HeroReserveNotifData aData) => { return aData.id_2 == playerHeroGridIcon.playerHeroData.id.ToString(); });
        playerHeroGridIcon.SetReserveIcon(reserveData);
    }

    protected override void OnClickHeroIcon(PlayerHeroGridIcon playerHeroGridIcon)
    {
        var aPlayerHeroData = playerHeroGridIcon.playerHeroData;

        // A hero flagged isFiveDeckHero is refused with an error window listing that hero.
        if(aPlayerHeroData.isFiveDeckHero)
        {
            AwakingErrorWindowScene.Open("エラー", HelperDeckErrorText, new List<PlayerHeroData>(){aPlayerHeroData}, new Button.Params("OK"), null);
            return;
        }

        // Only heroes with both canHeroAwake and canHeroKizunaAwake go further.
        if(!aPlayerHeroData.canHeroAwake || !aPlayerHeroData.canHeroKizunaAwake) { return; }

        // A fresh HeroAwakeSectionData carries the chosen base to AwakingHeroPageScene, which
        // reads basePlayerHeroData from it.
        SceneRoot.sectionDataManager.heroAwakeSectionData = new HeroAwakeSectionData();
        SceneRoot.sectionDataManager.heroAwakeSectionData.basePlayerHeroData = aPlayerHeroData;
        ChangePageSceneWithSlideFade<AwakingHeroPageScene>();

        base.OnClickHeroIcon(playerHeroGridIcon);
    }

    #region Refresh
    protected override void OnSortParameterChange()
    {
        // A sort change empties every tab's cache, then reloads the current tab and loads the
        // scroll for the selected toggle.
        for(int i = 0; i < gridContainers.Length; i++) { gridContainers[i].dataList = null; }
        ReloadPlayerHeroListData();
        LoadNewToggleScroll(selectedToggle);
    }

    protected override void ReloadPlayerHeroListData(List<PlayerHeroData> playerHeroData = null)
    {
        // After the base reload, its cachedFilteredPlayerHeroData becomes the current tab's list.
        // The sort panel then gets the unsorted filtered list and its count.
        LocalNotificationHelper.ClearHeroReserveNotifCache(true, false);
        base.ReloadPlayerHeroListData();

        gridContainers[selectedTabIndex].dataList = cachedFilteredPlayerHeroData;
        var notSortPlayerHeroData = filteredNotSortPlayerHeroData;
        sortModePanel.maxCountNumber = notSortPlayerHeroData.Count;
        sortModePanel.playerHeroList = notSortPlayerHeroData;
    }
    #endregion

    #region TabEvents
    void SetGridActive(int tabIndex, bool isActive)
    {
        // Switches the object two levels above the hero grid's transform, not the grid itself.
        gridContainers[tabIndex].heroGrid.transform.parent.parent.gameObject.SetActive(isActive);
    }

    void TabChange(Action onFinish = null)
    {
        var notSortPlayerHeroData = filteredNotSortPlayerHeroData;
        sortModePanel.maxCountNumber = notSortPlayerHeroData.Count;

        // A tab with no cache goes through the base reload. A cached tab only hands its unsorted
        // list to the sort panel and redraws. Either way, the resulting
        // cachedFilteredPlayerHeroData becomes that tab's cache.
        if(gridContainers[selectedTabIndex].dataList == null) { base.ReloadPlayerHeroListData(cachedFilteredPlayerHeroData); }
        else 
        {
            sortModePanel.playerHeroList = notSortPlayerHeroData;
            RefreshDisplay();
        }
        gridContainers[selectedTabIndex].dataList = cachedFilteredPlayerHeroData;

        // onFinish runs from the WaitForSkipFrame coroutine, which is given 1 as its frame count.
        StartCoroutine(WaitForSkipFrame(() => {
            if(onFinish != null) { onFinish(); }
        }, 1));
    }

    void ShowSelectedGrid()
    {
        for(int i = 0; i < gridContainers.Length; i++) { SetGridActive(i, false); }
        SetGridActive(selectedTabIndex, true);
    }
    #endregion

    #region Tests
    public void OnChangeValue(Toggle toggle)
    {
        // Only a toggle being switched on does anything; a change to off is ignored.
        if(toggle.value) 
        {
            UpdateHeroCountLabel();
            // The toggle's position in the list, clamped to 0–3, becomes the tab index:
            // limitBreakToggle gives 3, and a toggle not in the list gives -1, which is clamped to
            // 0. The last scroll is saved before the grid switches.
            selectedTabIndex = Mathf.Clamp(toggleList.IndexOf(toggle) , 0 , toggleList.Count - 1);
            SaveLastToggleScroll();

            ShowSelectedGrid();

            // Loading this tab's cache here, which is null if the tab was never loaded, lets
            // TabChange choose between a full reload and a redraw.
            cachedFilteredPlayerHeroData = gridContainers[selectedTabIndex].dataList;
            TabChange(() => { LoadNewToggleScroll(selectedToggle); }); 
        }
    }
    #endregion
}
