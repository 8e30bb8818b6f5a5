/*
 * Master data linking a composite ability to its member abilities. SetDataList indexes the rows
 * both by id and by the string form of compositeAbilityId. GetAbilityDataListByCompositeAbilityId
 * reads the rows under one composite id and resolves each to its AbilityData.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Niku.Models.Data
{
    [Serializable]
    public class AbilitySetData : AbilitySetDataGenerated
    {
        private const string KeyCompositeAbilityId = "CompositeAbilityId";

        public static void SetDataList(List<AbilitySetData> dataList)
        {
            masterDataManager.SetDataListById(dataList);
            // Builds the second index that GetDataListByCompositeAbilityId reads; rows sharing a
            // compositeAbilityId are stored together under its string form. Lookups by composite
            // id depend on this having run.
            masterDataManager.SetDataListMultiByStrKey<AbilitySetData>(KeyCompositeAbilityId, dataList, aData => aData.compositeAbilityId.ToString());
        }

        public static AbilitySetData GetDataById(int id)
        {
            return masterDataManager.GetDataById<AbilitySetData>(id);
        }

        /// <summary>
        /// 複合アビリティから、設定されている全アビリティを取得する
        /// </summary>
        public static List<AbilityData> GetAbilityDataListByCompositeAbilityId(int compositeAbilityId)
        {
            // Rows whose AbilityData reports isNull are dropped, so the result can be shorter than
            // the number of rows in the set.
            var list =
                GetDataListByCompositeAbilityId(compositeAbilityId)
                    .Select(aData => aData.abilityData)
                    .Where(aData => !aData.isNull)
                    .ToList();
            return list;
        }

        /// <summary>
        /// 複合アビリティから、設定されているアビリティを取得する<br/>
        /// 足りないアビリティはダミーデータが挿入されてしまう
        /// </summary>
        private static List<AbilitySetData> GetDataListByCompositeAbilityId(int compositeAbilityId)
        {
            return masterDataManager.GetDataListByStrKey<AbilitySetData>(KeyCompositeAbilityId, compositeAbilityId.ToString());
        }

        public static List<AbilitySetData> GetDataList()
        {
            return masterDataManager.GetIdDataList<AbilitySetData>();
        }

        public AbilityData abilityData
        {
            get
            {
                // Resolved through AbilityData on every access; nothing is cached on this row.
                return AbilityData.GetDataById(abilityId);
            }
        }
    }
}
