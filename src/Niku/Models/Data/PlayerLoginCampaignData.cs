/*
 * Stores login campaign records in the player data manager's int-keyed dictionary, keyed by
 * loginCampaignId. Lookups return the shared Null object for a missing id, not a new record.
 */
using System.Collections.Generic;
using System;

namespace Niku.Models.Data
{
    [Serializable]
    public class PlayerLoginCampaignData : PlayerLoginCampaignDataGenerated
    {
        const string KeyName = "LoginCampaignId";

        public PlayerLoginCampaignData()
        {
        }

        public static void PutData(PlayerLoginCampaignData data)
        {
            if (data != null)
            {
                // Writes replace any earlier record for the same campaign id; null entries are
                // skipped.
                playerDataManager.GetIntKeyDataDictionary<PlayerLoginCampaignData>(KeyName)[data.loginCampaignId] = data;
            }
        }

        public static PlayerLoginCampaignData GetDataById(int loginCampaignId)
        {
            var data = playerDataManager.GetDataByIntKey<PlayerLoginCampaignData>(KeyName, loginCampaignId);
            // When the id is absent, the generated Null instance is returned, so callers must
            // check isNull and must not modify it.
            if (data.isNull)
            {
                return PlayerLoginCampaignDataGenerated.Null;
            }
            return data;
        }

        public static void PutDataList(List<PlayerLoginCampaignData> dataList)
        {
            dataList.ForEach(delegate(PlayerLoginCampaignData aData)
            {
                PutData(aData);
            });
        }
    }
}
