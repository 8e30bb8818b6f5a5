/*
 * Holds one battle item image record with a validity period: masked Int32 id and battleItemId,
 * unmasked start and end DateTime, and three strings. JSON fills it through the setters, with the
 * dates parsed by DateTimeConverter. WriteToStream and ReadFromStream swap the raw fields in a
 * fixed order: masked integers, dates as tick counts, strings as length-prefixed text with null
 * turned into empty. Because the masked values are stored as-is, data written by one of these
 * methods is only meaningful to the other, or to code using the same mask.
 */
using System;

namespace Niku.Models.Data
{
    [Serializable]
    public abstract class BattleItemImageDataGenerated : AbstractEntity, IBinaryStream, BattleItemImageDataEntity, IdentifiableEntity, TermEntity 
    {
        const Int32 IntShieldValue = 7327445;
        const Int64 LongShieldValue = 52964169515137147;
    
        protected Int32 _id;
        protected System.DateTime _startAt;
        protected System.DateTime _endAt;
        protected Int32 _battleItemId;
        protected String _icon;
        protected String _serif;
        /// <summary>
        /// Holds JSON text as a plain string; nothing here parses or validates it.
        /// </summary>
        protected String _targetQuestJson;
    
        public BattleItemImageDataGenerated()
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
                _endAt = value;
            }
        }
        
        // battle_item_id
        [Newtonsoft.Json.JsonProperty("battle_item_id")]
        public virtual Int32 battleItemId
        {
            get
            {
                return (_battleItemId == 0 || _battleItemId == IntShieldValue)
                    ? _battleItemId
                    : _battleItemId ^ IntShieldValue;
            }
            set
            {
                // Masked like the id: 0 and IntShieldValue pass through, and any other value is
                // XORed with the mask.
                _battleItemId = (value == 0 || value == IntShieldValue)
                    ? value
                    : value ^ IntShieldValue;
            }
        }
        
        // icon
        [Newtonsoft.Json.JsonProperty("icon")]
        public virtual String icon
        {
            get
            {
                return _icon;
            }
            set
            {
                _icon = value;
            }
        }
        
        // serif
        [Newtonsoft.Json.JsonProperty("serif")]
        public virtual String serif
        {
            get
            {
                return _serif;
            }
            set
            {
                _serif = value;
            }
        }
        
        // target_quest_json
        [Newtonsoft.Json.JsonProperty("target_quest_json")]
        public virtual String targetQuestJson
        {
            get
            {
                return _targetQuestJson;
            }
            set
            {
                _targetQuestJson = value;
            }
        }
        
        /// <summary>
        /// Null returns the placeholder BattleItemImageData; isNull compares this instance with it
        /// using ==.
        /// </summary>
        public static BattleItemImageData Null { get { return AbstractEntity.GetNullObject<BattleItemImageData>(); } }
        public bool isNull { get { return this == Null; }}

        private void aotCompilerHint()
        {
            // Dictionaryを使ったジェネリック型の手動AOT
            new System.Collections.Generic.SortedDictionary<Int32, BattleItemImageData>().Clear();
            new System.Collections.Generic.SortedDictionary<String, BattleItemImageData>().Clear();
        }

        /// <summary>
        /// Example size: with all three strings empty this writes 27 bytes. That is 4 for id, 16
        /// for the two tick counts, 4 for battleItemId and one length-prefix byte per string.
        /// </summary>
        public void WriteToStream(System.IO.BinaryWriter bw)
        {
            bw.Write(_id);
            // Dates go out as Int64 tick counts. On read, new DateTime(ticks) restores the instant
            // with DateTimeKind.Unspecified.
            bw.Write(_startAt.Ticks);
            bw.Write(_endAt.Ticks);
            bw.Write(_battleItemId);
            bw.Write( string.IsNullOrEmpty(_icon) ? string.Empty : _icon );
            bw.Write( string.IsNullOrEmpty(_serif) ? string.Empty : _serif );
            // Null icon, serif or targetQuestJson values become empty strings in the stream and
            // read back as "".
            bw.Write( string.IsNullOrEmpty(_targetQuestJson) ? string.Empty : _targetQuestJson );
        }
        /// <summary>
        /// Reads the fields in exactly the order WriteToStream wrote them, assigning masked
        /// integers straight to the fields without passing them through the setters.
        /// </summary>
        public void ReadFromStream(System.IO.BinaryReader br)
        {
            _id = br.ReadInt32();
            _startAt = new System.DateTime(br.ReadInt64()); 
            _endAt = new System.DateTime(br.ReadInt64()); 
            _battleItemId = br.ReadInt32();
            _icon = br.ReadString(); 
            _serif = br.ReadString(); 
            _targetQuestJson = br.ReadString(); 
        }
    }
}
