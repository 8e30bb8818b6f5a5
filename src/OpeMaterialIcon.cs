/*
 * Shows one equipment material as a hero icon with a kizuna value, masked when none of the
 * material is held. A selected player hero with a nonzero heroId overrides the material's own hero
 * and kizuna, and the same test decides whether a long press opens the collection or the
 * player-hero detail page. A tap passes the material and selected hero to the callback given to
 * SetIcon, or shows an error when the material has no candidate heroes.
 */
using UnityEngine;
using Niku.Models.Data;
using System;

public class OpeMaterialIcon : Beltelio.Scene.BaseScript {
	[SerializeField] private HeroIcon heroIcon;
	[SerializeField] private UILabel amountLabel;
	[SerializeField] private UILabel requiredAmountLabel;
	[SerializeField] private UILabel kizunaLabel;
	[SerializeField] private GameObject mask;
	private int heroId;
	private int kizuna;
	private EquipmentMaterialData equipmentMaterialData;
	protected PlayerHeroData selectedPlayerHeroData;
	private Action<EquipmentMaterialData, PlayerHeroData> onClickMaterialIcon;

	public void SetIcon(EquipmentMaterialData equipmentMaterial, PlayerHeroData playerHeroData = null, 
		Action<EquipmentMaterialData, PlayerHeroData> onClickMaterialIcon = null) {
		
		selectedPlayerHeroData = playerHeroData;
		this.onClickMaterialIcon = onClickMaterialIcon;
			
		equipmentMaterialData = equipmentMaterial;
		heroId = equipmentMaterial.heroId;
		kizuna = equipmentMaterial.kizuna;
		// A hero whose heroId is 0 is treated the same as no selection.
		if(selectedPlayerHeroData != null && selectedPlayerHeroData.heroId != 0) {
			kizuna = selectedPlayerHeroData.kizuna;
			heroId = playerHeroData.heroId;
		}
		heroIcon.SetHeroData(HeroData.GetDataById(heroId));
		// All three labels are cleared, but only kizunaLabel is refilled, so both amount labels
		// stay empty.
		kizunaLabel.text = string.Empty;
		amountLabel.text = string.Empty;
		requiredAmountLabel.text = string.Empty;
		kizunaLabel.text = string.Format("絆{0}",kizuna);
		// The mask appears only when haveAmount is exactly 0.
		var isEmptyMaterial = equipmentMaterial.haveAmount == 0;
		mask.SetActive(isEmptyMaterial);		
	}
	
	public virtual void OnLongPressHeroIcon() {
		ShowHeroDetail();
	}
	
	public virtual void OnClickHeroIcon() {
		// An empty playerHeroCostList means no owned hero can serve as this material, so an error
		// window is shown instead of the callback.
		if(equipmentMaterialData.playerHeroCostList.Count == 0) 
			MessageWindowScene.Open("エラー", "当該の素材を所持しておりません。",
				new Button.Params("閉じる"));
		else onClickMaterialIcon.Call(equipmentMaterialData, selectedPlayerHeroData);
	}
	
	private void ShowHeroDetail() {
		if(selectedPlayerHeroData == null || selectedPlayerHeroData.heroId == 0) {
			// Find returns null when no collection entry has this heroId.
			var data = PlayerHeroData.GetCollectionHeroDataList().Find(aData => aData.heroId == heroId);
			HeroDetailPageScene.Show(data, HeroDetailPageMode.HeroCollection);
		} else {
			HeroDetailPageScene.Show(selectedPlayerHeroData, HeroDetailPageMode.PlayerHero);
		}
	}

}
