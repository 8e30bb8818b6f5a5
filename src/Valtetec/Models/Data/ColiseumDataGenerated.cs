/*
 * Stores a coliseum record made of a masked int id and a plain name. The values come in through
 * JSON via the properties or through the binary stream methods, which copy the masked id directly.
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
    public abstract class ColiseumDataGenerated: AbstractEntity
        	, IBinaryStream
            , ColiseumDataEntity
            , IdentifiableEntity
    {
        private const int IntShieldValue = 7327445;
        private const long LongShieldValue = 52964169515137147L;
        /// <summary>
        /// _id is XOR-masked with IntShieldValue, so read it through the id property.
        /// </summary>
        protected int _id;
            		protected string _name;
        
        public ColiseumDataGenerated()
        {
        }
        
        [JsonProperty("id")]
        public virtual int id
        {
            get
            {
                // An id of 7 is stored as 7327442 (101 XOR 111 = 010 in the low bits). 0 and
                // 7327445 are kept as-is so that they round-trip.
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
        
        public static ColiseumData Null {
            get { return GetNullObject<ColiseumData>(); }
        }
        
        public bool isNull {
            // True only for the exact instance Null returns, since the object cast compares
            // references.
            get { return (object)this == Null; }
        }
        private void aotCompilerHint()
        {
            // Only creates and clears SortedDictionary instances keyed by int and string with this
            // type as value, so an ahead-of-time build includes these generic types.
            SortedDictionary<int, ColiseumData> a = new SortedDictionary<int, ColiseumData>();
            a.Clear();
            SortedDictionary<string, ColiseumData> b = new SortedDictionary<string, ColiseumData>();
            b.Clear();
        }
        
		public void WriteToStream(BinaryWriter bw)
		{
			bw.Write(_id);
			// A null name is written as "", so it reads back as an empty string.
			bw.Write(string.IsNullOrEmpty(_name) ? string.Empty : (string)_name);
		}
        
		public void ReadFromStream(BinaryReader br)
		{
			// Reads in write order. The masked id goes straight into the field without re-masking.
			_id = (int)br.ReadInt32();
			_name = (string)br.ReadString();
		}

	}
}
