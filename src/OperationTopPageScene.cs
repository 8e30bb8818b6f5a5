/*
 * Top page of the operation feature. It downloads the bundles for the current operation rank. On
 * init it fills the labels, texture and experience bar from rank data. If the rank rose since it
 * was last shown, it hides the balloon and button effect until the flash animation ends, then
 * records the rank; otherwise it records the rank at once. An endless thunder loop and staggered
 * monitor animations run in the background, and going back changes to HeroGroupScene.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Beltelio;
using System.Linq;
using Niku.Models.Data;
using System.Collections.Generic;
using System;

public class OperationTopPageScene : PageSceneRoot {

	[SerializeField]
	private UILabel levelLabel;
	[SerializeField]
	private UITexture bonbeTexture;
	[SerializeField]
	private UITexture bonbeLv5Texture;
	[SerializeField]
	private UIPanel bonbePanel;
	[SerializeField]
	private GameObject particleEffect;
	[SerializeField]
	private List<OperationTopThunderAnimation> thunderAnimation;
	[SerializeField]
	private List<Animation> monitorPanelAnimator;
	[SerializeField]
	private GameObject balloonGameObject;
	[SerializeField]
	private GameObject buttonEffectGameObject;
	[SerializeField]
	private UILabel rankLabel;
	[SerializeField]
	private Transform expBar;
	[SerializeField]
	private OperationTopFlashAnimation flashAnimation;

	public override string pageCode {
		get {
			return "ope-a001";
		}
	}

	public override Type defaultGroupScene {
		get {
			return typeof(HeroGroupScene);
		}
	}

	public override Type defaultTransitionSource {
		get {
			return typeof(HeroMenuPageScene);
		}
	}

	public override string pageTitle {
		get {
			return "ボンベのオペ室";
		}
	}

	public override List<string> requierdAssetBundleNames {
		get {
			var result = new HashSet<string>();
			// The HashSet avoids duplicates. Rank 5 also needs rank 4's bundle, since the max
			// branch of UpdateDisplay uses textures 4 and 5.
			result.Add(AssetNameHelper.GetBonbeTopName(opeRank));
			if (opeRank == 5) {
				result.Add(AssetNameHelper.GetBonbeTopName(4));
			}
			return result.ToList();
		}
	}
	public override IEnumerator AssetBundleDownload() {
		bool isDownloadComplete = false;
		Singleton<AssetBundleListLoader>.Instance.Load(requierdAssetBundleNames, null, () => {
			isDownloadComplete = true;
		}, false);
		// Polls at each fixed update until the load callback sets the flag.
		while(!isDownloadComplete) {
			yield return YieldInstructionCache.WaitForFixedUpdate; 
		}
	}
	public override bool isBackButtonEnable {
		get {
			return false;
		}
	}

	int opeRank {
		get {
			return EquipmentRateRankMapData.opeRank;
		}
	}

	bool isRankMax {
		get {
			return EquipmentRateRankMapData.isRankMax;
		}
	}

	bool isRankUp {
		get {
			// Example: stored 2 and current 3 is a rank-up. Stored 0 and current 1 is not, so
			// reaching rank 1 plays no flash.
			return OperationHelper.ShownOperationTopRank < opeRank && opeRank != 1;
		}
	}

	public override void InitAsync(Action onComplete) {
		base.InitAsync(onComplete);
		UpdateDisplay();	
		if(isRankUp) {
			balloonGameObject.SetActive(false);
			buttonEffectGameObject.SetActive(false);
			flashAnimation.StartAnimation(() => {
				// The rank is stored only when the flash finishes, so leaving before then replays
				// the flash on the next visit.
				OperationHelper.ShownOperationTopRank = opeRank;
				balloonGameObject.SetActive(true);
				buttonEffectGameObject.SetActive(true);
			});
		} else {
			OperationHelper.ShownOperationTopRank = opeRank;
			bonbePanel.alpha = 1f;
		}

		PlayThunderEffect();
	}
	
	public override void OnPressBackKey() {
		BackPageScene();
	}

	public override void BackPageScene() {
		particleEffect.SetActive(false);
		SceneRoot.sceneManager.ChangeGroupSceneWithPageBlackOut<HeroGroupScene>();
	}

	public override void SlideOut(Action onComplete) {
		base.SlideOut(onComplete);
		particleEffect.SetActive(false);
	}

	private void PlayThunderEffect() {
		StartCoroutine(ThunderAnimation());
	}

	private IEnumerator ThunderAnimation() {
		// The int Range gives 0 to 3, so the list needs at least four entries.
		var randomIndex = UnityEngine.Random.Range(0,4);
		thunderAnimation[randomIndex].Play();
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f,1.5f));
		// Restarts itself after a random 0.5–1.5 s, so it loops until the coroutine is stopped.
		StartCoroutine(ThunderAnimation());
	}

	private void UpdateDisplay() {
		if (opeRank > 0) {
			if(isRankMax) {
				bonbeTexture.SetBonbeTopTextures(4,true);
				bonbeLv5Texture.SetBonbeTopTextures(5,true);
				levelLabel.text = "MAX";
				particleEffect.SetActive(true);
				rankLabel.text = string.Format("ユーザーRANK：[3FEBEBFF]{0}[-] / {1}",SceneRoot.playerDataManager.playerData.rank,OperationHelper.lastOpeRank);
				expBar.localScale = Vector3.one;
			} else {
				bonbeTexture.SetBonbeTopTextures(opeRank,true);
				levelLabel.text = "Lv." + opeRank;
				particleEffect.SetActive(false);
				var currentUserRank = SceneRoot.playerDataManager.playerData.rank;
				var nextApproachRank = OperationHelper.nextOpeRank;
				var lastApproachRank = OperationHelper.lastOpeRank;
				rankLabel.text = string.Format("ユーザーRANK：[3FEBEBFF]{0}[-] / {1}",currentUserRank,nextApproachRank);
				// Fraction of the way from the last rank to the next. Example: last 20, next 30
				// and user rank 25 give a scale of 0.5.
				expBar.localScale = new Vector3((float)(currentUserRank - lastApproachRank)/(float)(nextApproachRank - lastApproachRank),1f,1f);
			}

			PlayMonitorAnimation();
		} else {
			// A rank of 0 or less logs an error and leaves the page.
			DebugScreen.LogError(name + "#UpdateDisplay OperationRank Count : " + opeRank);
			BackPageScene();
		}
	}

	private void PlayMonitorAnimation() {
		for (int i = 0; i < monitorPanelAnimator.Count; i++) {
			StartCoroutine(MonitorAnimationDelay(monitorPanelAnimator[i]));
		}
	}

	private IEnumerator MonitorAnimationDelay(Animation animation) {
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f,6f));
		// Stop comes first so the clip restarts from the beginning.
		animation.Stop();
		animation.Play("MonitorPanelLabelAnimation");

	}

	public void OnClickHelpButton() {
		OperationHelper.OpenOperationHelp();
	}

	public void OnClickOperationButton() {
		particleEffect.SetActive(false);
		ChangePageSceneWithBlackOut<OperationHeroSelectPageScene>();
	}
}
