/*
 * Shows one tower reward as a list row. SetUp takes a RewardData as the item value plus the row
 * index, and UpdateDisplay writes the floor caption, the icon and the labels. Hero rewards and
 * other items are styled differently.
 */
using Beltelio;
using Niku.Models.Data;
using UnityEngine;

public class FloorInfoListItem : ListItemBase {

	[SerializeField]
	RewardIcon rewardIcon;

	[SerializeField]
	UILabel nameLabel;

	[SerializeField]
	UILabel titleLabel;

	[SerializeField]
	UILabel amountLabel;

	[SerializeField]
	UILabel floorLabel;

	RewardData rewardData;


	#region セットアップ

	/// <summary>
	/// セットアップ
	/// </summary>
	public override void SetUp(ListItemParam listItemParam) {
		base.SetUp(listItemParam);

		rewardData = (RewardData)listItemParam.itemValue;
		UpdateDisplay(listItemParam.index);
	}
	#endregion



	/// <summary>
	/// 報酬情報を表示する
	/// </summary>
	public void UpdateDisplay(int position) {
		rewardIcon.SetRewardData(rewardData, true);

		int questCount = QuestData.GetWarsTowerData().stageDataList.Count;
		// An index equal to the stage count labels the reward for clearing every battle; otherwise
		// the floor is index + 1. With 10 stages, index 0 reads 1階 and index 10 reads 全バトル.
		floorLabel.text = (position == questCount) ? "全バトル\n突破報酬" : (position + 1) + "階\n突破報酬";

		// Hero rewards show name and title in the hero's attribute colour, with the 体 counter.
		if (rewardData.itemTypeEnum == ItemType.Hero) {
			var heroData = rewardData.heroData;

			nameLabel.text = heroData.name;
			titleLabel.text = heroData.titleName;
			amountLabel.text = rewardData.itemAmount + "体";

			var color = heroData.GetAttributeColor(true);
			nameLabel.color = color;
			titleLabel.color = color;
			amountLabel.color = Color.white;
		} else {
			// Other items put the reward name in the title label, resized and moved up, with the 個
			// counter below and the name label empty.
			titleLabel.text = string.Empty;
			titleLabel.text += rewardData.name + " ";
			titleLabel.fontSize = 20;
			titleLabel.transform.localPosition = new Vector2(0, 20);

			amountLabel.text = rewardData.itemAmount + "個";
			amountLabel.transform.localPosition = new Vector2(0, -5);

			titleLabel.color = Color.white;
			amountLabel.color = Color.white;

			nameLabel.text = string.Empty;
		}
	}
}
