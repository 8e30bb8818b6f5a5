/*
 * Gives coliseum rows by id and ties them to the schedule. The current and next coliseum are found
 * by asking ColiseumScheduleData for a schedule and then looking up that schedule's coliseumId
 * here. Both methods return null when no schedule qualifies.
 */
using System;
using System.Collections.Generic;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    [Serializable]
    public class ColiseumData : ColiseumDataGenerated
    {
        public ColiseumData()
        {
        }

        // データ取得処理
        public static void SetDataList(List<ColiseumData> coliseumDataList)
        {
            masterDataManager.SetDataListById(coliseumDataList);
        }

        public static ColiseumData GetDataById(int id)
        {
            return masterDataManager.GetDataById<ColiseumData>(id);
        }

        public static ColiseumData GetCurrentOpenColiseumData()
        {
            var coliseumScheduleData = ColiseumScheduleData.GetCurrentOpenColiseumScheduleData();
            // Null means no schedule is open now; otherwise the schedule's coliseumId selects the
            // row.
            return coliseumScheduleData == null ? null : GetDataById(coliseumScheduleData.coliseumId);
        }

        public static ColiseumData GetNextColiseumData()
        {
            var coliseumScheduleData = ColiseumScheduleData.GetNextColiseumScheduleData();
            // Null means no schedule starts in the future.
            return coliseumScheduleData == null ? null : GetDataById(coliseumScheduleData.coliseumId);
        }

        // データ加工処理
        public ColiseumStageData coliseumStageData { get { return ColiseumStageData.GetDataByColiseumId(id); } }
    }
}
