/*
 * Collects a row's reward and reward2 into one list that is built once on first access.
 */
using System;
using System.Collections.Generic;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    [Serializable]
    public class KizunaRewardData : KizunaRewardDataGenerated
    {
        private List<RewardData> _rewardList;
        
        public List<RewardData> rewardList
        {
            get
            {
                if (null == _rewardList)
                {
                    _rewardList = new List<RewardData>();

                    // Null rewards are skipped, so the list holds zero, one or two entries; the
                    // list is not rebuilt if either field changes afterwards.
                    if (null != reward)
                    {
                        _rewardList.Add(reward);
                    }

                    if (null != reward2)
                    {
                        _rewardList.Add(reward2);
                    }
                }
                
                return _rewardList;
            }
        }
    }
}
