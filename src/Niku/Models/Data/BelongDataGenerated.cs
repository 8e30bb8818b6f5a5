/*
 * Holds one belong record: a masked Int32 id, a name and an unmasked start and end DateTime. JSON
 * goes through the setters, with the dates parsed by DateTimeConverter. WriteToStream and
 * ReadFromStream exchange id, the two tick counts and the name in that order.
 */
using System;

namespace Niku.Models.Data
{
    [Serializable]
    public abstract class BelongDataGenerated : AbstractEntity, IBinaryStream, BelongDataEntity, IdentifiableEntity, TermEntity 
    {
        const Int32 IntShieldValue = 7327445;
        const Int64 LongShieldValue = 52964169515137147;
    
        protected Int32 _id;
        protected System.DateTime _startAt;
        protected System.DateTime _endAt;
        protected String _name;
    
        public BelongDataGenerated()
        {
        }
    
        // id
        [Newtonsoft.Json.JsonProperty("id")]
        public virtual Int32 id
        {
            get
            {
                return (_id == 0 || _id == IntShieldValue)
                    ? _id
                    : _id ^ IntShieldValue;
            }
            set
            {
                // Masked with IntShieldValue like every Int32 field: 0 and the mask itself pass
                // through, and other values are XORed.
                _id = (value == 0 || value == IntShieldValue)
                    ? value
                    : value ^ IntShieldValue;
            }
        }
        
        // start_at
        [Newtonsoft.Json.JsonProperty("start_at"), Newtonsoft.Json.JsonConverter(typeof(Niku.Models.Data.Response.DateTimeConverter))]
        public virtual System.DateTime startAt
        {
            get
            {
                return _startAt;
            }
            set
            {
                _startAt = value;
            }
        }
        
        // end_at
        [Newtonsoft.Json.JsonProperty("end_at"), Newtonsoft.Json.JsonConverter(typeof(Niku.Models.Data.Response.DateTimeConverter))]
        public virtual System.DateTime endAt
        {
            get
            {
                return _endAt;
            }
            set
            {
                // No code here checks that endAt is later than startAt.
                _endAt = value;
            }
        }
        
        // name
        [Newtonsoft.Json.JsonProperty("name")]
        public virtual String name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        
        /// <summary>
        /// Null returns the placeholder BelongData from AbstractEntity.GetNullObject; isNull
        /// compares this instance with it using ==.
        /// </summary>
        public static BelongData Null { get { return AbstractEntity.GetNullObject<BelongData>(); } }
        public bool isNull { get { return this == Null; }}

        private void aotCompilerHint()
        {
            // Dictionaryを使ったジェネリック型の手動AOT
            new System.Collections.Generic.SortedDictionary<Int32, BelongData>().Clear();
            new System.Collections.Generic.SortedDictionary<String, BelongData>().Clear();
        }

        public void WriteToStream(System.IO.BinaryWriter bw)
        {
            bw.Write(_id);
            // Dates are written as Int64 tick counts. On read, new DateTime(ticks) keeps the
            // instant but sets DateTimeKind to Unspecified.
            bw.Write(_startAt.Ticks);
            bw.Write(_endAt.Ticks);
            // A null name is written as an empty string and reads back as "".
            bw.Write( string.IsNullOrEmpty(_name) ? string.Empty : _name );
        }
        public void ReadFromStream(System.IO.BinaryReader br)
        {
            // Reads in the write order: 4-byte id, two 8-byte tick counts, then the name.
            _id = br.ReadInt32();
            _startAt = new System.DateTime(br.ReadInt64()); 
            _endAt = new System.DateTime(br.ReadInt64()); 
            _name = br.ReadString(); 
        }
    }
}
