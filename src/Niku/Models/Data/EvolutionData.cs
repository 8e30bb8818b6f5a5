/*
 * Indexes evolution records twice: by base hero id and by evolved hero id. A hero can then be
 * followed forward or backward along an evolution. SetDataList must run before either lookup. The
 * static helpers find the record first and then resolve its hero through HeroData.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Niku.Models.Data
{
    [System.Serializable]
    public class EvolutionData : EvolutionDataGenerated
    {
        private const string KeyNameBaseHeroId = "BaseHeroId";
        private const string KeyNameEvolutionHeroId = "EvolutionHeroId";

        public static void SetDataList(List<EvolutionData> dataList)
        {
            // Both indexes come from the same list, so one record can be found from either of its
            // two heroes.
            AbstractEntity.masterDataManager.SetDataListByIntKey<EvolutionData>(KeyNameBaseHeroId, dataList, aData => aData.heroId);
            AbstractEntity.masterDataManager.SetDataListByIntKey<EvolutionData>(KeyNameEvolutionHeroId, dataList, aData => aData.evolutionHeroId);
        }

        public static EvolutionData GetDataByBaseHeroId(int baseHeroId)
        {
            return AbstractEntity.masterDataManager.GetDataByIntKey<EvolutionData>(KeyNameBaseHeroId, baseHeroId);
        }

        public static EvolutionData GetDataByEvolutionHeroId(int evolutionHeroId)
        {
            return AbstractEntity.masterDataManager.GetDataByIntKey<EvolutionData>(KeyNameEvolutionHeroId, evolutionHeroId);
        }

        public static HeroData GetBaseHeroData(int heroId)
        {
            // Finds the record in which heroId is the evolved hero, then returns that record's
            // base hero.
            var evolutionData = GetDataByEvolutionHeroId(heroId);

            return evolutionData.baseHeroData;
        }

        public static HeroData GetEvolutionHeroData(int heroId)
        {
            // Works in the opposite direction: the record whose base is heroId gives the evolved
            // hero.
            var evolutionData = GetDataByBaseHeroId(heroId);

            return evolutionData.evolutionHeroData;
        }

        public HeroData baseHeroData
        {
            get { return HeroData.GetDataById(heroId); }
        }

        public HeroData evolutionHeroData
        {
            get { return HeroData.GetDataById(evolutionHeroId); }
        }

        public List<EvolutionMaterialData> evolutionMaterialDataList
        {
            // Material records are found by evolutionMaterialType, so they are shared by every
            // evolution with that type.
            get { return EvolutionMaterialData.GetDataListByType(evolutionMaterialType); }
        }
    }
}
