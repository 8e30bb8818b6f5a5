/*
 * Response shape returning a list of PlayerMissionData named missions.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface MissionAchieveResponseEntity
    {
		System.Collections.Generic.List<PlayerMissionData> missions{get;set;}
    }
}
