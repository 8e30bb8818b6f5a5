/*
 * Drives a grid page that switches between hero grids and a material grid according to the
 * selected toggle tab. Material lists are built lazily from BoxHelper and HeroData and kept in
 * fields until ClearCache resets them, which StartScene triggers when BoxHelper.isClearCacheFlag
 * is set. A toggle change runs OnChangeToggle: it saves the outgoing tab's scroll position,
 * decides whether the separate material view applies, reloads and relabels the grid, and restores
 * the incoming tab's scroll position. Tapping a material icon opens the shared select controller
 * at that icon, and each add or remove redraws the icon and refreshes the grids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Beltelio;
using Niku.Models.Data;
using UnityEngine;

public class AbstractMaterialBoxGridPageScene : AbstractHeroGridPageScene
{
	protected const string SAME_HERO = "絆値をあげる超人";

	protected const string OTHER_HERO = "その他の超人";

	protected const string SALE_HERO = "売却素材";

	protected const string OTHER = "その他";

	[SerializeField]
	protected HeroMaterialGridContainer _heroMaterialGridContainer;

	[SerializeField]
	protected MaterialSelectItemController materialSelectItemController;

	[SerializeField]
	protected GameObject materialBackShield;

	/// <summary>
	/// Container of the active tab, set by SetScrollBarByContainer; LoadNewToggleScroll copies it
	/// into LastGridContainer so the next save reads the tab being left.
	/// </summary>
	protected ItemContainerBase CurrentContainer;

	[SerializeField]
	protected UISprite heroCountSprite;

	[SerializeField]
	protected UISprite materialCountSprite;

	/// <summary>
	/// True when the material grid replaces the hero grids; set in OnChangeToggle and read by
	/// ReloadPlayerHeroListData.
	/// </summary>
	protected bool isSeparatoteView;

	/// <summary>
	/// The caches below are filled lazily by the properties that follow and are reset together by
	/// ClearCache.
	/// </summary>
	protected Dictionary<int, List<PlayerHeroData>> _awakeMaxPlayerHeroDataDict;

	protected Dictionary<string, List<PlayerHeroData>> _trainingMaterialHeroDicionary = new Dictionary<string, List<PlayerHeroData>>();

	protected Dictionary<string, List<PlayerHeroData>> _awakeBaseHeroMatchPlayerHeroDataDict = new Dictionary<string, List<PlayerHeroData>>();

	protected Dictionary<string, List<PlayerHeroData>> _saleTypeNameInPlayerHeroDataList = new Dictionary<string, List<PlayerHeroData>>();

	protected Dictionary<int, List<PlayerHeroData>> _enhancementHeroTypeInMaterialPlayerHeroDataList = new Dictionary<int, List<PlayerHeroData>>();

	protected List<PlayerHeroData> _materialBaseNotStatusMaxPlayerHeroDataList;

	protected virtual HeroMaterialGridContainer heroMaterialGridContainer
	{
		get
		{
			return _heroMaterialGridContainer;
		}
	}

	protected Dictionary<int, List<PlayerHeroData>> awakePlayerHeroDataDict
	{
		get
		{
			if (_awakeMaxPlayerHeroDataDict == null)
			{
				// Groups the awake material box entries by hero type in ascending key order; built
				// once and reused until ClearCache sets the field back to null.
				_awakeMaxPlayerHeroDataDict = BoxHelper.awakeMaterialBoxPlayerHeroDataList.GroupBy((PlayerHeroData f) => f.heroData.type).OrderBy((IGrouping<int, PlayerHeroData> f) => f.Key)
					.ToDictionary((IGrouping<int, PlayerHeroData> f) => f.Key, (IGrouping<int, PlayerHeroData> f) => f.ToList());
			}
			return _awakeMaxPlayerHeroDataDict;
		}
	}

	protected Dictionary<string, List<PlayerHeroData>> saleMaterialDict
	{
		get
		{
			// Emptiness, not null, marks this cache as unbuilt; one entry is always added, so even
			// an empty sale list is built only once until ClearCache.
			if (!_saleTypeNameInPlayerHeroDataList.Any())
			{
				List<HeroData> source = (from f in HeroData.GetDataList()
					where f.isSaleHero
					select f).ToList();
				List<PlayerHeroData> saleMaterialList = PlayerHeroData.GetSaleMaterialList(source);
				saleMaterialList.Sort(BoxHelper.CompareSaleMaterial);
				// The key matches SALE_HERO's value, so the built dictionary holds a single group.
				_saleTypeNameInPlayerHeroDataList.Add("売却素材", new List<PlayerHeroData>(saleMaterialList));
			}
			return _saleTypeNameInPlayerHeroDataList;
		}
	}

	protected List<PlayerHeroData> sameAwakePlayerHeroList
	{
		get
		{
			// Not cached: the box list is filtered on each access by the heroId of the current
			// base hero in heroTrainSectionData.
			return BoxHelper.awakeMaterialBoxPlayerHeroDataList.Where((PlayerHeroData f) => f.heroId == heroTrainSectionData.basePlayerHeroData.heroId).ToList();
		}
	}

	protected List<PlayerHeroData> materialBaseNotStatusMaxPlayerHeroDataList
	{
		get
		{
			if (_materialBaseNotStatusMaxPlayerHeroDataList == null)
			{
				// Drops an entry only when both its kizuna level and its status are at max; a
				// status-max hero whose kizuna is not max stays in.
				_materialBaseNotStatusMaxPlayerHeroDataList = (from f in BoxHelper.awakeMaterialBoxPlayerHeroDataList
					where !f.isCurrentLevelKizunaMax || !f.isStatusMax
					select f).ToList();
			}
			return _materialBaseNotStatusMaxPlayerHeroDataList;
		}
	}

	protected Dictionary<int, List<PlayerHeroData>> enhancementHeroTypeInMaterialPlayerHeroDataList
	{
		get
		{
			// Unlike the sale cache, this stays empty and is rebuilt on every access when no
			// enhancement materials exist.
			if (!_enhancementHeroTypeInMaterialPlayerHeroDataList.Any())
			{
				List<HeroData> source = (from f in HeroData.GetDataList()
					where f.isEnhancementMaterial
					select f).ToList();
				List<PlayerHeroData> enhancementMaterialList = PlayerHeroData.GetEnhancementMaterialList(source);
				List<PlayerHeroData> list2 = (from f in enhancementMaterialList
					where f.heroData.isEnhancementNotOtherMaterial
					select f).ToList();
				IEnumerable<PlayerHeroData> enumerable = from f in enhancementMaterialList
					where f.heroData.isAllOtherMaterial
					select f;
				// Type groups come in ascending type order, each sorted with
				// CompareEnhancementMaterial; the all-other materials keep their original order.
				_enhancementHeroTypeInMaterialPlayerHeroDataList = (from f in list2.GroupBy((PlayerHeroData f) => f.heroData.type).OrderBy((IGrouping<int, PlayerHeroData> f) => f.Key)
					select f).ToDictionary((IGrouping<int, PlayerHeroData> f) => f.Key, delegate(IGrouping<int, PlayerHeroData> f)
				{
					List<PlayerHeroData> list3 = f.ToList();
					list3.Sort(BoxHelper.CompareEnhancementMaterial);
					return list3;
				});
				// The all-other group is added under key 10 after the type groups, and only when
				// it has entries.
				if (enumerable.Count() != 0)
				{
					_enhancementHeroTypeInMaterialPlayerHeroDataList.Add(10, enumerable.ToList());
				}
			}
			return _enhancementHeroTypeInMaterialPlayerHeroDataList;
		}
	}

	protected virtual void AddMaterialItem(PlayerHeroData addItem, PlayerHeroGridIcon onTapPlayerHeroGridIcon)
	{
		// The label is updated from the tapped icon's hero before that icon and the whole material
		// grid are redrawn.
		materialSelectItemController.SetHeroTypeCountLabel(onTapPlayerHeroGridIcon.playerHeroData);
		UpdateGridIcon(onTapPlayerHeroGridIcon, addItem);
		RefreshDisplay();
	}

	protected virtual void RemoveMaterialItem(PlayerHeroData addItem, PlayerHeroGridIcon onTapPlayerHeroGridIcon, bool isRemove)
	{
		materialSelectItemController.SetHeroTypeCountLabel(onTapPlayerHeroGridIcon.playerHeroData);
		UpdateGridIcon(onTapPlayerHeroGridIcon, addItem);
		RefreshDisplay();
	}

	protected override void SetGridDisplay(List<HeroAbilityGridContainer.GridParameter> gridList)
	{
		// Hides the material grid's parent so only the grid the base class shows is visible.
		heroMaterialGridContainer.transform.parent.gameObject.SetActive(false);
		base.SetGridDisplay(gridList);
	}

	protected virtual void ShowMaterialGridContainer()
	{
		// Material view: both hero grids are hidden and the material grid's parent is shown.
		heroGridContainer.transform.parent.gameObject.SetActive(false);
		heroAbilityGridContainer.transform.parent.gameObject.SetActive(false);
		heroMaterialGridContainer.transform.parent.gameObject.SetActive(true);
	}

	protected override void OnClickMaterialIcon(PlayerHeroGridIcon playerHeroGridIcon)
	{
		base.OnClickMaterialIcon(playerHeroGridIcon);
	}

	public override void StartScene()
	{
		base.StartScene();
		// Both sprites must be assigned; exactly one is shown, the hero sprite on the hero tab and
		// the material sprite otherwise.
		if (heroCountSprite != null && materialCountSprite != null)
		{
			heroCountSprite.gameObject.SetActive(heroToggleManager.IsHeroSelected);
			materialCountSprite.gameObject.SetActive(!heroToggleManager.IsHeroSelected);
		}
		// The flag is consumed here so the caches are rebuilt once from current box data.
		if (BoxHelper.isClearCacheFlag)
		{
			ClearCache();
			BoxHelper.isClearCacheFlag = false;
		}
		// Starting on a material tab takes the same path as a toggle change so the material view
		// and its scroll are set up.
		if (!heroToggleManager.IsHeroSelected)
		{
			OnChangeToggle(false);
		}
	}

	public override void TermAsync(Action onComplete)
	{
		// Returns the sort panel to its hero-tab mode before the base teardown.
		sortModePanel.ChangeTab(true);
		base.TermAsync(onComplete);
	}

	public override void InitAsync(Action onComplete)
	{
		ClearLastToggleScrollCache();
		// Removing before adding keeps a single subscription when InitAsync runs more than once.
		heroToggleManager.onChangeToggle -= (Action<bool>)OnChangeToggle;
		heroToggleManager.onChangeToggle += (Action<bool>)OnChangeToggle;
		base.InitAsync(onComplete);
	}

	public override void SetScrollBar()
	{
		LoadNewToggleScroll(heroToggleManager.SelectedToggle);
	}

	protected override void ReloadPlayerHeroListData(List<PlayerHeroData> playerHeroDatas = null)
	{
		// All three grids are emptied first; in the separate view only the material container is
		// shown and the base reload is skipped.
		heroGridContainer.Clear();
		heroAbilityGridContainer.Clear();
		heroMaterialGridContainer.Clear();
		if (isSeparatoteView)
		{
			ShowMaterialGridContainer();
			return;
		}
		base.ReloadPlayerHeroListData(playerHeroDatas);
	}

	protected override void ShowNormalGridContainer(List<PlayerHeroData> playerHeroDataList)
	{
		heroMaterialGridContainer.transform.parent.gameObject.SetActive(false);
		base.ShowNormalGridContainer(playerHeroDataList);
	}

	protected override void RefreshDisplay()
	{
		heroMaterialGridContainer.UpdateAllIcon();
		base.RefreshDisplay();
	}

	protected override void UpdateHeroCountLabel()
	{
		if (!(heroCountLabel == null))
		{
			int boxCount = 0;
			int boxCapacity = 0;
			// Material tabs share BattleValueData.materialMaxValue as capacity, while the hero tab
			// replaces both count and capacity; if no tab check matches, the count stays 0.
			boxCapacity = BattleValueData.materialMaxValue;
			if (heroToggleManager.IsHeroSelected)
			{
				boxCount = GetPlayerHeroDataList().Count();
				boxCapacity = SceneRoot.playerDataManager.playerData.heroCapacity;
			}
			else if (heroToggleManager.IsAwakingMaterialSelected)
			{
				boxCount = BoxHelper.awakeMaterialBoxCount;
			}
			else if (heroToggleManager.IsEnhancementMaterialSelected)
			{
				boxCount = BoxHelper.enhancementMaterialBoxCount;
			}
			else if (heroToggleManager.IsSaleMaterialSelected)
			{
				boxCount = BoxHelper.saleMaterialBoxCount;
			}
			heroCountLabel.text = boxCount + " / " + boxCapacity;
			// Red only when over capacity: 101 / 100 is red, 100 / 100 is white.
			heroCountLabel.color = ((boxCount <= boxCapacity) ? Color.white : Color.red);
		}
	}

	public override void BackPageScene()
	{
		base.BackPageScene();
		if (materialSelectItemController != null)
		{
			materialSelectItemController.Reset();
		}
	}

	protected void SetSelectMaterialIcon(AbstractSectionData sectionData, PlayerHeroGridIcon playerHeroIcon, List<PlayerHeroData> playerHeroDataList, Action<PlayerHeroData> onClickPlusButton = null, Action<PlayerHeroData, bool> onClickMinusButton = null)
	{
		if (materialBackShield != null)
		{
			materialBackShield.SetActive(true);
		}
		// The material grid is positioned at the tapped icon, then the controller gets the list,
		// the toggle index from heroToggleManager.GetSelectIndex and the optional plus and minus
		// handlers.
		heroMaterialGridContainer.SetPosition(playerHeroIcon.transform);
		materialSelectItemController.SetData(sectionData, playerHeroIcon, playerHeroDataList, heroToggleManager.GetSelectIndex, onClickPlusButton, onClickMinusButton);
	}

	protected virtual void OnChangeToggle(bool forceSeparatoteView = false)
	{
		// Must run before the view switches, while currentToggle and LastGridContainer still describe the
		// outgoing tab.
		SaveLastToggleScroll();
		// Must be set before ReloadPlayerHeroListData, which reads it to choose between the
		// material view and the base reload.
		isSeparatoteView = (forceSeparatoteView || (null != heroToggleManager && !heroToggleManager.IsHeroSelected));
		if (heroCountSprite != null && materialCountSprite != null)
		{
			heroCountSprite.gameObject.SetActive(heroToggleManager.IsHeroSelected);
			materialCountSprite.gameObject.SetActive(!heroToggleManager.IsHeroSelected);
		}
		if (materialBackShield != null)
		{
			// Hides the shield shown by SetSelectMaterialIcon, together with the controller reset
			// below.
			materialBackShield.SetActive(false);
		}
		ReloadPlayerHeroListData();
		UpdateHeroCountLabel();
		sortModePanel.ChangeTab(null != heroToggleManager && heroToggleManager.IsHeroSelected);
		if (materialSelectItemController != null)
		{
			materialSelectItemController.Reset();
		}
		// Runs last so currentToggle and LastGridContainer move to the incoming tab only after the
		// save above.
		LoadNewToggleScroll(heroToggleManager.SelectedToggle);
	}

	protected override void OnSortParameterChange()
	{
		OnChangeToggle();
		LoadNewToggleScroll(heroToggleManager.SelectedToggle);
	}

	protected void ClearCache()
	{
		// Null-checked caches go back to null and emptiness-checked ones get new empty
		// dictionaries, so every property rebuilds on its next access.
		cachedFilteredPlayerHeroData = null;
		_awakeBaseHeroMatchPlayerHeroDataDict = new Dictionary<string, List<PlayerHeroData>>();
		_enhancementHeroTypeInMaterialPlayerHeroDataList = new Dictionary<int, List<PlayerHeroData>>();
		_saleTypeNameInPlayerHeroDataList = new Dictionary<string, List<PlayerHeroData>>();
		_trainingMaterialHeroDicionary = new Dictionary<string, List<PlayerHeroData>>();
		_materialBaseNotStatusMaxPlayerHeroDataList = null;
		_awakeMaxPlayerHeroDataDict = null;
	}

	protected override void SaveLastToggleScroll()
	{
		if (currentToggle != null)
		{
			// The key joins page title and tab text, so each page and tab pair keeps its own
			// scroll position.
			ScrollBarHelper.GlobalKey = pageTitle + currentToggle.text;
			ScrollBarHelper.Instance.SaveScrollToDict(ScrollBarHelper.GlobalKey, LastGridContainer.scrollView.verticalScrollBar.value);
		}
	}

	protected override void LoadNewToggleScroll(Toggle selectedToggle)
	{
		// Reads the tab from heroToggleManager; the saved value is applied now and again after the
		// coroutine's end-of-frame wait, once the container layout is reset.
		ScrollBarHelper.GlobalKey = pageTitle + heroToggleManager.SelectedToggle.text;
		SetScrollBarByContainer();
		StartCoroutine(Co_StabilizeAndLoadScrollbar(CurrentContainer));
		SceneScrollView.verticalScrollBar.value = ScrollBarHelper.Instance.ScrollbarDictValue(ScrollBarHelper.GlobalKey);
		SceneScrollView.OnScrollBar();
		currentToggle = heroToggleManager.SelectedToggle;
		LastGridContainer = CurrentContainer;
	}

	protected override void SetScrollBarByContainer()
	{
		// The hero tab uses the ability grid while refine is on and the plain grid otherwise;
		// every other tab uses the material grid.
		if (heroToggleManager.SelectedToggle.myType == HeroToggleItem.tabSelectedType.Hero)
		{
			if (isRefineOn)
			{
				CurrentContainer = heroAbilityGridContainer;
			}
			else
			{
				CurrentContainer = heroGridContainer;
			}
		}
		else
		{
			CurrentContainer = heroMaterialGridContainer;
		}
		Singleton<SceneManager>.Instance.currentPageScene.SceneScrollView = CurrentContainer.scrollView;
		// Kept hidden until Co_StabilizeAndLoadScrollbar decides whether the content scrolls.
		Singleton<SceneManager>.Instance.currentPageScene.SceneScrollView.verticalScrollBar.alpha = 0f;
	}

	protected virtual System.Collections.IEnumerator Co_StabilizeAndLoadScrollbar(ItemContainerBase listContainer)
	{
		// Waiting to the end of the frame lets the container lay out its new items before
		// positions and scroll bar visibility are computed.
		yield return YieldInstructionCache.WaitForEndOfFrame;
		listContainer.ResetPosition();
		listContainer.ResetTarminatePosition();
		// The bar shows only when the content can move vertically; otherwise the scroll view is
		// reset to its start.
		listContainer.scrollView.verticalScrollBar.alpha = ((!listContainer.scrollView.shouldMoveVertically) ? 0 : 1);
		if (!listContainer.scrollView.shouldMoveVertically)
		{
			listContainer.scrollView.ResetPosition();
		}
		SceneScrollView.verticalScrollBar.value = ScrollBarHelper.Instance.ScrollbarDictValue(ScrollBarHelper.GlobalKey);
		SceneScrollView.OnScrollBar();
	}

	protected void ClearLastToggleScrollCache()
	{
		// Clearing currentToggle makes the first SaveLastToggleScroll after init a no-op instead of saving a
		// stale tab.
		currentToggle = null;
		LastGridContainer = null;
	}

	public override void OnDestroy()
	{
		if (materialSelectItemController != null)
		{
			// The select controller is reset before the base teardown.
			materialSelectItemController.Reset();
		}
		base.OnDestroy();
	}
}
