/*
 * Stores panel mission records in an int-keyed dictionary under PanelMissionId and groups them
 * into panels of nine consecutive ids. GetCurrentDataList picks the group that matches the panel
 * number saved by PanelMissionHelper.
 */
using System.Collections.Generic;
using System;

namespace Niku.Models.Data
{
    [Serializable]
    public class PlayerPanelMissionData : PlayerPanelMissionDataGenerated
    {
        const string KeyName = "PanelMissionId";

        /// <summary>
        /// Ids 1 to 9 form the first panel, 10 to 18 the second, and so on.
        /// </summary>
        const int MissionsPerPanel = 9;

        public PlayerPanelMissionData()
        {
        }

        static void PutData(PlayerPanelMissionData data)
        {
            if (data != null)
            {
                var panelMissionId = data.panelMissionId;
                playerDataManager.GetIntKeyDataDictionary<PlayerPanelMissionData>(KeyName)[panelMissionId] = data;
            }
        }

        public static void PutDataList(List<PlayerPanelMissionData> dataList)
        {
            if (dataList != null)
            {
                dataList.ForEach(delegate(PlayerPanelMissionData aData)
                {
                    PutData(aData);
                });
            }
            // Runs even when the list is null, so a first login always resets the helper's saved
            // preferences after the records are stored.
            if (PanelMissionHelper.isFirstTimeLogin)
            {
                PanelMissionHelper.SetPlayerPrefsToDefault();
            }
        }

        public static PlayerPanelMissionData GetDataByPanelMissionId(int panelMissionId)
        {
            // Returns whatever the manager returns for a missing id; no default record is made.
            return playerDataManager.GetDataByIntKey<PlayerPanelMissionData>(KeyName, panelMissionId);
        }

        public static List<PlayerPanelMissionData> GetCurrentDataList()
        {
            int panelId = PanelMissionHelper.savedShownPanelID - 1;
            // Example: saved panel 2 gives panelId 1, which keeps ids 10 to 18, since (10-1)/9 and
            // (18-1)/9 are both 1.
            return GetDataList().FindAll(aData => panelId == (aData.panelMissionId - 1) / MissionsPerPanel);
        }

        public static List<PlayerPanelMissionData> GetDataList()
        {
            return playerDataManager.GetIntKeyDataList<PlayerPanelMissionData>(KeyName);
        }
    }
}
