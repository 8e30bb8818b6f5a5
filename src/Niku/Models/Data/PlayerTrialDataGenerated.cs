/*
 * Holds one trial a player has unlocked: a record id and the trial id, read from the JSON keys id
 * and trial_id. Both ints store their values XORed with IntShieldValue, and the getters undo the
 * XOR. Code in subclasses must therefore use the properties to see the real numbers.
 */
using System;
using Newtonsoft.Json;
using Valtetec.Models.Data;
namespace Niku.Models.Data
{
    /// <summary>
    /// 解放されたトライアルデータ
    /// </summary>
    [Serializable]
    public abstract class PlayerTrialDataGenerated : AbstractEntity
,IdentifiableEntity,PlayerTrialDataEntity    {

#region shield
        /// <summary>
        /// XOR key for id and trialId: the setters store value ^ IntShieldValue and the getters
        /// apply the XOR again.
        /// </summary>
        private readonly static int IntShieldValue = 7327445;
        private readonly static long LongShieldValue = 52964169515137147L;
#endregion

#region Property ( backingField )
        protected int _id;
        protected int _trialId;
#endregion

#region Constructor
        public PlayerTrialDataGenerated()
        {
#region Property initialize
#endregion
        }
		
#endregion

#region Property (accessor)
        [JsonProperty("id")]
        virtual public int id { 
            get {
                // Returns 0 and IntShieldValue unchanged and XORs anything else. The setter leaves
                // exactly those two values unencoded, so each value read back equals the value
                // that was set.
                return _id == 0 || _id == IntShieldValue ?
                     _id  :
                     _id ^IntShieldValue;
            }
            set {
                // Example: setting 0 stores 0; setting 2 stores 2 ^ IntShieldValue, and the getter
                // recovers 2.
                _id = value == 0 || value == IntShieldValue ?
                    value:
                    value ^IntShieldValue;
            }
        }

        [JsonProperty("trial_id")]
        virtual public int trialId { 
            get {
                // Uses the same encoding as id; matching against a trial definition must compare
                // the property, not _trialId.
                return _trialId == 0 || _trialId == IntShieldValue ?
                     _trialId  :
                     _trialId ^IntShieldValue;
            }
            set {
                _trialId = value == 0 || value == IntShieldValue ?
                    value:
                    value ^IntShieldValue;
            }
        }

#endregion
        /// <summary>
        /// Placeholder object for PlayerTrialData, fetched from AbstractEntity.GetNullObject on
        /// each read.
        /// </summary>
        public static PlayerTrialData Null
        {
            get
            {
                return AbstractEntity.GetNullObject<PlayerTrialData>();
            }
        }

        /// <summary>
        /// True when this compares == to the Null object.
        /// </summary>
        public bool isNull
        {
            get
            {
                return this == Null;
            }
        }
		private void aotCompilerHint()
		{
           System.Collections.Generic.SortedDictionary<int, PlayerTrialData> dicId = new System.Collections.Generic.SortedDictionary<int, PlayerTrialData>();
           dicId.Clear();
           System.Collections.Generic.SortedDictionary<string, PlayerTrialData> dicUuId = new System.Collections.Generic.SortedDictionary<string, PlayerTrialData>();
           dicUuId.Clear();
		}

    }
}
