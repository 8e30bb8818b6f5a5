/*
 * Result page shown after training. InitAsync runs base initialization, then takes the hero before
 * training from the section data and the hero after training from the train response. It fills the
 * hero texture, the bottom result panel and the status-max icon from these. Tapping the display
 * returns to the training page, first setting BecomeLevelMax when this training brought the hero
 * to max level. Going back reloads the base data and clears the material selection. Leaving the
 * page switches the BGM.
 */
using UnityEngine;
using System;
using Niku.Models.Data;
using Beltelio.Scene;

public class TrainingHeroResultPageScene : PageSceneRoot
{
	#region NINIKU3_DELETE
	public override string pageCode { get { return "tkn-a006"; } }
	#endregion //NINIKU3_DELETE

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
			return typeof(TrainingHeroAnimationPageScene);
		}
	}
	
	public override string pageTitle { get { return "特訓"; } }

	public override bool isBackButtonEnable { get { return false; } }

	public override bool isShowCommonScene
	{
		get
		{
			return false;
		}
	}

	[SerializeField]
	private UITexture heroFullTexture;

	[SerializeField]
	private TrainingResultPanel bottomPanel;

	[SerializeField]
	private TrainHeroResultLevelMaxIcon maxIcon;

	private HeroTrainSectionData heroTrainSectionData
	{
		get
		{
			return SceneRoot.sectionDataManager.heroTrainSectionData;
		}
	}

	private bool inAnimation = false;
	
	private PlayerHeroData beforePlayerHeroData = PlayerHeroData.Null;
	private PlayerHeroData afterPlayerHeroData = PlayerHeroData.Null;

	public override void BackPageScene()
	{
		heroTrainSectionData.ReloadBaseAndClearMaterial();
		BackPageSceneTo<TrainingHeroPageScene>();
	}

	public override void InitAsync (Action onComplete)
	{
		base.InitAsync (onComplete);

		beforePlayerHeroData = heroTrainSectionData.basePlayerHeroData;
		// The after snapshot here is read from trainResponse.hero, whereas the animation page
		// reads afterTrainPlayerHeroData.
		afterPlayerHeroData = heroTrainSectionData.trainResponse.hero;
		
		UpdateDisplay();
	}

	public override void TermAsync (Action onComplete)
	{
		SoundManagerUI.Instance.PlayBGM(BgmId.BGM_13, SoundManagerUI.CrossFadeTypes.Both, 0.5f);
		
		base.TermAsync (onComplete);
	}

	private void UpdateDisplay()
	{
		// The texture is chosen by the hero id of the before snapshot.
		heroFullTexture.SetHeroFullTexture(beforePlayerHeroData.heroId, false);

		bottomPanel.SetPlayerHeroData(beforePlayerHeroData, afterPlayerHeroData);

		maxIcon.isStatusMax = afterPlayerHeroData.isStatusMax;
	}

	/// <summary>
	/// 表示エクイップメント領域のクリック時コールバック
	/// </summary>
	public void OnClickDisplay()
	{
		// Set only on the transition into max level: a hero that was already at max before
		// training does not set the flag.
		if (!beforePlayerHeroData.isLevelMax &&
			afterPlayerHeroData.isLevelMax)
		{
			heroTrainSectionData.BecomeLevelMax = true;
		}
		
		BackPageScene ();
	}
}
