/*
 * Trial master records, with each trial's typed kind and whether the player has achieved it.
 */
using System.Collections.Generic;


namespace Niku.Models.Data {

	[System.Serializable]
	public class TrialData : TrialDataGenerated {

		/// <summary>
		/// Values match the raw type column, which typeEnum casts without a range check.
		/// </summary>
		public enum Type
		{
			None = 0,
			SpecialFinish = 1,
			TagSpecialClear = 2,
			FirstOrLastFinish = 3,
			NTurnClear = 4,
			OverNCombo = 5,
		}

		public static void SetDataList(List<TrialData> dataList)
		{
			masterDataManager.SetDataListById(dataList);
		}
		
		public static TrialData GetDataById(int id)
		{
			return masterDataManager.GetDataById<TrialData>(id);
		}

		public static List<TrialData> GetDataList()
		{
			return masterDataManager.GetIdDataList<TrialData>();
		}

		public bool isAchieved
		{
			get
			{
				// Queries player trial state on every read, so it reflects progress at that
				// moment.
				return PlayerTrialData.IsAchievedByTrialId(id);
			}
		}

		public Type typeEnum
		{
			get{
				return (Type) type;
			}
		}
	}
}
