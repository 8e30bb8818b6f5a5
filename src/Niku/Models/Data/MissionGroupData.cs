/*
 * Mission group rows that link a group number to mission ids. A group's ids can be collected in
 * list order.
 */
using System;
using System.Collections.Generic;

namespace Niku.Models.Data
{
    [Serializable]
    public class MissionGroupData : MissionGroupDataGenerated
    {
        /// MissionGroupDataリストをセット
        /// MasterDataManagerから取得
        public static void SetDataList(List<MissionGroupData> dataList)
        {
            masterDataManager.SetDataListById<MissionGroupData>(dataList);
        }

        public static List<MissionGroupData> GetDataList()
        {
            return masterDataManager.GetIdDataList<MissionGroupData>();
        }

        public static MissionGroupData GetDataById(int id)
        {
            return masterDataManager.GetDataById<MissionGroupData>(id);
        }

        public static List<int>GetMissonIdListByGroupNumber(int groupNumber)
        {
            List<int> missionIds = new List<int>();
            // No match gives an empty list; duplicate mission ids within a group are kept.
            List<MissionGroupData> groupList = GetDataList().FindAll(aData => aData.groupNumber == groupNumber);
            foreach (var aData in groupList)
            {
                missionIds.Add(aData.missionId);
            }

            return missionIds;
        }

    }
}
