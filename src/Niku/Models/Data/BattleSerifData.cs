/*
 * Master data accessors for battle serif rows: SetDataList stores the list in the master data
 * manager indexed by id, and the getters read one row by id or the whole list.
 */
using System;
using System.Collections.Generic;

namespace Niku.Models.Data
{
    [Serializable]
    public class BattleSerifData : BattleSerifDataGenerated
    {
        public static void SetDataList(List<BattleSerifData> dataList)
        {
            masterDataManager.SetDataListById(dataList);
        }

        public static BattleSerifData GetDataById(int id)
        {
            return masterDataManager.GetDataById<BattleSerifData>(id);
        }

        public static List<BattleSerifData> GetDataList()
        {
            return masterDataManager.GetIdDataList<BattleSerifData>();
        }
    }
}
