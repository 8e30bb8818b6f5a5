/*
 * IdentifiableEntity reward record keyed by a mission reward number and a mission type.
 */
using Valtetec.Models.Data;
namespace Niku.Models.Data
{
    public interface TermMissionRewardDataEntity:IdentifiableEntity, RewardDataEntity
    {
		int missionRewardNumber{get;set;}
		int missionType{get;set;}
    }
}
