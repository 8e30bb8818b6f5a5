/*
 * Base for group scenes that open exactly one page scene in StartScene. That page is the scene
 * manager's jump target when one is set, and otherwise the group's top page. The same page type is
 * the only related scene the group reports.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class GroupSceneRoot : SceneRoot
{
	protected sealed override List<Type> relatedSceneTypeList { get { return new List<Type>
			{
				targetPageSceneType
			}; }}

	public class GroupSceneBgmSetting
	{
		/// <summary>
		/// Group scenes default to BGM_13, whereas pages default to NoChange.
		/// </summary>
		public BgmId bgmId = BgmId.BGM_13;
		public SoundManagerUI.CrossFadeTypes crossFadeType = SoundManagerUI.CrossFadeTypes.FadeOutAWhileThenPlay;
		public float fadeDuration = 0.5f;
	}

	/// <summary>
	/// BGM設定
	/// </summary>
	public virtual GroupSceneBgmSetting bgmSetting { get { return new GroupSceneBgmSetting(); } }

	public override bool alwaysCallStartScene { get { return true; } }

	public abstract Type topPageSceneType {get;}
	
	private Type targetPageSceneType { get { return this.hasJumpTarget ? sceneManager.jumpTargetPageSceneType : this.topPageSceneType; } }

	private bool hasJumpTarget { get { return sceneManager.jumpTargetPageSceneType != null; } }

	/// <summary>
	/// 基本的に触ることはないメソッド.
	/// 子ページシーンの表示は、基本的にこのメソッド内で行う.
	/// </summary>
	public override void StartScene()
	{
		sceneManager.ChangePageScene(this.targetPageSceneType);

		base.StartScene();
	}

}
