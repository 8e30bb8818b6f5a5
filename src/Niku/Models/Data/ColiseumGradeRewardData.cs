/*
 * Looks up coliseum grade rewards, either by id or by a point total. GetDataByShougoPoint turns
 * the points into a grade through ColiseumGradeMapData and returns the first reward row whose
 * gradeId matches, or null when none matches.
 */
using System;
using System.Collections.Generic;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    [Serializable]
    public class ColiseumGradeRewardData : ColiseumGradeRewardDataGenerated
    {
        public ColiseumGradeRewardData()
        {
        }

        // マスタ処理
        public static void SetDataList(List<ColiseumGradeRewardData> dataList)
        {
            masterDataManager.SetDataListById(dataList);
        }

        public static ColiseumGradeRewardData GetDataById(int id)
        {
            return masterDataManager.GetDataById<ColiseumGradeRewardData>(id);
        }

        public static List<ColiseumGradeRewardData> GetDataList()
        {
            return masterDataManager.GetIdDataList<ColiseumGradeRewardData>();
        }

        public static ColiseumGradeRewardData GetDataByShougoPoint(int shougoPoint)
        {
            // Throws if the grade map is empty; rewards are matched to grade map ids through their gradeId.
            var gradeId = ColiseumGradeMapData.GetColiseumGradeMapDataByPoint(shougoPoint).id;
            // List.Find scans in list order, so when several rewards share one grade only the
            // first is returned.
            return GetDataList().Find(aData => aData.gradeId == gradeId);
        }
    }
}
