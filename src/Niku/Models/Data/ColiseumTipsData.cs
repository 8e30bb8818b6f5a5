/*
 * Holds coliseum tip records by id and picks one tip's description at random for display.
 */
namespace Niku.Models.Data {
	using UnityEngine;
	using System;
	using System.Collections.Generic;
	
	/// <summary>
	/// コロシアムTIPSデータ
	/// </summary>
	[Serializable]
	public class ColiseumTipsData : ColiseumTipsDataGenerated {
        /// <summary>
        /// コロシアム戦TIPS情報セット
        /// </summary>
        public static void SetDataList(List<ColiseumTipsData> dataList) {
            masterDataManager.SetDataListById(dataList);
        }

        /// <summary>
        /// TIPSのリストを取得
        /// </summary>
        /// <returns></returns>
        public static List<ColiseumTipsData> GetTipsDataList() {
            // The id dictionary's values are copied into a new list in the dictionary's
            // enumeration order.
            var tipsDataList    = new List<ColiseumTipsData>(masterDataManager.GetIdDataDictionary<ColiseumTipsData>().Values);
            return tipsDataList;
        }

		/// <summary>
		/// ランダムで表示するメッセージを取得
		/// </summary>
		/// <returns></returns>
		public static string GetMessageByRandom () {
			var tipsDataList = GetTipsDataList();
			// Random.Range with int arguments excludes the upper bound, so the index runs from 0
			// to Count - 1; the table needs at least one tip, since with none the index is 0 and
			// the access below throws.
			var randomNum    = UnityEngine.Random.Range(0, tipsDataList.Count);

			var tipsData    = tipsDataList[randomNum];
			return tipsData.description;
		}
	}
}
