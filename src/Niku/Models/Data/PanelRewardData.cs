using System;
using System.Collections.Generic;
using Niku.Models;
using Beltelio;

namespace Niku.Models.Data
{
    /// <summary>
    /// パネル報酬マスタ.tsv
    /// </summary>
    [Serializable]
    public class PanelRewardData : PanelRewardDataGenerated
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PanelRewardData"/> class.
        /// </summary>
        public PanelRewardData()
        {
        }
        
        /// <summary>
        /// List download
        /// </summary>
        /// <param name='dataList'>dataList.</param>
        public static void SetDataList(List<PanelRewardData> dataList)
        {
            // Rows are stored by id, so GetDataById and GetDataList read back what this stores.
            masterDataManager.SetDataListById(dataList);
        }
        
        /// <summary>
        /// Gets the data by identifier.
        /// </summary>
        /// <returns>The data by identifier.</returns>
        /// <param name="id">Identifier.</param>
        public static PanelRewardData GetDataById(int id)
        {
            return masterDataManager.GetDataById<PanelRewardData>(id);
        }
        
        public static List<PanelRewardData> GetDataList()
        {
            return masterDataManager.GetIdDataList<PanelRewardData>();
        }
        
        /// <summary>
        /// Builds a new RewardData from this row on each access, so changes to the result do not
        /// reach the master row.
        /// </summary>
        public RewardData rewardData
        {
            get
            {
                return new RewardData()
                {
                    itemType = this.itemType,
                    itemId = this.itemId,
                    itemOptJson = this.itemOptJson,
                    itemAmount = this.itemAmount
                };
            }
        }
    }
}
