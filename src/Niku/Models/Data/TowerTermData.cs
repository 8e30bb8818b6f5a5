/*
 * Tower event terms: finds the first open term in the id list and exposes its id, a check for
 * whether one is open, and a storage key built from that id.
 */
using System.Collections.Generic;
using System.Linq;
using Valtetec.Models.Data;

namespace Niku.Models.Data {

	[System.Serializable]
	public class TowerTermData : TowerTermDataGenerated {

		public static int OpenTermId
		{
			get
			{
				// 0 stands for no open term.
				int id = 0;
				TowerTermData data = GetOpenData();
				if(data != null)
				{
					id = data.id;
				}
				return id;
			}
		}

		public static string GetWarsReleasedTermKey()
		{
			// With no term open, the key is built from id 0.
			return "niku_wars_tower_released_flag_"+PlayerStageData.GetWarsKey(OpenTermId);
		}

		public static void SetDataList(List<TowerTermData> dataList)
		{
			masterDataManager.SetDataListById(dataList);
		}

		public static List<TowerTermData> GetDataList()
		{
			return masterDataManager.GetIdDataList<TowerTermData>();
		}

		public static TowerTermData GetOpenData()
		{
			// Returns the first open record in list order, or null when none is open.
			return GetDataList().FirstOrDefault(aData => aData.IsOpen());
		}

		// 現在開催中かどうか
		public static bool isOpen()
		{
			TowerTermData data = GetOpenData();
			return data != null;
		}
	}
}
