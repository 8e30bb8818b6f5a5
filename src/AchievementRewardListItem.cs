/*
 * Displays one achievement mission as a list row and, when clicked, opens a reward window for it.
 * SetUp reads the mission and its reward from the item parameters. It then styles the row by
 * whether the mission id is in the player's cleared list. OnClick checks the same list again and
 * does nothing for cleared rows.
 */
using Niku.Models.Data;
using System;
using UnityEngine;

public class AchievementRewardListItem : ListItemBase
{
	private PanelMissionData _missionData;

	private RewardData rewardData;

	[SerializeField]
	protected UILabel numberLabel;

	[SerializeField]
	protected UISprite backgroundSprite;

	[SerializeField]
	protected RewardIcon rewardIcon;

	[SerializeField]
	protected UILabel descriptionLabel;

	[SerializeField]
	protected UISprite clearIcon;

	private bool showCancelButton = true;

	private bool canChallenge = true;

	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);
		this._missionData = (PanelMissionData)listItemParam.itemValue;
		this.rewardData = ((PanelMissionRewardData)listItemParam.optionValue).rewardData;
		this.rewardIcon.SetRewardData(this.rewardData, true);
		// Numbers rows 1 to 9 in repeating groups of nine: id 9 gives 9, id 10 gives 1, and id 19
		// gives (18 % 9) + 1 = 1.
		this.numberLabel.text = ((this._missionData.id - 1) % 9 + 1).ToString();
		string text = string.Format("{0}\n報酬 : {1}", this._missionData.title, this.rewardData.description);
		this.descriptionLabel.text = text;
		if (PanelMissionHelper.playerMissionIdPlayerPrefsList.Contains(this._missionData.id))
		{
			this.backgroundSprite.spriteName = "bg_achivement";
			this.clearIcon.gameObject.SetActive(true);
			// Cleared rows lose their click sound and press animation, which matches OnClick
			// returning early for them.
			this.RemoveComponents<ButtonSoundOk>();
			this.RemoveComponents<PressAnimationEffect>();
		}
		else
		{
			this.backgroundSprite.spriteName = "bg_nonachivement";
			this.clearIcon.gameObject.SetActive(false);
		}
	}

	public void OnClick()
	{
		if (PanelMissionHelper.playerMissionIdPlayerPrefsList.Contains(this._missionData.id))
		{
			return;
		}
		// A mission that can be challenged gets a cancel button on the left and a challenge button
		// on the right that calls ChallengeMission. Otherwise there is no left button and the
		// right one only closes the window.
		Button.Params leftButtonParams = (!this._missionData.canChallenge) ? null : new Button.Params("キャンセル", null, 0);
		Button.Params rightButtonParams = (!this._missionData.canChallenge) ? new Button.Params("閉じる", null, 0) : new Button.Params("チャレンジする", delegate
		{
			this._missionData.ChallengeMission();
		}, 0);
		RewardWindowScene.Open(this._missionData.title, this._missionData.description, this.rewardData, false, leftButtonParams, rightButtonParams, null, true, RewardWindowScene.SceneParams.WindowType.Default);
	}
}
