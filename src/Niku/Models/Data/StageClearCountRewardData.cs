/*
 * Indexes stage clear-count reward rows by stageId under a named int key, so SetDataList must run
 * before GetDataByStageId can return loaded rows. The name property reads the row's item type
 * name.
 */
using Niku.Models.Data;
using System;
using System.Collections.Generic;
using Valtetec.Models.Data;

/// 
/// StageClearCountRewardCSVデータ拡張.
/// 
namespace Niku.Models.Data
{
	[Serializable]
	public class StageClearCountRewardData : StageClearCountRewardDataGenerated
	{
		#region key
		/// <summary>
		/// The setter and the getter must share this key name to reach the same index.
		/// </summary>
		const string KeyName = "StageId";
		#endregion

		#region SetGetData
		public static void SetDataList(List<StageClearCountRewardData> dataList)
		{
			// IntキーにデータリストIDをキーにデータリスト化
			masterDataManager.SetDataListByIntKey(KeyName, dataList, aData => aData.stageId);
		}

		public static StageClearCountRewardData GetDataByStageId(int stageId)
		{
			return masterDataManager.GetDataByIntKey<StageClearCountRewardData>(KeyName, stageId);
		}
		#endregion


		public string name { get { return itemTypeEnum.GetName(); } }
	}
}
