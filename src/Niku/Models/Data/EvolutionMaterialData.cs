/*
 * Indexes evolution material records by a string key built from type and material id. It collects
 * all materials of one type by probing that index once per known material.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Niku.Models.Data
{
    [System.Serializable]
    public class EvolutionMaterialData : EvolutionMaterialDataGenerated
    {
        private const string KeyName = "Type_MaterialId";

        private string key
        {
            get { return GetKey (type, materialId); }
        }

        private static string GetKey (int evolutionMaterialType, int materialId)
        {
            // Type 2 with material 15 gives the key "2_15". SetDataList and
            // GetDataByTypeMaterialId both build keys here, so they stay in step.
            return string.Format ("{0}_{1}", evolutionMaterialType, materialId);
        }

        public static void SetDataList (List<EvolutionMaterialData> dataList)
        {
            AbstractEntity.masterDataManager.SetDataListByStrKey<EvolutionMaterialData> (KeyName, dataList, aData => aData.key);
        }

        public static EvolutionMaterialData GetDataByTypeMaterialId (int type, int materialId)
        {
            var strKey = GetKey (type, materialId);

            return AbstractEntity.masterDataManager.GetDataByStrKey<EvolutionMaterialData> (KeyName, strKey);
        }

        public static List<EvolutionMaterialData> GetDataListByType (int evolutionMaterialType)
        {
            List<EvolutionMaterialData> list = new List<EvolutionMaterialData> ();

            // There is no per-type index, so every MaterialData id is tried in turn. The result
            // follows MaterialData.GetDataList order and skips ids that have no record for the
            // type.
            foreach (MaterialData materialData in MaterialData.GetDataList ())
            {
                var evolutionMaterialData = GetDataByTypeMaterialId (evolutionMaterialType, materialData.id);

                // Missing combinations are filtered out by isNull.
                if (!evolutionMaterialData.isNull)
                {
                    list.Add (evolutionMaterialData);
                }

            }

            return list;
        }

        public MaterialData materialData
        {
            get { return MaterialData.GetDataById(materialId); }
        }
    }
}
