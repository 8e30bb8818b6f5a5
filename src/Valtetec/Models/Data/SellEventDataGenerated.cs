/*
 * Holds a sale event's id, masked like the other Int32 fields, and its start and end times. Values
 * are parsed from JSON through DateTimeConverter or restored from a binary stream written by
 * WriteToStream.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Valtetec.Models.Data.Response;
using Niku.Models.Data;
using Niku.Models.Data.Response;


namespace Valtetec.Models.Data {
    [System.Serializable]
    public abstract class SellEventDataGenerated: AbstractEntity, IBinaryStream, IdentifiableEntity, SellEventDataEntity, TermEntity {
        const Int32 IntShieldValue = 7327445;
        const Int64 LongShieldValue = 52964169515137147L;
        
        /// <summary>
        /// id
        /// </summary>
        protected Int32 _id;
        
        /// <summary>
        /// id
        /// </summary>
        [Newtonsoft.Json.JsonProperty("id")]
        public virtual Int32 id {
            get { return (_id == 0 || _id == IntShieldValue) ? _id : (_id ^ IntShieldValue); }
            // Stored XOR-masked, except 0 and IntShieldValue, which are kept as given.
            set { _id = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }
        
        /// <summary>
        /// start at
        /// </summary>
        protected DateTime _startAt;
        
        /// <summary>
        /// start at
        /// </summary>
        [Newtonsoft.Json.JsonProperty("start_at")]
		[Newtonsoft.Json.JsonConverter(typeof(DateTimeConverter))]        
        public virtual DateTime startAt {
            get { return _startAt; }
            set { _startAt = value; }
        }
        
        /// <summary>
        /// end at
        /// </summary>
        protected DateTime _endAt;
        
        /// <summary>
        /// end at
        /// </summary>
        [Newtonsoft.Json.JsonProperty("end_at")]
		[Newtonsoft.Json.JsonConverter(typeof(DateTimeConverter))]        
        public virtual DateTime endAt {
            get { return _endAt; }
            set { _endAt = value; }
        }
        
        public static SellEventData Null {
            get {
                return GetNullObject<SellEventData>();
            }
        }
        
        /// <summary>
        /// True when this instance equals, by ==, the shared placeholder from
        /// GetNullObject&lt;SellEventData&gt;.
        /// </summary>
        public bool isNull {
            get {
                return this == Null;
            }
        }
        
        private void aotCompilerHint(){
            new SortedDictionary<int, SellEventData>().Clear();
            new SortedDictionary<string, SellEventData>().Clear();
        }
        
        public void WriteToStream(BinaryWriter bw) {
            bw.Write(this._id);
            // Dates are stored as their Ticks count, 8 bytes each, which with the 4-byte id gives
            // a 20-byte record. DateTime.Kind is not written.
            bw.Write(this._startAt.Ticks);
            bw.Write(this._endAt.Ticks);
        }
        
        public void ReadFromStream(BinaryReader br){
            this._id = br.ReadInt32();
            // new DateTime(long) rebuilds the value with Kind Unspecified, so a UTC or local
            // marker set before writing is lost. The tick count itself is kept exactly.
            this._startAt = new DateTime(br.ReadInt64());
            this._endAt = new DateTime(br.ReadInt64());
        }
    }
}
