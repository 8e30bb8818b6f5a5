/*
 * Reward rows for term missions, registered by id and also grouped under their missionRewardNumber
 * as a string key. Daily and monthly mission records call GetDataListByMissionRewardNumber. It
 * fetches the group for a number, keeps rows of the requested mission type and turns each into a
 * new MissionRewardData.
 */
using System.Collections.Generic;
using Valtetec.Models.Data;
namespace Niku.Models.Data {
    [System.Serializable]
    public class TermMissionRewardData : TermMissionRewardDataGenerated {

        const string KeyName = "TermMissionRewardNumber";

        /// <summary>
        /// Must produce the same text as the lookup key built in
        /// GetDataListByTermMissionRewardNumber, or groups will not be found; both use the plain
        /// decimal string.
        /// </summary>
        string key { get { return GetKey(missionRewardNumber); } }
        
        static string GetKey(int missionRewardNumber)
        {
            return missionRewardNumber.ToString();
        }


        public static void SetDataList(List<TermMissionRewardData> dataList)
        {
            masterDataManager.SetDataListMultiByStrKey(KeyName, dataList, aData => aData.key);
			masterDataManager.SetDataListById(dataList);
        }
        
        public static List<TermMissionRewardData> GetDataListByTermMissionRewardNumber(int missionRewardNumber)
        {
            string key = missionRewardNumber.ToString();
            List<TermMissionRewardData> searchData = masterDataManager.GetDataListByStrKey<TermMissionRewardData>(KeyName, key);
            // The group is returned in the reverse of the order the manager yields it.
            searchData.Reverse();
            return searchData;
        }

        public static List<MissionRewardData> GetDataListByMissionRewardNumber(int missionRewardNumber, MissionType missionType)
        {
            List<MissionRewardData> rewardDataList = new List<MissionRewardData>();
            // Compares the raw missionType column with the enum value; Daily matches rows where
            // missionType is 2 and Monthly rows where it is 3.
            GetDataListByTermMissionRewardNumber(missionRewardNumber).FindAll(
                m => m.missionType == (int)missionType).ForEach(
                f => rewardDataList.Add(f.rewardData));
            return rewardDataList;
        }

        public MissionRewardData rewardData
        {
            get
            {
                // A new object is built on every read, copying the item fields and the reward
                // number.
                return new MissionRewardData{
                    itemType = itemType,
                    itemId = itemId,
                    itemOptJson = itemOptJson,
                    itemAmount = itemAmount,
                    missionRewardNumber = missionRewardNumber
                };
            }
        }

        public enum MissionType
        {
            Daily = 2,      // デイリーミッション用
            Monthly = 3,    // マンスリーミッション用
        }
    }
}
