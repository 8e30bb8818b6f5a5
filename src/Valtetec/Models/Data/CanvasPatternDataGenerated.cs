/*
 * Holds a canvas pattern entry made of four ints (id, type, timing and position), each kept
 * XOR-masked with IntShieldValue in its backing field and unmasked by its property getter. Values
 * arrive either from JSON through the setters or from a binary stream through ReadFromStream. The
 * two stream methods exchange the masked fields directly in one fixed order.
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
    public abstract class CanvasPatternDataGenerated: AbstractEntity
        	, IBinaryStream
            , CanvasPatternDataEntity
            , IdentifiableEntity
    {
        private const int IntShieldValue = 7327445;
        private const long LongShieldValue = 52964169515137147L;
        /// <summary>
        /// These fields hold masked values, so read them only through the properties.
        /// </summary>
        protected int _id;
            		protected int _type;
            		protected int _timing;
            		protected int _position;
        
        public CanvasPatternDataGenerated()
        {
        }
        
        [JsonProperty("id")]
        public virtual int id
        {
            get
            {
                return _id == 0 || _id == IntShieldValue ? this._id : (int)(this._id ^ IntShieldValue);
            }
            set
            {
                this._id = value == 0 || value == IntShieldValue ? value : (int)(value ^ IntShieldValue);
            }
        }
        [JsonProperty("type")]
        public virtual int type
        {
            get
            {
                // For example, type 2 is stored as 7327447 (101 XOR 010 = 111 in the low bits),
                // and the getter XORs back to 2. The values 0 and 7327445 are left untouched in
                // both directions.
                return _type == 0 || _type == IntShieldValue ? this._type : (int)(this._type ^ IntShieldValue);
            }
            set
            {
                this._type = value == 0 || value == IntShieldValue ? value : (int)(value ^ IntShieldValue);
            }
        }
        [JsonProperty("timing")]
        public virtual int timing
        {
            get
            {
                return _timing == 0 || _timing == IntShieldValue ? this._timing : (int)(this._timing ^ IntShieldValue);
            }
            set
            {
                this._timing = value == 0 || value == IntShieldValue ? value : (int)(value ^ IntShieldValue);
            }
        }
        [JsonProperty("position")]
        public virtual int position
        {
            get
            {
                return _position == 0 || _position == IntShieldValue ? this._position : (int)(this._position ^ IntShieldValue);
            }
            set
            {
                this._position = value == 0 || value == IntShieldValue ? value : (int)(value ^ IntShieldValue);
            }
        }
        
        public static CanvasPatternData Null {
            get { return GetNullObject<CanvasPatternData>(); }
        }
        
        public bool isNull {
            // The cast to object makes this a reference check against the instance Null returns,
            // not a comparison of field values.
            get { return (object)this == Null; }
        }
        private void aotCompilerHint()
        {
            // Only creates and clears SortedDictionary instances keyed by int and string with this
            // type as value. Naming these generic types in code lets an ahead-of-time build
            // include them.
            SortedDictionary<int, CanvasPatternData> a = new SortedDictionary<int, CanvasPatternData>();
            a.Clear();
            SortedDictionary<string, CanvasPatternData> b = new SortedDictionary<string, CanvasPatternData>();
            b.Clear();
        }
        
		public void WriteToStream(BinaryWriter bw)
		{
			// Four 4-byte ints make a fixed 16-byte record holding the masked values.
			// ReadFromStream must consume them in the same order.
			bw.Write(_id);
			bw.Write(_type);
			bw.Write(_timing);
			bw.Write(_position);
		}
        
		public void ReadFromStream(BinaryReader br)
		{
			// Direct field assignment skips the setters, which keeps the stream's masked values
			// from being XORed a second time.
			_id = (int)br.ReadInt32();
			_type = (int)br.ReadInt32();
			_timing = (int)br.ReadInt32();
			_position = (int)br.ReadInt32();
		}

	}
}
