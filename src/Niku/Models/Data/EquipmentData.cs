/*
 * Describes equipment master rows: their effect category, effect type, and whether the `type`
 * value marks them as adding an ability or a composite ability. Rows are stored and fetched by id
 * through `masterDataManager`. Storing new rows first clears the `ItemBoostedDataHelper` cache so
 * that it does not keep values built from the old rows. Item rows per rank supply descriptions,
 * and material rows are found by equipment id. Private helpers build one placeholder row per
 * effect type for debugging.
 */
using System.Collections.Generic;

namespace Niku.Models.Data
{
    /// <summary>
    /// 装備
    /// </summary>
    [System.Serializable]
    public class EquipmentData : EquipmentDataGenerated
    {
        #region 定数

        // ゲームのバランス調整の為に追加アビリティの値域を広げる
        public const int AddAbilityStartNum = 1000;
        /// <summary>
        /// `type` values from 1000 up to, but not including, this value mean a single added
        /// ability. Values at or above it mean a composite ability.
        /// </summary>
        public const int AddCompositeAbilityStartNum = 200000000;

        #endregion

        #region Enum

        // 装備の効果は大きく分けて2種類
        // ひとつは身体能力に関わるステータスアップ(HP,攻撃力,素早さ)
        // もうひとつはバトルで使う超人技に関わるスペシャル/コンボ/絆ダメージ関連
        public enum EffectType
        {
            None = 0,
            Status = 1,
            Skill = 2,
        }

        // 装備の具体的な効果
        public enum Type
        {
            None = 0,
            AttackUp = 1,
            HpUp = 2,
            SpeedUp = 3,
            SpecialTurnReduce = 4,
            SpecialEnhance = 5,
            ComboEnhance = 6,
			EarnExpUp = 7,
            KKDAwakeRateUp = 8,
        }

        #endregion

        #region node masterdata

        public static EquipmentData Null
        {
            get { return GetNullObject<EquipmentData>(); }
        }

        public bool isNull
        {
            get { return this == Null; }
        }


        //データセッター
        public static void SetDataList(List<EquipmentData> dataList)
        {
            ItemBoostedDataHelper.ClearCache();
            masterDataManager.SetDataListById<EquipmentData>(dataList);
        }

        //データ取得
        public static new EquipmentData GetDataById(int id)
        {
            return masterDataManager.GetDataById<EquipmentData>(id);
        }

        public static new List<EquipmentData> GetDataList()
        {
            return masterDataManager.GetIdDataList<EquipmentData>();
        }

        /// <summary>
        /// The filter returns a new list each call.
        /// </summary>
        public static List<EquipmentData> GetDataListByEffectType(EquipmentData.EffectType effectType)
        {
            return GetDataList().FindAll(aData => aData.effectType == effectType);
        }

        public static List<EquipmentData> GetSortedDataListByEffectType(EquipmentData.EffectType effectType)
        {
            List<EquipmentData> result = GetDataListByEffectType(effectType);
            // Sorts that new list by `priority`, highest first, so the stored rows keep their
            // order.
            result.Sort(
                (x, y) => y.priority.CompareTo(x.priority)
                );
            return result;
        }

        #endregion

        #region property

        // 装備の効果が属するカテゴリ
        public EquipmentData.EffectType effectType
        {
            get { return (EquipmentData.EffectType)category; }
        }

        // 装備の効果
        public EquipmentData.Type typeEnum
        {
            get { return (EquipmentData.Type)type; }
        }

        /// <summary>
        /// アビリティを付与するアイテムならtrue.
        /// </summary>
        /// <remarks>プレイヤーが装備した時にItemBoostedDataHelperで参照する</remarks>
        public bool isAddAbility {
            get {
                // Example: type 1500 is true here, type 200000000 is false here and true in
                // `isAddCompositeAbility`, and type 1 is false in both.
                return AddAbilityStartNum <= type && type < AddCompositeAbilityStartNum;
            }
        }

        /// <summary>
        /// 合成アビリティを付与するアイテムならtrue.
        /// </summary>
        /// <remarks>プレイヤーが装備した時にItemBoostedDataHelperで参照する</remarks>
        public bool isAddCompositeAbility {
            get {
                // No upper bound, so any `type` from 200000000 up counts.
                return AddCompositeAbilityStartNum <= type;
            }
        }

        /// <summary>
        /// この装備を超人アップするための素材データのリスト
        /// </summary>
        public List<EquipmentMaterialData> equipmentMaterialsData
        {
            get
            {
                return EquipmentMaterialData.GetDataListByEquipmentId(id);
            }
        }
        #endregion

        #region method

        /// <summary>
        /// Finds the item row for this equipment at the given rank and returns its short or long
        /// text. If there is none, it logs an error and returns an empty string.
        /// </summary>
        public string GetItemDescriptionByRank(int rank, bool isShortDescription = true)
        {
            EquipmentItemData itemDataArray = EquipmentItemData.GetDataListByEquipmentId(id).Find(aData => aData.rank == rank);
            if (itemDataArray == null)
            {
                DebugScreen.LogError(GetType().ToString() + "#GetItemValueByRank EquipmentItemData with equipmentId (" + id + ") is empty", false);
                return string.Empty;
            }
            return (isShortDescription ? itemDataArray.shortDescription : itemDataArray.longDescription);
        }
        #endregion

        #region デバッグ用
        private static List<EquipmentData> GetDebugDataList()
        {
            List<EquipmentData> resultList = new List<EquipmentData>();
            // `EquipmentData.Type` has 9 names, and the loop starts at 1 to skip `None`. This
            // gives 8 rows, one per effect type from `AttackUp` to `KKDAwakeRateUp`.
            int length = System.Enum.GetNames(typeof(EquipmentData.Type)).Length;
            for (int i = 1; i < length; ++i)
            {
                resultList.Add(GetDebugData((EquipmentData.Type)i));
            }
            return resultList;
        }

        private static EquipmentData GetDebugData(EquipmentData.Type type)
        {
            EquipmentData result = new EquipmentData();
            result.id = GetDebugId(type);
            result.type = (int)type;
            result.name = type.ToString();
            result.description = result.name + "の説明";
            return result;
        }

        /// <summary>
        /// Example: `AttackUp` (1) gets 10001 and `KKDAwakeRateUp` (8) gets 10008.
        /// </summary>
        public static int GetDebugId(EquipmentData.Type type)
        {
            // オブジェクトリスト上での表記順
            return 10000 + (int)type;
        }
        #endregion
    }
}
