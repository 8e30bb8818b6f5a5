/*
 * Reads an equipment item's `value` as a bonus according to the type of its parent equipment. Each
 * stat property gives `value`, or a percent of it, only for its own type and 0 for the others, so
 * callers can add every property together. For ability-granting equipment, `value` is instead an
 * ability or composite ability id, which `abilityDataList` resolves. Each of these reads looks up
 * the parent `EquipmentData` again by `equipmentId`. Storing rows clears the
 * `ItemBoostedDataHelper` cache first.
 */
using System.Collections.Generic;

namespace Niku.Models.Data
{
    [System.Serializable]
    public class EquipmentItemData : EquipmentItemDataGenerated
    {
        #region node masterdata
        public static EquipmentItemData Null
        {
            get { return GetNullObject<EquipmentItemData>(); }
        }

        public bool isNull
        {
            get { return this == Null; }
        }


        //データセッター
        public static void SetDataList(List<EquipmentItemData> dataList)
        {
			// The cache is cleared before the new rows are stored.
			ItemBoostedDataHelper.ClearCache();
			masterDataManager.SetDataListById<EquipmentItemData>(dataList);
        }

        //データ取得
        public static new EquipmentItemData GetDataById(int id)
        {
            return masterDataManager.GetDataById<EquipmentItemData>(id);
        }

        public static new List<EquipmentItemData> GetDataList()
        {
            return masterDataManager.GetIdDataList<EquipmentItemData>();
        }

        /// <summary>
        /// Scans every item row each call. `EquipmentData.GetItemDescriptionByRank` then picks the
        /// row for one rank from this result.
        /// </summary>
        public static List<EquipmentItemData> GetDataListByEquipmentId(int equipmentId)
        {
            return GetDataList().FindAll(aData => aData.equipmentId == equipmentId);
        }
        #endregion
        #region property
        /// <summary>
        /// Fetched again by id on every access, and used by all the type-dependent properties
        /// below.
        /// </summary>
        public EquipmentData equipmentData
        {
            get { return EquipmentData.GetDataById(equipmentId); }
        }

        public EquipmentData.Type equipmentTypeEnum
        {
            get { return equipmentData.typeEnum; }
        }

        /// <summary>
        /// アビリティを付与するアイテムならtrue.
        /// </summary>
        /// <remarks>プレイヤーが装備した時にItemBoostedDataHelperで参照する</remarks>
        public bool isAddAbility {
            get {
                return equipmentData.isAddAbility;
            }
        }

        /// <summary>
        /// 合成アビリティを付与するアイテムならtrue.
        /// </summary>
        /// <remarks>プレイヤーが装備した時にItemBoostedDataHelperで参照する</remarks>
        public bool isAddCompositeAbility {
            get {
                return equipmentData.isAddCompositeAbility;
            }
        }

        public int equipmentType
        {
			// The raw integer `type` of the parent equipment, which can be an ability range value
			// as well as an enum member.
			get{ return equipmentData.type; }
		}

		public int attack
        {
            get
            {
                // This and the `hp`, `speed` and `kkdAwakeUpRate` properties pass `value` through
                // only for their own equipment type.
                return equipmentTypeEnum == EquipmentData.Type.AttackUp ? value : 0;
            }
        }

        public int hp
        {
            get
            {
                return equipmentTypeEnum == EquipmentData.Type.HpUp ? value : 0;
            }
        }

        public int speed
        {
            get
            {
                return equipmentTypeEnum == EquipmentData.Type.SpeedUp ? value : 0;
            }
        }

        public float reduceSpecialTurnRate
        {
            get
            {
                // Percent to fraction. For example, `value` 15 gives 0.15. The cast stops integer
                // division from truncating the result to 0.
                return equipmentTypeEnum == EquipmentData.Type.SpecialTurnReduce ? (float)value / 100 : 0;
            }
        }

        private int specialValueUpRate
        {
            get
            {
                return equipmentTypeEnum == EquipmentData.Type.SpecialEnhance ? value : 0;
            }
        }

        public float specialValueUpRateFloat
        {
            get
            {
                // Dividing by 100f keeps the fraction. For example, `value` 5 gives 0.05, and any
                // other type gives 0.
                float upDownRate = specialValueUpRate / 100f;
                return upDownRate;
            }
        }

        private int comboValueUpRate
        {
            get
            {
                return equipmentTypeEnum == EquipmentData.Type.ComboEnhance ? value : 0;
            }
        }

        public float comboValueUpRateFloat
        {
            get
            {
                float upDownRate = comboValueUpRate / 100f;
                return upDownRate;
            }
        }

        // 絆覚醒発動率アップ
        public int kkdAwakeUpRate
        {
            get
            {
                return equipmentTypeEnum == EquipmentData.Type.KKDAwakeRateUp ? value : 0;
            }
        }

        /// <summary>
        /// アビリティのデータリスト
        /// </summary>
        /// <remarks>アビリティを付与する装備ならアビリティの値を持つ。</remarks>
        public List<AbilityData> abilityDataList
        {
            get
            {
                // Stays empty for stat-only equipment.
                List<AbilityData> returnList = new List<AbilityData>();
                // Here `value` is read as an `AbilityData` id.
                if (isAddAbility)
                {
                    returnList.Add(AbilityData.GetDataById(value));
                }
                else if (isAddCompositeAbility)
                {
                    // Here `value` is read as a `CompositeAbilityData` id, and all of its member
                    // abilities are added.
                    CompositeAbilityData cad = CompositeAbilityData.GetDataById(value);
                    returnList.AddRange(cad.abilityDataList);
                }
                return returnList;
            }
        }

		#endregion
		#region デバッグ用
		private static List<EquipmentItemData> GetDebugDataList()
        {
            List<EquipmentItemData> resultList = new List<EquipmentItemData>();
            
            // Ranks 1 to 6 for six stat types give 36 placeholder rows. For example, `HpUp` at
            // rank 3 has value 1500.
            for (int i = 1; i <= 6; ++i)
            {
                resultList.Add(GetDebugData(EquipmentData.Type.AttackUp, i, i * 50));
                resultList.Add(GetDebugData(EquipmentData.Type.HpUp, i, i * 500));
                resultList.Add(GetDebugData(EquipmentData.Type.SpeedUp, i, i * 200));
                resultList.Add(GetDebugData(EquipmentData.Type.SpecialTurnReduce, i, i * 1));
                resultList.Add(GetDebugData(EquipmentData.Type.SpecialEnhance, i, i * 5));
                resultList.Add(GetDebugData(EquipmentData.Type.ComboEnhance, i, i * 5));
            }
            return resultList;
        }

        private static EquipmentItemData GetDebugData(EquipmentData.Type type, int rank, int value)
        {
            EquipmentItemData result = new EquipmentItemData();
            result.equipmentId = EquipmentData.GetDebugId(type);
            result.id = GetDebugId(type, rank);
            result.value = value;
            result.rank = rank;
            result.name = type.ToString() + rank;
            result.shortDescription = result.name + "の説明";
            return result;
        }

        /// <summary>
        /// Example: `SpeedUp` (3) at rank 4 gives 100034. The ids stay distinct per type only while
        /// rank is below 10.
        /// </summary>
        public static int GetDebugId(EquipmentData.Type type, int rank)
        {
            // オブジェクトリスト上での表記順
            return 100000 + (int)type * 10 + rank;
        }
        #endregion
    }
}
