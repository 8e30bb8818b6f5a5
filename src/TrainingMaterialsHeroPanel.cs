/*
 * Shows the cost, experience gain and chosen material icons for training, and forwards any icon
 * tap to onClickIcon, which TrainingHeroPageScene sets. Icon slots are filled in order from
 * trainingDeckDisplayList and the rest are hidden. The start button is enabled only when at least
 * one item is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Beltelio.Scene;
using Niku.Models.Data;
using UnityEngine;

public class TrainingMaterialsHeroPanel : BaseScript
{
	public override void Awake()
	{
		// Each icon's click goes through OnClickIcon, so onClickIcon can be assigned later without
		// rewiring the icons.
		this.materialHeroIconList.ForEach(delegate(PlayerHeroIcon aIcon)
		{
			aIcon.onClick = delegate
			{
				this.OnClickIcon();
			};
		});
		base.Awake();
	}

	public void SetHeroTrainSectionData(HeroTrainSectionData heroTrainSectionData)
	{
		this.heroTrainSectionData = heroTrainSectionData;
		UILabel uilabel = this.requiredMoneyLabel;
		int labelValue = this.heroTrainSectionData.totalRequiredMoney;
		uilabel.text = labelValue.ToString();
		UILabel uilabel2 = this.earnExpLabel;
		labelValue = this.heroTrainSectionData.totalEarnExt;
		uilabel2.text = labelValue.ToString();
		for (int i = 0; i < this.materialHeroIconList.Count; i++)
		{
			PlayerHeroIcon playerHeroIcon = this.materialHeroIconList[i];
			// Slots beyond the display list are hidden; e.g. 3 entries and 5 icons show slots 0 to
			// 2.
			bool isSlotUsed = i < this.heroTrainSectionData.trainingDeckDisplayList.Count;
			if (isSlotUsed)
			{
				Niku.Models.Data.PlayerHeroData aData = this.heroTrainSectionData.trainingDeckDisplayList[i];
				// Stackable materials show, in the level label, how many selected items share
				// their heroId, e.g. ×4.
				if (aData.heroData.isEnhancementMaterial || aData.heroData.isSaleHero)
				{
					playerHeroIcon.SetPlayerHeroData(aData, false, false);
					playerHeroIcon.LevelLabel.text = "×" + this.heroTrainSectionData.allSelectItems.Count((Niku.Models.Data.PlayerHeroData f) => f.heroId == aData.heroId);
				}
				else if (aData.heroData.isAwakeMaterial)
				{
					playerHeroIcon.SetPlayerHeroData(aData, true, true);
				}
				else
				{
					playerHeroIcon.SetPlayerHeroData(aData, true, false);
				}
			}
			playerHeroIcon.gameObject.SetActive(isSlotUsed);
		}
		// A disabled start button also greys its label text.
		bool canStartTraining = 0 < this.heroTrainSectionData.allSelectItems.Count;
		this.startTrainButton.isEnabled = canStartTraining;
		this.startTrainLabel.color = ((!canStartTraining) ? Color.gray : Color.white);
	}

	public void OnClickIcon()
	{
		this.onClickIcon.Call();
	}

	[SerializeField]
	private UILabel requiredMoneyLabel;

	[SerializeField]
	private UILabel earnExpLabel;

	[SerializeField]
	private List<PlayerHeroIcon> materialHeroIconList;

	[SerializeField]
	private UIButton startTrainButton;

	[SerializeField]
	private UILabel startTrainLabel;

	public Action onClickIcon;

	private HeroTrainSectionData heroTrainSectionData;
}
