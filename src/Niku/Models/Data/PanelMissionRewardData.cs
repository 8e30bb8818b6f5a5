/*
 * Holds one panel mission reward row, stored by id, and turns it into a RewardData;
 * PanelMissionData finds its reward here by reward number, not by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Niku.Models;
using Beltelio;

namespace Niku.Models.Data
{
    /// <summary>
    /// パネルミッション報酬マスタ.tsv
    /// </summary>
    [Serializable]
    public class PanelMissionRewardData : PanelMissionRewardDataGenerated
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PanelMissionRewardData"/> class.
        /// </summary>
        public PanelMissionRewardData()
        {
        }
        
        /// <summary>
        /// List download
        /// </summary>
        /// <param name='dataList'>dataList.</param>
        public static void SetDataList(List<PanelMissionRewardData> dataList)
        {
            masterDataManager.SetDataListById(dataList);
        }
        
        /// <summary>
        /// Gets the data by identifier.
        /// </summary>
        /// <returns>The data by identifier.</returns>
        /// <param name="id">Identifier.</param>
        public static PanelMissionRewardData GetDataById(int id)
        {
            return masterDataManager.GetDataById<PanelMissionRewardData>(id);
        }
        
        public static List<PanelMissionRewardData> GetDataList()
        {
            return masterDataManager.GetIdDataList<PanelMissionRewardData>();
        }
        
        /// <summary>
        /// Scans every row and keeps the first match in list order, so with duplicate numbers the
        /// later rows are never returned; the result is null when nothing matches.
        /// </summary>
        public static PanelMissionRewardData GetDataByPanelMissionRewardNumber(int panelMissionRewardNumber)
        {
            var foundList = GetDataList().FindAll(data => data.panelMissionRewardNumber == panelMissionRewardNumber);
            return foundList.FirstOrDefault();
        }

        /// <summary>
        /// Builds a new RewardData from the row's item type, id, option JSON and amount on each
        /// read, so every caller gets a separate object.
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
