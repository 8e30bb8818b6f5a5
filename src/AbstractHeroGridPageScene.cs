/*
 * Shows the player's heroes either as a plain hero grid or, when refining is on or the sort is by
 * ability, as an ability grid. Switching modes changes which container's parent is active and
 * which scroll view the scene uses. Hero lists come from the box list, run through the shared
 * sort/filter manager, and stay cached until the sort parameter or attribute set differs from the
 * last values seen. InitAsync hooks the sort panel and loads once, each sort change reloads and
 * restores the saved scroll value, and TermAsync clears both grids, drops the cache and unhooks
 * the panel.
 */
using System.Collections.Generic;
using Niku.Models.Data;
using System.Linq;
using System;
using Niku;
using Beltelio;
using Niku.Models;
using UnityEngine;


public abstract class AbstractHeroGridPageScene : ToggleSceneRoot
{
	#region Container
	/// <summary>
	/// Only one of the two containers is shown at a time: the one in use has its parent object
	/// activated and the other's deactivated.
	/// </summary>
	[SerializeField] protected HeroGridContainer _heroGridContainer;
	[SerializeField] protected HeroAbilityGridContainer _heroAbilityGridContainer;
	#endregion

	#region Main Properties
	[SerializeField] protected UILabel heroCountLabel;
	[SerializeField] protected HeroToggleManager heroToggleManager;
	/// <summary>
	/// Set by LoadNewToggleScroll so that SaveLastToggleScroll reads the scroll value of the
	/// container shown under the previous toggle.
	/// </summary>
	protected ItemContainerBase LastGridContainer;
	protected HeroAbilityGridContainer LastHeroAbilityGridContainer;
	#endregion

	#region Sort Properties
	public override SortFilteringMode sortFilteringMode
	{
		get
		{
			return SortFilteringMode.HeroList;
		}
	}
	/// <summary>
	/// The sort parameter and attribute set last seen by cachedFilteredPlayerHeroData; comparing
	/// against them decides whether the cached list is rebuilt.
	/// </summary>
	protected SortParameter lastSortParameter;
	protected HashSet<HeroAttribute> lastHeroAttributes = new HashSet<HeroAttribute>();
	protected static HeroListSortFilteringManager heroListSortFilteringManager
	{
		get
		{
			return HeroListSortFilteringManager.instance;
		}
	}
	/// <summary>
	/// Virtual so subclasses can supply a different container than the serialized one; all grid
	/// code in this class goes through these getters.
	/// </summary>
	protected virtual HeroGridContainer heroGridContainer
	{
		get
		{
			return _heroGridContainer;
		}
	}
	protected virtual HeroAbilityGridContainer heroAbilityGridContainer
	{
		get
		{
			return _heroAbilityGridContainer;
		}
	}
	protected virtual SortParameter sortParameter
	{
		get
		{
			return heroListSortFilteringManager.sortParameter;
		}
	}
	protected virtual HashSet<HeroAttribute> attributeSet
	{
		get
		{
			return heroListSortFilteringManager.attributeSet;
		}
	}
	/// <summary>
	/// Backing store for cachedFilteredPlayerHeroData; null means the next read rebuilds it, which
	/// is why InitAsync and TermAsync assign null.
	/// </summary>
	private List<PlayerHeroData> _filteredPlayerHeroData = null;
	protected HeroTrainSectionData heroTrainSectionData
	{
		get { return SceneRoot.sectionDataManager.heroTrainSectionData; }
	}
	/// <summary>
	/// Each read re-sorts and filters the whole hero box list, so repeated callers should go
	/// through cachedFilteredPlayerHeroData instead.
	/// </summary>
	protected virtual List<PlayerHeroData> filteredPlayerHeroData
	{
		get
		{//HEROLIST以外でSortが変化した場合が不明確なので、CacheせずにSortをかける
			return heroListSortFilteringManager.SortFilteringPlayerHeroDataList(BoxHelper.heroBoxPlayerHeroDataList);
		}
	}
	/// <summary>
	/// Returns the cached list, rebuilding it through filteredPlayerHeroData when the cache is
	/// null, the manager's sort parameter differs, or its attribute set has different members than
	/// last time. Example: switching the sort from Level to Ability makes changedSortParameter
	/// true, so the next read re-sorts. The setter stores the given list as is, which lets
	/// ReloadPlayerHeroListData inject a list and lets null force a rebuild.
	/// </summary>
	protected List<PlayerHeroData> cachedFilteredPlayerHeroData
	{
		get
		{
			SortParameter currentSortParameter = this.sortParameter;
			HashSet<HeroAttribute> currentHeroAttributes = this.attributeSet;

			bool changedSortParameter = (currentSortParameter != lastSortParameter || 
			!currentHeroAttributes.SetEquals(lastHeroAttributes)
			);

			if (_filteredPlayerHeroData == null || changedSortParameter)
			{
				lastSortParameter = currentSortParameter;
				lastHeroAttributes = currentHeroAttributes;
				_filteredPlayerHeroData = filteredPlayerHeroData;
			}
			return _filteredPlayerHeroData;
		}
		set{
			_filteredPlayerHeroData = value;
		}
	}
	#endregion

	#region Main Data
	protected List<PlayerHeroData> playerHeroDataList { get; private set; }
	protected bool isRefineOn
	{
		get
		{
			return RefineParameterExtension.isRefineOn;
		}
	}
	protected PlayerHeroData selectedPlayerHeroData;
	#endregion

	protected SortModePanel sortModePanel
	{
		get
		{
			return Singleton<SortModePanel>.Instance;
		}
	}

	#region Scene Life Cycle
	/// <summary>
	/// Clearing the cache first makes the count label and the first ReloadPlayerHeroListData(null)
	/// build a freshly sorted list rather than reuse one from an earlier visit.
	/// </summary>
	public override void InitAsync(Action onComplete)
	{
		cachedFilteredPlayerHeroData = null;
		UpdateHeroCountLabel();
		sortModePanel.playerHeroList = BoxHelper.heroBoxPlayerHeroDataList;
		sortModePanel.SetOnChangeSortSetting(OnSortParameterChange);
		ReloadPlayerHeroListData(null);
		base.InitAsync(onComplete);
	}

	public override void SetScrollBar()
	{
	}

	public override void SlideIn(Action onComplete)
	{
		base.SlideIn(onComplete);
	}

	/// <summary>
	/// Undoes InitAsync: empties both grids, drops the cache so the next visit re-sorts, and
	/// unregisters the sort callback so later sort changes no longer reload this scene.
	/// </summary>
	public override void TermAsync(Action onComplete)
	{
		heroGridContainer.Clear();
		heroAbilityGridContainer.Clear();
		cachedFilteredPlayerHeroData = null;
		sortModePanel.RemoveOnChangeSortSetting();
		sortModePanel.ChangeTab(true);
		base.TermAsync(onComplete);
	}
	#endregion

	#region Implementation
	/// <summary>
	/// With refining on, narrows the cached list to heroes that AbilityInfoMapData reports as
	/// having every selected category; otherwise returns the cached list itself. The count label
	/// uses this too, so it counts only heroes the refine keeps.
	/// </summary>
	protected virtual List<PlayerHeroData> GetPlayerHeroDataList()
	{
		if (isRefineOn) {
			return AbilityInfoMapData.GetDataByHavingAllSelectedCategory(cachedFilteredPlayerHeroData);
		}
		return cachedFilteredPlayerHeroData;
	}

	/// <summary>
	/// SceneScrollView is read after the reload because the reload reassigns it to the container
	/// now visible; the restored value is the one saved under the page title.
	/// </summary>
	protected virtual void OnSortParameterChange ()
	{
		ReloadPlayerHeroListData ();
		SceneScrollView.ResetPosition ();
		SceneScrollView.verticalScrollBar.value = ScrollBarHelper.Instance.ScrollbarDictValue (pageTitle);
		SceneScrollView.OnScrollBar ();
	}

	/// <summary>
	/// A given list replaces the cache with a copy and becomes the sort panel's source; with null
	/// the panel uses the whole box list and the cache is left alone. Exactly one display path
	/// runs: refining on shows the refined ability grid, otherwise an Ability sort shows the
	/// ability grid for all cached heroes, otherwise the plain grid.
	/// </summary>
	protected virtual void ReloadPlayerHeroListData(List<PlayerHeroData> playerHeroDatas = null)
	{
		if (playerHeroDatas != null) {
			cachedFilteredPlayerHeroData = new List<PlayerHeroData>(playerHeroDatas);
			sortModePanel.playerHeroList = playerHeroDatas;
		} else {
			sortModePanel.playerHeroList = BoxHelper.heroBoxPlayerHeroDataList;
		}
		// Tracks whichever list the panel now uses, e.g. 40 when a 40-hero list is passed in.
		sortModePanel.maxCountNumber = sortModePanel.playerHeroList.Count;
		heroGridContainer.Clear();
		heroAbilityGridContainer.Clear();
		heroGridContainer.scrollView.OnScrollBar();

		var filteredPlayerHeroData = this.cachedFilteredPlayerHeroData;
		if (isRefineOn) {
			var gridList = AbilityInfoMapData.GetHeroAbilityGridList(GetPlayerHeroDataList());
			SetGridDisplay(gridList);
		}
		else if (sortParameter == SortParameter.Ability) {
			var gridList = AbilityInfoMapData.GetAllHeroAbilityGridList(filteredPlayerHeroData);
			SetGridDisplay(gridList);
		} else {
			ShowNormalGridContainer(this.cachedFilteredPlayerHeroData);
		}
	}

	/// <summary>
	/// Pointing SceneScrollView at the hero grid makes later scroll saving and restoring act on the
	/// visible grid; each icon is styled by UpdatePlayerHeroGridIcon and clicks go to
	/// OnClickHeroIcon.
	/// </summary>
	protected virtual void ShowNormalGridContainer(List<PlayerHeroData> playerHeroDataList = null)
	{
		// 通常の一覧表示
		heroAbilityGridContainer.transform.parent.gameObject.SetActive(false);
		heroGridContainer.transform.parent.gameObject.SetActive(true);
		SceneScrollView = heroGridContainer.scrollView;
		heroGridContainer.SetDataList(playerHeroDataList, OnClickHeroIcon, UpdatePlayerHeroGridIcon, null);
	}
	/// <summary>
	/// Updates icons in only the container that ReloadPlayerHeroListData shows for the current
	/// refine and sort state, then refreshes the count.
	/// </summary>
	protected virtual void RefreshDisplay()
	{
		var isAbilityMode = isRefineOn || sortParameter == SortParameter.Ability;
		if (isAbilityMode)
		{
			heroAbilityGridContainer.UpdateAllIcon();
		}
		else
		{
			heroGridContainer.UpdateAllIcon();
		}
		UpdateHeroCountLabel();
	}

	/// <summary>
	/// Shows refined hero count against hero capacity, e.g. "52 / 50" in red when over capacity and
	/// "48 / 50" in white otherwise; does nothing when no label is assigned.
	/// </summary>
	protected virtual void UpdateHeroCountLabel()
	{
		if (heroCountLabel != null)
		{
			int currentCount = 0;
			int maxCount = 0;
			currentCount = GetPlayerHeroDataList().Count();
			maxCount = SceneRoot.playerDataManager.playerData.heroCapacity;
			heroCountLabel.text = currentCount + " / " + maxCount;

			heroCountLabel.color = currentCount > maxCount ? Color.red : Color.white;
		}
	}

	/// <summary>
	/// Runs for each icon as a grid fills: icons whose attribute is not selected in the manager get
	/// masked, and the label shows the manager's sort parameter except when refining is on and the
	/// sort is Ability, where Level is used.
	/// </summary>
	protected virtual void UpdatePlayerHeroGridIcon (PlayerHeroGridIcon playerHeroGridIcon)
	{
		playerHeroGridIcon.SetState (PlayerHeroGridIcon.State.Default);
		bool isSelected = heroListSortFilteringManager.IsAttributeSelected(playerHeroGridIcon.playerHeroData.heroAttribute);
		bool isAbilityMode = isRefineOn && sortParameter == SortParameter.Ability;

		playerHeroGridIcon.SetAttributeMask (!isSelected);
		// SortParameter.RefineOff でLevelに設定すると、エンチャントHave数がLv.に置き換わってしまうので、変更箇所はここだけに留める様に実装する
		playerHeroGridIcon.SetSortParameter(!isAbilityMode ? heroListSortFilteringManager.sortParameter : SortParameter.Level, LevelParameterPanel.MainLabelShowType.Level);
	}

	/// <summary>
	/// Casts the clicked item to a HeroListItem, records its hero in selectedPlayerHeroData, then
	/// hands the icon to the overload that subclasses override.
	/// </summary>
	protected virtual void OnClickHeroIcon (ListItemParam param)
	{
		var heroListItem = (HeroGridContainer.HeroListItem)param.itemValue;
		Debug.Log(name + "#OnClickHeroIcon playerHeroData=" + heroListItem.playerHeroGridIcon.playerHeroData.name);
		selectedPlayerHeroData = heroListItem.playerHeroGridIcon.playerHeroData;
		OnClickHeroIcon(heroListItem.playerHeroGridIcon);
	}

	protected virtual void OnClickMaterialIcon (ListItemParam param)
	{
		var heroListItem = (HeroGridContainer.HeroListItem)param.itemValue;
		if (Config.isDebug) {
			Debug.Log(name + "#OnClickHeroIcon playerHeroData=" + heroListItem.playerHeroGridIcon.playerHeroData.name);
		}
		selectedPlayerHeroData = heroListItem.playerHeroGridIcon.playerHeroData;
		OnClickMaterialIcon(heroListItem.playerHeroGridIcon);
	}

	protected virtual void OnClickMaterialIcon(PlayerHeroGridIcon playerHeroGridIcon)
	{
		if (Config.isDebug) {
			Debug.Log(string.Concat(name, "#OnClickMaterialIcon playerHeroData=", playerHeroGridIcon.playerHeroData.id, ":", playerHeroGridIcon.playerHeroData.name));
		}
		PlayerHeroData playerHeroData = playerHeroGridIcon.playerHeroData;
	}

	protected virtual void OnClickHeroIcon (PlayerHeroGridIcon playerHeroGridIcon)
	{
		Debug.Log(string.Concat(name, "#OnClickHeroIcon playerHeroData=", playerHeroGridIcon.playerHeroData.id, ":", playerHeroGridIcon.playerHeroData.name));
	}


	/// <summary>
	/// For enhancement-material or sale heroes, lightly masks the icon when anyPlayerHero is false
	/// and lets UpdateGridIcon add subclass styling; every icon ends with its label showing the
	/// player hero count.
	/// </summary>
	protected virtual void UpdateMaterialsItem(PlayerHeroGridIcon playerHeroGridIcon)
	{
		if (playerHeroGridIcon.playerHeroData.heroData.isEnhancementMaterial || playerHeroGridIcon.playerHeroData.heroData.isSaleHero)
		{
			if (!playerHeroGridIcon.playerHeroData.anyPlayerHero) {
				playerHeroGridIcon.SetState (PlayerHeroGridIcon.State.MaskedLight);
			} else {
				playerHeroGridIcon.SetSortParameter (SortParameter.None, LevelParameterPanel.MainLabelShowType.PlayerHeroCount);
			}
			UpdateGridIcon (playerHeroGridIcon, playerHeroGridIcon.playerHeroData);
		}
		playerHeroGridIcon.SetSortParameter(SortParameter.None, LevelParameterPanel.MainLabelShowType.PlayerHeroCount);
	}

	/// <summary>
	/// Empty hook for subclasses, called from UpdateMaterialsItem.
	/// </summary>
	protected virtual void UpdateGridIcon(PlayerHeroGridIcon playerHeroGridIcon, PlayerHeroData playerHeroData)
	{
	}

	/// <summary>
	/// Stores the scroll value of the container last shown under the current toggle, keyed by page
	/// title plus toggle text; nothing happens before a toggle has been set.
	/// </summary>
	protected override void SaveLastToggleScroll ()
	{
		if (currentToggle != null) {
			ScrollBarHelper.GlobalKey = pageTitle + currentToggle.text;
			if (isRefineOn || sortParameter == SortParameter.Ability) {
				Singleton<SceneManager>.Instance.currentPageScene.SceneScrollView = LastHeroAbilityGridContainer.scrollView;
			} else {
				Singleton<SceneManager>.Instance.currentPageScene.SceneScrollView = LastGridContainer.scrollView;
			}
			ScrollBarHelper.Instance.SaveScrollToDict (ScrollBarHelper.GlobalKey, SceneScrollView.verticalScrollBar.value);
		}
	}

	/// <summary>
	/// Records the toggle and both containers only after restoring the scroll, so the next
	/// SaveLastToggleScroll saves from the containers shown under this toggle.
	/// </summary>
	protected override void LoadNewToggleScroll(Toggle selectedToggle)
	{
		ScrollBarHelper.GlobalKey = pageTitle + selectedToggle.text;
		SetScrollBarByContainer();
		SceneScrollView.ResetPosition();
		SceneScrollView.verticalScrollBar.value = ScrollBarHelper.Instance.ScrollbarDictValue(ScrollBarHelper.GlobalKey);
		SceneScrollView.OnScrollBar();
		currentToggle = selectedToggle;
		LastGridContainer = heroGridContainer;
		LastHeroAbilityGridContainer = heroAbilityGridContainer;
	}

	protected virtual void SetScrollBarByContainer()
	{
		if (isRefineOn || sortParameter == SortParameter.Ability) {
			Singleton<SceneManager>.Instance.currentPageScene.SceneScrollView = heroAbilityGridContainer.scrollView;
		} else {
			Singleton<SceneManager>.Instance.currentPageScene.SceneScrollView = heroGridContainer.scrollView;
		}
	}

	/// <summary>
	/// Swaps the plain grid for the ability grid and fills it. The block handed to WaitForSkipFrame
	/// with 2 resets the container's position, then resets the scroll view if it cannot scroll
	/// vertically or else restores the value saved under ScrollBarHelper.GlobalKey.
	/// </summary>
	protected virtual void SetGridDisplay(List<HeroAbilityGridContainer.GridParameter> gridList) {
		//refine or ent
		heroGridContainer.transform.parent.gameObject.SetActive(false);
		heroAbilityGridContainer.transform.parent.gameObject.SetActive(true);
		SceneScrollView = heroAbilityGridContainer.scrollView;

		StartCoroutine(WaitForSkipFrame(() => {
			heroAbilityGridContainer.ResetPosition();
			heroAbilityGridContainer.ResetTarminatePositionOrSetActiveOffIfNeeded();
			if (!heroAbilityGridContainer.scrollView.shouldMoveVertically) {
				heroAbilityGridContainer.scrollView.ResetPosition();
			} else {
				heroAbilityGridContainer.scrollView.verticalScrollBar.value = ScrollBarHelper.Instance.ScrollbarDictValue(ScrollBarHelper.GlobalKey);
			}

		}, 2));
		heroAbilityGridContainer.SetDataList(gridList, OnClickHeroIcon, UpdatePlayerHeroGridIcon);
		heroAbilityGridContainer.RecalculateAllItemPositionByWidget();	// 標準サイズでrend → ポジションをスタート地点へ
	}
	#endregion
}
