/*
 * Looks up hero level rows by a composite string key made of type and level, and reads the exp
 * amount from a row.
 */
using System;
using System.Collections.Generic;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    [Serializable]
    public class LevelMapHeroData : LevelMapHeroDataGenerated
    {
        /// <summary>
        /// Name of the string index; SetDataList and GetDataByTypeLevel must both use this same
        /// name.
        /// </summary>
        private const string KeyName = "Type_Level";

        #region 静的メソッド

        public static void SetDataList(List<LevelMapHeroData> dataList)
        {
            // Registered only under the type_level key, so these rows can be found only through
            // GetDataByTypeLevel.
            masterDataManager.SetDataListByStrKey(KeyName, dataList, aData => aData.key);
        }

        public static LevelMapHeroData GetDataByTypeLevel(int type, int level)
        {
            string key = GetKey(type, level);
            return masterDataManager.GetDataByStrKey<LevelMapHeroData>(KeyName, key);
        }

        public static int GetLevelupExpByTypeLevel(int type, int level)
        {
            // Reads exp from the row that GetDataByTypeLevel finds for the same type and level.
            LevelMapHeroData data = GetDataByTypeLevel(type, level);
            return data.exp;
        }

        #endregion

        #region プロパティ

        private string key
        {
            get
            {
                return GetKey(type, level);
            }
        }

        private static string GetKey(int type, int level)
        {
            // Joins the two numbers with an underscore: type 2 at level 15 gives "2_15". The index
            // and the lookup both build keys this way, so they always agree.
            return string.Format("{0}_{1}", type, level);
        }

        #endregion
    }
}
