/*
 * Nickname master rows with id lookup and a random pick of a requested number of names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Beltelio;
using Beltelio.Util;
using UnityEngine;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
	[Serializable]
	public class NicknameListData : NicknameListDataGenerated
	{
		public NicknameListData(){
		}
		public NicknameListData(string nickname){
			this.nickname = nickname;
		}

		/// <summary>
		/// NicknameListDataリストをセット
		/// MasterDataManagerから取得
		/// </summary>
		public static void SetDataList(List<NicknameListData> dataList){
			masterDataManager.SetDataListById<NicknameListData>(dataList);
		}

		/// <summary>
		/// NicknameListData 一個取得
		/// </summary>
		public static NicknameListData GetDataById(int id){
			return masterDataManager.GetDataById<NicknameListData>(id);
		}

		/// <summary>
		/// NicknameListData 全リスト取得
		/// </summary>
		static List<NicknameListData> GetDataList(){
			return masterDataManager.GetIdDataList<NicknameListData>();
		}

		public static List<NicknameListData> GetDataListRandom(int count){
			var resultList = GetDataList();
			var getList = new List<NicknameListData>();
			// Rows are drawn without repeats; once the pool runs out, generated names ending in
			// the loop index fill the rest. With count 3 and two rows this gives two random rows
			// and then the name ending in 2. A count of zero or less gives an empty list.
			for (int i = 0; i < count; i++) {
				if(resultList.Count>0){
					// Unity's integer Random.Range excludes the upper bound, so every index is
					// within range.
					var addData = resultList[UnityEngine.Random.Range(0,resultList.Count)];
					resultList.Remove(addData);
					getList.Add(addData);
				}else{
					getList.Add(new NicknameListData("ダミーネーム"+i));
				}
			}
			return getList;
		}
	}
}
