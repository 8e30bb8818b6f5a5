/*
 * Hero-grid page for picking the base hero of an operation. Only normal-bonus heroes of rarity 4
 * or higher with at least one initial equipment slot are offered, and the sort panel's count
 * follows that same list. Picking a hero starts a fresh OperationSectionData holding that hero and
 * moves on to item selection. If the hero's equipment list is already at its maximum, a
 * confirmation window is shown first.
 */
using System;
using Niku.Models.Data;
using System.Collections.Generic;

public class OperationHeroSelectPageScene : AbstractHeroGridPageScene {

	public override string pageCode { get { return "ope-a002"; } }
	
	public override Type defaultGroupScene { get { return typeof(HeroGroupScene); }  }
	
	public override Type defaultTransitionSource { get { return typeof(HeroMenuPageScene); } }
	
	public override string pageTitle { get { return "ベース選択"; } }
	
	public override void StartScene() {
		base.StartScene();
		heroGridContainer.scrollView.verticalScrollBar.gameObject.SetActive(true);
	}
	
	protected override List<PlayerHeroData> filteredPlayerHeroData {
		get { return heroListSortFilteringManager.SortFilteringPlayerHeroDataList(targetPlayerHeroDataList); }
	}
	
	/// <summary>
	/// Rebuilt from PlayerHeroData.GetDataList() on every access, so it reflects current player
	/// data.
	/// </summary>
	private List<PlayerHeroData> targetPlayerHeroDataList {
		get {
			var dataList = PlayerHeroData.GetDataList().FindAll(aHero => 
				aHero.heroData.bonusType == HeroData.BonusType.Normal && aHero.rarity >= 4 && aHero.heroData.initEquipmentSlotCount > 0);

			return dataList;
		}
	}
	
	private OperationSectionData operationSectionData {
		get { return SceneRoot.sectionDataManager.operationSectionData; }
	}

	/// <summary>
	/// The incoming list is ignored, and the sort panel's maximum and hero list are set from the
	/// filtered target list.
	/// </summary>
	protected override void ReloadPlayerHeroListData(List<PlayerHeroData> playerHeroDatas) {
		var playerHeroDataTargetList = targetPlayerHeroDataList;
		base.ReloadPlayerHeroListData(null);
		sortModePanel.maxCountNumber = playerHeroDataTargetList.Count;
		sortModePanel.playerHeroList = playerHeroDataTargetList;
		UpdateHeroCountLabel();
	}		
	
	protected override void OnClickHeroIcon(PlayerHeroGridIcon playerHeroGridIcon) {
		base.OnClickHeroIcon(playerHeroGridIcon);
		var playerHeroData = playerHeroGridIcon.playerHeroData;

		// A hero whose item count equals its maximum needs confirmation; Cancel does nothing and
		// OK continues as usual.
		if (playerHeroData.equipmentItemList.Count == playerHeroData.maxEquipmentCount) {
			MessageWindowScene.Open("確認", "アイテムの装着上限に達しています。\nオペを開始してよろしいですか？",
				new Button.Params("キャンセル", null),
				new Button.Params("OK", () => {
					InitOperationSectionData(playerHeroData);
				}));
			return;
		}
		InitOperationSectionData(playerHeroData);
	}

	private void InitOperationSectionData(PlayerHeroData selectedPlayerHeroData) {
		// Replaces the whole section data, so earlier selections are dropped. It must be assigned
		// before the hero, because operationSectionData reads from the manager.
		SceneRoot.sectionDataManager.operationSectionData = new OperationSectionData();
		operationSectionData.selectedPlayerHeroData = selectedPlayerHeroData;
		ChangePageSceneWithSlideFade<OperationItemSelectPageScene>();
	}
}
