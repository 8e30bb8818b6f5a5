/*
 * Shows the owned-hero grid for choosing the hero to train and hands the choice to the training
 * page. Clicking an icon stores that hero as base in a new HeroTrainSectionData on SceneRoot's
 * section data manager and slides to TrainingHeroPageScene. A hero already at max level gets a
 * confirmation dialog first. Icon labels depend on whether a hero toggle is selected.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections.Generic;
using Niku.Models.Data;

public class TrainingBaseHeroSelectPageScene : AbstractMaterialBoxGridPageScene
{
	public TrainingBaseHeroSelectPageScene()
	{
	}

	public override string pageCode
	{
		get
		{
			return "tkn-a001";
		}
	}

	public override System.Type defaultGroupScene
	{
		get
		{
			return typeof(HeroGroupScene);
		}
	}

	public override System.Type defaultTransitionSource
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
			return "ベース選択";
		}
	}

	protected override void ShowMaterialGridContainer()
	{
		base.ShowMaterialGridContainer();
		this.heroMaterialGridContainer.SetDataList(base.awakePlayerHeroDataDict, new System.Action<ListItemParam>(this.OnClickHeroIcon), new System.Action<PlayerHeroGridIcon>(this.UpdatePlayerHeroGridIcon));
		this.heroMaterialGridContainer.RecalculateAllItemPositionByWidget();
	}

	protected override void OnClickHeroIcon(PlayerHeroGridIcon playerHeroGridIcon)
	{
		base.OnClickHeroIcon(playerHeroGridIcon);
		if (playerHeroGridIcon.playerHeroData.isLevelMax)
		{
			// Only the confirm button continues; cancelling leaves the selection page as it is.
			MessageWindowScene.Open("確認", "この超人はレベルMAXですが、\n本当に特訓を行いますか？", new Button.Params("キャンセル", null, 0), new Button.Params("はい", delegate
			{
				this.ToTrainingHeroPage(playerHeroGridIcon.playerHeroData);
			}, 0), null, null, false, false);
			return;
		}
		this.ToTrainingHeroPage(playerHeroGridIcon.playerHeroData);
	}

	protected override void ReloadPlayerHeroListData(List<PlayerHeroData> playerHeroDatas = null)
	{
		// The passed list is ignored and the base reloads with null before the hero count label
		// updates.
		base.ReloadPlayerHeroListData(null);
		this.UpdateHeroCountLabel();
	}

	protected override void UpdatePlayerHeroGridIcon(PlayerHeroGridIcon playerHeroGridIcon)
	{
		playerHeroGridIcon.SetState(PlayerHeroGridIcon.State.Default);
		// With no hero toggle selected, icons show lock state and kizuna; otherwise they show
		// level with a sort parameter.
		if (!this.heroToggleManager.IsHeroSelected)
		{
			playerHeroGridIcon.SetLockIcon(playerHeroGridIcon.playerHeroData.isProtected);
			playerHeroGridIcon.SetSortParameter(SortParameter.None, LevelParameterPanel.MainLabelShowType.Kizuna);
			return;
		}
		// Ability sorting under refine mode shows level instead; every other case uses the shared
		// sort manager's parameter.
		playerHeroGridIcon.SetSortParameter((!(this.isRefineOn && this.sortParameter == SortParameter.Ability)) ? AbstractHeroGridPageScene.heroListSortFilteringManager.sortParameter : SortParameter.Level, LevelParameterPanel.MainLabelShowType.Level);
	}

	public override void Start()
	{
		base.Start();
		this.UpdateHeroCountLabel();
	}

	public override void TermAsync(System.Action onComplete)
	{
		base.TermAsync(onComplete);
		this.sortModePanel.ChangeTab(true);
	}

	protected override void OnChangeToggle(bool forceSeparatoteView = false)
	{
		// The caller's value is replaced, so separate view is forced exactly when the awaking
		// material toggle is selected.
		forceSeparatoteView = this.heroToggleManager.IsAwakingMaterialSelected;
		base.OnChangeToggle(forceSeparatoteView);
	}

	private void ToTrainingHeroPage(PlayerHeroData playerHeroData)
	{
		// A fresh section data object means no materials chosen for an earlier base hero carry
		// over.
		SceneRoot.sectionDataManager.heroTrainSectionData = new HeroTrainSectionData();
		SceneRoot.sectionDataManager.heroTrainSectionData.basePlayerHeroData = playerHeroData;
		this.ChangePageSceneWithSlideFade<TrainingHeroPageScene>(null);
	}
}
