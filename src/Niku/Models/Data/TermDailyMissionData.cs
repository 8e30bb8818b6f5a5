/*
 * Daily term mission master records with id lookups, a list filtered for store review, the typed
 * mission kind, the mission's daily rewards and a translated description.
 */
using System.Collections.Generic;
using Valtetec.Models.Data;

namespace Niku.Models.Data {

	[System.Serializable]
	public class TermDailyMissionData : TermDailyMissionDataGenerated {

		public static TermDailyMissionData GetDataById(int id)
		{
			TermDailyMissionData data = masterDataManager.GetDataById<TermDailyMissionData>(id);
			return data;
		}

		public static List<TermDailyMissionData> GetDataList()
		{
			return masterDataManager.GetIdDataList<TermDailyMissionData>();
		}

		public static void SetDataList(List<TermDailyMissionData> dataList)
		{
			masterDataManager.SetDataListById(dataList);
		}
		
		public static List<TermDailyMissionData> GetDataListForAppleGuard()
		{
			List<TermDailyMissionData> retList =  GetDataList();
			// Only while Config.isAppStoreInApply is true are missions of type URLAccess or
			// InAppLink dropped from the returned list.
			if (Config.isAppStoreInApply)
			{
				// URLへのアクセスと外部URLへのリンクのミッション
				retList.RemoveAll(aData => aData.typeEnum == MissionData.Type.URLAccess);
				retList.RemoveAll(aData => aData.typeEnum == MissionData.Type.InAppLink);
			}
			return retList;
		}
		
		public MissionData.Type typeEnum
		{
			get{
				return (MissionData.Type) type;
			}
		}

		public List<MissionRewardData> missionRewardDataList
		{
			get
			{
				// Only reward rows whose missionType is Daily (2) count, so monthly rows with the
				// same missionRewardNumber are left out.
				return TermMissionRewardData.GetDataListByMissionRewardNumber(missionRewardNumber, TermMissionRewardData.MissionType.Daily);
			}
		}

		override public string description
		{
			get
			{
				// Text tags are translated on every read. The setter stores the raw text, so
				// reading after a set returns the translated form.
				return TextTagTranslator.instance.Translate(base.description);
			}
			
			set
			{
				base.description = value;
			}
		}
	}
}
