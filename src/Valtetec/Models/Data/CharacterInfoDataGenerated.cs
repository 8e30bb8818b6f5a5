/*
 * Holds a character info record: an int id plus four strings (name, power, height and weight).
 * Only the id is XOR-masked with IntShieldValue in its field, while the four strings are stored
 * exactly as set. WriteToStream writes the masked id and then the four strings in a fixed order,
 * turning null strings into empty ones, and ReadFromStream reads them back in that same order.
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
    public abstract class CharacterInfoDataGenerated: AbstractEntity
        	, IBinaryStream
            , CharacterInfoDataEntity
            , IdentifiableEntity
    {
        private const int IntShieldValue = 7327445;
        private const long LongShieldValue = 52964169515137147L;
        /// <summary>
        /// _id holds the masked value. The string fields below are stored as given.
        /// </summary>
        protected int _id;
            		protected string _name;
            		protected string _power;
            		protected string _height;
            		protected string _weight;
        
        public CharacterInfoDataGenerated()
        {
        }
        
        [JsonProperty("id")]
        public virtual int id
        {
            get
            {
                // An id of 4 is stored as 7327441 (low bits 101 XOR 100 = 001), and this getter
                // returns 4 again. 0 and 7327445 pass through unmasked on both sides.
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
                this._name = value;
            }
        }
        [JsonProperty("power")]
        public virtual string power
        {
            get
            {
                // Power, height and weight are strings rather than numbers here, so they are not
                // masked and any text, including null, is kept as set.
                return _power;
            }
            set
            {
                this._power = value;
            }
        }
        [JsonProperty("height")]
        public virtual string height
        {
            get
            {
                return _height;
            }
            set
            {
                this._height = value;
            }
        }
        [JsonProperty("weight")]
        public virtual string weight
        {
            get
            {
                return _weight;
            }
            set
            {
                this._weight = value;
            }
        }
        
        public static CharacterInfoData Null {
            get { return GetNullObject<CharacterInfoData>(); }
        }
        
        public bool isNull {
            // Reference comparison only: the object cast prevents any overloaded == from being
            // used.
            get { return (object)this == Null; }
        }
        private void aotCompilerHint()
        {
            // Only creates and clears SortedDictionary instances keyed by int and string with this
            // type as value. Naming these generic types in code lets an ahead-of-time build
            // include them.
            SortedDictionary<int, CharacterInfoData> a = new SortedDictionary<int, CharacterInfoData>();
            a.Clear();
            SortedDictionary<string, CharacterInfoData> b = new SortedDictionary<string, CharacterInfoData>();
            b.Clear();
        }
        
		public void WriteToStream(BinaryWriter bw)
		{
			bw.Write(_id);
			// Each null string is written as "" because BinaryWriter.Write(string) throws on null,
			// so after a round trip none of the four strings is ever null.
			bw.Write(string.IsNullOrEmpty(_name) ? string.Empty : (string)_name);
			bw.Write(string.IsNullOrEmpty(_power) ? string.Empty : (string)_power);
			bw.Write(string.IsNullOrEmpty(_height) ? string.Empty : (string)_height);
			bw.Write(string.IsNullOrEmpty(_weight) ? string.Empty : (string)_weight);
		}
        
		public void ReadFromStream(BinaryReader br)
		{
			// One Int32, then four length-prefixed strings, matching the write order exactly. The
			// id stays masked because the field is assigned directly.
			_id = (int)br.ReadInt32();
			_name = (string)br.ReadString();
			_power = (string)br.ReadString();
			_height = (string)br.ReadString();
			_weight = (string)br.ReadString();
		}

	}
}
