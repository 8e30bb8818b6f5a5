/*
 * Holds a tip with a validity window. The id is kept XOR-encoded with IntShieldValue and decoded
 * by its getter, while startAt, endAt and description are stored plainly. The stream methods write
 * the encoded id, the two times as tick counts and the description, and must read them back in
 * that same order.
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
    public abstract class TipsDataGenerated : AbstractEntity, IBinaryStream, IdentifiableEntity
        , TermEntity
        , TipsDataEntity
        
         
    {
        const int IntShieldValue = 7327445;
        const long LongShieldValue = 52964169515137147L;
        
        protected int _id;
        protected DateTime _startAt;
        protected DateTime _endAt;
        protected string _description;
        
        
        public TipsDataGenerated() { 
        }
        
        [JsonProperty("id")]
        public virtual int id { 
            // Decoding leaves 0 and IntShieldValue as they are; any other stored id is XORed back
            // to the value the setter received.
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
            // No check makes endAt later than startAt; both times are stored as given.
            get { return _endAt; }
            set { _endAt = value; }
        }
        
        [JsonProperty("description")]
        public virtual string description { 
            get { return _description; }
            set { _description = value; }
        }
        
        public static TipsData Null {
            get {
                return TipsData.GetNullObject<TipsData>();
            }
        }
        
        public bool isNull {
           get {
              // True only for the exact instance Null returns, because the test is by reference.
              return object.ReferenceEquals(this, Null);
           }
        }
        
        private void aotCompilerHint() {
            SortedDictionary<int, TipsData> t0 = new SortedDictionary<int, TipsData>();
            t0.Clear();
            SortedDictionary<string, TipsData> t1 = new SortedDictionary<string, TipsData>();
            t1.Clear();
        }
        
        #region IBinaryStream
        public void WriteToStream(BinaryWriter bw) {
            bw.Write(_id);
            // Only Ticks is written, so DateTimeKind is lost. ReadFromStream rebuilds each time
            // with Kind Unspecified, which changes how ToLocalTime and ToUniversalTime treat the
            // value.
            bw.Write(_startAt.Ticks);
            bw.Write(_endAt.Ticks);
            bw.Write(string.IsNullOrEmpty(_description) ? string.Empty : _description);
        }
        
        public void ReadFromStream(BinaryReader br) {
            _id = br.ReadInt32();
            // new DateTime(long) throws ArgumentOutOfRangeException for a tick count outside the
            // DateTime range, so corrupt data fails here rather than yielding an odd date.
            _startAt = new DateTime(br.ReadInt64());
            _endAt = new DateTime(br.ReadInt64());
            // Reads back an empty string wherever the description was null or empty when written.
            _description = br.ReadString();
        }
        #endregion
        
    }
}
