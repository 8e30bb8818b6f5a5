/*
 * Fills the battle record page from two sources. A callback handed to the battle record service
 * writes the player rank, login days, plays, clears and owned heroes into labels. Separately,
 * local quest and player stage data give a clear total per quest category for the three category
 * labels. Those category labels are set within this method, while the other labels are only set
 * when the callback runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;

/// <summary>
/// 戦績のページ
/// </summary>
public class BattleRecordPageScene : PageSceneRoot
{
	[SerializeField]
	UILabel userRankLabel;
	[SerializeField]
	UILabel totalLoginDaysLabel;
	[SerializeField]
	UILabel totalPlaysLabel;
	[SerializeField]
	UILabel totalClearLabel;
	[SerializeField]
	UILabel getHerosLabel;
	[SerializeField]
	UILabel kyushuLabel;
	[SerializeField]
	UILabel moushuLabel;
	[SerializeField]
	UILabel gekishuLabel;
	public override string pageCode { get { return "rcd-a001"; } }
	public override Type defaultGroupScene { get { return typeof(MyPageGroupScene); } }
	public override Type defaultTransitionSource { get { return typeof(OtherMenuPageScene); } }
	public override string pageTitle { get { return "戦績"; } }

	public override void InitAsync (Action onComplete)
	{
		base.InitAsync (onComplete);

		//パネルミッション達成確認
		PanelMissionHelper.RequestPanelMissionAchieve (20);

		SystemServiceGenerated.New().BattleRecord(response => {
			userRankLabel.text = response.playerRank.ToString();
			totalLoginDaysLabel.text = response.loginCount.ToString () + "日";
			totalPlaysLabel.text = response.playCount.ToString();
			totalClearLabel.text = response.clearCount.ToString();
			// Shown as owned over total, for example 12 heroes of 40 gives "12/40".
			getHerosLabel.text = response.heroCount.ToString() + "/" + response.totalHeroCount.ToString();
		});

		// Each quest of one of the three categories adds the clearCount of every player stage
		// record with the same questId. Quests of any other category add nothing. For example, a
		// Kyushu quest with two matching records cleared 3 and 2 times adds 5 to kyushuCount.
		int kyushuCount = 0;
		int moushuCount = 0;
		int gekishuCount = 0;
		// Fetched once outside the loop, so every quest is matched against the same list.
		List<PlayerStageData> playerStageData = PlayerStageData.GetDataList();
		QuestData.GetDataList().ForEach(aQuest=>
			{
				if(aQuest.categoryEnum == QuestData.Category.Kyushu){
					playerStageData.ForEach(aPlayerStageData=>{
						if(aQuest.id == aPlayerStageData.questId){
							kyushuCount += aPlayerStageData.clearCount;
						}
					});
				}
				else if(aQuest.categoryEnum == QuestData.Category.Moushu){
					playerStageData.ForEach(aPlayerStageData=>{
						if(aQuest.id == aPlayerStageData.questId){
							moushuCount += aPlayerStageData.clearCount;
						}
					});
				}
				else if(aQuest.categoryEnum == QuestData.Category.Gekishu){
					playerStageData.ForEach(aPlayerStageData=>{
						if(aQuest.id == aPlayerStageData.questId){
							gekishuCount += aPlayerStageData.clearCount;
						}
					});
				}
			});
		moushuLabel.text = moushuCount.ToString();
		kyushuLabel.text = kyushuCount.ToString();
		gekishuLabel.text = gekishuCount.ToString();
	}
}
