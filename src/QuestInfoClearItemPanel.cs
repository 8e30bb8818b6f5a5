/*
 * Shows a quest's crystal clear reward: the description of a RewardData built from the crystal
 * amount, hidden when the amount is 0, plus an achieved mark taken from the player's quest record.
 */
using Beltelio;
using Niku.Models.Data;
using UnityEngine;
using Beltelio.Scene;

public class QuestInfoClearItemPanel : MonoBehaviour {
	[SerializeField]
	RewardIcon rewardIcon;

	[SerializeField]
	UILabel titleLabel;

	[SerializeField]
	UISprite achievedSprite;

	public void SetClearItemPanel(QuestData questData) {
		var rewardData = new RewardData(0, 4, questData.crystal, string.Empty);

		titleLabel.text = rewardData.description;
		titleLabel.color = Color.white;
		
		gameObject.SetActive(!(questData.crystal == 0));
		
		achievedSprite.gameObject.SetActive(PlayerQuestData.GetDataByQuestId(questData.id).isReceived);
	}
}
