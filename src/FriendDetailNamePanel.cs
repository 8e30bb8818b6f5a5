/*
 * Shows a friend's rank, name and friend ID. SetPlayerHelperData keeps the data and refreshes all
 * three labels at once.
 */
using Beltelio.Scene;
using UnityEngine;
using Niku.Models.Data;

/// <summary>
/// フレンド詳細ページの名前パネル
/// </summary>
public class FriendDetailNamePanel : BaseScript 
{
	[SerializeField]
	private UILabel rankLabel;
	
	[SerializeField]
	private UILabel nameLabel;
	
	[SerializeField]
	private UILabel playerCodeLable;
	
	protected PlayerHelperData playerHelperData;

	public void SetPlayerHelperData(PlayerHelperData playerHelperData)
	{
		this.playerHelperData = playerHelperData;	
		UpdateDisplay();
	}
	
	private void UpdateDisplay()
	{
		rankLabel.text = "Rank" + playerHelperData.rank;
		nameLabel.text = playerHelperData.name;
		// The custom format groups digits in threes from the right, so 123456789 becomes "123 456
		// 789".
		playerCodeLable.text = "フレンドID：" + playerHelperData.playerCode.ToString("### ### ###");
	}
}
