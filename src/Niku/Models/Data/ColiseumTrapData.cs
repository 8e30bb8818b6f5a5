/*
 * Registers coliseum trap records by id and, in a static table, by group number, so a stage can
 * fetch all traps of its group. SetDataList has to run with a non-null list before
 * GetDataListByGroupNumber is called, since the group table is created there.
 */
namespace Niku.Models.Data {
	using UnityEngine;
	using System;
	using System.Collections.Generic;
	
	/// <summary>
	/// コロシアム罠データクラス
	/// </summary>
	[Serializable]
	public class ColiseumTrapData : ColiseumTrapDataGenerated {
		public ColiseumTrapData () {}
		
		/// <summary>
		/// 罠タイプテーブル
		/// </summary>
		public List<TrapData> trapDataList {get {
			// Resolved again on every access rather than cached.
			return TrapData.GetDataListByTrapType(this.trapType);
		}}
		
		/// <summary>
		/// 罠グループテーブル
		/// </summary>
		static Dictionary<int, List<ColiseumTrapData>> _groupNumberTable;
		
		/// <summary>
		/// データリストセット
		/// </summary>
		public static void SetDataList (List<ColiseumTrapData> coliseumTrapDataList) {
			// A null list leaves the previous id registration and group table unchanged.
			if (coliseumTrapDataList == null) return;
			
			// IDで紐付け
			masterDataManager.SetDataListById<ColiseumTrapData>(coliseumTrapDataList);
			
			// 罠グループで紐付け
			_groupNumberTable = new Dictionary<int, List<ColiseumTrapData>>();
			// Each record is appended to the list for its group number, and that list is created
			// on first use, so every group keeps input order.
			foreach (ColiseumTrapData data in coliseumTrapDataList) {
				List<ColiseumTrapData> groupedDataList = null;
				_groupNumberTable.TryGetValue(data.groupNumber, out groupedDataList);
				if (groupedDataList ==null) {
					groupedDataList = new List<ColiseumTrapData>();
					_groupNumberTable[data.groupNumber] = groupedDataList;
				}
				groupedDataList.Add(data);
			}
		}
		
		public static ColiseumTrapData GetDataById (int id) {
			return masterDataManager.GetDataById<ColiseumTrapData>(id);
		}
		
		/// <summary>
		/// グループ番号に紐付くコロシアム罠リストを取得する
		/// </summary>
		public static List<ColiseumTrapData> GetDataListByGroupNumber (int groupNumber) {
			List<ColiseumTrapData> coliseumTrapDataList = null;
			// グループテーブルから取得
			_groupNumberTable.TryGetValue(groupNumber, out coliseumTrapDataList);
			
			return coliseumTrapDataList;
		}
	}
}
