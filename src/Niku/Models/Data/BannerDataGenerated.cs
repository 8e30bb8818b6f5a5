/*
 * Holds one banner record: masked Int32 fields for id, type, platform, gacha group number, the
 * lower and upper rank limits and priority, plus an unmasked start and end DateTime and two
 * strings. JSON fills it through the setters, with start_at and end_at parsed by
 * DateTimeConverter. WriteToStream and ReadFromStream exchange the raw fields in one fixed order:
 * integers masked, dates as tick counts, strings length-prefixed. Any change to a field's position
 * must be made in both methods at once.
 */
using System;

namespace Niku.Models.Data
{
    [Serializable]
    public abstract class BannerDataGenerated : AbstractEntity, IBinaryStream, BannerDataEntity, IdentifiableEntity, TermEntity 
    {
        const Int32 IntShieldValue = 7327445;
        const Int64 LongShieldValue = 52964169515137147;
    
        protected Int32 _id;
        /// <summary>
        /// Only Int32 fields are masked; _startAt and _endAt are stored as plain DateTime values.
        /// </summary>
        protected System.DateTime _startAt;
        protected System.DateTime _endAt;
        protected String _icon;
        protected Int32 _type;
        protected Int32 _platform;
        protected String _link;
        protected Int32 _gachaGroupNumber;
        protected Int32 _lowerRankLimit;
        protected Int32 _upperRankLimit;
        protected Int32 _priority;
    
        public BannerDataGenerated()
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
            // The JSON text for start_at reaches this setter through DateTimeConverter rather than
            // Newtonsoft's default date handling.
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
            // Parsed by the same DateTimeConverter as startAt. No code here checks that endAt is
            // later than startAt.
            get
            {
                return _endAt;
            }
            set
            {
                _endAt = value;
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
        
        // type
        [Newtonsoft.Json.JsonProperty("type")]
        public virtual Int32 type
        {
            get
            {
                return (_type == 0 || _type == IntShieldValue)
                    ? _type
                    : _type ^ IntShieldValue;
            }
            set
            {
                // Masked like every Int32 here: setting 5 stores 7327440, and the getter XORs it
                // back to 5.
                _type = (value == 0 || value == IntShieldValue)
                    ? value
                    : value ^ IntShieldValue;
            }
        }
        
        // platform
        [Newtonsoft.Json.JsonProperty("platform")]
        public virtual Int32 platform
        {
            get
            {
                return (_platform == 0 || _platform == IntShieldValue)
                    ? _platform
                    : _platform ^ IntShieldValue;
            }
            set
            {
                _platform = (value == 0 || value == IntShieldValue)
                    ? value
                    : value ^ IntShieldValue;
            }
        }
        
        // link
        [Newtonsoft.Json.JsonProperty("link")]
        public virtual String link
        {
            get
            {
                return _link;
            }
            set
            {
                _link = value;
            }
        }
        
        // gacha_group_number
        [Newtonsoft.Json.JsonProperty("gacha_group_number")]
        public virtual Int32 gachaGroupNumber
        {
            get
            {
                return (_gachaGroupNumber == 0 || _gachaGroupNumber == IntShieldValue)
                    ? _gachaGroupNumber
                    : _gachaGroupNumber ^ IntShieldValue;
            }
            set
            {
                _gachaGroupNumber = (value == 0 || value == IntShieldValue)
                    ? value
                    : value ^ IntShieldValue;
            }
        }
        
        // lower_rank_limit
        [Newtonsoft.Json.JsonProperty("lower_rank_limit")]
        public virtual Int32 lowerRankLimit
        {
            get
            {
                return (_lowerRankLimit == 0 || _lowerRankLimit == IntShieldValue)
                    ? _lowerRankLimit
                    : _lowerRankLimit ^ IntShieldValue;
            }
            set
            {
                // lowerRankLimit and upperRankLimit are masked independently, and no code here
                // checks that one is below the other.
                _lowerRankLimit = (value == 0 || value == IntShieldValue)
                    ? value
                    : value ^ IntShieldValue;
            }
        }
        
        // upper_rank_limit
        [Newtonsoft.Json.JsonProperty("upper_rank_limit")]
        public virtual Int32 upperRankLimit
        {
            get
            {
                return (_upperRankLimit == 0 || _upperRankLimit == IntShieldValue)
                    ? _upperRankLimit
                    : _upperRankLimit ^ IntShieldValue;
            }
            set
            {
                _upperRankLimit = (value == 0 || value == IntShieldValue)
                    ? value
                    : value ^ IntShieldValue;
            }
        }
        
        // priority
        [Newtonsoft.Json.JsonProperty("priority")]
        public virtual Int32 priority
        {
            get
            {
                return (_priority == 0 || _priority == IntShieldValue)
                    ? _priority
                    : _priority ^ IntShieldValue;
            }
            set
            {
                _priority = (value == 0 || value == IntShieldValue)
                    ? value
                    : value ^ IntShieldValue;
            }
        }
        
        /// <summary>
        /// Null returns the placeholder BannerData from AbstractEntity.GetNullObject. isNull
        /// compares this instance with it using ==.
        /// </summary>
        public static BannerData Null { get { return AbstractEntity.GetNullObject<BannerData>(); } }
        public bool isNull { get { return this == Null; }}

        private void aotCompilerHint()
        {
            // Dictionaryを使ったジェネリック型の手動AOT
            new System.Collections.Generic.SortedDictionary<Int32, BannerData>().Clear();
            new System.Collections.Generic.SortedDictionary<String, BannerData>().Clear();
        }

        /// <summary>
        /// Example size: with empty icon and link this writes 46 bytes. That is 4 for id, 16 for
        /// the two tick counts, 1 for each empty string's length prefix, and 24 for the six other
        /// integers.
        /// </summary>
        public void WriteToStream(System.IO.BinaryWriter bw)
        {
            bw.Write(_id);
            // Each date is written as its Ticks count, an Int64, and rebuilt with new
            // DateTime(ticks). The instant survives, but the DateTimeKind comes back as
            // Unspecified.
            bw.Write(_startAt.Ticks);
            bw.Write(_endAt.Ticks);
            bw.Write( string.IsNullOrEmpty(_icon) ? string.Empty : _icon );
            bw.Write(_type);
            bw.Write(_platform);
            // As with icon, a null link is written and read back as an empty string.
            bw.Write( string.IsNullOrEmpty(_link) ? string.Empty : _link );
            bw.Write(_gachaGroupNumber);
            bw.Write(_lowerRankLimit);
            bw.Write(_upperRankLimit);
            bw.Write(_priority);
        }
        public void ReadFromStream(System.IO.BinaryReader br)
        {
            _id = br.ReadInt32();
            // Reading order must match WriteToStream exactly: the two Int64 tick values sit
            // between id and the icon string.
            _startAt = new System.DateTime(br.ReadInt64()); 
            _endAt = new System.DateTime(br.ReadInt64()); 
            _icon = br.ReadString(); 
            _type = br.ReadInt32();
            _platform = br.ReadInt32();
            _link = br.ReadString(); 
            _gachaGroupNumber = br.ReadInt32();
            _lowerRankLimit = br.ReadInt32();
            _upperRankLimit = br.ReadInt32();
            _priority = br.ReadInt32();
        }
    }
}
