/*
 * Stores equipment cut-in weight rows and selects the rows for the current operation rank, then
 * one of those by result rank.
 */
using System.Collections.Generic;

namespace Niku.Models.Data
{
    [System.Serializable]
    public class EquipmentCutInWeightMapData : EquipmentCutInWeightMapDataGenerated
    {
        #region メソッド

        //データセッター
        public static void SetDataList(List<EquipmentCutInWeightMapData> dataList)
        {
            masterDataManager.SetDataListById<EquipmentCutInWeightMapData>(dataList);
        }

        //データ取得
        public static new EquipmentCutInWeightMapData GetDataById(int id)
        {
            return masterDataManager.GetDataById<EquipmentCutInWeightMapData>(id);
        }

        public static List<EquipmentCutInWeightMapData> GetDataList()
        {
            // Returns the master container's list as it stands.
            return masterDataManager.masterData.equipmentCutInWeightMap;
        }

        public static List<EquipmentCutInWeightMapData> GetCurrentRankDataList()
        {
            // Filters by the rank from `OperationHelper.opeRank` each time it is called, so the
            // result follows the current rank.
            return GetDataList().FindAll(aData => aData.equipmentRateRankMapId == OperationHelper.opeRank);
        }

        public static EquipmentCutInWeightMapData GetDataListByRank(int rank)
        {
            // Returns a single row, the first match, or null when no row in the current rank has
            // that result rank.
            return GetCurrentRankDataList().Find(aData => aData.resultRank == rank);
        }


        #endregion
    }
}
