/*
 * Reward rows for login campaigns, read from and written to the master data manager, with a
 * conversion of each row into the general RewardData shape.
 */
using System;
using System.Collections.Generic;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
	[Serializable]
	public class LoginCampaignRewardData : LoginCampaignRewardDataGenerated
	{	
		/// <summary>
		/// RewardDataに変換して返す
		/// </summary>
		public RewardData CampaignRewardData{
			get{
				// A new RewardData is built on each read from this row's item fields.
				return new RewardData(){
					itemType = itemType,
					itemId = itemId,
					itemOptJson = itemOptJson,
					itemAmount = itemAmount,
				};
			}
		}

		/// <summary>
		/// ログインキャンペーンデータをIDから検索
		/// </summary>
		public static List<LoginCampaignRewardData> GetDataByCampaignId(int campaignId){
			var loginCampaignRewardDataList = GetDataList();
			// Returns every reward row of the campaign in list order, or an empty list when none
			// match.
			return loginCampaignRewardDataList.FindAll(lcrd => (lcrd.loginCampaignId == campaignId));	
		}

		/// <summary>
		/// ログインキャンペーンのリストを取得
		/// </summary>
		public static List<LoginCampaignRewardData> GetDataList(){
			return masterDataManager.GetIdDataList<LoginCampaignRewardData>();
		}

		/// <summary>
		/// ログインキャンペーンのリストをセット
		/// </summary>	
		public static void SetDataList(List<LoginCampaignRewardData> lcrdList){
			masterDataManager.SetDataListById<LoginCampaignRewardData>(lcrdList);
		}	
	}

}
