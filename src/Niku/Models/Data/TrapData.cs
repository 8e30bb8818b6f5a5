/*
 * Trap master records, registered by id and grouped by trapType into a table that SetDataList
 * rebuilds and GetDataListByTrapType reads.
 */
using System.Collections.Generic;
namespace Niku.Models.Data {

	[System.Serializable]
	public class TrapData : TrapDataGenerated {

		static Dictionary<int, List<TrapData>> _trapTypeTable;

		public static void SetDataList(List<TrapData> trapDataList)
		{
			masterDataManager.SetDataListById(trapDataList);

			// A new table is built and assigned, replacing the previous grouping rather than
			// merging into it.
			Dictionary<int, List<TrapData>> trapTypeTable = new Dictionary<int, List<TrapData>>();
			foreach (TrapData trapData in trapDataList)
			{
				List<TrapData> dataList = null;
				trapTypeTable.TryGetValue(trapData.trapType, out dataList);
				if (dataList == null)
				{
					dataList = new List<TrapData>();
					trapTypeTable[trapData.trapType] = dataList;
				}
				dataList.Add(trapData);
				_trapTypeTable = trapTypeTable;
			}
		}

		public static TrapData GetDataById(int id)
		{
			return masterDataManager.GetDataById<TrapData>(id);
		}

		/// <summary>
		/// Returns null for a trapType that no record has; SetDataList must run first, since the
		/// table starts out null.
		/// </summary>
		public static List<TrapData> GetDataListByTrapType(int trapType)
		{
			List<TrapData> trapDataList = null;
			_trapTypeTable.TryGetValue(trapType, out trapDataList);
			
			return trapDataList;
		}
	}
}
