/*
 * Shows a kizuna evolution: the hero from kizunaEvolutionHeroData in baseHeroIcon, and each
 * material hero with its kizuna cost in an icon grid. Material icons are all hidden first, then
 * filled through a slot map. The vertical offset of the material group depends on how many
 * materials there are.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Beltelio;
using Niku.Models.Data;
using UnityEngine;

public class KakuseiDetailItemPanel : MonoBehaviour {

	[SerializeField]
	List<HeroIcon> heroIcons;

	[SerializeField]
	List<UILabel> kizunaLabels;

	[SerializeField]
	HeroIcon baseHeroIcon;

	[SerializeField]
	Transform materialHeroIconParent;

	// 絆消費が二行になるかどうか
	public bool is2Lines = false;

	/// <summary>
	/// 表示を更新する
	/// </summary>
	public void UpdateDisplay(KizunaEvolutionData kizunaEvolutionData, bool is2x2Display = false) {
		baseHeroIcon.SetHeroData(kizunaEvolutionData.kizunaEvolutionHeroData);
		baseHeroIcon.SetEquipmentIconActive(false);

		var heroDataList = kizunaEvolutionData.kizunaEvolutionHeroMaterialDataList;

		// 最初に無効化しておく
		for (int i = 0; i < heroIcons.Count; i++) {
			heroIcons[i].gameObject.SetActive(false);
		}

		// Maps material index to icon slot. 2×2 mode uses slots 1, 2, 4, 5; the full grid uses 0
		// to 5 in order.
		List<int> iconIndexList = new List<int>();

		// ２×２限定の場合変更する
		if (is2x2Display) {
			iconIndexList = new List<int> { 1, 2, 4, 5 };
		} else {
			iconIndexList = new List<int> { 0, 1, 2, 3, 4, 5 };
		}

		for (int i = 0; i < heroIcons.Count; i++) {
			if (heroDataList.Count > i) {
				// For example, in 2×2 mode the third material goes to slot 4.
				var iconIndex = iconIndexList[i];
				heroIcons[iconIndex].gameObject.SetActive(true);
				heroIcons[iconIndex].SetHeroData(HeroData.GetDataById(heroDataList[i].itemId));
				heroIcons[iconIndex].SetEquipmentIconActive(false);

				kizunaLabels[iconIndex].text = "絆:" + heroDataList[i].kizuna;
			}
		}

		// Two or fewer materials, or three outside 2×2 mode, set is2Lines and move the group down
		// 50. Three materials in 2×2 mode fill slots 1, 2, 4 and stay at zero.
		is2Lines = (heroDataList.Count <= 2 || ( heroDataList.Count == 3 && !is2x2Display ));
		materialHeroIconParent.localPosition = (is2Lines) ? new Vector3(0, -50, 0) : Vector3.zero;
	}
}
