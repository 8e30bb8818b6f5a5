/*
 * Defines enemy item kinds and stores and fetches enemy item master rows by id through
 * `masterDataManager`.
 */
using System.Collections.Generic;

namespace Niku.Models.Data
{
    [System.Serializable]
    public class EnemyItemData : EnemyItemDataGenerated
    {
        #region 定数,Enum

        /// <summary>
        /// 敵のアイテムの種別
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// The numbers are fixed to match the values kept in the master data.
            /// </summary>
            None        = 0,
            Bomb        = 1,    // ボンベ
        }

        #endregion

        #region メソッド

        //データセッター
        public static void SetDataList(List<EnemyItemData> dataList)
        {
            // Replaces the stored enemy item rows, keyed by id.
            masterDataManager.SetDataListById<EnemyItemData>(dataList);
        }

        //データ取得
        public static new EnemyItemData GetDataById(int id)
        {
            return masterDataManager.GetDataById<EnemyItemData>(id);
        }

        public static new List<EnemyItemData> GetDataList()
        {
            return masterDataManager.GetIdDataList<EnemyItemData>();
        }

        #endregion
    }
}
