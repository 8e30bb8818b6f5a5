/*
 * Fetches the stage reward by its StageId column and gives the reward's display name from its item
 * type.
 */
using Valtetec.Models.Data;
namespace Niku.Models.Data
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class StageRewardData : StageRewardDataGenerated
    {
        private const string KeyName = "StageId";

        /// <summary>
        /// Nothing is registered here; lookups go through the StageId key instead.
        /// </summary>
        public static void SetDataList(List<StageRewardData> dataList)
        {
            // マスターデータを取得済みのテーブルは、そのまま使いまわせるので処理不要
        }

        public static StageRewardData GetDataByStageId(int stageId)
        {
            return AbstractEntity.masterDataManager.GetDataByIntKey<StageRewardData>(KeyName, stageId);
        }

        public string name
        {
            get
            {
                return ItemTypeExtension.GetName(itemTypeEnum);
            }
        }
    }
}
