/*
 * Stores coliseum info rows from the master table. SetDataList registers them by id, and
 * GetDataById reads them back one at a time.
 */
using System;
using System.Collections.Generic;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    [Serializable]
    public class ColiseumInfoData : ColiseumInfoDataGenerated
    {
        public ColiseumInfoData()
        {
        }

        // データセット処理
        public static void SetDataList(List<ColiseumInfoData> coliseumInfoDataList)
        {
            masterDataManager.SetDataListById(coliseumInfoDataList);
        }

        public static ColiseumInfoData GetDataById(int id)
        {
            return masterDataManager.GetDataById<ColiseumInfoData>(id);
        }
    }
}
