/*
 * Serializable uncleared term mission type data; it adds only a constructor to its base.
 */
using System;

namespace Niku.Models.Data
{
    [Serializable]
    public class PlayerNotClearTermMissionTypeData : PlayerNotClearTermMissionTypeDataGenerated
    {
        public PlayerNotClearTermMissionTypeData()
        {
        }
    }
}
