/*
 * Finds the player's current operation rank row as the row with the highest player-rank threshold
 * that the player's rank reaches. From it, it works out the operation rank, the next threshold and
 * whether the top has been reached. Storing rows clears the `ItemBoostedDataHelper` cache first.
 */
using System.Collections.Generic;
using System.Linq;

namespace Niku.Models.Data
{
    [System.Serializable]
    public class EquipmentRateRankMapData : EquipmentRateRankMapDataGenerated
    {
        #region node masterdata
        //データセッター
        public static void SetDataList(List<EquipmentRateRankMapData> dataList)
        {
			// The cache is cleared before the new rows are stored.
			ItemBoostedDataHelper.ClearCache();
			masterDataManager.SetDataListById<EquipmentRateRankMapData>(dataList);
        }

        //データ取得
        public static new EquipmentRateRankMapData GetDataById(int id)
        {
            return masterDataManager.GetDataById<EquipmentRateRankMapData>(id);
        }

        public static new List<EquipmentRateRankMapData> GetDataList()
        {
            return masterDataManager.GetIdDataList<EquipmentRateRankMapData>();
        }

        public static int opeRank {
            get {
                var data = currentMapData;
                // 0 when the player's rank is below every threshold or there are no rows.
                return data == null ? 0 : data.bombeRank;
            }
        }

        /// <summary>
        /// 次のランクに到達するために必要なレベル
        /// </summary>
        public static int nextOpeRank {
            get {
                // The next row is taken as id + 1, so ids must be consecutive. When
                // currentMapData is null, the lowest mapped player rank is the next one.
                var current = currentMapData;
                if (current == null) {
                    var list = GetDataList();
                    return list.Count == 0 ? 0 : list.Min(aData => aData.playerRank);
                }
                // Gives 0 when there is no next row.
                var data = GetDataById(current.id + 1);
                return data == null || data.isNull ? 0 : data.playerRank;
            }
        }

        public static bool isRankMax {
            get {
                // True when the current `bombeRank` equals the number of rows. This counts on the
                // top row's `bombeRank` matching the row count.
                return opeRank == GetDataList().Count;
            }
        }

        public static EquipmentRateRankMapData currentMapData
        {
            get
            {
                List<EquipmentRateRankMapData> allDataList = GetDataList();
                // Highest threshold first, so the first match below is the greatest threshold that
                // the player's rank reaches.
                allDataList.Sort(
                    (x, y) => y.playerRank.CompareTo(x.playerRank)
                    );
                // Example: with thresholds 1, 10 and 20 and player rank 15, this picks the 10 row.
                // Null when the player's rank is below 1.
                EquipmentRateRankMapData data = allDataList.Find(aData => PlayerDataManager.instance.playerData.rank >= aData.playerRank);
                return data;
            }
        }
        #endregion
    }
}
