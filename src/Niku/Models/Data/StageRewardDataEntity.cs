/*
 * IdentifiableEntity reward record with an integer type and a weight.
 */
using Valtetec.Models.Data;
namespace Niku.Models.Data
{
    public interface StageRewardDataEntity:IdentifiableEntity, RewardDataEntity
    {
		int type{get;set;}
		int weight{get;set;}
    }
}
