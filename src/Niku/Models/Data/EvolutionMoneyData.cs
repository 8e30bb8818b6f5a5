/*
 * Finds the money an evolution costs from its evolution type and rarity. Records are keyed by a
 * string of the form type_rarity, built the same way when storing and when looking up.
 */
using System.Collections.Generic;

namespace Niku.Models.Data
{
    [System.Serializable]
    public class EvolutionMoneyData : EvolutionMoneyDataGenerated
    {
        private const string KeyName = "Type_Rarity";

        public enum Type
        {
            Evolution = 1, //並
            KizunaEvolution = 2, //絆
        }

        private string key
        {
            get
            {
                // typeEnum casts the stored int back, so records are keyed by their raw type
                // value.
                return GetKey(typeEnum, rarity);
            }
        }

        private static string GetKey(EvolutionMoneyData.Type type, int rarity)
        {
            // KizunaEvolution with rarity 5 gives "2_5".
            return string.Format ("{0}_{1}", (int)type, rarity);
        }

        public static void SetDataList(List<EvolutionMoneyData> dataList)
        {
            AbstractEntity.masterDataManager.SetDataListByStrKey<EvolutionMoneyData>(KeyName, dataList, aData => aData.key);
        }

        private static EvolutionMoneyData GetDataByTypeRarity(EvolutionMoneyData.Type type, int rarity)
        {
            string key = GetKey(type, rarity);

            return AbstractEntity.masterDataManager.GetDataByStrKey<EvolutionMoneyData>(KeyName, key);
        }

        public static int GetEvolutionMoneyByTypeRarity(EvolutionMoneyData.Type type, int rarity)
        {
            // Returns the money field of the lookup result without an isNull check.
            return GetDataByTypeRarity(type, rarity).money;
        }

        public EvolutionMoneyData.Type typeEnum
        {
            get { return (EvolutionMoneyData.Type)type; }
        }
    }
}
