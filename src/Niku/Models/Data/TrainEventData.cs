/*
 * Finds the open train event, or the Null record when none is open, and reports whether its rate
 * is above 100.
 */
using System.Collections.Generic;

namespace Niku.Models.Data {

	[System.Serializable]
	public class TrainEventData : TrainEventDataGenerated {
		public static void SetDataList(List<TrainEventData> dataList)
		{
			masterDataManager.SetDataListById(dataList);
		}

		static List<TrainEventData> GetDataList()
		{
			return masterDataManager.GetIdDataList<TrainEventData>();
		}

		static TrainEventData GetCurrentTrainEventData()
		{
			TrainEventData data = GetDataList().Find(aData => aData.IsOpen()) ;
			data = data != null ? data : TrainEventDataGenerated.Null;
			return data;
		}

		public static bool IsInTrainRateUpEvent()
		{
			// Strictly above 100, so a rate of exactly 100 is not a rate-up; with no open event,
			// the Null record's rate decides.
			bool isIn = GetCurrentTrainEventData().rate > 100;
			return isIn;
		}
	}
}
