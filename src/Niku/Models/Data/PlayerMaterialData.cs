/*
 * Tracks how much of each material the player holds, in an int-keyed dictionary under MaterialId.
 * GetDataList walks the material master list and looks up the player's record for each one,
 * creating empty records for materials the player lacks. materialData and canEvolute read the
 * master row on every access.
 */
using System.Collections.Generic;
using System;

namespace Niku.Models.Data
{
    [Serializable]
    public class PlayerMaterialData : PlayerMaterialDataGenerated
    {
        const string KeyName = "MaterialId";

        public PlayerMaterialData()
        {
        }

        public PlayerMaterialData(int materialId)
        {
            this.materialId = materialId;
        }

        public static PlayerMaterialData GetDataByMaterialId(int materialId)
        {
            var data = playerDataManager.GetDataByIntKey<PlayerMaterialData>(KeyName, materialId);

            // An id of 0 means nothing is stored; the new record carries the requested id with
            // default fields and is not saved.
            if (data.materialId == 0)
            {
                data = new PlayerMaterialData(materialId);
            }

            return data;
        }

        /// <summary>
        /// Returns one entry per master material, in master order, including materials the player
        /// has none of.
        /// </summary>
        public static List<PlayerMaterialData> GetDataList()
        {
            var result = new List<PlayerMaterialData>();
            var currents = MaterialData.GetDataList();
            currents.ForEach(delegate(MaterialData aData)
            {
                result.Add(GetDataByMaterialId(aData.id));
            });
            return result;
        }

        static void PutData(PlayerMaterialData data)
        {
            if (data != null)
            {
                int materialId = data.materialId;
                // Replaces any existing entry for the same material id.
                playerDataManager.GetIntKeyDataDictionary<PlayerMaterialData>(KeyName)[materialId] = data;
            }
        }

        public static void PutDataList(List<PlayerMaterialData> dataList)
        {
            dataList.ForEach(delegate(PlayerMaterialData aData)
            {
                PutData(aData);
            });
        }

        public MaterialData materialData
        {
            get
            {
                return MaterialData.GetDataById(materialId);
            }
        }

        /// <summary>
        /// 進化可能？
        /// </summary>
        public bool canEvolute
        {
            get
            {
                // Needs both an upgrade target and enough stock, e.g. amount 10 with upgradeAmount
                // 10 gives true, amount 9 gives false.
                var result = (materialData.hasUpdateMaterialData && (amount >= materialData.upgradeAmount));
                return result;
            }
        }
    }
}
