/*
 * Medal master rows with id lookup. It also resolves the current medal from
 * ColiseumValueData.currentMedalId.
 */
using System;
using System.Collections.Generic;

namespace Niku.Models.Data
{
	[Serializable]
	public class MedalData : MedalDataGenerated
	{
		public static void SetDataList(List<MedalData> dataList)
		{
			masterDataManager.SetDataListById<MedalData>(dataList);
		}

		public static MedalData GetDataById(int id)
		{
			return masterDataManager.GetDataById<MedalData>(id);
		}

		public static List<MedalData> GetDataList()
		{
			return masterDataManager.GetIdDataList<MedalData>();
		}

		public static MedalData GetCurrentMedalData()
		{
			return MedalData.GetDataById(ColiseumValueData.currentMedalId);
		}

	}
}
