/*
 * Wraps the generated composite ability master record. It provides a shared null object, an
 * id-based sort key and the resolution of its member abilities through `AbilitySetData`. Its
 * static members store and fetch rows through `masterDataManager` by id.
 */
using System.Collections.Generic;

namespace Niku.Models.Data
{
    /// <summary>
    /// 合成アビリティ
    /// </summary>
    /// <remarks>
    /// 現在は複数のアビリティをまとめたものを指す
    /// </remarks>
    [System.Serializable]
    public class CompositeAbilityData : CompositeAbilityDataGenerated, IAbilityData
    {

        #region node masterdata
        public static CompositeAbilityData Null
        {
            // Shared null-object instance from the base class, used in place of a missing row.
            get { return GetNullObject<CompositeAbilityData>(); }
        }

        public bool isNull
        {
            // True only for the object returned by `Null`.
            get { return this == Null; }
        }

        public static void SetDataList(List<CompositeAbilityData> dataList)
        {
            masterDataManager.SetDataListById<CompositeAbilityData>(dataList);
        }

        public static new CompositeAbilityData GetDataById(int id)
        {
            return masterDataManager.GetDataById<CompositeAbilityData>(id);
        }

        public static new List<CompositeAbilityData> GetDataList()
        {
            return masterDataManager.GetIdDataList<CompositeAbilityData>();
        }

        #endregion
        #region プロパティ

        /// <summary>
        /// [sortOrder]での並び順指定用
        /// </summary>
        public int sortOrder
        {
            // Sorting by `sortOrder` orders composite abilities by their master id.
            get { return id; }
        }

        /// <summary>
        /// 合成アビリティが含有するアビリティのデータリスト
        /// </summary>
        public List<AbilityData> abilityDataList
        {
            // The list is fetched again through `AbilitySetData` on every access by this
            // composite's id.
            get { return AbilitySetData.GetAbilityDataListByCompositeAbilityId(id); }
        }

        #endregion
    }
}
