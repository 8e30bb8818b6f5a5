/*
 * Draws one mission row in a list. SetUp reads the MissionDataContainer passed as the item value
 * and uses it to choose the background sprite from the mission status, show and flicker the
 * new-icon, fill the optional progress bar, show the first reward in either the hero icon or the
 * generic reward icon, shorten the title, and join all reward descriptions into one label. Rows
 * flagged as term items then also shift their labels through SetItemPosition, depending on whether
 * the reward was received.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Niku.Models.Data;

public class MissionListItem : ListItemBase
{
	const string SpriteNameInitBg = "bg_challenge";
	const string SpriteNameAchievedBg = "bg_challengeClear";
	const string SpriteNameReceivedBg = "bg_challengeAquired";

	const float ReceivedRewardLabelPositionY = -22f;
	const float NoReceivedRewardLabelPositionY = -28f;
	const float ReceivedTitleLabelPositionY = 10f;
	const float NoReceivedTitleLabelPositionY = 20f;

	/// <summary>
	/// Only these three statuses have an entry, so the lookup in SetUp throws KeyNotFoundException
	/// for any other status value.
	/// </summary>
	static readonly Dictionary<PlayerMissionData.Status, string> statusSpriteNameDict = new Dictionary<PlayerMissionData.Status, string> {
		{ PlayerMissionData.Status.Init, SpriteNameInitBg },
		{ PlayerMissionData.Status.Achieved, SpriteNameAchievedBg },
		{ PlayerMissionData.Status.Recieved, SpriteNameReceivedBg },
	};

	[SerializeField] UISprite bgSprite = default;
	[SerializeField] protected RewardIcon rewardIcon = default;
	[SerializeField] HeroIcon heroRewardIcon = default;
	[SerializeField] protected UISprite newIcon = default;
	[SerializeField] protected UILabel titleLabel = default;
	[SerializeField] protected UILabel rewardLable = default;
	[SerializeField] protected UILabel rewardTextLable = default;
	[SerializeField] protected UIProgressBar progressBar = default;
	[SerializeField] protected UILabel progressLabel = default;
	[SerializeField] bool isTermMissionItem;

	public void RemoveNewIcon()
	{
		newIcon.cachedGameObject.SetActive(false);
	}

	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);
		var data = (MissionDataContainer)listItemParam.itemValue;
		var playerMissionData = data.playerMissionData;
		var title = data.title;
		var missionRewardDataList = data.missionRewardDataList;
		bgSprite.spriteName = statusSpriteNameDict[playerMissionData.statusEnum];
		newIcon.cachedGameObject.SetActive(playerMissionData.isNew);

		if (playerMissionData.isNew)
		{
			// The flicker starts only when the icon is shown; RemoveNewIcon only hides the object.
			newIcon.GetComponent<WhiteFlickeringEffect>().StartFlickeringEffect();
		}

		// The progress bar is optional on the prefab. When it is absent, the whole progress block,
		// including progressLabel, is skipped.
		if (progressBar != null)
		{
			// The bar is hidden once the reward is received, but its value and label are still
			// written whenever isProgress is true.
			var progressBarEnabled = playerMissionData.isProgress && !playerMissionData.isReceived;
			progressBar.gameObject.SetActive(progressBarEnabled);

			if (playerMissionData.isProgress)
			{
				// With a current count of zero the foreground fill is switched off entirely
				// instead of being drawn at zero width.
				progressBar.foregroundWidget.gameObject.SetActive(playerMissionData.currentNum != 0);
				progressBar.value = playerMissionData.progress;

				if (!playerMissionData.isReceived && !playerMissionData.isAchieved)
				{
					// The label reads current/required, for example 3 and 10 give "3/10". It is
					// blanked once the mission is achieved or received.
					progressLabel.text = playerMissionData.currentNum.ToString() + "/" + playerMissionData.requiredNum.ToString();
				}
				else
				{
					progressLabel.text = string.Empty;
				}
			}
		}

		// An empty reward list falls back to MissionRewardDataGenerated.Null rather than indexing
		// element 0, so the hero check and both icon setters still get a value.
		var rewardData = missionRewardDataList.Count == 0 ? MissionRewardDataGenerated.Null : missionRewardDataList[0];
		var isHeroReward = rewardData.itemTypeEnum == ItemType.Hero;

		rewardIcon.gameObject.SetActive(!isHeroReward);
		heroRewardIcon.gameObject.SetActive(isHeroReward);

		if (isHeroReward)
		{
			heroRewardIcon.SetHeroData(rewardData.heroData);
		}
		else
		{
			rewardIcon.SetRewardData(rewardData);
		}

		// Titles of 15 or more characters keep their first 14 and gain "...". For example, a
		// 20-character title becomes 17 characters.
		if (title.Length >= 15)
		{
			title = title.Substring(0, 14) + "...";
		}

		titleLabel.text = title;

		// Every reward description is appended with a trailing space and Trim drops the last one.
		// For example, "A" and "B" give "A B", and an empty list gives an empty label.
		var rewardText = new System.Text.StringBuilder();
		missionRewardDataList.ForEach(aReward =>
		{
			rewardText.Append(aReward.description + " ");
		});
		rewardLable.text = rewardText.ToString().Trim();

		if (isTermMissionItem)
		{
			SetItemPosition(playerMissionData);
		}
	}

	/// <summary>
	/// Received rows put the title at 10 and both reward labels at -22. Other rows use 20 and -28.
	/// </summary>
	private void SetItemPosition(PlayerMissionData playerMissionData)
	{
		var received = playerMissionData.isReceived;
		titleLabel.transform.SetLocalPositionY(received ? ReceivedTitleLabelPositionY : NoReceivedTitleLabelPositionY);
		var pos = received ? ReceivedRewardLabelPositionY : NoReceivedRewardLabelPositionY;
		rewardTextLable.transform.SetLocalPositionY(pos);
		rewardLable.transform.SetLocalPositionY(pos);
	}
}
