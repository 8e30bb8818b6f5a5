/*
 * Holds one battle serif record: a masked Int32 id, title and serif strings, and three masked
 * Int32 type codes for balloon, animation and se. The property setters mask integers on the way in
 * and the getters unmask them. The binary methods exchange the masked fields and the two strings
 * in declaration order. Title and serif are length-prefixed in the stream, so their length changes
 * where every later field sits.
 */
using System;

namespace Niku.Models.Data
{
    [Serializable]
    public abstract class BattleSerifDataGenerated : AbstractEntity, IBinaryStream, BattleSerifDataEntity, IdentifiableEntity 
    {
        const Int32 IntShieldValue = 7327445;
        const Int64 LongShieldValue = 52964169515137147;
    
        protected Int32 _id;
        protected String _title;
        protected String _serif;
        protected Int32 _balloonType;
        protected Int32 _animationType;
        /// <summary>
        /// Like the other type fields, _seType holds the masked form; read it through seType to get
        /// the real value.
        /// </summary>
        protected Int32 _seType;
    
        public BattleSerifDataGenerated()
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
        
        // title
        [Newtonsoft.Json.JsonProperty("title")]
        public virtual String title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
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
        
        // balloon_type
        [Newtonsoft.Json.JsonProperty("balloon_type")]
        public virtual Int32 balloonType
        {
            get
            {
                return (_balloonType == 0 || _balloonType == IntShieldValue)
                    ? _balloonType
                    : _balloonType ^ IntShieldValue;
            }
            set
            {
                // Example: setting balloonType to 1 stores 1 ^ 7327445 = 7327444, and the getter
                // XORs that back to 1. Setting 0 stores 0.
                _balloonType = (value == 0 || value == IntShieldValue)
                    ? value
                    : value ^ IntShieldValue;
            }
        }
        
        // animation_type
        [Newtonsoft.Json.JsonProperty("animation_type")]
        public virtual Int32 animationType
        {
            get
            {
                return (_animationType == 0 || _animationType == IntShieldValue)
                    ? _animationType
                    : _animationType ^ IntShieldValue;
            }
            set
            {
                _animationType = (value == 0 || value == IntShieldValue)
                    ? value
                    : value ^ IntShieldValue;
            }
        }
        
        // se_type
        [Newtonsoft.Json.JsonProperty("se_type")]
        public virtual Int32 seType
        {
            get
            {
                return (_seType == 0 || _seType == IntShieldValue)
                    ? _seType
                    : _seType ^ IntShieldValue;
            }
            set
            {
                _seType = (value == 0 || value == IntShieldValue)
                    ? value
                    : value ^ IntShieldValue;
            }
        }
        
        /// <summary>
        /// Null returns the placeholder BattleSerifData from AbstractEntity.GetNullObject, and
        /// isNull compares this instance with it using ==.
        /// </summary>
        public static BattleSerifData Null { get { return AbstractEntity.GetNullObject<BattleSerifData>(); } }
        public bool isNull { get { return this == Null; }}

        private void aotCompilerHint()
        {
            // Dictionaryを使ったジェネリック型の手動AOT
            new System.Collections.Generic.SortedDictionary<Int32, BattleSerifData>().Clear();
            new System.Collections.Generic.SortedDictionary<String, BattleSerifData>().Clear();
        }

        /// <summary>
        /// Writes id, the two strings, then the three masked type codes. With empty strings that is
        /// 4 + 1 + 1 + 12 = 18 bytes.
        /// </summary>
        public void WriteToStream(System.IO.BinaryWriter bw)
        {
            bw.Write(_id);
            bw.Write( string.IsNullOrEmpty(_title) ? string.Empty : _title );
            // A null title or serif is written as an empty string, so it reads back as "" rather
            // than null.
            bw.Write( string.IsNullOrEmpty(_serif) ? string.Empty : _serif );
            bw.Write(_balloonType);
            bw.Write(_animationType);
            bw.Write(_seType);
        }
        /// <summary>
        /// The two ReadString calls must sit between the id and the type codes, matching the write
        /// order, or the type codes would be read from string bytes.
        /// </summary>
        public void ReadFromStream(System.IO.BinaryReader br)
        {
            _id = br.ReadInt32();
            _title = br.ReadString(); 
            _serif = br.ReadString(); 
            _balloonType = br.ReadInt32();
            _animationType = br.ReadInt32();
            _seType = br.ReadInt32();
        }
    }
}
