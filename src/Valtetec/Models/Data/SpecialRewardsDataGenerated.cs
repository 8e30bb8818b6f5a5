/*
 * Groups the reward sets a stage can grant, each held as a RewardData or, for kizuna rewards, a
 * list of KizunaRewardData. The values are filled from JSON through the properties. The class has
 * no Int32 fields, so nothing here is XOR-masked. Each property is a plain pass-through to its
 * backing field, and there are no binary stream methods.
 */
using System;
using System.Collections.Generic;
using Valtetec.Models.Data.Response;
using Niku.Models.Data;


namespace Valtetec.Models.Data {
    [System.Serializable]
    public abstract class SpecialRewardsDataGenerated: AbstractEntity, SpecialRewardsDataEntity {
        const Int32 IntShieldValue = 7327445;
        const Int64 LongShieldValue = 52964169515137147L;
        
        /// <summary>
        /// ホストクリア報酬
        /// </summary>
        protected RewardData _hostClearReward;
        
        /// <summary>
        /// ホストクリア報酬
        /// </summary>
        [Newtonsoft.Json.JsonProperty("host_clear_reward")]
        public virtual RewardData hostClearReward {
            // Stays null when the JSON has no host_clear_reward key, since Newtonsoft.Json only
            // calls setters for keys it finds. Callers reading it should expect null.
            get { return _hostClearReward; }
            set { _hostClearReward = value; }
        }
        
        /// <summary>
        /// ステージクリア報酬
        /// </summary>
        protected RewardData _stageClearReward;
        
        /// <summary>
        /// ステージクリア報酬
        /// </summary>
        [Newtonsoft.Json.JsonProperty("stage_clear_reward")]
        public virtual RewardData stageClearReward {
            get { return _stageClearReward; }
            // Returns the stored reference itself, so changes made through it affect this object.
            set { _stageClearReward = value; }
        }
        
        /// <summary>
        /// スピードクリア報酬
        /// </summary>
        protected RewardData _speedClearReward;
        
        /// <summary>
        /// スピードクリア報酬
        /// </summary>
        [Newtonsoft.Json.JsonProperty("speed_clear_reward")]
        public virtual RewardData speedClearReward {
            get { return _speedClearReward; }
            // Stored by reference; no copy is made here.
            set { _speedClearReward = value; }
        }
        
        /// <summary>
        /// 絆報酬
        /// </summary>
        protected List<KizunaRewardData> _kizunaRewards;
        
        /// <summary>
        /// 絆報酬
        /// </summary>
        [Newtonsoft.Json.JsonProperty("kizuna_rewards")]
        public virtual List<KizunaRewardData> kizunaRewards {
            // A missing kizuna_rewards key leaves the list null, while an empty JSON array gives
            // an empty list. Code reading it must handle both.
            get { return _kizunaRewards; }
            set { _kizunaRewards = value; }
        }
        
        /// <summary>
        /// 初回クリア報酬
        /// </summary>
        protected RewardData _firstTimeClearReward;
        
        /// <summary>
        /// 初回クリア報酬
        /// </summary>
        [Newtonsoft.Json.JsonProperty("first_time_clear_reward")]
        public virtual RewardData firstTimeClearReward {
            get { return _firstTimeClearReward; }
            // Set straight from first_time_clear_reward; this class does not check it against
            // stageClearReward or any other field.
            set { _firstTimeClearReward = value; }
        }
        
        /// <summary>
        /// クリアカウント報酬
        /// </summary>
        protected RewardData _clearCountReward;
        
        /// <summary>
        /// クリアカウント報酬
        /// </summary>
        [Newtonsoft.Json.JsonProperty("clear_count_reward")]
        public virtual RewardData clearCountReward {
            get { return _clearCountReward; }
            set { _clearCountReward = value; }
        }
        
        /// <summary>
        /// クリアカウントクリスタル報酬
        /// </summary>
        protected RewardData _clearCountCrystalReward;
        
        /// <summary>
        /// クリアカウントクリスタル報酬
        /// </summary>
        [Newtonsoft.Json.JsonProperty("clear_count_crystal_reward")]
        public virtual RewardData clearCountCrystalReward {
            get { return _clearCountCrystalReward; }
            // Separate from clearCountReward; the two come from different JSON keys and are stored
            // independently.
            set { _clearCountCrystalReward = value; }
        }
        
        /// <summary>
        /// ノーコンティニュー報酬
        /// </summary>
        protected RewardData _noContinueReward;
        
        /// <summary>
        /// ノーコンティニュー報酬
        /// </summary>
        [Newtonsoft.Json.JsonProperty("no_continue_reward")]
        public virtual RewardData noContinueReward {
            get { return _noContinueReward; }
            // Like every property here, the setter accepts null and stores it as given.
            set { _noContinueReward = value; }
        }
        
        /// <summary>
        /// Shared placeholder from GetNullObject&lt;SpecialRewardsData&gt;; isNull compares this
        /// instance with it by ==.
        /// </summary>
        public static SpecialRewardsData Null {
            get {
                return GetNullObject<SpecialRewardsData>();
            }
        }
        
        public bool isNull {
            get {
                return this == Null;
            }
        }
        
        private void aotCompilerHint(){
            new SortedDictionary<int, SpecialRewardsData>().Clear();
            new SortedDictionary<string, SpecialRewardsData>().Clear();
        }
    }
}
