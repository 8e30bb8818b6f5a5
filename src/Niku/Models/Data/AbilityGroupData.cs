/*
 * Static access to ability group master data, registered by id and looked up by category.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Niku.Models.Data
{
	[System.Serializable]
	public class AbilityGroupData : AbilityGroupDataGenerated
	{

		#region MasterData
		
		public static void SetDataList(List<AbilityGroupData> dataList) {
			masterDataManager.SetDataListById<AbilityGroupData>(dataList);
		}
		
		public static List<AbilityGroupData> GetDataList() {
			return masterDataManager.GetIdDataList<AbilityGroupData>();
		}

		/// <summary>
		/// Filters one category into a new list and sorts by ascending priority; List.Sort is
		/// unstable, so equal priorities may come back in any order, and an unknown category gives
		/// an empty list.
		/// </summary>
		public static List<AbilityGroupData> GetGroupListByCategoryId(int categoryId) {
			var abilityGroupDataList = GetDataList().FindAll(aData => aData.categoryId == categoryId);
			abilityGroupDataList.Sort((x, y) => x.priority.CompareTo(y.priority));
			return abilityGroupDataList;
		}
		
		#endregion
		
		#region field

		#endregion
	}
}
