/*
 * Monthly term mission master records, shaped like the daily ones: id lookups, a list filtered for
 * store review, the typed mission kind, the mission's monthly rewards and a translated
 * description.
 */
using System.Collections.Generic;
using Valtetec.Models.Data;

namespace Niku.Models.Data {

	[System.Serializable]
	public class TermMonthlyMissionData : TermMonthlyMissionDataGenerated {

		const string KeyName = "MissionRewardNumber";
		
		public static TermMonthlyMissionData GetDataById(int id)
		{
			TermMonthlyMissionData data = masterDataManager.GetDataById<TermMonthlyMissionData>(id);
			return data;
		}

		public static List<TermMonthlyMissionData> GetDataList()
		{
			return masterDataManager.GetIdDataList<TermMonthlyMissionData>();
		}

		public static void SetDataList(List<TermMonthlyMissionData> dataList)
		{
			masterDataManager.SetDataListById(dataList);
		}

		public static List<TermMonthlyMissionData> GetDataListForAppleGuard()
		{
			List<TermMonthlyMissionData> retList =  GetDataList();
			// Only while Config.isAppStoreInApply is true are missions of type URLAccess or
			// InAppLink removed from the returned list.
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
				// Only reward rows whose missionType is Monthly (3) count, so daily rows sharing
				// the reward number are left out.
				return TermMissionRewardData.GetDataListByMissionRewardNumber(missionRewardNumber, TermMissionRewardData.MissionType.Monthly);
			}
		}

		override public string description
		{
			get
			{
				// Text tags are translated on each read, while the setter keeps the raw text.
				return TextTagTranslator.instance.Translate(base.description);
			}
			
			set
			{
				base.description = value;
			}
		}
	}
}
