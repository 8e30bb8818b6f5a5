/*
 * Keeps the player's medal exchange history in the player data manager's int-keyed dictionary,
 * keyed by medal exchange item id under KeyName. PutDataList writes server records. The lookup
 * gives a new zero-amount record when none is stored.
 */
using System.Collections.Generic;
using System;

namespace Niku.Models.Data
{
    [Serializable]
    public class PlayerMedalExchangeHistoryData : PlayerMedalExchangeHistoryDataGenerated
    {
        const string KeyName = "MedalExchangeHistoryId";

        public PlayerMedalExchangeHistoryData()
        {
        }

        public PlayerMedalExchangeHistoryData(int medalExchangeItemId)
        {
            // A new record takes the id of the player logged in at creation time.
            this.playerId = playerDataManager.playerData.id;
            this.medalExchangeItemId = medalExchangeItemId;
            this.amount = 0;
        }

        /// <summary>
        /// idからデータを取得
        /// </summary>
        public static PlayerMedalExchangeHistoryData GetDataByMedalExchangeItemId(int medalExchangeItemId)
        {
            var data = playerDataManager.GetDataByIntKey<PlayerMedalExchangeHistoryData>(KeyName, medalExchangeItemId);

            // An item id of 0 counts as "no history"; the new record is returned with amount 0 and
            // not saved.
            if (data.medalExchangeItemId == 0)
            {
                data = new PlayerMedalExchangeHistoryData(medalExchangeItemId);
            }

            return data;
        }

        static void PutData(PlayerMedalExchangeHistoryData data)
        {
            if (data != null)
            {
                var medalExchangeItemId = data.medalExchangeItemId;
                // Overwrites any entry with the same item id, so the last duplicate in a list
                // wins.
                playerDataManager.GetIntKeyDataDictionary<PlayerMedalExchangeHistoryData>(KeyName)[medalExchangeItemId] = data;
            }
        }

        public static void PutDataList(List<PlayerMedalExchangeHistoryData> dataList)
        {
            dataList.ForEach(delegate(PlayerMedalExchangeHistoryData aData)
            {
                PutData(aData);
            });
        }
    }
}
