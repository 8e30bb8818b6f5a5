// Generated from CsSpreadSheetGenerator's Data.txt internal generation logic.
namespace Niku.Models.Data {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Niku.Models.Data.Response;
    using Newtonsoft.Json;



    /// <summary>
    /// Has no WriteToStream or ReadFromStream; its values are set through the JSON-mapped
    /// properties below.
    /// </summary>
    [Serializable]
    public abstract class TrialDataGenerated : AbstractEntity, IdentifiableEntity, TrialDataEntity {
        /// <summary>
        /// Each int column below is stored XORed with IntShieldValue; 0 and the constant itself are
        /// kept unchanged so the getter can recognize them.
        /// </summary>
        const int    IntShieldValue  = 7327445;
        const long   LongShieldValue = 52964169515137147L;

        /// <summary>
        /// Backing fields for six int columns, each held in masked form.
        /// </summary>
        protected int _id;                
        protected int _trialRewardNumber; 
        protected int _roundId;           
        protected int _type;              
        protected int _enemyId;           
        protected int _count;             

        [JsonProperty("id")]
        public virtual int id {
            // Setting id to 5 stores 5 ^ IntShieldValue; the getter XORs again and returns 5,
            // while a stored 0 reads back as 0.
            get { return (_id == 0 || _id == IntShieldValue) ? _id : (_id ^ IntShieldValue); }
            set { _id = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }

        [JsonProperty("trial_reward_number")]
        public virtual int trialRewardNumber {
            // trialRewardNumber maps to the trial_reward_number JSON key; its masking is identical
            // to id.
            get { return (_trialRewardNumber == 0 || _trialRewardNumber == IntShieldValue) ? _trialRewardNumber : (_trialRewardNumber ^ IntShieldValue); }
            set { _trialRewardNumber = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }

        [JsonProperty("round_id")]
        public virtual int roundId {
            get { return (_roundId == 0 || _roundId == IntShieldValue) ? _roundId : (_roundId ^ IntShieldValue); }
            set { _roundId = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }

        [JsonProperty("type")]
        public virtual int type {
            // type is a plain int here; no enum conversion is done at this level.
            get { return (_type == 0 || _type == IntShieldValue) ? _type : (_type ^ IntShieldValue); }
            set { _type = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }

        [JsonProperty("enemy_id")]
        public virtual int enemyId {
            get { return (_enemyId == 0 || _enemyId == IntShieldValue) ? _enemyId : (_enemyId ^ IntShieldValue); }
            set { _enemyId = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }

        [JsonProperty("count")]
        public virtual int count {
            // A count of 0 is stored as 0, so a default-constructed instance reads as zero on
            // every column.
            get { return (_count == 0 || _count == IntShieldValue) ? _count : (_count ^ IntShieldValue); }
            set { _count = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }

        public static TrialData Null { get { return GetNullObject<TrialData>(); } }
        /// <summary>
        /// isNull holds only for the instance that compares == to TrialData's Null object.
        /// </summary>
        public bool isNull { get { return (this == Null); } }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811")]
        private void aotCompilerHint() {
            new SortedDictionary<int   , TrialData>().Clear();
            new SortedDictionary<string, TrialData>().Clear();
        }
    }
}
