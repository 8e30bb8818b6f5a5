/*
 * Mission reward rows indexed under a string key made from missionRewardNumber, so that several
 * rows share one key. A mission's rewards are fetched by that number.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Niku.Models.Data
{
	[Serializable]
    public class MissionRewardData : MissionRewardDataGenerated
    {
		const string KeyName = "MissionRewardNumber";
		private string key{
			get{
				return GetKey(missionRewardNumber);
			}
		}

		private static string GetKey(int missionRewardNumber){
			return missionRewardNumber.ToString();
		}
		
        ///	MissionRewardDataをセット
        /// MasterDataManagerから取得
        public static void SetDataList(List<MissionRewardData> dataList)
        {
            // Rows are grouped under the KeyName index by the text form of their reward number, so
            // reward number 12 is stored under "12".
            masterDataManager.SetDataListMultiByStrKey<MissionRewardData>(KeyName,dataList,aData => aData.key);
        }

		/// <summary>
		/// ミッション報酬リストを取得
		/// </summary>
		public static List<MissionRewardData> GetDataListByMissionRewardNumber(int missionRewardNumber){
			string key = GetKey(missionRewardNumber);
			List<MissionRewardData> missionRewardDataList = masterDataManager.GetDataListByStrKey<MissionRewardData>(KeyName,key);

			// priority, itemType 順になるようにリストを逆順にする。
			missionRewardDataList.Reverse();
			return missionRewardDataList;
		}
    }
}
