/*
 * Keeps campaign banner rows reachable two ways. SetDataList registers them by id and again under
 * a second index keyed by shopId, so GetDataById and GetDataByShopId read the same row objects.
 */
using System;
using System.Collections.Generic;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    [Serializable]
    public class CampaignBannerData : CampaignBannerDataGenerated
    {
        /// <summary>
        /// The index this names is keyed by shopId, not by banner id; both registration and
        /// GetDataByShopId pass it.
        /// </summary>
        private const string KeyCampaignBanner = "CampaignBannerId";

        public CampaignBannerData()
        {
        }

        // マスタ処理

        public static void SetDataList(List<CampaignBannerData> dataList)
        {
            // id抽出
            masterDataManager.SetDataListById(dataList);
            // shopId抽出
            masterDataManager.SetDataListByIntKey(KeyCampaignBanner, dataList, (aData) => aData.shopId);
        }

        public static CampaignBannerData GetDataById(int id)
        {
            return masterDataManager.GetDataById<CampaignBannerData>(id);
        }

        public static List<CampaignBannerData> GetDataList()
        {
            return masterDataManager.GetIdDataList<CampaignBannerData>();
        }

        public static CampaignBannerData GetDataByShopId(int shopId)
        {
            return masterDataManager.GetDataByIntKey<CampaignBannerData>(KeyCampaignBanner, shopId);
        }
    }
}
