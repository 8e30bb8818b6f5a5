/*
 * Links a base hero to the hero it becomes through kizuna evolution and to the materials that
 * evolution needs. SetDataList indexes the rows by id and also by evolutionHeroId. The list
 * queries keep only rows whose publishAt has passed, checked against the current time on every
 * call; the single-row lookups return rows whether published or not. Material rows come from
 * KizunaEvolutionMaterialData through the shared kizunaEvolutionMaterialNumber, and are split into
 * material records and the set of required hero ids.
 */
using System;
using System.Collections.Generic;
using Beltelio.Util;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    [Serializable]
    public class KizunaEvolutionData : KizunaEvolutionDataGenerated
    {
        /// <summary>
        /// Name of the secondary int index built in SetDataList and read by
        /// GetDataByEvolutionHeroId; both must use this same string.
        /// </summary>
        private const string KeyNameEvolutionHeroId = "EvolutionHeroId";

        #region 静的メソッド
        
        /// <summary>
        /// Registers the list twice, under id and under evolutionHeroId. Both lookups depend on
        /// this call having run.
        /// </summary>
        public static void SetDataList(List<KizunaEvolutionData> dataList)
        {
            masterDataManager.SetDataListById(dataList);
            masterDataManager.SetDataListByIntKey(KeyNameEvolutionHeroId, dataList, aData => aData.evolutionHeroId);
        }

        /// <summary>
        /// Filters by isPublished on every call, so the result can grow as time passes without
        /// reloading.
        /// </summary>
        public static List<KizunaEvolutionData> GetDataList()
        {
            return masterDataManager.GetIdDataList<KizunaEvolutionData>().FindAll(ked => ked.isPublished);
        }

        /// <summary>
        /// No publish check here, so a row that is not yet published is still returned.
        /// </summary>
        public static KizunaEvolutionData GetDataById(int id)
        {
            return masterDataManager.GetDataById<KizunaEvolutionData>(id);
        }

        /// <summary>
        /// Built on the published list, so rows whose publishAt is still ahead are left out even if
        /// heroId matches.
        /// </summary>
        public static List<KizunaEvolutionData> GetDataListByBaseHeroId(int baseHeroId)
        {
            List<KizunaEvolutionData> resultData = GetDataList();
            return resultData.FindAll(aKizunaEvolutionData => aKizunaEvolutionData.heroId == baseHeroId);
        }

        /// <summary>
        /// Uses the evolutionHeroId index from SetDataList and applies no publish check.
        /// </summary>
        public static KizunaEvolutionData GetDataByEvolutionHeroId(int evolutionHeroId)
        {
            return masterDataManager.GetDataByIntKey<KizunaEvolutionData>(KeyNameEvolutionHeroId, evolutionHeroId);
        }

        #endregion

        #region プロパティ

        public HeroData baseHeroData
        {
            get
            {
                return HeroData.GetDataById(heroId);
            }
        }

        public HeroData kizunaEvolutionHeroData
        {
            get
            {
                return HeroData.GetDataById(evolutionHeroId);
            }
        }

        public List<KizunaEvolutionMaterialData> kizunaEvolutionMaterialDataList
        {
            get
            {
                return KizunaEvolutionMaterialData.GetDataListByNumber(kizunaEvolutionMaterialNumber);
            }
        }

        /// <summary>
        /// Keeps only Material-type rows and resolves each itemId to a MaterialData in list order;
        /// hero rows are skipped.
        /// </summary>
        public List<MaterialData> materialDataList
        {
            get
            {
                List<MaterialData> resultList = new List<MaterialData>();
                List<KizunaEvolutionMaterialData> materialList = kizunaEvolutionMaterialDataList;
                for (int i = 0; i < materialList.Count; i++)
                {
                    if (materialList[i].typeEnum == KizunaEvolutionMaterialData.Type.Material)
                    {
                        resultList.Add(MaterialData.GetDataById(materialList[i].itemId));
                    }
                }
                return resultList;
            }
        }

        public List<KizunaEvolutionMaterialData> kizunaEvolutionHeroMaterialDataList
        {
            get
            {
                return kizunaEvolutionMaterialDataList.FindAll(aData => aData.isHero);
            }
        }

        /// <summary>
        /// Inclusive comparison, so a row counts as published at exactly its publishAt instant.
        /// </summary>
        public bool isPublished
        {
            get
            {
                DateTime now = DateTimeUtil.Now;
                return (now >= publishAt);
            }
        }

        /// <summary>
        /// Cache for requiredBaseHeroIdSet, filled on first access and never rebuilt for this
        /// instance.
        /// </summary>
        private HashSet<int> _requiredBaseHeroIdSet;

        public HashSet<int> requiredBaseHeroIdSet
        {
            get
            {
                if (null == _requiredBaseHeroIdSet)
                {
                    HashSet<int> result = new HashSet<int>();

                    // Adds the itemId of each hero-type material row. A hero listed twice appears
                    // once, because the container is a set.
                    kizunaEvolutionHeroMaterialDataList.ForEach(aData =>
                        {
                            result.Add(aData.itemId);
                        }
                    );

                    _requiredBaseHeroIdSet = result;
                }

                return _requiredBaseHeroIdSet;
            }
        }

        #endregion
    }
}
