/*
 * Response shape with lists of PlayerMissionData, PlayerNotClearTermMissionData and
 * PlayerItemData.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface MissionResponseEntity
    {
		System.Collections.Generic.List<PlayerMissionData> missions{get;set;}
		System.Collections.Generic.List<PlayerNotClearTermMissionData> notClearTermMissions { get;set;}
		System.Collections.Generic.List<PlayerItemData> playerItems { get;set;}
    }
}
