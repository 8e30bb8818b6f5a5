/*
 * Result page played once per wars tower term after the tower quest is cleared. PlayAnimation
 * swaps the background and runs the floating text animation, then the awake animation's frame
 * move. The frame move's callback shows the OnAllClearWarsTower tutorial, and the tutorial's
 * completion starts ShowWarsTowerClearReward. That coroutine shows the first time clear reward
 * window when there is one, stores the shown flag for the term and calls onFinishPage.
 */
using System.Collections;
using System.Collections.Generic;
using Niku.Models.Data;
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class WarsTowerClearAnimationResultPage : AbstractGameResultPage
{
	[SerializeField]
	BackgroundTexture backgroundTexture;
	[SerializeField]
	FloatingTextAnimation floatingTextAnimation;
	[SerializeField]
	WarsTowerAwakeAnimation warsTowerAwakeAnimation;

	private SpecialRewardsData specialRewards {
		get {
			return battleSectionData.questClearResponse.specialRewards;
		}
	}

	public override bool isNeedToShow {
		get {
			var questData = PlayerQuestData.GetDataByQuestId(battleSectionData.playerQuestData.questId);
			// Once the flag for the term is stored, later results skip this page.
			return questData.isClear && questData.isWarsTower && !isShownWarsTermEndAnimation;
		}
	}

	public bool isShownWarsTermEndAnimation {
		get {
			var termId = 0;
			var stage = battleSectionData.questClearResponse.stage;
			if(stage != null) {
				termId = stage.termId;
			}
			return PlayerPrefsX.GetBool(PlayerStageData.GetWarsEndKey(termId));
		}
		set {
			var termId = 0;
			var stage = battleSectionData.questClearResponse.stage;
			if(stage != null) {
				termId = stage.termId;
			}
			PlayerPrefsX.SetBool(PlayerStageData.GetWarsEndKey(termId), value);
		}
	}

	public override void SetBattleSectionData(BattleSectionData battleSectionData)
	{
		base.SetBattleSectionData(battleSectionData);
	}

	protected override void PlayAnimation()
	{
		ChangeBackgroundTexture();
		StartCoroutine(WarsTowerEndAnimation());
		GetComponent<Collider>().enabled = true;
		isAnimating = true;
	}

	void ChangeBackgroundTexture()
	{
		backgroundTexture.SetTexture(BackgroundTexture.BackgroundTextureEnum.Bg_wars_tower);
	}

	IEnumerator WarsTowerEndAnimation()
	{
		// Runs as a chain: the tutorial appears only after the frame move, and the reward
		// coroutine starts only when the tutorial's completion callback runs.
		yield return StartCoroutine(floatingTextAnimation.MachineTextAnimation());
		warsTowerAwakeAnimation.gameObject.SetActive(true);
		yield return StartCoroutine(warsTowerAwakeAnimation.MoveFrameToPosition(
			() => {
				TutorialManager.instance.ShowTutorial(
					TutorialData.Code.OnAllClearWarsTower,
					null,
					() => {StartCoroutine(ShowWarsTowerClearReward());}
				);
			}
		));
	}

	IEnumerator ShowWarsTowerClearReward()
	{
		if(specialRewards.hasFirstTimeClearReward)
		{
			bool isShowing = true;
			var stageData = battleSectionData.stageData;
			var rewardData = specialRewards.firstTimeClearReward;
			
			WarsTowerClearRewardWindowScene.Open(
				stageData.questData, rewardData, () => {isShowing = false;}									  
			);
			while(isShowing)
			{
				yield return YieldInstructionCache.WaitForEndOfFrame;
			}
			// If animating was turned off while the window was open, the coroutine returns without
			// storing the flag or calling onFinishPage.
			if(!isAnimating) {
				yield break;
			}
			yield return new WaitForSeconds(0.2f);
		}

		// Storing the flag under the term's key hides this page for the rest of the term. It also
		// sends the friend request page's exit button straight to onFinishPage, with no fade.
		isShownWarsTermEndAnimation = true;
		onFinishPage.Call(this);
	}
}
