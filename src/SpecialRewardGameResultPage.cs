/*
 * Result page that reveals special rewards in order: stage clear, speed clear, no-continue and the
 * per-player kizuna rewards, followed by pop-up windows for host clear, first time clear and clear
 * count rewards. SetBattleSectionData fills the icons and list items. PlayAnimationExecute fades
 * each present reward in and waits for each window's close callback. It then calls
 * FinishAnimation, which makes every present reward fully visible and lets OnFinishPage proceed.
 * Rewards come from the quest clear response, or from the tutorial clear response while the
 * tutorial is incomplete.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Beltelio;
using Niku.Models.Data;
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class SpecialRewardGameResultPage : AbstractGameResultPage
{
	[SerializeField]
	GameResultRewardIcon stageClearRewardIcon;
	[SerializeField]
	GameResultRewardIcon speedClearRewardIcon;
	[SerializeField]
	GameResultRewardIcon noContinueRewardIcon;
	[SerializeField]
	List<GameResultKizunaRewardListItem> kizunaRewardListItems;

	/// <summary>
	/// Cleared by Init and at the start of the sequence, and set only by FinishAnimation. While it
	/// is false, OnFinishPage does nothing.
	/// </summary>
	bool canSkipPageFlag;

	Niku.Models.Data.Response.QuestClearResponse questClearResponse {
		get {
			return battleSectionData.questClearResponse;
		}
	}

	Niku.Models.Data.Response.TutorialClearResponse tutorialClearResponse {
		get {
			return battleSectionData.tutorialClearResponse;
		}
	}

	SpecialRewardsData specialRewards {
		get {
			return TutorialManager.instance.isTutorialCompleted ? questClearResponse.specialRewards : tutorialClearResponse.specialRewards;
		}
	}

	public override void OnFinishPage()
	{
		if(!canSkipPageFlag) {
			return;
		}
		Singleton<ShieldManager>.Instance.ShowClearSuperShield();
		// Same 0.5 second fade-out and shield handling as the friend request page. onFinishPage is
		// called after deactivation.
		HOTween.To(panel, 0.5f, new TweenParms()
			.Prop("alpha", 0f)
			.Ease(EaseType.Linear)
			.OnComplete(() => {
    				Singleton<ShieldManager>.Instance.HideClearSuperShield();
    				gameObject.SetActive (false);
    				onFinishPage.Call (this);
			})
		);
	}

	public override void SetBattleSectionData(BattleSectionData battleSectionData)
	{
		base.SetBattleSectionData(battleSectionData);

		// These rewards may be null. The reveal and FinishAnimation both skip null rewards, so
		// their icons keep the alpha of 0 set by InitAnimation.
		stageClearRewardIcon.SetRewardData(specialRewards.stageClearReward);
		speedClearRewardIcon.SetRewardData(specialRewards.speedClearReward);
        SelectNoContinueRewardType(battleSectionData);

        int kizunaCount = 0;
		if(battleSectionData.isMultiMode) {
			// In co-op mode there is one item per co-op player, including the user, in coopPlayers
			// order. The reward is matched by player id and is null when none matches.
			kizunaCount = battleSectionData.coopPlayers.Count;
			for(var i = 0; i < battleSectionData.coopPlayers.Count; i++) {
				var kizunaRewardListItem = kizunaRewardListItems[i];
				var coopPlayer = battleSectionData.coopPlayers[i];
				var player = coopPlayer.playerHelperData;

				var reward = specialRewards.kizunaRewards.Find((m) => {return m.player.id == coopPlayer.playerId;});
				kizunaRewardListItem.SetData(player.leaderPlayerHero, reward, player.name);
			}
		} else {
			kizunaCount = 1;
			string playerName = PlayerDataManager.instance.playerData.name;
			GameResultKizunaRewardListItem kizunaRewardListItem = kizunaRewardListItems[0];
			// The first deck hero is used as the leader. The reward is the first kizuna entry, or
			// null when the list is empty.
			PlayerHeroData leaderPlayerHero = battleSectionData.battleDeckData.playerHeroList[0];	// リーダー武将を取得するメソッドは、ヘルパー周りのメソッドなので、この場所で使用するのは不適切。
			KizunaRewardData kizunaReward = specialRewards.kizunaRewards.Count > 0 ? specialRewards.kizunaRewards[0] : null;
			kizunaRewardListItem.SetData(leaderPlayerHero, kizunaReward, playerName);
		}
		// For example, two co-op players with four items leaves items 0 and 1 active and hides
		// items 2 and 3.
		for(var i = 0; i < kizunaRewardListItems.Count; i++) {
			kizunaRewardListItems[i].gameObject.SetActive(i < kizunaCount);
		}
	}

	public override void Init()
	{
		base.Init();
		canSkipPageFlag = false;
	}

	protected override void InitAnimation()
	{
		// Only the three icons are hidden here; the alpha of the kizuna items is not reset.
		stageClearRewardIcon.widget.alpha = 0;
		speedClearRewardIcon.widget.alpha = 0;
		noContinueRewardIcon.widget.alpha = 0;
	}

	protected override void PlayAnimation()
	{
		GetComponent<Collider>().enabled = true;
		isAnimating = true;
        // Started by name so that SkipAnimation can stop it with StopCoroutine using the same
        // string.
        StartCoroutine ("PlayAnimationExecute");
	}

	IEnumerator PlayAnimationExecute()
	{
		canSkipPageFlag = false;

		Tweener tweener = null;
		// Each reveal checks isAnimating, tweens alpha to 1 over 0.3 seconds, waits for the tween,
		// checks again, and pauses 0.2 seconds. Any failed check ends the coroutine without
		// calling FinishAnimation.
		if(specialRewards.stageClearReward != null) {
			if(!isAnimating) {
				yield break;
			}
			tweener = HOTween.To(stageClearRewardIcon.widget, 0.3f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.EaseInOutSine));
			yield return StartCoroutine(tweener.WaitForCompletion());
			if(!isAnimating) {
				yield break;
			}
			yield return new WaitForSeconds(0.2f);
		}
		if(specialRewards.speedClearReward != null) {
			if(!isAnimating) {
				yield break;
			}
			tweener = HOTween.To(speedClearRewardIcon.widget, 0.3f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.EaseInOutSine));
			yield return StartCoroutine(tweener.WaitForCompletion());
			if(!isAnimating) {
				yield break;
			}
			yield return new WaitForSeconds(0.2f);
		}
		// The no-continue icon is revealed only when it is active. SelectNoContinueRewardType
		// activates it only for a non-zero noContinueRewardType.
		if(specialRewards.noContinueReward != null && noContinueRewardIcon.gameObject.activeInHierarchy) {
			if(!isAnimating) {
				yield break;
			}
			tweener = HOTween.To(noContinueRewardIcon.widget, 0.3f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.EaseInOutSine));
			yield return StartCoroutine(tweener.WaitForCompletion());
			if(!isAnimating) {
				yield break;
			}
			yield return new WaitForSeconds(0.2f);
		}
		// Loops over the reward count rather than the active items, taking items by reward
		// position.
		for(var i = 0; i < specialRewards.kizunaRewards.Count; i++) {
			if(!isAnimating) {
				yield break;
			}
			tweener = HOTween.To(kizunaRewardListItems[i].widget, 0.3f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.EaseInOutSine));
			yield return StartCoroutine(tweener.WaitForCompletion());
			if(!isAnimating) {
				yield break;
			}
			yield return new WaitForSeconds(0.2f);
		}

		if (specialRewards.hasHostClearReward)
		{
			bool isShowing = true;
			var rewardData = specialRewards.hostClearReward;
			
			// A local flag cleared by the close callback is polled every frame. isAnimating is not
			// checked while the window is open.
			LeaderRewardWindowScene.Open(
				rewardData, () => {isShowing = false;}
			);
			while(isShowing)
			{
				yield return YieldInstructionCache.WaitForEndOfFrame;
			}
			if(!isAnimating) {
				yield break;
			}
			yield return new WaitForSeconds(0.2f);
		}

		// Wars tower quests skip this window here; WarsTowerClearAnimationResultPage opens its own
		// window for the first time clear reward.
		if(specialRewards.hasFirstTimeClearReward && !battleSectionData.playerQuestData.isWarsTower)
		{
			bool isShowing = true;
			var rewardData = specialRewards.firstTimeClearReward;
			
			FirstTimeClearRewardWindowScene.Open(
				rewardData, () => {isShowing = false;}									  
			);
			while(isShowing)
			{
				yield return YieldInstructionCache.WaitForEndOfFrame;
			}
			if(!isAnimating) {
				yield break;
			}
			yield return new WaitForSeconds(0.2f);
		}

		if(specialRewards.hasClearCountReward)
		{
			bool isShowing = true;
			var stageData = battleSectionData.stageData;
			
			GameResultRepeatClearRewardWindowScene.Open(
				stageData, () => {isShowing = false;}
			);
			while(isShowing)
			{
				yield return YieldInstructionCache.WaitForEndOfFrame;
			}
			if(!isAnimating) {
				yield break;
			}
			yield return new WaitForSeconds(0.2f);
		}
		// Opens the same repeat clear window with the same stage data, so when both clear count
		// flags are set the window appears twice.
		if(specialRewards.hasClearCountCrystalReward)
		{
			bool isShowing = true;
			var stageData = battleSectionData.stageData;
			
			GameResultRepeatClearRewardWindowScene.Open(
				stageData, () => {isShowing = false;}
			);
			while(isShowing)
			{
				yield return YieldInstructionCache.WaitForEndOfFrame;
			}
			if(!isAnimating) {
				yield break;
			}
			yield return new WaitForSeconds(0.2f);
		}

		FinishAnimation();
	}

	protected override void FinishAnimation()
	{
		// Setting every present reward to full alpha means a skipped or stopped sequence still
		// ends fully shown.
		canSkipPageFlag = true;
		isAnimating = false;

		if(specialRewards.stageClearReward != null) {
			stageClearRewardIcon.widget.alpha = 1;
		}
		if(specialRewards.speedClearReward != null) {
			speedClearRewardIcon.widget.alpha = 1;
		}
		if(specialRewards.noContinueReward != null) {
			noContinueRewardIcon.widget.alpha = 1;
		}
		for(var i = 0; i < specialRewards.kizunaRewards.Count; i++) {
			kizunaRewardListItems[i].widget.alpha = 1;
		}
	}

	protected override void SkipAnimation()
	{
        // Stops the named coroutine and kills the widget tweens before finishing. A reward window
        // already opened by the sequence is not closed here.
        StopCoroutine ("PlayAnimationExecute");

		HOTween.Kill(stageClearRewardIcon.widget);
		HOTween.Kill(speedClearRewardIcon.widget);
		HOTween.Kill(noContinueRewardIcon.widget);
		for(var i = 0; i < specialRewards.kizunaRewards.Count; i++) {
			HOTween.Kill(kizunaRewardListItems[i].widget);
		}
		FinishAnimation();
	}

    protected void SelectNoContinueRewardType(BattleSectionData battleSectionData) 
    {
        // Lays out three icons. The speed icon moves down 3 units with x set to 0, and the stage
        // and no-continue icons sit 23 units above it at x -196 and 196. For example, a speed y of
        // 100 gives (0,97) for the speed icon and y 120 for the other two. Because y is read from
        // the current position, each call moves the speed icon down another 3 units.
        if (battleSectionData.stageData.noContinueRewardType != 0)
        {
            noContinueRewardIcon.gameObject.SetActive(true);
            noContinueRewardIcon.SetRewardData(specialRewards.noContinueReward);
            var speedClearObjectTransform = speedClearRewardIcon.gameObject.transform;
            var adjustedYPosition = speedClearObjectTransform.localPosition.y - 3;
            speedClearObjectTransform.localPosition = new Vector3(0, adjustedYPosition, 0);
            var noContinueObjectTransform = noContinueRewardIcon.gameObject.transform;
            noContinueObjectTransform.localPosition = new Vector3(196, adjustedYPosition + 23, 0);
            var stageClearObjectTransform = stageClearRewardIcon.gameObject.transform;
            stageClearObjectTransform.localPosition = new Vector3(-196, adjustedYPosition + 23, 0);
        }
        else
        {
            noContinueRewardIcon.gameObject.SetActive(false);
        }
    }
}
