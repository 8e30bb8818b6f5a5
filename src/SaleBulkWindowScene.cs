/*
 * Offers bulk-sale selection. getTargetList builds candidates from the hero box, a rarity button
 * filters them, and the result goes to the confirmation window while this one closes. Two toggles
 * decide whether heroes used as awakening or equipment materials remain candidates, and both reset
 * to off on every InitWithParam.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Niku.Models.Data;
using UnityEngine;

public class SaleBulkWindowScene: WindowSceneRoot
{
	[SerializeField]
	private UIToggle kizunaAwakeHeroToggle;
	[SerializeField]
	private UIToggle opeMaterialHeroToggle;

	new public class SceneParams: SceneParamsBase
	{
		public SaleHeroPageData saleHeroPageData;
		public HeroToggleItem.tabSelectedType type = HeroToggleItem.tabSelectedType.Sale;
		public Action onOkClick;
	}

	new private SceneParams sceneParams
	{
		get { return (SceneParams) _sceneParamsBase; }
		set { _sceneParamsBase = value; }
	}

	private bool isKizunaAwakeOption
	{
		get { return kizunaAwakeHeroToggle.value; }
	}

	private bool isOpeMaterialOption
	{
		get { return opeMaterialHeroToggle.value; }
	}

	/// <summary>
	/// Copies the box list so RemoveAll leaves BoxHelper's list untouched. Deck, helper-deck and
	/// protected heroes are always dropped.
	/// </summary>
	private List<PlayerHeroData> getTargetList
	{
		get
		{
			// デッキ・助っ人デッキに編成されておらず、プロテクトもない
			var playerHeroDataList = new List<PlayerHeroData>(BoxHelper.heroBoxPlayerHeroDataList);
			playerHeroDataList.RemoveAll(f => f.isInAnyPlayerDeck || f.isProtected || f.isHelperDeckHero);

			// 絆覚醒素材チェックONならここでは除外しない
			if (!isKizunaAwakeOption)
			{
				var kizunaEvelutionHeroIdList = KizunaEvolutionMaterialData.GetDataListByHeroId();
				playerHeroDataList.RemoveAll(f => kizunaEvelutionHeroIdList.Contains(f.heroData.id));
			}

			// オペ素材チェックONならここでは除外しない
			if (!isOpeMaterialOption)
			{
				var opeHeroIdList = EquipmentMaterialData.GetDataListByHeroIdList();
				playerHeroDataList.RemoveAll(f => opeHeroIdList.Contains(f.heroData.id));
			}

			// Sorts by ascending rarity and keeps at most 50 before the caller filters by rarity,
			// e.g. 70 eligible heroes yield the 50 of lowest rarity.
			playerHeroDataList
				= playerHeroDataList.OrderBy(f => f.rarity)
					.Select(f => f).Take(50).ToList();

			return playerHeroDataList;
		}
	}

	public override void InitWithParam (object sceneParams)
	{
		this.sceneParams = (SceneParams)sceneParams;
		kizunaAwakeHeroToggle.value = false;
		opeMaterialHeroToggle.value = false;
	}

	public void OnClick3orLess ()
	{
		var playerHeroDataList = getTargetList.Where(f => f.isRarity3orLess).ToList();
		ClickAction(playerHeroDataList);
	}


	public void OnClick4orLess ()
	{
		var playerHeroDataList = getTargetList.Where(f => f.isRarity4orLess).ToList();
		ClickAction(playerHeroDataList);
	}

	/// <summary>
	/// Calls OnClose and then invokes onCloseComplete directly rather than going through Close.
	/// </summary>
	public void OnClickCancel ()
	{
		OnClose();
		_sceneParamsBase.onCloseComplete.Call();
	}

	/// <summary>
	/// On an empty list the notice is shown and this window closes without opening the
	/// confirmation.
	/// </summary>
	private void ClickAction (List<PlayerHeroData> playerHeroDataList)
	{
		// エラー時は何もしない
		if (IsError(playerHeroDataList))
		{
			Close();
			return;
		}

		SaleBulkConfirmWindowScene.Open(sceneParams.saleHeroPageData, playerHeroDataList, sceneParams.onOkClick);
		Close();
	}

	/// <summary>
	/// Only an empty list counts as an error, and it shows its own message window.
	/// </summary>
	private bool IsError(List<PlayerHeroData> playerHeroDataList)
	{
		if(playerHeroDataList.Count() == 0)
		{
			MessageWindowScene.Open("注意", "\n対象の超人がいません。", new Button.Params("OK", null));
			return true;
		}

		return false;
	}

	public static void Open(HeroToggleItem.tabSelectedType type,SaleHeroPageData saleHeroPageData,Action onOkClick)
	{
		var param = new SceneParams();
		param.type = type;
		param.saleHeroPageData = saleHeroPageData;
		param.onOkClick = onOkClick;

		SceneRoot.sceneManager.AddScene<SaleBulkWindowScene>(sceneParam : param);
	}
}
