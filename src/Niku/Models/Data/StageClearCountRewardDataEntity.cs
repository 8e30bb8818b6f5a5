/*
 * IdentifiableEntity reward record tied to a stageId and a clearCount.
 */
using Valtetec.Models.Data;
namespace Niku.Models.Data
{
    public interface StageClearCountRewardDataEntity:IdentifiableEntity, RewardDataEntity
    {
		int stageId{get;set;}
		int clearCount{get;set;}
    }
}
