/*
 * Maps belong ids to names from a master table. SetDataList indexes the rows by id, and
 * GetNameById looks up the row for an id and returns its name field.
 */
using System;
using System.Collections.Generic;

namespace Niku.Models.Data
{
    [Serializable]
    public class BelongData : BelongDataGenerated
    {
        public BelongData()
        {
            name = string.Empty;
        }

        // マスタ処理

        public static void SetDataList(List<BelongData> dataList)
        {
            masterDataManager.SetDataListById(dataList);
        }

        private static BelongData GetDataById(int id)
        {
            return masterDataManager.GetDataById<BelongData>(id);
        }

        public static string GetNameById(int id)
        {
            return GetDataById(id).name;
        }
    }
}
