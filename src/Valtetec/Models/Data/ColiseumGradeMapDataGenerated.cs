/*
 * Holds a coliseum grade map record: an id, a name, a grade group id and a point value. The three
 * ints are stored XOR-masked with IntShieldValue and unmasked by their getters, while the name is
 * kept as-is. WriteToStream and ReadFromStream move the masked fields and the name in one fixed
 * sequence, so both methods must change together whenever a field is added or reordered.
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
    public abstract class ColiseumGradeMapDataGenerated: AbstractEntity
        	, IBinaryStream
            , ColiseumGradeMapDataEntity
            , IdentifiableEntity
    {
        private const int IntShieldValue = 7327445;
        private const long LongShieldValue = 52964169515137147L;
        /// <summary>
        /// _id, _coliseumGradeGroupId and _point hold masked values. Use the properties to get real
        /// numbers.
        /// </summary>
        protected int _id;
            		protected string _name;
            		protected int _coliseumGradeGroupId;
            		protected int _point;
        
        public ColiseumGradeMapDataGenerated()
        {
        }
        
        [JsonProperty("id")]
        public virtual int id
        {
            get
            {
                // A value v is stored as v ^ 7327445 unless it is 0 or 7327445, which are stored
                // unchanged. The getter applies the same rule, so each value reads back as set.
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
        [JsonProperty("coliseum_grade_group_id")]
        public virtual int coliseumGradeGroupId
        {
            get
            {
                // coliseumGradeGroupId uses the same XOR masking as id. A comparison against a
                // group's id must go through both getters, since their masked fields will differ
                // from the plain ids.
                return _coliseumGradeGroupId == 0 || _coliseumGradeGroupId == IntShieldValue ? this._coliseumGradeGroupId : (int)(this._coliseumGradeGroupId ^ IntShieldValue);
            }
            set
            {
                this._coliseumGradeGroupId = value == 0 || value == IntShieldValue ? value : (int)(value ^ IntShieldValue);
            }
        }
        [JsonProperty("point")]
        public virtual int point
        {
            get
            {
                // A point of 100 is stored as 7327409, because the low byte 213 XOR 100 gives 177.
                // The getter XORs again and returns 100.
                return _point == 0 || _point == IntShieldValue ? this._point : (int)(this._point ^ IntShieldValue);
            }
            set
            {
                this._point = value == 0 || value == IntShieldValue ? value : (int)(value ^ IntShieldValue);
            }
        }
        
        public static ColiseumGradeMapData Null {
            get { return GetNullObject<ColiseumGradeMapData>(); }
        }
        
        public bool isNull {
            // The object cast makes this a reference check against the single object Null returns
            // at that call.
            get { return (object)this == Null; }
        }
        private void aotCompilerHint()
        {
            // Only creates and clears SortedDictionary instances keyed by int and string with this
            // type as value, so an ahead-of-time build includes these generic types.
            SortedDictionary<int, ColiseumGradeMapData> a = new SortedDictionary<int, ColiseumGradeMapData>();
            a.Clear();
            SortedDictionary<string, ColiseumGradeMapData> b = new SortedDictionary<string, ColiseumGradeMapData>();
            b.Clear();
        }
        
		public void WriteToStream(BinaryWriter bw)
		{
			// The layout is a 4-byte id, a length-prefixed name, then two 4-byte ints, all masked.
			// A null name is written as "".
			bw.Write(_id);
			bw.Write(string.IsNullOrEmpty(_name) ? string.Empty : (string)_name);
			bw.Write(_coliseumGradeGroupId);
			bw.Write(_point);
		}
        
		public void ReadFromStream(BinaryReader br)
		{
			// Reads in the same order as written. Direct assignment keeps the masked ints from
			// being XORed twice.
			_id = (int)br.ReadInt32();
			_name = (string)br.ReadString();
			_coliseumGradeGroupId = (int)br.ReadInt32();
			_point = (int)br.ReadInt32();
		}

	}
}
