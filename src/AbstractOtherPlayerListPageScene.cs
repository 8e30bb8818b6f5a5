/*
 * Shared base for pages that list other players' helpers. A subclass calls SetOtherPlayerListData
 * with the raw list. That method sorts and filters the list through the page's sort manager and
 * groups it into AbilityGrid entries. A coroutine then builds the rows for listContainer from
 * those groups, one frame later, and restores the saved scroll position. SortModePanel's callback
 * is cleared on teardown, and the scroll key is the page title.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Niku.Models.Data;
using System;
using Beltelio;
using Beltelio.Scene;


public abstract class AbstractOtherPlayerListPageScene : PageSceneRoot {
	/// <summary>
	/// One group of helpers shown under a separator. An empty gridName means no separator row is
	/// emitted for the group.
	/// </summary>
	public class AbilityGrid
	{
		public List<PlayerHelperData> helperData;
		public string gridName = string.Empty;
		public AbilityGrid(List<PlayerHelperData> helperData, string gridName = "")
		{
			this.helperData = helperData;
			this.gridName = gridName;
		}
		public bool isHideGrid {
			get { return gridName == string.Empty; }
		}
	}

	[SerializeField]
	protected FriendListContainer listContainer;
	protected Action<ListItemParam> onClickListItem;
	protected List<AbilityGrid> otherPlayerDataList = new List<AbilityGrid>();
	
	protected FriendListSortFilteringManager friendListSortFilteringManager {
		get {
			return FriendListSortFilteringManager.instance;
		}
	}
	
	protected bool isRefineOn {
		get {
			return RefineParameterExtension.isRefineOn;
		}
	}

	public override void InitAsync (Action onComplete)
	{
		// Resets the collection count that SortModePanel passes to the sort window, since these
		// pages list players, not heroes.
		Singleton<SortModePanel>.Instance.heroMaxCollectionNumber = 0;
		base.InitAsync (onComplete);
	}

	public override void SetScrollBar ()
	{
		// Saved scroll positions are keyed by page title, so each titled page restores its own
		// position.
		ScrollBarHelper.GlobalKey = Singleton<SceneManager>.Instance.currentPageScene.pageTitle;
	}
	public override void Format()
	{
		base.Format ();
	}
	
	public override void TermAsync(Action onComplete)
	{
		// Drops the sort-change callback so SortModePanel no longer calls back into this page
		// after it ends.
		Singleton<SortModePanel>.Instance.RemoveOnChangeSortSetting();
		base.TermAsync (onComplete);
	}

	/// <summary>
	/// Returns the sorted and filtered FriendData list, and rebuilds the display as a side effect.
	/// Each entry is cast to PlayerHelperData, and that cast throws if an entry is of another type.
	/// </summary>
	protected List<FriendData> SetOtherPlayerListData (List<FriendData> helperList, Action<ListItemParam> onClickListItem, Action onReloadFinish = null) {
		List<PlayerHelperData> helperDataList = new List<PlayerHelperData>();

		//ソート
		List<FriendData> result =  friendListSortFilteringManager.DoSortFiltering(helperList);
		for (int i = 0; i < result.Count; i++)
		{
			helperDataList.Add((PlayerHelperData)result[i]);
		}

		// Refine mode groups helpers by ability. Ability sort groups all helpers by ability. Any
		// other sort puts everyone in one unnamed group, which has no separator.
		if (isRefineOn)
		{
			otherPlayerDataList = AbilityInfoMapData.GetFriendAbilityGridList(helperDataList);
		}
		else if (friendListSortFilteringManager.sortParameter == SortParameter.Ability)
		{
			otherPlayerDataList = AbilityInfoMapData.GetAllFriendAbilityGridList(helperDataList);
		}
		else
		{
			otherPlayerDataList.Clear();
			otherPlayerDataList.Add(new AbilityGrid(helperDataList));
		}

		this.onClickListItem = onClickListItem;
		ReloadPlayerListData(onReloadFinish);
		return result;
	}

	protected virtual void ReloadPlayerListData (Action onReloadFinish = null) {
		StartCoroutine(Co_ReloadPlayerListData(onReloadFinish));
	}

	/// <summary>
	/// Each row carries a 1-based group index and a running row number that also counts separators.
	/// For example, two named groups of 2 and 1 helpers give: sep(1,1), helper(1,2), helper(1,3),
	/// sep(2,4), helper(2,5).
	/// </summary>
	protected virtual IEnumerator Co_ReloadPlayerListData (Action onReloadFinish = null) {
		listContainer.Clear();
		//1フレーム待たないとリストを厚さを正しく取得できない
		yield return YieldInstructionCache.WaitForFixedUpdate;
		List<HelperListItemContainer> containerList = new List<HelperListItemContainer>();
		//勇者個人の場合には必ず一つ格納されているので気にしなくて良い
		int listCount = 0;
		int sepIndex = 0;

		//Actual display
		for (int i = 0; i < otherPlayerDataList.Count; i++)
		{
			sepIndex++;
			if (!otherPlayerDataList[i].isHideGrid)
			{
				string countText = string.Format("{0}人", otherPlayerDataList[i].helperData.Count);
				AbilitySeparator.Parameter param = new AbilitySeparator.Parameter(otherPlayerDataList[i].gridName, countText);
				++listCount;
				containerList.Add(new HelperListItemContainer(sepIndex, listCount, param, null, null));
			}

			for (int j = 0; j < otherPlayerDataList[i].helperData.Count; j++)
			{
			 	ListItemParam aprParam = new ListItemParam(otherPlayerDataList[i].helperData[j], onClickListItem);
				++listCount;
				containerList.Add(new HelperListItemContainer(sepIndex, listCount, null, otherPlayerDataList[i].helperData[j], aprParam));
			}
		}

		listContainer.SetDataList(containerList, onClickListItem);
		// Waits until the new rows are laid out, then starts the text slide and restores the
		// scroll position.
		yield return YieldInstructionCache.WaitForEndOfFrame;
		listContainer.PlayTextSlideAnimation();
		LoadScrollValue();
		onReloadFinish.Call();
	}

	/// <summary>
	/// Resets the list position first, then applies the value saved under the current page's key.
	/// </summary>
	protected void LoadScrollValue () {
		listContainer.scrollView.ResetPosition();
		SceneScrollView.verticalScrollBar.value = ScrollBarHelper.Instance.ScrollbarDictValue(ScrollBarHelper.GlobalKey);
		SceneScrollView.OnScrollBar();
	}
}
