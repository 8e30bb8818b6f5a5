/*
 * Serializable uncleared term mission data; it adds only a constructor to its base.
 */
using System;

namespace Niku.Models.Data
{
    [Serializable]
    public class PlayerNotClearTermMissionData : PlayerNotClearTermMissionDataGenerated
    {
        public PlayerNotClearTermMissionData()
        {
        }
    }
}
