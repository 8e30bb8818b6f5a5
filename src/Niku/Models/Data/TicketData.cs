/*
 * Ticket master records registered and fetched by id through the shared master data manager;
 * GetNameById returns the name of whatever record the id lookup yields.
 */
using System.Collections.Generic;
using Valtetec.Models.Data;
namespace Niku.Models.Data {
	[System.Serializable]
	public class TicketData : TicketDataGenerated {

		public static void SetDataList(List<TicketData> dataList)
		{
			masterDataManager.SetDataListById(dataList);
		}
		
		public static TicketData GetDataById(int id)
		{
			return masterDataManager.GetDataById<TicketData>(id);
		}

		public static List<TicketData> GetDataList()
		{
			return masterDataManager.GetIdDataList<TicketData>();
		}

		public static string GetNameById(int id)
		{
			return GetDataById(id).name;
		}

	}
}
