/*
 * Holds the material requirement rows for kizuna evolution, grouped by
 * kizunaEvolutionMaterialNumber. Each row's itemType reads as either a hero or a material. The
 * rows are stored by id, and the group and hero-id queries filter the full list on each call
 * rather than keeping a separate index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    [Serializable]
    public class KizunaEvolutionMaterialData : KizunaEvolutionMaterialDataGenerated
    {
        private const string KeyName = "KizunaEvolutionMaterialNumber";

        #region 静的メソッド

        public static void SetDataList(List<KizunaEvolutionMaterialData> dataList)
        {
            masterDataManager.SetDataListById(dataList);
        }

        public static List<KizunaEvolutionMaterialData> GetDataList()
        {
            return masterDataManager.GetIdDataList<KizunaEvolutionMaterialData>();
        }

        /// <summary>
        /// Scans every row and keeps those whose group number matches; a number no row uses gives
        /// an empty list.
        /// </summary>
        public static List<KizunaEvolutionMaterialData> GetDataListByNumber(int kizunaEvolutionMaterialNumber)
        {
            List<KizunaEvolutionMaterialData> resultData = GetDataList();
            return resultData.FindAll(aData => aData.kizunaEvolutionMaterialNumber == kizunaEvolutionMaterialNumber);
        }

        /// <summary>
        /// Returns the itemId of every Hero-type row across all groups, in list order; an id used
        /// in several rows appears once per row.
        /// </summary>
        public static List<int> GetDataListByHeroId()
        {
            return GetDataList().Where(f => f.typeEnum == Type.Hero).Select(f => f.itemId).ToList();
        }

        #endregion

        #region プロパティ

        public enum Type
        {
            Hero = 2,
            Material = 3,
        };

        /// <summary>
        /// The raw int is cast unchecked, so an itemType other than 2 or 3 makes both isHero and
        /// isMaterial false.
        /// </summary>
        public Type typeEnum
        {
            get
            {
                return (Type)itemType;
            }
        }

        public bool isHero
        {
            get
            {
                return typeEnum == Type.Hero;
            }
        }

        public bool isMaterial
        {
            get
            {
                return typeEnum == Type.Material;
            }
        }

        #endregion
    }
}
