/*
 * Adds presence checks to the generated special-rewards record. The constructor starts
 * kizunaRewards as an empty list rather than null.
 */
using Niku.Models.Data;

using System.Collections.Generic;

/// 
/// SpecialRewardsCSVデータ拡張.
/// 
using System;
using Valtetec.Models.Data;
namespace Niku.Models.Data
{
	[Serializable]
	public class SpecialRewardsData : SpecialRewardsDataGenerated
	{
		public SpecialRewardsData()
		{
			kizunaRewards = new List<KizunaRewardData>();
		}

		/// <summary>
		/// Each flag is true only when its reward object exists and its itemType is nonzero, so
		/// itemType 0 counts as no reward.
		/// </summary>
		public bool hasHostClearReward { get { return (hostClearReward != null && hostClearReward.itemType != 0); } }
		public bool hasFirstTimeClearReward { get { return (firstTimeClearReward != null && firstTimeClearReward.itemType != 0); } }
		public bool hasClearCountReward { get { return (clearCountReward != null && clearCountReward.itemType != 0); } }
		public bool hasClearCountCrystalReward { get { return (clearCountCrystalReward != null && clearCountCrystalReward.itemType != 0); } }
	}
}
