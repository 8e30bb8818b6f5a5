/*
 * Holds one BGM record: a masked Int32 id, a name, masked Int32 fields for bgm id, volume and the
 * loop start and end points, and an unmasked Boolean loop flag. JSON goes through the setters,
 * which mask integers; loop_type is parsed by BoolConverter. WriteToStream and ReadFromStream
 * exchange the raw fields in declaration order, with the Boolean as the final single byte.
 */
using System;

namespace Niku.Models.Data
{
    [Serializable]
    public abstract class BgmDataGenerated : AbstractEntity, IBinaryStream, BgmDataEntity, IdentifiableEntity 
    {
        const Int32 IntShieldValue = 7327445;
        const Int64 LongShieldValue = 52964169515137147;
    
        protected Int32 _id;
        protected String _name;
        protected Int32 _bgmId;
        protected Int32 _volume;
        protected Int32 _loopStartPoint;
        protected Int32 _loopEndPoint;
        /// <summary>
        /// Not masked. It is read from JSON through BoolConverter and written to the stream as one
        /// byte.
        /// </summary>
        protected Boolean _loopType;
    
        public BgmDataGenerated()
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
        
        // bgm_id
        [Newtonsoft.Json.JsonProperty("bgm_id")]
        public virtual Int32 bgmId
        {
            get
            {
                return (_bgmId == 0 || _bgmId == IntShieldValue)
                    ? _bgmId
                    : _bgmId ^ IntShieldValue;
            }
            set
            {
                _bgmId = (value == 0 || value == IntShieldValue)
                    ? value
                    : value ^ IntShieldValue;
            }
        }
        
        // volume
        [Newtonsoft.Json.JsonProperty("volume")]
        public virtual Int32 volume
        {
            get
            {
                return (_volume == 0 || _volume == IntShieldValue)
                    ? _volume
                    : _volume ^ IntShieldValue;
            }
            set
            {
                // Setting IntShieldValue itself stores 7327445 and reads back 7327445, the same as
                // 0 passing through.
                _volume = (value == 0 || value == IntShieldValue)
                    ? value
                    : value ^ IntShieldValue;
            }
        }
        
        // loop_start_point
        [Newtonsoft.Json.JsonProperty("loop_start_point")]
        public virtual Int32 loopStartPoint
        {
            get
            {
                return (_loopStartPoint == 0 || _loopStartPoint == IntShieldValue)
                    ? _loopStartPoint
                    : _loopStartPoint ^ IntShieldValue;
            }
            set
            {
                // Only the masked value is kept here. No code here checks loopStartPoint against
                // loopEndPoint.
                _loopStartPoint = (value == 0 || value == IntShieldValue)
                    ? value
                    : value ^ IntShieldValue;
            }
        }
        
        // loop_end_point
        [Newtonsoft.Json.JsonProperty("loop_end_point")]
        public virtual Int32 loopEndPoint
        {
            get
            {
                return (_loopEndPoint == 0 || _loopEndPoint == IntShieldValue)
                    ? _loopEndPoint
                    : _loopEndPoint ^ IntShieldValue;
            }
            set
            {
                _loopEndPoint = (value == 0 || value == IntShieldValue)
                    ? value
                    : value ^ IntShieldValue;
            }
        }
        
        // loop_type
        [Newtonsoft.Json.JsonProperty("loop_type"), Newtonsoft.Json.JsonConverter(typeof(Niku.Models.Data.Response.BoolConverter))]
        public virtual Boolean loopType
        {
            get
            {
                return _loopType;
            }
            set
            {
                _loopType = value;
            }
        }
        
        /// <summary>
        /// Null returns the placeholder BgmData from AbstractEntity.GetNullObject; isNull tests
        /// this instance against it with ==.
        /// </summary>
        public static BgmData Null { get { return AbstractEntity.GetNullObject<BgmData>(); } }
        public bool isNull { get { return this == Null; }}

        private void aotCompilerHint()
        {
            // Dictionaryを使ったジェネリック型の手動AOT
            new System.Collections.Generic.SortedDictionary<Int32, BgmData>().Clear();
            new System.Collections.Generic.SortedDictionary<String, BgmData>().Clear();
        }

        /// <summary>
        /// Example size: with an empty name this writes 22 bytes. That is 4 for id, 1 for the
        /// name's length prefix, 16 for the four masked integers and 1 for the Boolean.
        /// </summary>
        public void WriteToStream(System.IO.BinaryWriter bw)
        {
            bw.Write(_id);
            // A null name is written as an empty string, so it reads back as "".
            bw.Write( string.IsNullOrEmpty(_name) ? string.Empty : _name );
            bw.Write(_bgmId);
            bw.Write(_volume);
            bw.Write(_loopStartPoint);
            bw.Write(_loopEndPoint);
            bw.Write(_loopType);
        }
        public void ReadFromStream(System.IO.BinaryReader br)
        {
            _id = br.ReadInt32();
            _name = br.ReadString(); 
            _bgmId = br.ReadInt32();
            _volume = br.ReadInt32();
            _loopStartPoint = br.ReadInt32();
            _loopEndPoint = br.ReadInt32();
            // ReadBoolean consumes the single byte written for _loopType. It must stay last to
            // match WriteToStream.
            _loopType = br.ReadBoolean();
        }
    }
}
