/*
 * Window scene that shows one reward icon. Open packs the reward and an optional close callback
 * into SceneParams and adds the scene. InitWithParam casts the parameters back and fills the icon.
 * StartScene runs UpdateCloseFlag with 1.5 seconds, and tapping the screen calls Close.
 */
using System;
using UnityEngine;
using Niku.Service;
using Niku.Models.Data;
using Holoville.HOTween;
using Beltelio;

public class LeaderRewardWindowScene :WindowSceneRoot
{
	[SerializeField]
	GameResultRewardIcon rewardIcon;

    private SceneParams sceneParams { get { return (SceneParams)_sceneParamsBase; } set { _sceneParamsBase = value; } }
	public static bool existsActive { get { return SceneRoot.sceneManager.IsActive<LeaderRewardWindowScene>(); } }

	public static void Open(RewardData rewardData, Action onCloseComplete = null) {
		var sceneParams = new SceneParams();
		sceneParams.rewardData = rewardData;
		sceneParams.onCloseComplete = onCloseComplete;

		SceneRoot.sceneManager.AddScene<LeaderRewardWindowScene>(null, sceneParams);
	}

    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams)sceneParams;
		rewardIcon.SetRewardData(this.sceneParams.rewardData);
    }

	public override void StartScene()
	{
		base.StartScene();

		StartCoroutine(UpdateCloseFlag(1.5f));
	}

	public void OnTapScreen()
	{
		Close();
	}

	public class SceneParams : WindowSceneRoot.SceneParamsBase
	{
		/// <summary>
		/// Defaults to RewardDataGenerated.Null rather than null.
		/// </summary>
		public RewardData rewardData = RewardDataGenerated.Null;
	}
}
