/*
 * Describes one canvas record: an id, a name, and seven more int settings (type, friction,
 * knockback friction, gimmick type and value, image number and pattern type). Each int property
 * masks its backing field by XOR with IntShieldValue on set and unmasks it on get, so JSON
 * deserialization, which goes through the setters, leaves masked numbers in the fields.
 * WriteToStream and ReadFromStream work on the fields themselves, writing and reading the masked
 * ints plus one length-prefixed string in a single fixed sequence. Any field added, removed or
 * reordered must change in both methods together, or every later field is read from the wrong
 * bytes.
 */
using UnityEngine;
using Newtonsoft.Json;
using Valtetec.Models.Data.Response;
using Valtetec.Models.Data;
using System.Collections.Generic;
using System;
using System.IO;
using Niku.Models.Data;


namespace Valtetec.Models.Data
{
    [Serializable]
    public abstract class CanvasDataGenerated: AbstractEntity
        	, IBinaryStream
            , CanvasDataEntity
            , IdentifiableEntity
    {
        private const int IntShieldValue = 7327445;
        private const long LongShieldValue = 52964169515137147L;
        /// <summary>
        /// Every protected int field below stores its value XOR-masked. Only the name string is
        /// kept in plain form.
        /// </summary>
        protected int _id;
            		protected string _name;
            		protected int _type;
            		protected int _friction;
            		protected int _knockbackFriction;
            		protected int _gimmickType;
            		protected int _gimmickValue;
            		protected int _imageNumber;
            		protected int _patternType;
        
        public CanvasDataGenerated()
        {
        }
        
        [JsonProperty("id")]
        public virtual int id
        {
            get
            {
                // With IntShieldValue = 7327445, id 1 is stored as 7327444 and -1 as -7327446.
                // Because 0 and 7327445 are exempt on both the setter and the getter, each of them
                // stores and reads back unchanged.
                return _id == 0 || _id == IntShieldValue ? this._id : (int)(this._id ^ IntShieldValue);
            }
            set
            {
                this._id = value == 0 || value == IntShieldValue ? value : (int)(value ^ IntShieldValue);
            }
        }
        [JsonProperty("name")]
        public virtual string name
        {
            get
            {
                return _name;
            }
            set
            {
                // The name is not masked, and null is accepted here. WriteToStream is where null
                // becomes an empty string.
                this._name = value;
            }
        }
        [JsonProperty("type")]
        public virtual int type
        {
            get
            {
                return _type == 0 || _type == IntShieldValue ? this._type : (int)(this._type ^ IntShieldValue);
            }
            set
            {
                this._type = value == 0 || value == IntShieldValue ? value : (int)(value ^ IntShieldValue);
            }
        }
        [JsonProperty("friction")]
        public virtual int friction
        {
            get
            {
                // A friction of 3 sits in the field as 7327446, since the low bits 101 XOR 011
                // give 110. Reading XORs with the same constant and returns 3.
                return _friction == 0 || _friction == IntShieldValue ? this._friction : (int)(this._friction ^ IntShieldValue);
            }
            set
            {
                this._friction = value == 0 || value == IntShieldValue ? value : (int)(value ^ IntShieldValue);
            }
        }
        [JsonProperty("knockback_friction")]
        public virtual int knockbackFriction
        {
            get
            {
                return _knockbackFriction == 0 || _knockbackFriction == IntShieldValue ? this._knockbackFriction : (int)(this._knockbackFriction ^ IntShieldValue);
            }
            set
            {
                this._knockbackFriction = value == 0 || value == IntShieldValue ? value : (int)(value ^ IntShieldValue);
            }
        }
        [JsonProperty("gimmick_type")]
        public virtual int gimmickType
        {
            get
            {
                return _gimmickType == 0 || _gimmickType == IntShieldValue ? this._gimmickType : (int)(this._gimmickType ^ IntShieldValue);
            }
            set
            {
                this._gimmickType = value == 0 || value == IntShieldValue ? value : (int)(value ^ IntShieldValue);
            }
        }
        [JsonProperty("gimmick_value")]
        public virtual int gimmickValue
        {
            get
            {
                return _gimmickValue == 0 || _gimmickValue == IntShieldValue ? this._gimmickValue : (int)(this._gimmickValue ^ IntShieldValue);
            }
            set
            {
                // Newtonsoft sets this through the "gimmick_value" key, so the masking happens
                // during deserialization with no extra step. Serialization reads the getter and
                // emits the plain number.
                this._gimmickValue = value == 0 || value == IntShieldValue ? value : (int)(value ^ IntShieldValue);
            }
        }
        [JsonProperty("image_number")]
        public virtual int imageNumber
        {
            get
            {
                return _imageNumber == 0 || _imageNumber == IntShieldValue ? this._imageNumber : (int)(this._imageNumber ^ IntShieldValue);
            }
            set
            {
                this._imageNumber = value == 0 || value == IntShieldValue ? value : (int)(value ^ IntShieldValue);
            }
        }
        [JsonProperty("pattern_type")]
        public virtual int patternType
        {
            get
            {
                return _patternType == 0 || _patternType == IntShieldValue ? this._patternType : (int)(this._patternType ^ IntShieldValue);
            }
            set
            {
                this._patternType = value == 0 || value == IntShieldValue ? value : (int)(value ^ IntShieldValue);
            }
        }
        
        public static CanvasData Null {
            get { return GetNullObject<CanvasData>(); }
        }
        
        public bool isNull {
            // The object cast forces reference equality, so only the exact instance returned by
            // Null counts as null. A separate object with all fields at their defaults does not.
            get { return (object)this == Null; }
        }
        private void aotCompilerHint()
        {
            // Only creates and clears SortedDictionary instances keyed by int and string with this
            // type as value. Naming these generic types in code lets an ahead-of-time build
            // include them.
            SortedDictionary<int, CanvasData> a = new SortedDictionary<int, CanvasData>();
            a.Clear();
            SortedDictionary<string, CanvasData> b = new SortedDictionary<string, CanvasData>();
            b.Clear();
        }
        
		public void WriteToStream(BinaryWriter bw)
		{
			// The record layout is 4 bytes for _id, a length-prefixed UTF-8 name, then seven
			// 4-byte ints, all in masked form. An empty name adds a single zero length byte,
			// giving 4 + 1 + 28 = 33 bytes.
			bw.Write(_id);
			// Writing a null string would throw in BinaryWriter, so null and empty both become "".
			// That means a null name comes back as "" after a round trip.
			bw.Write(string.IsNullOrEmpty(_name) ? string.Empty : (string)_name);
			bw.Write(_type);
			bw.Write(_friction);
			bw.Write(_knockbackFriction);
			bw.Write(_gimmickType);
			bw.Write(_gimmickValue);
			bw.Write(_imageNumber);
			bw.Write(_patternType);
		}
        
		public void ReadFromStream(BinaryReader br)
		{
			// The reads mirror WriteToStream field by field. They assign fields directly, so the
			// masked ints from the stream are stored as they are and the getters unmask them
			// later.
			_id = (int)br.ReadInt32();
			_name = (string)br.ReadString();
			_type = (int)br.ReadInt32();
			_friction = (int)br.ReadInt32();
			_knockbackFriction = (int)br.ReadInt32();
			_gimmickType = (int)br.ReadInt32();
			_gimmickValue = (int)br.ReadInt32();
			_imageNumber = (int)br.ReadInt32();
			_patternType = (int)br.ReadInt32();
		}

	}
}
