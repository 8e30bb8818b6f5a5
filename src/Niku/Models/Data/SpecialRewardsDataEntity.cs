/*
 * Record, not an IdentifiableEntity, holding RewardData slots for host, stage, speed, first-time,
 * clear-count, clear-count crystal and no-continue clears, plus a list of kizuna rewards.
 */
using System.Collections.Generic;

namespace Niku.Models.Data
{
    public interface SpecialRewardsDataEntity
    {
		RewardData hostClearReward{get;set;}
		RewardData stageClearReward{get;set;}
		RewardData speedClearReward{get;set;}
        System.Collections.Generic.List<KizunaRewardData> kizunaRewards{get;set;}
		RewardData firstTimeClearReward{get;set;}
		RewardData clearCountReward{get;set;}
		RewardData clearCountCrystalReward{get;set;}
		RewardData noContinueReward{get;set;}
    }
}
