/*
 * Stores character info rows from the master table. SetDataList registers them by id, and
 * GetDataById returns the row for a given id.
 */
using System;
using System.Collections.Generic;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    [Serializable]
    public class CharacterInfoData : CharacterInfoDataGenerated
    {
        public CharacterInfoData()
        {
        }

        // マスタ処理

        public static void SetDataList(List<CharacterInfoData> dataList)
        {
            masterDataManager.SetDataListById(dataList);
        }

        public static CharacterInfoData GetDataById(int id)
        {
            return masterDataManager.GetDataById<CharacterInfoData>(id);
        }
    }
}
