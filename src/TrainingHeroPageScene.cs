/*
 * Runs the training confirmation page around the HeroTrainSectionData held by SceneRoot's section
 * data manager, which both panels display. The start button passes through the reserved-hero
 * notification check, then a confirmation window when rare materials are included, then the Train
 * service call. The Train response is stored before the page switches to the animation page.
 * Tapping the materials area opens material selection, and leaving the page clears the selected
 * items.
 */
using System;
using System.Linq;
using Niku.Models.Data;
using Niku.Service;
using UnityEngine;
using Niku.Models.Data.Response;
using Beltelio;

public class TrainingHeroPageScene : PageSceneRoot
{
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
			return typeof(TrainingBaseHeroSelectPageScene);
		}
	}

	public override string pageCode
	{
		get
		{
			return "tkn-a003";
		}
	}

	public override string pageTitle
	{
		get
		{
			return "特訓";
		}
	}

	/// <summary>
	/// Read on each access, so it follows whatever object the section data manager currently holds.
	/// </summary>
	private HeroTrainSectionData heroTrainSectionData
	{
		get
		{
			return SceneRoot.sectionDataManager.heroTrainSectionData;
		}
	}

	public override void InitAsync(Action onComplete)
	{
		base.InitAsync(onComplete);
		this.trainingMaterialsHeroPanel.onClickIcon = delegate
		{
			this.OnClickMaterialHerosArea();
		};
		this.RefreshDisplay();
	}

	private void RefreshDisplay()
	{
		this.trainingBaseHeroPanel.SetHeroTrainSectionData(this.heroTrainSectionData);
		this.trainingMaterialsHeroPanel.SetHeroTrainSectionData(this.heroTrainSectionData);
		// When training brought the base hero to max level and it can evolve or kizuna-evolve, a
		// dialog offers the awakening page with the same base hero.
		if (this.heroTrainSectionData.BecomeLevelMax && (this.heroTrainSectionData.basePlayerHeroData.canEvolve || this.heroTrainSectionData.basePlayerHeroData.canKizunaEvolve))
		{
			MessageWindowScene.Open("LvMAX達成", "この超人のLvがMAXになりました。\n覚醒/絆覚醒/限界突破が可能です。", new Button.Params("閉じる", null, 0), new Button.Params("覚醒/絆覚醒/限突", delegate
			{
				SceneRoot.sectionDataManager.heroAwakeSectionData = new HeroAwakeSectionData();
				SceneRoot.sectionDataManager.heroAwakeSectionData.basePlayerHeroData = this.heroTrainSectionData.basePlayerHeroData;
				this.ChangePageSceneWithSlideFade<AwakingHeroPageScene>(null);
			}, 250), null, null, false, false);
		}
		// Clearing the flag keeps the dialog from reappearing on the next refresh.
		this.heroTrainSectionData.BecomeLevelMax = false;
	}

	public void StartTraining()
	{
		long id = this.heroTrainSectionData.basePlayerHeroData.id;
		string materialHeroIdsCsv = this.heroTrainSectionData.materialHeroIdsCsv;
		// Sends the base hero id and the material ids as CSV; the page changes only inside the
		// response callback.
		DeckServiceGenerated.New().Train(id, materialHeroIdsCsv, delegate(TrainResponse response)
		{
			this.heroTrainSectionData.trainResponse = response;
			this.ChangePageSceneWithWhiteOut<TrainingHeroAnimationPageScene>(null);
		});
	}

	public void CheckRareMaterial()
	{
		if (this.heroTrainSectionData.containsRareMaterial)
		{
			TrainingHeroConfirmWindowScene.Open(SceneRoot.sectionDataManager.heroTrainSectionData, delegate
			{
				this.StartTraining();
			}, null, false);
		}
		else
		{
			this.StartTraining();
		}
	}

	public void OnClickMaterialHerosArea()
	{
		if (this.heroTrainSectionData.basePlayerHeroData.heroData.isAwakeMaterial)
		{
			// For an awake-material base, fewer than two awake-material box entries with its
			// heroId, e.g. one, show a warning instead of opening material selection.
			if (BoxHelper.awakeMaterialBoxPlayerHeroDataList.Count((PlayerHeroData f) => f.heroId == this.heroTrainSectionData.basePlayerHeroData.heroId) < 2)
			{
				MessageWindowScene.Open("注意", "\n同一の素材が存在しません。", new Button.Params("OK", null, 0), null, null, null, false, false);
				return;
			}
		}
		Debug.Log(base.name + "#OnClickMaterialHerosArea -in-");
		this.ChangePageSceneWithSlideFade<TrainingMaterialHeroSelectPageScene>(null);
	}

	public void OnClickStartTrainingButton()
	{
		Debug.Log(base.name + "#OnClickStartTrainingButton -in-");
		LocalNotificationHelper.CheckReservedHero(this.heroTrainSectionData.allSelectItems, delegate
		{
			this.CheckRareMaterial();
		}, "特訓");
	}

	public override void BackPageScene()
	{
		base.BackPageScene();
		// Selections are reset after the base navigation call, so no chosen materials remain in
		// the shared section data.
		this.heroTrainSectionData.ResetSelectItems();
	}

	public void OnClickCancelButton()
	{
		Debug.Log(base.name + "#OnClickCancelButton -in-");
		this.BackPageScene();
	}

	[SerializeField]
	private TrainingBaseHeroPanel trainingBaseHeroPanel;

	[SerializeField]
	private TrainingMaterialsHeroPanel trainingMaterialsHeroPanel;
}
