// Generated from CsSpreadSheetGenerator's Data.txt
namespace Niku.Models.Data {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// GoogleplayLeaderboardDataの定義．
    /// </summary>

    [Serializable]
    public class GoogleplayLeaderboardData : GoogleplayLeaderboardDataGenerated {
        /// <summary>
        /// Name of the string-key index that SetDataList registers and GetDataByKey reads; both
        /// sides must use this same name or lookups find nothing.
        /// </summary>
        const string KeyName = "Key";

        //================================================================================
        //================= Static ========================================================
        //================================================================================
        public static void SetDataList(List<GoogleplayLeaderboardData> dataList) {
            // Each entry is indexed under its keyName field, so rows are found by that string
            // rather than by a numeric id.
            masterDataManager.SetDataListByStrKey(KeyName, dataList, (GoogleplayLeaderboardData aData) => {
                return aData.keyName;
            });
        }

        static GoogleplayLeaderboardData GetDataByKey(string key) {
            return masterDataManager.GetDataByStrKey<GoogleplayLeaderboardData>(KeyName, key);
        }


		/// <summary>
		/// Public entry point for the private lookup: it resolves the key through the "Key" index
		/// and hands back only the code column.
		/// </summary>
		public static string GetCode(string key)
		{
			var data = GetDataByKey(key);

			return data.code;
		}
		
		/// <summary>
		/// Looks the entry up again on every read; nothing is cached here.
		/// </summary>
		public static string googleplayLeaderboardMoney { get { return GetCode("googleplay_leaderboard_money"); } }

    }
}
