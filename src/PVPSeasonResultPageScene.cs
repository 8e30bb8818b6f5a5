/*
 * Plays the end-of-season result animation for the PVP mode and then leaves the page. A caller
 * builds a SceneParam through ShowSeasonEndParameters and passes it as the scene parameter.
 * InitWithParam unpacks it into the animation, and when the animation reports completion the
 * caller's onFinish runs before the page backs out.
 */
using Beltelio.Extensions;
using Beltelio.Scene;
using System;
using UnityEngine;

public class PVPSeasonResultPageScene : PageSceneRoot
{
	public class SceneParam
	{
		public int seasonNumber { get; private set; }
		public int receiveNikuMedal { get; private set; }
		public int shougoPoint { get; private set; }
		public int afterResetShougoPoint { get; private set; }
		public Action onFinish { get; private set; }

		/// <summary>
		/// The constructor is private, so ShowSeasonEndParameters is the only way to build one; its
		/// argument order puts shougoPoint before seasonNumber.
		/// </summary>
		private SceneParam(int shougoPoint, int seasonNumber, int receiveNikuMedal, int afterResetShougoPoint, Action onFinish)
		{
			this.shougoPoint = shougoPoint;
			this.seasonNumber = seasonNumber;
			this.receiveNikuMedal = receiveNikuMedal;
			this.onFinish = onFinish;
			this.afterResetShougoPoint = afterResetShougoPoint;
		}

		public static SceneParam ShowSeasonEndParameters(int shougoPoint, int seasonNumber, int receiveNikuMedal, int afterResetShougoPoint, Action onFinish)
		{
			var param = new SceneParam(shougoPoint, seasonNumber, receiveNikuMedal, afterResetShougoPoint, onFinish);
			return param;
		}
	}

	[SerializeField] private PVPSeasonResultAnimation pvpSeasonResultAnimation;

	public override bool isShowCommonScene
	{
		get { return false; }
	}

	public override Type defaultGroupScene
	{
		get { return typeof(PvpGroupScene); }
	}

	public override Type defaultTransitionSource
	{
		get { return typeof(PVPMenuPageScene); }
	}


	public override void InitWithParam(System.Object sceneParam)
	{
		base.InitWithParam(sceneParam);
		// A parameter of any other type makes this cast throw InvalidCastException.
		var seasonEndParam = (SceneParam)sceneParam;
		pvpSeasonResultAnimation.ShowSeasonEnd(seasonEndParam.shougoPoint, seasonEndParam.seasonNumber, seasonEndParam.receiveNikuMedal, seasonEndParam.afterResetShougoPoint, () =>
		{
			// onFinish runs before BackPageScene, so the caller sees completion while this page is
			// still the current one; a null onFinish would throw here.
			seasonEndParam.onFinish();
			this.BackPageScene();
		});
	}
}
