/*
 * Holds the player's medal balances in an int-keyed dictionary under MedalId. A lookup of an
 * unstored medal gives a new zero-amount record. GetCurrentPlayerMedalDataByType picks a medal id
 * from ColiseumValueData by medal type and reads the balance through that same lookup.
 */
using System.Collections.Generic;
using System;

namespace Niku.Models.Data
{
    [Serializable]
    public class PlayerMedalData : PlayerMedalDataGenerated
    {
        const string KeyName = "MedalId";

        public PlayerMedalData()
        {
        }

        public PlayerMedalData(int medalId)
        {
            this.medalId = medalId;
            amount = 0;
        }


        public MedalData medalData
        {
            get
            {
                // Reads the master row again on every access.
                return MedalData.GetDataById(medalId);
            }
        }

        public static PlayerMedalData GetDataByMedalId(int medalId)
        {
            var data = playerDataManager.GetDataByIntKey<PlayerMedalData>(KeyName, medalId);
            // A missing entry becomes a new record with amount 0; it is returned but never written
            // to the dictionary.
            if (data.isNull)
            {
                data = new PlayerMedalData(medalId);
            }

            return data;
        }

        static void PutData(PlayerMedalData data)
        {
            if (data != null)
            {
                var medalId = data.medalId;
                // Writes overwrite any record with the same medal id.
                playerDataManager.GetIntKeyDataDictionary<PlayerMedalData>(KeyName)[medalId] = data;
            }
        }

        public static void PutDataList(List<PlayerMedalData> dataList)
        {
            // A null list is ignored, unlike the other PutDataList methods, which call ForEach
            // directly.
            if (dataList != null)
            {
                dataList.ForEach(delegate(PlayerMedalData aData)
                {
                    PutData(aData);
                });
            }
        }

        //メダルの種類に応じて、 現在の PlayerMedalData を返します
        static public PlayerMedalData GetCurrentPlayerMedalDataByType(MedalExchangeData.MedalType medalType)
        {
            PlayerMedalData data;

            switch (medalType)
            {
            case MedalExchangeData.MedalType.Kin:
                data = GetDataByMedalId(ColiseumValueData.currentMedalId);
                break;
            case MedalExchangeData.MedalType.Niku:
                data = GetDataByMedalId(ColiseumValueData.currentNikuMedalId);
                break;
            // Any type that is not Niku, including unknown values, falls back to the Kin medal id.
            default:
                data = GetDataByMedalId(ColiseumValueData.currentMedalId);
                break;
            }
            return data;
        }

    }
}
