/*
 * Enemy trap master rows with lookups by id and by trap type.
 */
using System;
using System.Collections.Generic;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
	[Serializable]
	public class NewEnemyTrapData : NewEnemyTrapDataGenerated
	{
		/// <summary>
		/// NewEnemyTrapDataリストをセット
		/// MasterDataManagerから取得
		/// </summary>
		public static void SetDataList(List<NewEnemyTrapData> dataList){
			masterDataManager.SetDataListById<NewEnemyTrapData>(dataList);
		}
		
		/// <summary>
		/// NewEnemyTrapData　全リスト取得
		/// </summary>
		public static List<NewEnemyTrapData> GetDataList(){
			return masterDataManager.GetIdDataList<NewEnemyTrapData>();
		}
		
		/// <summary>
		/// NewEnemyTrapData 一個取得
		/// </summary>
		public static NewEnemyTrapData GetDataById(int id){
			return masterDataManager.GetDataById<NewEnemyTrapData>(id);
		}

		public static List<NewEnemyTrapData> GetDataByType(int type){
			var newEnemyTrapDataList = GetDataList();
			// An empty table gives a one-item list holding the null object, while a filled table
			// with no matching type gives an empty list, so callers see different results for the
			// two cases.
			if(newEnemyTrapDataList.Count > 0){
				var dataList = newEnemyTrapDataList.FindAll(aData => aData.trapType == type);
				return dataList;
			} else {
				return new List<NewEnemyTrapData>(){GetNullObject<NewEnemyTrapData>()};
			}
		}
	}
}
