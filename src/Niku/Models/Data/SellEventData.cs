/*
 * Stores sale event master data by id and reports whether a sale is running now. A sale counts as
 * running when any entry's IsOpen returns true.
 */
using System;
using System.Collections.Generic;
using Valtetec.Models.Data;

namespace Niku.Models.Data {
	[Serializable]
	public class SellEventData : SellEventDataGenerated{

		public static void SetDataList(List<SellEventData> dataList)
		{
			masterDataManager.SetDataListById<SellEventData> (dataList);
		}

		private static List<SellEventData> GetDataList()
		{
			return masterDataManager.GetIdDataList<SellEventData>();

		}

		/// <summary> 現在開催中のセールのデータ </summary>
		private static SellEventData GetCurrentSellEventData()
		{
			// Returns the first open entry in list order, or null when none is open.
			SellEventData data = GetDataList().Find(aData => aData.IsOpen());

            return data;
		}

        public static bool IsInSellEvent
		{
            get { return GetCurrentSellEventData() != null; }
        }
	}
}
