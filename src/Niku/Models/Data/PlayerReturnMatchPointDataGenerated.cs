/*
 * Holds a player's return-match point balance, an id and the time of the last exchange, read from
 * the JSON keys id, return_match_point and last_exchanged_at. Both int properties store their
 * values XORed with IntShieldValue, so the protected fields hold the plain number only for 0 and
 * the key itself. Subclass code must therefore read and write through the properties, not the
 * fields. The date is parsed by DateTimeConverter.
 */
using System;
using Newtonsoft.Json;
using Niku.Models.Data.Response;
using Valtetec.Models.Data;
namespace Niku.Models.Data
{
    /// <summary>
    /// プレイヤーの復帰ポイントデータ
    /// </summary>
    [Serializable]
    public abstract class PlayerReturnMatchPointDataGenerated : AbstractEntity
,IdentifiableEntity,PlayerReturnMatchPointDataEntity    {

#region shield
        /// <summary>
        /// XOR key for every int property in this class: each setter stores value ^ IntShieldValue
        /// and each getter applies the same XOR to undo it.
        /// </summary>
        private readonly static int IntShieldValue = 7327445;
        private readonly static long LongShieldValue = 52964169515137147L;
#endregion

#region Property ( backingField )
        protected int _id;
        protected int _returnMatchPoint;
        protected System.DateTime _lastExchangedAt;
#endregion

#region Constructor
        public PlayerReturnMatchPointDataGenerated()
        {
#region Property initialize
#endregion
        }
		
#endregion

#region Property (accessor)
        [JsonProperty("id")]
        virtual public int id { 
            // Returns 0 and IntShieldValue unchanged and XORs anything else. The setter leaves
            // exactly those two values unencoded and maps every other value to one that is neither
            // of them, so every value read back equals the value that was set.
            get {
                return _id == 0 || _id == IntShieldValue ?
                     _id  :
                     _id ^IntShieldValue;
            }
            set {
                // Example: setting 0 stores 0, so a new entity reads 0. Setting 5 stores 5 ^
                // IntShieldValue, which the getter turns back into 5.
                _id = value == 0 || value == IntShieldValue ?
                    value:
                    value ^IntShieldValue;
            }
        }

        /// <summary>
        /// Uses the same encoding as id. An update such as returnMatchPoint += n must go through
        /// the property, because adding n to _returnMatchPoint would not give the encoded sum.
        /// </summary>
        [JsonProperty("return_match_point")]
        virtual public int returnMatchPoint { 
            get {
                return _returnMatchPoint == 0 || _returnMatchPoint == IntShieldValue ?
                     _returnMatchPoint  :
                     _returnMatchPoint ^IntShieldValue;
            }
            set {
                _returnMatchPoint = value == 0 || value == IntShieldValue ?
                    value:
                    value ^IntShieldValue;
            }
        }

        /// <summary>
        /// Stored as given, with no encoding. DateTimeConverter turns the JSON text into a
        /// DateTime, and a new entity holds DateTime.MinValue until one is assigned.
        /// </summary>
        [JsonProperty("last_exchanged_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        virtual public System.DateTime lastExchangedAt { 
            get {
                return _lastExchangedAt;
            }
            set {
                _lastExchangedAt = value;
            }
        }

#endregion
        /// <summary>
        /// Placeholder object for PlayerReturnMatchPointData, fetched from
        /// AbstractEntity.GetNullObject on each read.
        /// </summary>
        public static PlayerReturnMatchPointData Null
        {
            get
            {
                return AbstractEntity.GetNullObject<PlayerReturnMatchPointData>();
            }
        }

        /// <summary>
        /// True when this compares == to the Null object, not when the fields hold zero.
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
           System.Collections.Generic.SortedDictionary<int, PlayerReturnMatchPointData> dicId = new System.Collections.Generic.SortedDictionary<int, PlayerReturnMatchPointData>();
           dicId.Clear();
           System.Collections.Generic.SortedDictionary<string, PlayerReturnMatchPointData> dicUuId = new System.Collections.Generic.SortedDictionary<string, PlayerReturnMatchPointData>();
           dicUuId.Clear();
		}

    }
}
