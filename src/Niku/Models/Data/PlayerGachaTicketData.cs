/*
 * Keeps the player's gacha ticket holdings in the player data manager, under the "GachaTicketId"
 * key, indexed by ticket id. Holdings are stored one by one or as a list. The amount for a gacha
 * group is found by scanning the master GachaTicketData for the first ticket in that group and
 * then reading the player's record for that ticket id.
 */
using System;
using System.Collections.Generic;

namespace Niku.Models.Data
{
    [Serializable]
    public class PlayerGachaTicketData : PlayerGachaTicketDataGenerated
    {
        const string KeyName = "GachaTicketId";

        public PlayerGachaTicketData()
        {
        }

        public static void PutData(PlayerGachaTicketData data)
        {
            // Null entries are skipped. A record with an existing ticket id replaces the old one.
            if (data != null)
            {
                int gachaTicketId = data.gachaTicketId;
                AbstractEntity.playerDataManager.GetIntKeyDataDictionary<PlayerGachaTicketData>(KeyName)[gachaTicketId] = data;
            }
        }

        public static void PutDataList(List<PlayerGachaTicketData> dataList)
        {
            dataList.ForEach(aData => PutData(aData));
        }

        /// <summary>
        /// 指定の playerGachaTicketId の PlayerGachaTicketData を返す
        /// </summary>
        public static PlayerGachaTicketData GetDataByGachaTicketId(int playerGachaTicketId)
        {
            return AbstractEntity.playerDataManager.GetDataByIntKey<PlayerGachaTicketData>(KeyName, playerGachaTicketId);
        }

        public static List<PlayerGachaTicketData> GetDataList()
        {
            return AbstractEntity.playerDataManager.GetIntKeyDataList<PlayerGachaTicketData>(KeyName);
        }

        /// <summary>
        /// ガチャのID（　1 = ノーマル / 2 = メダル / 3 = 課金 ）からガチャチケットの保持数を取得する
        /// </summary>
        public static int GetGachaAmountByGachaGroupNumber(int gachaGroupNumber)
        {
            // Stays 0 when no master ticket matches the group, so the lookup below then uses
            // ticket id 0.
            var ticketId = 0;

            //　ガチャIDに対応するガチャチケットIDを取得
            var gachaTicketDataList = GachaTicketData.GetDataList();
            foreach (var gachaTicketData in gachaTicketDataList)
            {
                // Only the first master ticket with a matching group number is used.
                if (gachaTicketData.gachaGroupNumber == gachaGroupNumber)
                {
                    ticketId = gachaTicketData.id;
                    break;
                }
            }

            //　ガチャIDに対応するガチャチケット保持数を返す
            var data = GetDataByGachaTicketId(ticketId);

            return data.amount;
        }

        /// <summary>
        /// ガチャID（　1 = ノーマル / 2 = メダル / 3 = 課金 ）から指定のガチャチケットが11枚以上保持してあるかどうかを判定する
        /// </summary>
        public static bool isCanDrawMultiTicketByGachaGroupNumber(int gachaGroupNumber)
        {
            // For example, 10 tickets gives false and 11 gives true.
            return GetGachaAmountByGachaGroupNumber(gachaGroupNumber) >= 11;
        }
    }
}
