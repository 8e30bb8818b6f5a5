/*
 * Holds a player's progress on one stage within a term: ids, failure and clear counts, and a
 * received flag, read from the matching snake_case JSON keys. All five int properties store their
 * values XORed with IntShieldValue, so the protected fields never equal the real numbers except
 * for 0 and the key itself. Any change to a count must be made through its property. The bool is
 * stored plainly and parsed by BoolConverter.
 */
using System;
using Newtonsoft.Json;
using Niku.Models.Data.Response;
using Valtetec.Models.Data;
namespace Niku.Models.Data
{
    /// <summary>
    /// トライアル情報
    /// </summary>
    [Serializable]
    public abstract class PlayerStageDataGenerated : AbstractEntity
,IdentifiableEntity,PlayerStageDataEntity    {

#region shield
        /// <summary>
        /// XOR key shared by all five int properties in this class: each setter stores value ^
        /// IntShieldValue and each getter undoes it.
        /// </summary>
        private readonly static int IntShieldValue = 7327445;
        private readonly static long LongShieldValue = 52964169515137147L;
#endregion

#region Property ( backingField )
        protected int _id;
        protected int _termId;
        protected int _stageId;
        protected int _failCount;
        protected int _clearCount;
        protected bool _isReceived;
#endregion

#region Constructor
        public PlayerStageDataGenerated()
        {
#region Property initialize
#endregion
        }
		
#endregion

#region Property (accessor)
        [JsonProperty("id")]
        virtual public int id { 
            get {
                // 0 and IntShieldValue pass through unchanged and all other values are XORed back.
                // The setter uses the same rule, so get always returns what set received.
                return _id == 0 || _id == IntShieldValue ?
                     _id  :
                     _id ^IntShieldValue;
            }
            set {
                // Example: setting 0 stores 0, so every count on a new object reads 0. Setting 7
                // stores 7 ^ IntShieldValue.
                _id = value == 0 || value == IntShieldValue ?
                    value:
                    value ^IntShieldValue;
            }
        }

        [JsonProperty("term_id")]
        virtual public int termId { 
            get {
                // Uses the same encoding as id; comparisons against termId must use the property,
                // not _termId.
                return _termId == 0 || _termId == IntShieldValue ?
                     _termId  :
                     _termId ^IntShieldValue;
            }
            set {
                _termId = value == 0 || value == IntShieldValue ?
                    value:
                    value ^IntShieldValue;
            }
        }

        [JsonProperty("stage_id")]
        virtual public int stageId { 
            get {
                // Uses the same encoding as id, applied to _stageId.
                return _stageId == 0 || _stageId == IntShieldValue ?
                     _stageId  :
                     _stageId ^IntShieldValue;
            }
            set {
                _stageId = value == 0 || value == IntShieldValue ?
                    value:
                    value ^IntShieldValue;
            }
        }

        [JsonProperty("fail_count")]
        virtual public int failCount { 
            get {
                // Uses the same encoding. Incrementing means reading failCount, adding one and
                // assigning it back; ++ on _failCount would change the decoded value
                // unpredictably.
                return _failCount == 0 || _failCount == IntShieldValue ?
                     _failCount  :
                     _failCount ^IntShieldValue;
            }
            set {
                _failCount = value == 0 || value == IntShieldValue ?
                    value:
                    value ^IntShieldValue;
            }
        }

        [JsonProperty("clear_count")]
        virtual public int clearCount { 
            get {
                // Uses the same encoding as failCount. Increase it through the property in the
                // same way.
                return _clearCount == 0 || _clearCount == IntShieldValue ?
                     _clearCount  :
                     _clearCount ^IntShieldValue;
            }
            set {
                _clearCount = value == 0 || value == IntShieldValue ?
                    value:
                    value ^IntShieldValue;
            }
        }

        /// <summary>
        /// Stored plainly, with no XOR. BoolConverter handles the JSON form, and the flag defaults
        /// to false.
        /// </summary>
        [JsonProperty("is_received")]
        [JsonConverter(typeof(BoolConverter))]
        virtual public bool isReceived { 
            get {
                return _isReceived;
            }
            set {
                _isReceived = value;
            }
        }

#endregion
        /// <summary>
        /// Placeholder object for PlayerStageData, fetched from AbstractEntity.GetNullObject on
        /// each read.
        /// </summary>
        public static PlayerStageData Null
        {
            get
            {
                return AbstractEntity.GetNullObject<PlayerStageData>();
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
           System.Collections.Generic.SortedDictionary<int, PlayerStageData> dicId = new System.Collections.Generic.SortedDictionary<int, PlayerStageData>();
           dicId.Clear();
           System.Collections.Generic.SortedDictionary<string, PlayerStageData> dicUuId = new System.Collections.Generic.SortedDictionary<string, PlayerStageData>();
           dicUuId.Clear();
		}

    }
}
