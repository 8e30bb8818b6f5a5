/*
 * Shows a grid of the heroes in the collection that are available for viewing, sorted and filtered
 * through the shared HeroCollectionSortFilteringManager. The unsorted, viewable list feeds both
 * the sorted grid and the "collected / total" count label. The sort mode panel gets the total
 * count and the list: the total is written at once, and the list is written one frame later. Each
 * grid icon is masked by collection status and by the attribute filter. After the data reloads,
 * the saved scroll position for this page is restored.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using Niku.Models.Data;
using UnityEngine;

public class HeroCollectionPageScene : AbstractHeroGridPageScene
{
	// override

	public override string pageCode { get { return "cjz-a001"; } }

	public override Type defaultGroupScene { get { return typeof(HeroGroupScene); } }

	public override Type defaultTransitionSource { get { return typeof(HeroMenuPageScene); } }
	
	public override SortFilteringMode sortFilteringMode { get { return SortFilteringMode.HeroCollection; } }
	
	public override string pageTitle { get { return "超人大全集"; } }
	
	/// <summary>
	/// The list is rebuilt from the collection on every read, then passed through the manager's
	/// current sort and filter settings.
	/// </summary>
	protected override List<PlayerHeroData> filteredPlayerHeroData { get { return heroCollectionSortFilteringManager.SortFilteringPlayerHeroDataList(filteredNoSortPlayerHeroDataList); } }
	
	protected override SortParameter sortParameter { get { return heroCollectionSortFilteringManager.sortParameter; } }
	
	protected override HashSet<HeroAttribute> attributeSet { get { return heroCollectionSortFilteringManager.attributeSet; } }

	private List<PlayerHeroData> filteredNoSortPlayerHeroDataList
	{
		get
		{
			// Only entries whose isAvailableForViewing is true count toward the total. So if 50
			// heroes are in the collection and 40 are viewable, the total shown is 40.
			List<PlayerHeroData> playerHeroDataList = PlayerHeroData.GetCollectionHeroDataList().FindAll(phd => phd.isAvailableForViewing);
			return playerHeroDataList;
		}
	}
	
	protected static HeroCollectionSortFilteringManager heroCollectionSortFilteringManager { get { return HeroCollectionSortFilteringManager.instance; } }
	
	// method

	public override void SetScrollBar()
	{
		// The key is the page title plus a fixed suffix. It is set before the wait so that the
		// saved value is looked up under this page's key.
		ScrollBarHelper.GlobalKey = pageTitle + "超人選択";
		// The scroll bar is updated only after two frames have been skipped, so the container is
		// laid out before the saved value is applied to it.
		StartCoroutine(WaitForSkipFrame(() =>
		{
			SetScrollBarByContainer(); 
			var scrollView = SceneManager.Instance.currentPageScene.SceneScrollView;
			scrollView.verticalScrollBar.value = ScrollBarHelper.Instance.ScrollbarDictValue(ScrollBarHelper.GlobalKey);
			scrollView.OnScrollBar();
		}, 2));
	}

	protected override void ReloadPlayerHeroListData(List<PlayerHeroData> playerHeroDatas)
	{
		// The given list is ignored and null is passed to the base method. After that, the count
		// label and the scroll position are refreshed in that order.
		base.ReloadPlayerHeroListData(playerHeroDatas: null);
		UpdateHeroCountLabel();
		SetScrollBar();
	}

	public override void OnDisable ()
	{
		base.OnDisable();
		// The panel's max number is cleared when the page is disabled. UpdateHeroCountLabel sets
		// it again the next time it runs.
		sortModePanel.heroMaxCollectionNumber = 0;
	}

	/// <summary>
	/// 超人数ラベルを更新する
	/// </summary>
	protected override void UpdateHeroCountLabel()
	{
		if (heroCountLabel != null)
		{
			List<PlayerHeroData> filteredNoSortPlayerHeroData = filteredNoSortPlayerHeroDataList;

			if (sortModePanel != null)
			{
				sortModePanel.heroMaxCollectionNumber = filteredNoSortPlayerHeroData.Count;
			}

			List<PlayerHeroData> playerHeroDataList = this.GetPlayerHeroDataList();
			// Collected heroes are counted from GetPlayerHeroDataList, while the denominator comes
			// from the unsorted viewable list. For example, 12 collected out of 40 viewable gives
			// "12 / 40".
			List<PlayerHeroData> collectedHeroList = playerHeroDataList.FindAll(aData => aData.collectionStatus == PlayerHeroCollectionData.Status.Collected);
			heroCountLabel.text = "" + collectedHeroList.Count + " / " + filteredNoSortPlayerHeroData.Count;
			
			// レベルパラメータパネルへ状態を渡す
			StartCoroutine(WaitForEndOfFrameAndCall(() =>
			{
				// The lambda holds the list captured at this call, so the panel receives the same
				// list that produced the count, one frame later.
				sortModePanel.playerHeroList = filteredNoSortPlayerHeroData;
			}, 1));

		}
	}
		
	protected override void UpdatePlayerHeroGridIcon(PlayerHeroGridIcon playerHeroGridIcon)
	{
		// When refine is on and the sort is by Ability, the icon shows the hero number instead of
		// the sort value.
		bool isSortParameterAbilityByRefine = (isRefineOn && sortParameter == SortParameter.Ability);
		playerHeroGridIcon.SetSortParameter((!isSortParameterAbilityByRefine ? sortParameter : SortParameter.HeroNo), LevelParameterPanel.MainLabelShowType.HeroNumber);

		PlayerHeroCollectionData.Status status = playerHeroGridIcon.playerHeroData.collectionStatus;
		switch (status)
		{
			case PlayerHeroCollectionData.Status.Collected:
				bool isAttributeSelected = heroCollectionSortFilteringManager.IsAttributeSelected(playerHeroGridIcon.playerHeroData.heroAttribute);
				// A collected hero is drawn normally only if its attribute is selected in the
				// filter; otherwise it gets the heavy mask. Heroes in any other status always get
				// the light mask.
				playerHeroGridIcon.SetState(isAttributeSelected ? PlayerHeroGridIcon.State.Default : PlayerHeroGridIcon.State.MaskedHeavy);
				break;
			default:
				playerHeroGridIcon.SetState(PlayerHeroGridIcon.State.MaskedLight);
				break;
		}
		
		playerHeroGridIcon.SetUsing(false);
		playerHeroGridIcon.SetFriend(false);
	}

	protected override void OnClickHeroIcon(PlayerHeroGridIcon playerHeroGridIcon)
	{
		base.OnClickHeroIcon(playerHeroGridIcon);
		HeroDetailPageScene.Show(playerHeroGridIcon.playerHeroData, HeroDetailPageMode.HeroCollection, null, true, false);
	}
}
