/*
 * Registers login bonus rows by id and returns one row by id or the full list with no filtering.
 */
using System;
using System.Collections.Generic;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    [Serializable]
    public class LoginBonusData : LoginBonusDataGenerated
    {
        #region 静的メソッド

        public static void SetDataList(List<LoginBonusData> dataList)
        {
            // Must run before GetDataById or GetDataList can return these rows.
            masterDataManager.SetDataListById(dataList);
        }

        public static LoginBonusData GetDataById(int id)
        {
            return masterDataManager.GetDataById<LoginBonusData>(id);
        }

        public static List<LoginBonusData> GetDataList()
        {
            return masterDataManager.GetIdDataList<LoginBonusData>();
        }

        #endregion
    }
}
