/*
 * Keeps the player's per-item exchange history in the player data manager's int-keyed dictionary,
 * keyed by exchange item map id under KeyName. PutDataList writes server records into that
 * dictionary. GetDataByExchangeItemMapId reads them back, and gives a new zero-amount record when
 * nothing is stored.
 */
using System.Collections.Generic;
using System;

namespace Niku.Models.Data
{
    [Serializable]
    public class PlayerKajibaPointExchangeHistoryData : PlayerKajibaPointExchangeHistoryDataGenerated
    {
        /// <summary>
        /// Name of the int-keyed dictionary that both the read and the write paths use.
        /// </summary>
        const string KeyName = "PlayerKajibaPointExchangeHistoryId";

        public PlayerKajibaPointExchangeHistoryData()
        {
        }

        public PlayerKajibaPointExchangeHistoryData(int exchangeItemMapId)
        {
            // A new record takes the current player's id, so it belongs to whoever is logged in
            // when it is created.
            this.playerId = playerDataManager.playerData.id;
            this.exchangeItemMapId = exchangeItemMapId;
            this.amount = 0;
        }

        public static PlayerKajibaPointExchangeHistoryData GetDataByExchangeItemMapId(int exchangeItemMapId)
        {
            var data = playerDataManager.GetDataByIntKey<PlayerKajibaPointExchangeHistoryData>(KeyName, exchangeItemMapId);

            // A result with exchangeItemMapId 0 counts as "no history"; the new record comes back
            // unsaved with amount 0.
            if (data.exchangeItemMapId == 0)
            {
                data = new PlayerKajibaPointExchangeHistoryData(exchangeItemMapId);
            }

            return data;
        }

        static void PutData(PlayerKajibaPointExchangeHistoryData data)
        {
            if (data != null)
            {
                var exchangeItemMapId = data.exchangeItemMapId;
                // Writes replace any entry with the same id, so in a list with duplicates the last
                // one wins.
                playerDataManager.GetIntKeyDataDictionary<PlayerKajibaPointExchangeHistoryData>(KeyName)[exchangeItemMapId] = data;
            }
        }

        public static void PutDataList(List<PlayerKajibaPointExchangeHistoryData> dataList)
        {
            dataList.ForEach(delegate(PlayerKajibaPointExchangeHistoryData aData)
            {
                PutData(aData);
            });
        }
    }
}
