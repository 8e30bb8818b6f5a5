/*
 * Material master rows with lookup by id and a link from each material to the material named by
 * its upgradeMaterialId.
 */
using System;
using System.Collections.Generic;

namespace Niku.Models.Data
{
	[Serializable]
	public class MaterialData : MaterialDataGenerated
	{
		/// <summary>
		/// MaterialDataリストのセット
		/// MasterDataManagerから取得
		/// </summary>
		public static void SetDataList(List<MaterialData> dataList)
		{
			masterDataManager.SetDataListById<MaterialData>(dataList);
		}

		/// <summary>
		/// MaterialData 一個取得
		/// </summary>
		public static MaterialData GetDataById(int id)
		{
			return masterDataManager.GetDataById<MaterialData>(id);
		}

		/// <summary>
		/// MaterialDataのリストを取得
		/// </summary>
		public static List<MaterialData> GetDataList()
		{
			return masterDataManager.GetIdDataList<MaterialData>(); ;
		}

		// アップデートした素材があるかどうか
		public bool hasUpdateMaterialData
		{
			get{
				// Treats a lookup result whose isNull is set as having no upgrade.
				return !upgradedMaterialData.isNull;
			}
		}

		// アップデートした素材を取得
		public MaterialData upgradedMaterialData
		{
			get{
				// Looked up on every access and not cached.
				return GetDataById(upgradeMaterialId);
			}
		}
	}
}
