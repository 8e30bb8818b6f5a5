/*
 * Defines coliseum grades as point thresholds. SetDataList sorts the rows by point and links each
 * one to its neighbours, so a row knows where its range ends. GetColiseumGradeMapDataByPoint finds
 * the grade that a point total falls into. Range bounds come from those links, so they reflect the
 * order at load time.
 */
using System;
using System.Collections.Generic;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    [Serializable]
    public class ColiseumGradeMapData : ColiseumGradeMapDataGenerated
    {
        public ColiseumGradeMapData()
        {
        }

        // マスタ処理
        public static void SetDataList(List<ColiseumGradeMapData> dataList)
        {
            // Sorts the caller's list in place. List.Sort is not stable, so rows with equal points
            // can link in either order.
            dataList.Sort((x, y) => { return x.point.CompareTo(y.point); });
            
            for (var i = 0; i < dataList.Count; i++)
            {
                if (i + 1 < dataList.Count)
                {
                    dataList[i].nextGradeMapData = dataList[i + 1];
                }
                if (i - 1 >= 0)
                {
                    dataList[i].prevGradeMapData = dataList[i - 1];
                }
            }
            masterDataManager.SetDataListById(dataList);
        }

        public static List<ColiseumGradeMapData> GetDataList()
        {
            return masterDataManager.GetIdDataList<ColiseumGradeMapData>();
        }

        public static ColiseumGradeMapData GetColiseumGradeMapDataByPoint(int point)
        {
            ColiseumGradeMapData targetGrade = null;
            var gradeMapList = new List<ColiseumGradeMapData>(GetDataList());
            gradeMapList.Sort((x, y) => { return x.point.CompareTo(y.point); });

            // Picks the highest threshold not above point, but the lowest row is always the
            // starting pick. With thresholds 0, 100 and 300, point 150 gives 100, point 300 gives
            // 300, and -5 still gives 0. An empty table gives null.
            for (var i = 0; i < gradeMapList.Count; i++)
            {
                if (targetGrade == null)
                {
                    targetGrade = gradeMapList[i];
                    continue;
                }
                if (point < gradeMapList[i].point) break;
                targetGrade = gradeMapList[i];
            }
            return targetGrade;
        }

        public static ColiseumGradeMapData GetDataById(int id)
        {
            return masterDataManager.GetDataById<ColiseumGradeMapData>(id);
        }

        // データ加工処理
        public ColiseumGradeMapData nextGradeMapData { get; private set; }
        public ColiseumGradeMapData prevGradeMapData { get; private set; }
        public bool isMaxGrade { get { return nextGradeMapData == null; } }
        public int minimumPoint { get { return point; } }
        /// <summary>
        /// -1 marks the top grade, which has no upper bound. Otherwise the range ends where the
        /// next grade starts, e.g. 100 for the grade at 0.
        /// </summary>
        public int maximumPoint { get { return isMaxGrade ? -1 : nextGradeMapData.minimumPoint; } }
    }
}
