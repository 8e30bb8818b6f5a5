/*
 * Static accessors over the shared master-data store for ability category rows: rows are
 * registered by id and read back either in stored order or ordered by priority, and the count
 * comes from the stored list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Niku.Models.Data
{
	[System.Serializable]
	public class AbilityCategoryData : AbilityCategoryDataGenerated
	{

		#region MasterData
		
		public static void SetDataList(List<AbilityCategoryData> dataList) {
			masterDataManager.SetDataListById<AbilityCategoryData>(dataList);
		}
		
		public static List<AbilityCategoryData> GetDataList() {
			return masterDataManager.GetIdDataList<AbilityCategoryData>();
		}

		public static List<AbilityCategoryData> GetDataPriorityList() {
			// OrderBy is a stable sort, so categories with equal priority keep their stored order;
			// each call builds a new list.
			return masterDataManager.GetIdDataList<AbilityCategoryData>().OrderBy(a => a.priority).ToList();
		}
		
		#endregion
		
		#region field

		public static int GetListCount()
		{
			return GetDataList().Count;
		}

		#endregion
	}
}
