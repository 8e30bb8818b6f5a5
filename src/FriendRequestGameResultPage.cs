/*
 * Result page that offers friend requests to players met in the battle just finished.
 * SetBattleSectionData fills the helper list items from the battle data. In solo mode that is the
 * one helper; in co-op mode it is each other player who is not yet a friend or is met for the
 * first time. Each item's request button sends a request through the social service and then hides
 * itself. The exit button either fades the page out through OnFinishPage or reports completion at
 * once, depending on a stored per-term wars tower flag.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Beltelio;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;
using UnityEngine;
using Valtetec.Service;

[RequireComponent(typeof(UIPanel))]
public class FriendRequestGameResultPage : AbstractGameResultPage
{
	[SerializeField]
	List<GameResultHelperListItem> helperListItemList;

	/// <summary>
	/// Reads and writes a persistent boolean whose key comes from the clear response's stage term
	/// id, falling back to term 0 when there is no stage. WarsTowerClearAnimationResultPage builds
	/// the same key and sets it to true after its reward sequence.
	/// </summary>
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

	/// <summary>
	/// The page is shown only after the tutorial is complete. In solo mode it is shown when the
	/// helper is not already a friend. In co-op mode it is shown when at least one other player is
	/// missing from the friend ids or is in the first meeting ids. That is the same filter
	/// SetBattleSectionData uses, so a shown co-op page always lists at least one player.
	/// </summary>
	public override bool isNeedToShow {
		get {
			bool showFriendRequestForSupporter = !battleSectionData.playerHelperData.isFriend;
			bool tutorialCompleted = TutorialManager.instance.isTutorialCompleted;
			return
				tutorialCompleted &&
				(!battleSectionData.isMultiMode ?
				showFriendRequestForSupporter :
				battleSectionData.coopPlayers.Exists((CoopPlayer player) => {
					return !player.isSelf &&
						(!battleSectionData.questClearResponse.playerFriendIds.Contains(player.playerHelperData.id) ||
						battleSectionData.questClearResponse.firstMeetingPlayerIds.Contains(player.playerHelperData.id));
				}));
		}
	}

	public override void Awake()
	{
		base.Awake();
		// The items pass themselves to OnClickSendRequestButton, so one handler serves every row.
		helperListItemList.ForEach((aItem) => {
			aItem.onClickFriendRequest += OnClickSendRequestButton;
		});
	}

	public override void SetBattleSectionData(BattleSectionData battleSectionData)
	{
		base.SetBattleSectionData(battleSectionData);

		// Solo mode uses only the first serialized item, so the list needs at least one entry.
		// Every other item is hidden.
		if (!battleSectionData.isMultiMode) {
			helperListItemList[0].gameObject.SetActive(true);
			helperListItemList[0].SetData(battleSectionData.playerHelperData);
			for (int i = 1; i < helperListItemList.Count; i++) {
				helperListItemList[i].gameObject.SetActive(false);
			}
		} else {
			var coopPlayerList = new List<PlayerHelperData>();
			foreach (var coopPlayer in battleSectionData.coopPlayers) {
				if (coopPlayer.isSelf) {
					continue;
				}
				if (!battleSectionData.questClearResponse.playerFriendIds.Contains(coopPlayer.playerHelperData.id) ||
				    battleSectionData.questClearResponse.firstMeetingPlayerIds.Contains(coopPlayer.playerHelperData.id)) {
					coopPlayerList.Add(coopPlayer.playerHelperData);
				}
			}

			for (int j = 0; j < coopPlayerList.Count; j++) {
				// Items are taken by position in the filtered list, so there must be at least as
				// many serialized items as listed co-op players.
				var helperListItem = helperListItemList[j];
				helperListItem.gameObject.SetActive(true);
				helperListItem.SetData(coopPlayerList[j]);
				helperListItem.SetFriendRequestButtonActive(!battleSectionData.questClearResponse.playerFriendIds.Contains(coopPlayerList[j].id));
				helperListItem.SetFirstSupportLabelActive(battleSectionData.questClearResponse.firstMeetingPlayerIds.Contains(coopPlayerList[j].id));
			}

			// Hides unused items. For example, two listed players with three items hides item 2.
			for (int j = coopPlayerList.Count; j < helperListItemList.Count; j++) {
				helperListItemList[j].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// This page has no animation of its own. It only enables its collider and marks itself as
	/// animating until a skip or finish clears the flag.
	/// </summary>
	protected override void PlayAnimation()
	{
		GetComponent<Collider>().enabled = true;
		isAnimating = true;
	}
	protected override void FinishAnimation()
	{
		isAnimating = false;
	}
	protected override void SkipAnimation()
	{
		FinishAnimation();
	}

	void OnClickSendRequestButton(GameResultHelperListItem helperListItem)
	{
		// The callback passed here is the success path. It hides the item's button so the same
		// player cannot be requested twice from this page, then opens a message window naming the
		// player.
		SocialServiceGenerated.New().FriendRequest(
			helperListItem.playerHelperData.id,
			(FriendRequestResponse response) => {

				helperListItem.SetFriendRequestButtonActive(false);
				MessageWindowScene.Open("フレンド申請しました", helperListItem.playerHelperData.name + "\nにフレンド申請しました",
					new Button.Params(Localization.Get("OK")), null, null, null, true);

			});
	}

	public override void OnFinishPage()
	{
		Debug.Log(name+"#OnFinishPage -in-");
		Singleton<ShieldManager>.Instance.ShowClearSuperShield();
		// A shield is shown during a 0.5 second linear fade of the panel alpha to 0. onFinishPage
		// is called only after the shield is hidden and the object deactivated, so the next page
		// starts after the fade.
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

	public void OnClickExitButton()
	{
		// Quest data is fetched through PlayerQuestData.GetDataByQuestId using the quest id. A
		// cleared wars tower quest whose term end animation has not yet been shown fades out
		// first. Every other case calls onFinishPage at once with no fade.
		var questData = PlayerQuestData.GetDataByQuestId(battleSectionData.playerQuestData.questId);
		if(questData.isWarsTower && questData.isClear) {
			if(!isShownWarsTermEndAnimation) {
				OnFinishPage();
			} else {
				onFinishPage.Call(this);
			}
		} else {
			onFinishPage.Call(this);
		}
	}
}
