/*
 * Holds a tower term: an id kept XOR-encoded with IntShieldValue and decoded by its getter, plus
 * plain startAt and endAt times. The binary record is a fixed 20 bytes: the encoded id followed by
 * the two tick counts.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Valtetec.Models.Data;
using Valtetec.Models.Data.Response;
using Niku.Models.Data;
using Niku.Models.Data.Response;

namespace Valtetec.Models.Data {
    [Serializable]
    public abstract class TowerTermDataGenerated : AbstractEntity, IBinaryStream, IdentifiableEntity
        , TermEntity
        , TowerTermDataEntity
        
         
    {
        const int IntShieldValue = 7327445;
        const long LongShieldValue = 52964169515137147L;
        
        protected int _id;
        protected DateTime _startAt;
        protected DateTime _endAt;
        
        
        public TowerTermDataGenerated() { 
        }
        
        [JsonProperty("id")]
        public virtual int id { 
            // A stored 0 or IntShieldValue is returned as is; any other value is XORed with the
            // key to undo the setter.
            get { return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue; }
            set { _id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
        }
        
        [JsonProperty("start_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public virtual DateTime startAt { 
            get { return _startAt; }
            set { _startAt = value; }
        }
        
        [JsonProperty("end_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public virtual DateTime endAt { 
            get { return _endAt; }
            // Stored without validation, so nothing here keeps endAt after startAt.
            set { _endAt = value; }
        }
        
        public static TowerTermData Null {
            get {
                return TowerTermData.GetNullObject<TowerTermData>();
            }
        }
        
        public bool isNull {
           get {
              // Compares by reference against Null, so equal field values alone do not make an
              // instance null.
              return object.ReferenceEquals(this, Null);
           }
        }
        
        private void aotCompilerHint() {
            SortedDictionary<int, TowerTermData> t0 = new SortedDictionary<int, TowerTermData>();
            t0.Clear();
            SortedDictionary<string, TowerTermData> t1 = new SortedDictionary<string, TowerTermData>();
            t1.Clear();
        }
        
        #region IBinaryStream
        public void WriteToStream(BinaryWriter bw) {
            bw.Write(_id);
            // Writes the tick counts only. The DateTimeKind of each value is not saved, and times
            // read back have Kind Unspecified.
            bw.Write(_startAt.Ticks);
            bw.Write(_endAt.Ticks);
        }
        
        public void ReadFromStream(BinaryReader br) {
            _id = br.ReadInt32();
            // Each eight-byte tick count becomes a DateTime again; a count outside the DateTime
            // range throws ArgumentOutOfRangeException.
            _startAt = new DateTime(br.ReadInt64());
            _endAt = new DateTime(br.ReadInt64());
        }
        #endregion
        
    }
}
