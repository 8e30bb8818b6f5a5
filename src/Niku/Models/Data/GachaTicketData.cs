/*
 * Stores gacha ticket records with the master data manager by id. It reads them back singly or as
 * the whole list, and lookups see data only after SetDataList has stored it.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using UnityEngine;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    [Serializable]
    public class GachaTicketData : GachaTicketDataGenerated
    {
        public static void SetDataList(List<GachaTicketData> dataList)
        {
            AbstractEntity.masterDataManager.SetDataListById<GachaTicketData>(dataList);
        }

        public static GachaTicketData GetDataById(int id)
        {
            return AbstractEntity.masterDataManager.GetDataById<GachaTicketData>(id);
        }

        public static List<GachaTicketData> GetDataList()
        {
            return AbstractEntity.masterDataManager.GetIdDataList<GachaTicketData>();
        }
    }
}
