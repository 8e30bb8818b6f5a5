/*
 * Page scene that plays the training animation. InitAsync hands the shared HeroTrainSectionData to
 * the animation panel and waits one frame before finishing base initialization. StartScene
 * switches the BGM, registers OnFinishAnimation as the panel's completion callback, and starts the
 * animation after one second. When the panel reports completion, the page changes to the result
 * page with a white-out. During the animation the back button, common scene and touch effects are
 * off, and the footer menu is guarded.
 */
using System.Collections;
using UnityEngine;
using System;
using Beltelio.Scene;

public class TrainingHeroAnimationPageScene : PageSceneRoot
{
	private const float RotAngle = 40.0f;
	
	#region NINIKU3_DELETE
	public override string pageCode { get { return "tkn-a004"; } }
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
			return typeof(TrainingHeroPageScene);
		}
	}

	public override bool isShowCommonScene
	{
		get
		{
			return false;
		}
	}

	public override bool isBackButtonEnable { get { return false; } }
	public override bool isGuardFooterMenu { get { return true; } }

	[SerializeField]
	private TrainingAnimationPanel trainingAnimationPanel;
	
	public override string pageTitle { get { return "特訓"; } }

	public override bool isEnableTouchEffect
	{
		get
		{
			return false;
		}
	}

	private HeroTrainSectionData heroTrainSectionData
	{
		get
		{
			return SceneRoot.sectionDataManager.heroTrainSectionData;
		}
	}

	public override void InitAsync (Action onComplete)
	{
		StartCoroutine(LoadTrainResult(() =>
		{
			// Base initialization, and with it the caller's onComplete, runs only after the panel
			// has its data.
			base.InitAsync(onComplete);
		}));
	}

	public override void StartScene()
	{
		base.StartScene();
		SoundManagerUI.Instance.PlayBGM(BgmId.BGM_16, SoundManagerUI.CrossFadeTypes.Both, 0.5f);

		// This is assigned before the animation starts, so the panel's completion always leads to
		// the result page.
		trainingAnimationPanel.OnComplete = OnFinishAnimation;

		StartCoroutine(StartAnimation());
	}

	private IEnumerator LoadTrainResult(Action onComplete)
	{
		// Set data
		trainingAnimationPanel.SetHeroTrainSectionData(heroTrainSectionData);

		// Reporting completion waits for the end of the frame after the data is set.
		yield return YieldInstructionCache.WaitForEndOfFrame;

		onComplete.Call();
	}

	private IEnumerator StartAnimation()
	{
		yield return new WaitForSeconds(1.0f);

		yield return StartCoroutine(trainingAnimationPanel.PlayAnimation());
	}

	// Anim finish
	private void OnFinishAnimation()
	{
		ChangePageSceneWithWhiteOut<TrainingHeroResultPageScene>();
	}
	
	private bool isDebugMode
	{
		get
		{
			return !isStartFromTop && !BaseScene.isPlayFromBaseScene;
		}
	}
	
	/// <summary>
	/// The button appears only while BaseScene.isLoaded is false, and pressing it calls StartScene
	/// directly.
	/// </summary>
	public void OnGUI()
	{
		if (!BaseScene.isLoaded &&
			GUILayout.Button("Start Animation", GUILayout.MinWidth(150.0f), GUILayout.MinHeight(50.0f)))
		{
			StartScene();
		}
	}
}
