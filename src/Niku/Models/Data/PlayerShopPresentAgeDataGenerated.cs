/*
 * Holds one age-range present entry for the shop: an id, a range string and two timestamps, read
 * from the JSON keys id, range, last_popup_at and last_updated_at. Only id is stored XORed with
 * IntShieldValue. The string and the dates are kept as given, and the dates are parsed by
 * DateTimeConverter.
 */
using System;
using Newtonsoft.Json;
using Niku.Models.Data.Response;
using Valtetec.Models.Data;
namespace Niku.Models.Data
{
    /// <summary>
    /// 年齢範囲別プレゼント情報
    /// </summary>
    [Serializable]
    public abstract class PlayerShopPresentAgeDataGenerated : AbstractEntity
,IdentifiableEntity,PlayerShopPresentAgeDataEntity    {

#region shield
        /// <summary>
        /// XOR key used by the id accessors: the setter stores value ^ IntShieldValue and the
        /// getter XORs again to recover it.
        /// </summary>
        private readonly static int IntShieldValue = 7327445;
        private readonly static long LongShieldValue = 52964169515137147L;
#endregion

#region Property ( backingField )
        protected int _id;
        protected string _range;
        protected System.DateTime _lastPopupAt;
        protected System.DateTime _lastUpdatedAt;
#endregion

#region Constructor
        public PlayerShopPresentAgeDataGenerated()
        {
#region Property initialize
#endregion
        }
		
#endregion

#region Property (accessor)
        [JsonProperty("id")]
        virtual public int id { 
            get {
                // 0 and IntShieldValue are stored and returned unencoded. Every other value goes
                // through the XOR both ways, so the round trip gives back the value that was set.
                return _id == 0 || _id == IntShieldValue ?
                     _id  :
                     _id ^IntShieldValue;
            }
            set {
                // Example: setting 0 leaves _id at 0; setting 3 stores 3 ^ IntShieldValue.
                _id = value == 0 || value == IntShieldValue ?
                    value:
                    value ^IntShieldValue;
            }
        }

        /// <summary>
        /// Kept exactly as received, with no encoding. It is null until it is set or deserialized.
        /// </summary>
        [JsonProperty("range")]
        virtual public string range { 
            get {
                return _range;
            }
            set {
                _range = value;
            }
        }

        /// <summary>
        /// Parsed by DateTimeConverter; it holds DateTime.MinValue until it is assigned.
        /// </summary>
        [JsonProperty("last_popup_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        virtual public System.DateTime lastPopupAt { 
            get {
                return _lastPopupAt;
            }
            set {
                _lastPopupAt = value;
            }
        }

        /// <summary>
        /// Converted and defaulted in the same way as lastPopupAt.
        /// </summary>
        [JsonProperty("last_updated_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        virtual public System.DateTime lastUpdatedAt { 
            get {
                return _lastUpdatedAt;
            }
            set {
                _lastUpdatedAt = value;
            }
        }

#endregion
        /// <summary>
        /// Placeholder object for PlayerShopPresentAgeData, fetched from
        /// AbstractEntity.GetNullObject on each read.
        /// </summary>
        public static PlayerShopPresentAgeData Null
        {
            get
            {
                return AbstractEntity.GetNullObject<PlayerShopPresentAgeData>();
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
           System.Collections.Generic.SortedDictionary<int, PlayerShopPresentAgeData> dicId = new System.Collections.Generic.SortedDictionary<int, PlayerShopPresentAgeData>();
           dicId.Clear();
           System.Collections.Generic.SortedDictionary<string, PlayerShopPresentAgeData> dicUuId = new System.Collections.Generic.SortedDictionary<string, PlayerShopPresentAgeData>();
           dicUuId.Clear();
		}

    }
}
