/*
 * Resolves a coliseum point total to a grade group. The point total picks a row in
 * ColiseumGradeMapData, and that row's coliseumGradeGroupId selects the group row here.
 */
using System;
using System.Collections.Generic;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    [Serializable]
    public class ColiseumGradeGroupData : ColiseumGradeGroupDataGenerated
    {
        public ColiseumGradeGroupData()
        {
        }

        // マスタ処理
        public static void SetDataList(List<ColiseumGradeGroupData> dataList)
        {
            masterDataManager.SetDataListById(dataList);
        }

        public static List<ColiseumGradeGroupData> GetDataList()
        {
            return masterDataManager.GetIdDataList<ColiseumGradeGroupData>();
        }

        public static ColiseumGradeGroupData GetDataById(int id)
        {
            return masterDataManager.GetDataById<ColiseumGradeGroupData>(id);
        }

        public static ColiseumGradeGroupData GetColiseumGradeGroupDataByPoint(int point)
        {
            var gradeMap = ColiseumGradeMapData.GetColiseumGradeMapDataByPoint(point);
            // gradeMap is null when the grade map table is empty, and this line then throws a
            // NullReferenceException before any lookup.
            return GetDataById(gradeMap.coliseumGradeGroupId);
        }
    }
}
