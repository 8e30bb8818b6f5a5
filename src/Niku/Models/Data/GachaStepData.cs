/*
 * Stores gacha step records with the master data manager by id. It reads them back one at a time
 * or as the whole id-keyed list. SetDataList has to run before the lookups see any data.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using UnityEngine;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    [Serializable]
    public class GachaStepData : GachaStepDataGenerated
    {
        public static void SetDataList(List<GachaStepData> dataList)
        {
            AbstractEntity.masterDataManager.SetDataListById<GachaStepData>(dataList);
        }

        public static GachaStepData GetDataById(int id)
        {
            return AbstractEntity.masterDataManager.GetDataById<GachaStepData>(id);
        }

        public static List<GachaStepData> GetDataList()
        {
            return AbstractEntity.masterDataManager.GetIdDataList<GachaStepData>();
        }
    }
}
