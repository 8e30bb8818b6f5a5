/*
 * Wraps the coliseum schedule records with static lookups over the id index that SetDataList
 * fills. The current term is the first record in list order whose IsOpen check passes, or null if
 * none passes; the next term is the one with the earliest start strictly after DateTimeUtil.Now.
 */
namespace Niku.Models.Data {
    using System;
	using System.Collections.Generic;
    using System.Linq;
    using Beltelio.Util;

    /// <summary>
    /// コロシアム開催期間クラス.
    /// </summary>
    [Serializable]
    public class ColiseumTerm : ColiseumTermGenerated {

        /// <summary>
        /// DataListセット.
        /// </summary>
        public static void SetDataList(List<ColiseumTerm> dataList) {
            masterDataManager.SetDataListById<ColiseumTerm>(dataList);
        }

        /// <summary>
        /// Idで取得
        /// </summary>
        public static ColiseumTerm GetDataById(int id) {
            return masterDataManager.GetDataById<ColiseumTerm>(id);
        }

        /// <summary>
        /// DataList取得.
        /// </summary>
        public static List<ColiseumTerm> GetDataList() {
            return masterDataManager.GetIdDataList<ColiseumTerm>();
        }

        /// <summary>
        /// 開催中のコロシアム取得.
        /// </summary>
        public static ColiseumTerm GetCurrentOpenColiseumTerm() {
            return GetDataList().Find(term => term.IsOpen());
        }

        /// <summary>
        /// 次のコロシアムの取得.
        /// </summary>
        public static ColiseumTerm GetNextColiseumTerm() {
            // FindAll returns a new list, so the sort below reorders only this copy and not the
            // master list.
            List<ColiseumTerm> coliseumTermList = GetDataList().FindAll(term => term.startAt > DateTimeUtil.Now);

            coliseumTermList.Sort((x, y) => {
                return x.startAt.CompareTo(y.startAt);
            });
            // After the ascending sort the first element is the soonest upcoming term; with no
            // future terms FirstOrDefault returns null.
            return coliseumTermList.FirstOrDefault();
        }

    }
}
