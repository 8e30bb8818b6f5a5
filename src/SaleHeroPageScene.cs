/*
 * Runs the hero sale page. Taps on grid icons add or remove items in the static SaleHeroPageData,
 * then the bottom panel, the tab count badge and the grid are refreshed from it. Changing tabs
 * reloads the list and switches between the hero grid and the separate material grid. Bulk
 * selection builds up to 50 candidates for the current tab and opens a window. The decide button
 * runs a reserved-hero check and a confirmation step, then calls Sell with the CSV of ids. When
 * the response arrives, the selection and caches are cleared and the current tab is reloaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Beltelio;
using Niku.Models.Data;
using Niku.Service;
using UnityEngine;

public class SaleHeroPageScene : AbstractMaterialBoxGridPageScene
{
	[SerializeField]
	private SaleBottomPanel saleBottomPanel;

	/// <summary>
	/// Because this is static, the selection outlives each instance of the scene, so InitAsync
	/// first removes heroes that were locked since it was filled.
	/// </summary>
	private static SaleHeroPageData _saleHeroPageData = new SaleHeroPageData();

	public SaleHeroPageScene()
	{
	}

	public override string pageCode
	{
		get
		{
			return "bkk-a001";
		}
	}

	public override Type defaultGroupScene
	{
		get
		{
			return typeof(HeroGroupScene);
		}
	}

	public override Type defaultTransitionSource
	{
		get
		{
			return typeof(HeroMenuPageScene);
		}
	}

	public override string pageTitle
	{
		get
		{
			return "超人売却";
		}
	}

	public static SaleHeroPageData saleHeroPageData
	{
		get
		{
			return SaleHeroPageScene._saleHeroPageData;
		}
	}


	/// <summary>
	/// 一括選択用に素材の対象になるであろう超人リストを返す
	/// </summary>
	private List<PlayerHeroData> getBulkSaleTargetList
	{
		get
		{
			// The list is rebuilt on every read, and each tab has its own order. The Hero and Sale
			// tabs sort the list returned by BoxHelper in place and keep the first 50. The Awake
			// tab keeps the 50 oldest by createdAt.
			var list = new List<PlayerHeroData>();
			switch (this.heroToggleManager.GetSelectType)
			{
				case HeroToggleItem.tabSelectedType.Hero:
					list = BoxHelper.heroBoxPlayerHeroDataList;
					list.Sort(BoxHelper.CompareSaleMaterialBulkSale);
					list = list.Take(SaleHeroPageData.MaxSelectCount).ToList();
					break;
				case HeroToggleItem.tabSelectedType.EnhancementMaterial:
					var bulkList = new List<PlayerHeroData>();
					bulkList = BoxHelper.enhancementMaterialBoxPlayerHeroDataList;
					// Type 2 items come first, then type 4, then type 10, and each later group is
					// appended only while the list is still under 50. For example, 30 type-2 items
					// and 40 type-4 items make 70, so type 10 is skipped and the cut to 50 keeps
					// 30 type-2 and 20 type-4.
					list = bulkList.Where(f => 2 == f.heroData.type).ToList();
					list.Sort(BoxHelper.CompareEnhancementMaterialBulkSale);
					if (list.Count < SaleHeroPageData.MaxSelectCount)
					{
						var others = bulkList.Where(f => 4 == f.heroData.type).ToList();
						others.Sort(BoxHelper.CompareEnhancementMaterialBulkSale);
						list.AddRange(others);
					}
					if (list.Count < SaleHeroPageData.MaxSelectCount)
					{
						var others = bulkList.Where(f => 10 == f.heroData.type).ToList();
						others.Sort(BoxHelper.CompareEnhancementMaterialBulkSale);
						list.AddRange(others);
					}
					list = list.Take(SaleHeroPageData.MaxSelectCount).ToList();
					break;
				case HeroToggleItem.tabSelectedType.Sale:
					list = BoxHelper.saleBoxPlayerHeroDataList;
					list.Sort(BoxHelper.CompareEnhancementMaterialBulkSale);
					list = list.Take(SaleHeroPageData.MaxSelectCount).ToList();
					break;
				case HeroToggleItem.tabSelectedType.AwakeMaterial:
					list = BoxHelper.awakeMaterialBoxPlayerHeroDataList;
					list = list.OrderBy(f => f.createdAt).Select(f => f).Take(SaleHeroPageData.MaxSelectCount).ToList();
					break;
			}
			return list;
		}
	}


	public override void InitAsync(Action onComplete)
	{
		// This must run before SetData so that the panel's totals never include locked heroes.
		SaleHeroPageScene.saleHeroPageData.RemoveProtectedFromSelected();
		this.saleBottomPanel.SetData(SaleHeroPageScene.saleHeroPageData);
		// The sell button is enabled only on the Hero and Sale tabs, and OnChangeToggle repeats
		// this check.
		this.saleBottomPanel.SetButton((this.heroToggleManager.IsHeroSelected || this.heroToggleManager.IsSaleMaterialSelected));
		base.InitAsync(onComplete);
	}

	public override void BackPageScene()
	{
		base.BackPageScene();
		this.heroToggleManager.ResetToggleCount();
	}

	protected override void ReloadPlayerHeroListData(List<PlayerHeroData> playerHeroDatas = null)
	{
		List<PlayerHeroData> playerHeroDataList = null;
		if (this.heroToggleManager.IsAwakingMaterialSelected)
		{
			// Only the awaking tab supplies its own list; the other tabs pass null and leave the
			// choice to the base class.
			playerHeroDataList = BoxHelper.awakeMaterialBoxPlayerHeroDataList;
		}
		base.ReloadPlayerHeroListData(playerHeroDataList);
		this.UpdateHeroCountLabel();
		// Only the Hero tab rebinds the page's scroll view, and isRefineOn picks the ability grid
		// or the plain grid.
		if (this.heroToggleManager.SelectedToggle.myType == HeroToggleItem.tabSelectedType.Hero)
		{
			if (this.isRefineOn)
			{
				Singleton<SceneManager>.Instance.currentPageScene.SceneScrollView = this.heroAbilityGridContainer.scrollView;
			}
			else
			{
				Singleton<SceneManager>.Instance.currentPageScene.SceneScrollView = this.heroGridContainer.scrollView;
			}
		}
	}

	protected override void OnChangeToggle(bool forceSeparatoteView = false)
	{
		this.SaveLastToggleScroll();
		this.saleBottomPanel.SetButton(this.heroToggleManager.IsHeroSelected || this.heroToggleManager.IsSaleMaterialSelected);
		// The argument is always overwritten, so every tab other than Hero uses the separate
		// material view.
		forceSeparatoteView = !this.heroToggleManager.IsHeroSelected;
		this.isSeparatoteView = forceSeparatoteView;
		this.sortModePanel.ChangeTab(this.heroToggleManager.IsHeroSelected);
		this.ReloadPlayerHeroListData(null);
		// The count sprites are optional; when present, exactly one is shown, matching the view.
		if (null != this.heroCountSprite && null != this.materialCountSprite)
		{
			this.heroCountSprite.gameObject.SetActive(!this.isSeparatoteView);
			this.materialCountSprite.gameObject.SetActive(this.isSeparatoteView);
		}
		if (null != this.materialSelectItemController)
		{
			this.materialSelectItemController.Reset();
		}
		this.LoadNewToggleScroll(this.heroToggleManager.SelectedToggle);
	}

	protected override void ShowMaterialGridContainer()
	{
		base.ShowMaterialGridContainer();
		if (this.heroToggleManager.IsSaleMaterialSelected)
		{
			// The Sale and enhancement tabs use the material click path, but the awaking tab uses
			// the hero click path, so each awaking material is picked as an individual hero.
			this.heroMaterialGridContainer.SetDataList(this.saleMaterialDict, new Action<ListItemParam>(this.OnClickMaterialIcon), new Action<PlayerHeroGridIcon>(this.UpdateMaterialsItem));
		}
		else if (this.heroToggleManager.IsEnhancementMaterialSelected)
		{
			this.heroMaterialGridContainer.SetDataList(this.enhancementHeroTypeInMaterialPlayerHeroDataList, new Action<ListItemParam>(this.OnClickMaterialIcon), new Action<PlayerHeroGridIcon>(this.UpdateMaterialsItem));
		}
		else if (this.heroToggleManager.IsAwakingMaterialSelected)
		{
			this.heroMaterialGridContainer.SetDataList(this.awakePlayerHeroDataDict, new Action<ListItemParam>(this.OnClickHeroIcon), new Action<PlayerHeroGridIcon>(this.UpdatePlayerHeroGridIcon));
		}
		this.heroMaterialGridContainer.RecalculateAllItemPositionByWidget();
	}

	protected override void UpdateGridIcon(PlayerHeroGridIcon playerHeroGridIcon, PlayerHeroData playerHeroData)
	{
		base.UpdateGridIcon(playerHeroGridIcon, playerHeroData);
		// When the icon's hero id has entries in the material dictionary, the icon shows how many
		// copies are selected; otherwise its marker is cleared.
		if (SaleHeroPageScene.saleHeroPageData.materialDataDictionary.ContainsKey(playerHeroData.heroId))
		{
			var materialIndex = SaleHeroPageScene.saleHeroPageData.GetMaterialIndex(playerHeroGridIcon.playerHeroData);
			var heroCountString = string.Empty;
			heroCountString = SaleHeroPageScene.saleHeroPageData.materialDataDictionary[playerHeroData.heroId].Count.ToString();
			playerHeroGridIcon.SetSelectCountIndex(materialIndex, true, heroCountString);
		}
		else
		{
			playerHeroGridIcon.SetSelectCountIndex(0, false, string.Empty);
		}
	}

	/// <summary>
	/// そのスクロールビューを安定化させ、スクロールバーを適用させる
	/// </summary>
	/// <param name="listContainer">list container.</param>
	protected override IEnumerator Co_StabilizeAndLoadScrollbar(ItemContainerBase listContainer)
	{
		// Waiting until the end of the frame lets the layout settle before positions are reset.
		yield return YieldInstructionCache.WaitForEndOfFrame;
		listContainer.ResetPosition();
		if (listContainer is HeroGridContainer)
		{
			HeroGridContainer gridContainer = (HeroGridContainer)listContainer;
			gridContainer.ResetTarminatePosition();
		}
		else if (listContainer is HeroAbilityGridContainer)
		{
			HeroAbilityGridContainer gridContainer = (HeroAbilityGridContainer)listContainer;
			gridContainer.ResetTarminatePositionOrSetActiveOffIfNeeded();
			gridContainer.scrollView.UpdatePosition();
		}
		else if (listContainer is HeroMaterialGridContainer)
		{
			HeroMaterialGridContainer gridContainer = (HeroMaterialGridContainer)listContainer;
			gridContainer.ResetTarminatePositionOrSetActiveOffIfNeeded();
			gridContainer.scrollView.UpdatePosition();
		}
		// The scrollbar is hidden and the view reset when the content fits without scrolling.
		listContainer.scrollView.verticalScrollBar.alpha = (listContainer.scrollView.shouldMoveVertically ? 1 : 0);
		if (!listContainer.scrollView.shouldMoveVertically)
		{
			listContainer.scrollView.ResetPosition();
		}
		// The Sale tab always opens at the top, and the other tabs restore the saved global
		// scrollbar value.
		if (this.heroToggleManager.IsSaleMaterialSelected)
		{
			this.SceneScrollView.verticalScrollBar.value = 0;
		}
		else
		{
			this.SceneScrollView.verticalScrollBar.value = ScrollBarHelper.Instance.ScrollbarDictValue(ScrollBarHelper.GlobalKey);
		}
		this.SceneScrollView.OnScrollBar();
	}

	protected override void OnClickHeroIcon(PlayerHeroGridIcon playerHeroGridIcon)
	{
		base.OnClickHeroIcon(playerHeroGridIcon);
		PlayerHeroData playerHeroData = playerHeroGridIcon.playerHeroData;
		// The lock check comes before the cap check, so a locked hero always shows the lock
		// message.
		if (playerHeroData.isProtected)
		{
			MessageWindowScene.Open("注意", "ロックがかかっているため\n売却できません。", new Button.Params("OK"), null, null, null, false, false);
			return;
		}
		// The cap blocks only new picks; tapping an icon that is already selected still reaches
		// the removal branch below.
		if (!playerHeroGridIcon.IsSelected() && SaleHeroPageScene.saleHeroPageData.isMaxSelected)
		{
			MessageWindowScene.Open("注意", "1回の売却で選択できる\n素材数は50体迄です。", new Button.Params("OK"), null, null, null, false, false);
			return;
		}
		bool isDefaultState = playerHeroGridIcon.state == PlayerHeroGridIcon.State.Default;
		bool isNotSelected = !SaleHeroPageScene.saleHeroPageData.IsSelected(playerHeroData);
		bool isBelowMax = !SaleHeroPageScene.saleHeroPageData.isMaxSelected;
		// A tap adds only a Default-state icon that is unselected and under the cap; any other tap
		// removes the hero.
		if (isDefaultState && isNotSelected && isBelowMax)
		{
			SaleHeroPageScene.saleHeroPageData.AddHeroMaterial(playerHeroData);
		}
		else
		{
			SaleHeroPageScene.saleHeroPageData.RemoveHeroMaterial(playerHeroData);
		}
		this.RefreshDisplay();
		// The badge shows the count for the current tab only; see GetToggleCount.
		this.heroToggleManager.SetToggleCount(SaleHeroPageScene.saleHeroPageData.GetToggleCount(this.heroToggleManager.GetSelectType));
	}


	protected override void UpdatePlayerHeroGridIcon(PlayerHeroGridIcon playerHeroGridIcon)
	{
		playerHeroGridIcon.SetState(PlayerHeroGridIcon.State.Default);
		PlayerHeroData playerHeroData = playerHeroGridIcon.playerHeroData;
		// Heroes in any deck, locked heroes and helper deck heroes are masked, and the method
		// returns early, so they never get a selection index. If refine is on and the sort is
		// Ability, the level is shown instead.
		if (playerHeroData.isInAnyPlayerDeck || playerHeroData.isProtected || playerHeroData.isHelperDeckHero)
		{
			bool isOnAwakenGap = this.isRefineOn && AbstractHeroGridPageScene.heroListSortFilteringManager.sortParameter == SortParameter.Ability;
			playerHeroGridIcon.SetSortParameter(isOnAwakenGap ? SortParameter.Level : AbstractHeroGridPageScene.heroListSortFilteringManager.sortParameter, LevelParameterPanel.MainLabelShowType.Level);
			playerHeroGridIcon.SetState(PlayerHeroGridIcon.State.MaskedHeavy);
			return;
		}
		int materialIndex = SaleHeroPageScene.saleHeroPageData.GetMaterialIndex(playerHeroData);
		playerHeroGridIcon.SetSelectCountIndex(materialIndex, false, string.Empty);
		if (heroToggleManager.IsHeroSelected)
		{
			base.UpdatePlayerHeroGridIcon(playerHeroGridIcon);
		}
		else
		{
			if (heroToggleManager.IsAwakingMaterialSelected)
			{
				// On the awaking tab, the icon shows the Kizuna label in place of a sort value.
				playerHeroGridIcon.SetSortParameter(SortParameter.None, LevelParameterPanel.MainLabelShowType.Kizuna);
			}
		}
	}

	protected override void RefreshDisplay()
	{
		// The panel is updated from the sale data before the base class refreshes the grid.
		this.saleBottomPanel.SetData(SaleHeroPageScene.saleHeroPageData);
		base.RefreshDisplay();
	}

	protected override void OnClickMaterialIcon(PlayerHeroGridIcon playerHeroGridIcon)
	{
		base.OnClickMaterialIcon(playerHeroGridIcon);
		PlayerHeroData playerHeroData = playerHeroGridIcon.playerHeroData;
		List<PlayerHeroData> dataListByHeroId = PlayerHeroData.GetDataListByHeroId(playerHeroData.heroId);
		if (!SaleHeroPageScene.saleHeroPageData.IsSelected(playerHeroGridIcon.playerHeroData) && SaleHeroPageScene.saleHeroPageData.isMaxSelected)
		{
			MessageWindowScene.Open("注意", "1回の売却で選択できる\n素材数は50体迄です。", new Button.Params("OK"), null, null, null, false, false);
			return;
		}
		// A hero id with one copy toggles directly. With several copies, the picker opens only
		// when the icon is in the Default state; otherwise the tap does nothing.
		if (dataListByHeroId.Count == 1)
		{
			PlayerHeroData result = dataListByHeroId.First<PlayerHeroData>();
			if (!playerHeroGridIcon.IsSelected())
			{
				this.AddMaterialItem(result, playerHeroGridIcon);
			}
			else
			{
				this.RemoveMaterialItem(result, playerHeroGridIcon, true);
			}
		}
		else
		{
			if (playerHeroGridIcon.state == PlayerHeroGridIcon.State.Default)
			{
				base.SetSelectMaterialIcon(SaleHeroPageScene.saleHeroPageData, playerHeroGridIcon, dataListByHeroId, delegate(PlayerHeroData result)
				{
					this.AddMaterialItem(result, playerHeroGridIcon);
				}, delegate(PlayerHeroData result, bool removeFlag)
				{
					this.RemoveMaterialItem(result, playerHeroGridIcon, removeFlag);
				});
			}
		}
	}

	protected override void AddMaterialItem(PlayerHeroData addItem, PlayerHeroGridIcon onTapPlayerHeroGridIcon)
	{
		// AddMaterial ignores the item once the cap is reached, but the badge is still recomputed.
		SaleHeroPageScene.saleHeroPageData.AddMaterial(addItem);
		this.heroToggleManager.SetToggleCount(SaleHeroPageScene.saleHeroPageData.GetToggleCount(this.heroToggleManager.GetSelectType));
		base.AddMaterialItem(addItem, onTapPlayerHeroGridIcon);
	}

	protected override void RemoveMaterialItem(PlayerHeroData addItem, PlayerHeroGridIcon onTapPlayerHeroGridIcon, bool isRemove)
	{
		// When isRemove is false, the sale data is left unchanged and only the badge and the base
		// state update.
		if (isRemove)
		{
			SaleHeroPageScene.saleHeroPageData.RemoveMaterial(addItem);
		}
		this.heroToggleManager.SetToggleCount(SaleHeroPageScene.saleHeroPageData.GetToggleCount(this.heroToggleManager.GetSelectType));
		base.RemoveMaterialItem(addItem, onTapPlayerHeroGridIcon, isRemove);
	}

	private void CallDeckSale()
	{
		// For example, ids 11 and 12 are sent as "11,12".
		var saleHeroIds = SaleHeroPageScene.saleHeroPageData.saleHeroIdsCsv;
		DeckServiceGenerated.New().Sell(saleHeroIds, delegate(Niku.Models.Data.Response.SellResponse response)
		{
			// The selection is cleared first, then the page and box caches, so that the tab reload
			// in OnChangeToggle rebuilds the lists without the sold heroes.
			SaleHeroPageScene.saleHeroPageData.ResetSelectItems();
			ClearCache();
			BoxHelper.ClearCache();
			RefreshDisplay();
			Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_93, 1f);
			this.heroToggleManager.ResetToggleCount();
			this.OnChangeToggle(false);
		});
	}

	public void OnClickClearButton()
	{
		// With nothing selected, a message is shown and the caches and badge are left unchanged.
		if (SaleHeroPageScene.saleHeroPageData.selectedCount == 0)
		{
			MessageWindowScene.Open("注意", "\n対象の超人がいません。", new Button.Params("OK"), null, null, null, false, false);
			return;
		}
		this.ClearCache();
		SaleHeroPageScene.saleHeroPageData.ResetSelectItems();
		this.heroToggleManager.ResetToggleCount();
		this.RefreshDisplay();
	}

	public void OnClickBulkSaleButton()
	{
		// The Hero tab hands selection to SaleBulkWindowScene. The other tabs open a confirm
		// window with getBulkSaleTargetList, which is read twice here and rebuilt on each read.
		if (this.heroToggleManager.IsHeroSelected)
		{
			SaleBulkWindowScene.Open(this.heroToggleManager.GetSelectType, SaleHeroPageScene.saleHeroPageData, delegate
			{
				this.heroMaterialGridContainer.UpdateAllIcon();
				this.heroToggleManager.SetToggleCount(SaleHeroPageScene.saleHeroPageData.GetToggleCount(this.heroToggleManager.GetSelectType));
				this.RefreshDisplay();
				this.ClearCache();
				BoxHelper.ClearCache();
			});
		}
		else
		{
			if (this.getBulkSaleTargetList.Count() == 0)
			{
				MessageWindowScene.Open("注意", "\n対象の超人がいません。", new Button.Params("OK"), null, null, null, false, false);
			}
			else
			{
				SaleBulkConfirmWindowScene.Open(SaleHeroPageScene.saleHeroPageData, this.getBulkSaleTargetList, delegate
				{
					this.heroMaterialGridContainer.UpdateAllIcon();
					this.RefreshDisplay();
					this.heroToggleManager.SetToggleCount(SaleHeroPageScene.saleHeroPageData.GetToggleCount(this.heroToggleManager.GetSelectType));
					this.ClearCache();
					BoxHelper.ClearCache();
				}, false);
			}
		}
	}

	public void OnClickDecideButton()
	{
		// The reserved-hero check runs before the confirmation window, which opens from its
		// callback.
		LocalNotificationHelper.CheckReservedHero(SaleHeroPageScene.saleHeroPageData.allSelectItems, delegate
		{
			this.ShowConfirmWindow();
		}, "売却");
	}

	private void ShowConfirmWindow()
	{
		// Confirming in this window calls CallDeckSale, and the sale request is sent only from
		// there.
		SaleHeroConfirmWindowScene.Open(
			SaleHeroPageScene.saleHeroPageData, 
			delegate{
				CallDeckSale();
			}, null, false);
	}
}
