/*
 * Holds one record linking a heroId to a tagSpecialId with a minLevel. All four values are ints
 * kept XOR-encoded with IntShieldValue in memory and decoded by their getters. JSON fills the
 * properties through the setters, which encode on the way in, while the stream methods copy the
 * encoded backing fields. The binary record is therefore always 16 bytes, and a reader needs the
 * same key to recover the numbers.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Valtetec.Models.Data;
using Valtetec.Models.Data.Response;
using Niku.Models.Data;

namespace Valtetec.Models.Data {
    [Serializable]
    public abstract class TagSpecialMapHeroDataGenerated : AbstractEntity, IBinaryStream, IdentifiableEntity
        , TagSpecialMapHeroDataEntity
        
         
    {
        const int IntShieldValue = 7327445;
        const long LongShieldValue = 52964169515137147L;
        
        protected int _id;
        protected int _heroId;
        protected int _tagSpecialId;
        protected int _minLevel;
        
        
        public TagSpecialMapHeroDataGenerated() { 
        }
        
        [JsonProperty("id")]
        public virtual int id { 
            // A stored 0 or IntShieldValue is returned unchanged; anything else is XORed with the
            // key again to undo the setter.
            get { return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue; }
            set { _id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
        }
        
        [JsonProperty("hero_id")]
        public virtual int heroId { 
            get { return _heroId == 0 || _heroId == IntShieldValue ? _heroId : _heroId ^ IntShieldValue; }
            set { _heroId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
        }
        
        [JsonProperty("tag_special_id")]
        public virtual int tagSpecialId { 
            get { return _tagSpecialId == 0 || _tagSpecialId == IntShieldValue ? _tagSpecialId : _tagSpecialId ^ IntShieldValue; }
            set { _tagSpecialId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
        }
        
        [JsonProperty("min_level")]
        public virtual int minLevel { 
            get { return _minLevel == 0 || _minLevel == IntShieldValue ? _minLevel : _minLevel ^ IntShieldValue; }
            set { _minLevel = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
        }
        
        public static TagSpecialMapHeroData Null {
            get {
                return TagSpecialMapHeroData.GetNullObject<TagSpecialMapHeroData>();
            }
        }
        
        public bool isNull {
           get {
              // True only for the exact object Null returns, since the test is by reference.
              return object.ReferenceEquals(this, Null);
           }
        }
        
        private void aotCompilerHint() {
            SortedDictionary<int, TagSpecialMapHeroData> t0 = new SortedDictionary<int, TagSpecialMapHeroData>();
            t0.Clear();
            SortedDictionary<string, TagSpecialMapHeroData> t1 = new SortedDictionary<string, TagSpecialMapHeroData>();
            t1.Clear();
        }
        
        #region IBinaryStream
        /// <summary>
        /// Writes four raw ints, 16 bytes in all, in the order id, heroId, tagSpecialId, minLevel.
        /// ReadFromStream must keep the same order.
        /// </summary>
        public void WriteToStream(BinaryWriter bw) {
            bw.Write(_id);
            bw.Write(_heroId);
            bw.Write(_tagSpecialId);
            bw.Write(_minLevel);
        }
        
        /// <summary>
        /// Assigns the backing fields directly and skips the setters, because the stream already
        /// holds encoded values. Running the setters here would XOR each value a second time.
        /// </summary>
        public void ReadFromStream(BinaryReader br) {
            _id = br.ReadInt32();
            _heroId = br.ReadInt32();
            _tagSpecialId = br.ReadInt32();
            _minLevel = br.ReadInt32();
        }
        #endregion
        
    }
}
