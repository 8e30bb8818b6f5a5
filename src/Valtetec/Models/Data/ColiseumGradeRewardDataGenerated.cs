/*
 * Holds a coliseum grade reward record made of four ints: id, grade id, medal id and medal amount.
 * Each is XOR-masked with IntShieldValue in its protected field and unmasked by its property.
 * WriteToStream emits the four masked fields as a fixed 16-byte record, and ReadFromStream reads
 * them back in the same order straight into the fields.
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
    public abstract class ColiseumGradeRewardDataGenerated: AbstractEntity
        	, IBinaryStream
            , ColiseumGradeRewardDataEntity
            , IdentifiableEntity
    {
        private const int IntShieldValue = 7327445;
        private const long LongShieldValue = 52964169515137147L;
        /// <summary>
        /// All four fields hold masked values, and only the properties yield the plain numbers.
        /// </summary>
        protected int _id;
            		protected int _gradeId;
            		protected int _medalId;
            		protected int _medalAmount;
        
        public ColiseumGradeRewardDataGenerated()
        {
        }
        
        [JsonProperty("id")]
        public virtual int id
        {
            get
            {
                // 0 and 7327445 are stored unmasked, and every other id is stored XORed with
                // 7327445. Because the getter applies the same test, any int round-trips exactly.
                return _id == 0 || _id == IntShieldValue ? this._id : (int)(this._id ^ IntShieldValue);
            }
            set
            {
                this._id = value == 0 || value == IntShieldValue ? value : (int)(value ^ IntShieldValue);
            }
        }
        [JsonProperty("grade_id")]
        public virtual int gradeId
        {
            get
            {
                return _gradeId == 0 || _gradeId == IntShieldValue ? this._gradeId : (int)(this._gradeId ^ IntShieldValue);
            }
            set
            {
                this._gradeId = value == 0 || value == IntShieldValue ? value : (int)(value ^ IntShieldValue);
            }
        }
        [JsonProperty("medal_id")]
        public virtual int medalId
        {
            get
            {
                return _medalId == 0 || _medalId == IntShieldValue ? this._medalId : (int)(this._medalId ^ IntShieldValue);
            }
            set
            {
                this._medalId = value == 0 || value == IntShieldValue ? value : (int)(value ^ IntShieldValue);
            }
        }
        [JsonProperty("medal_amount")]
        public virtual int medalAmount
        {
            get
            {
                // A medal amount of 10 is stored as 7327455, since the low nibble 0101 XOR 1010
                // gives 1111. Reading XORs it back to 10. A negative amount works the same way;
                // for example, -1 is stored as -7327446.
                return _medalAmount == 0 || _medalAmount == IntShieldValue ? this._medalAmount : (int)(this._medalAmount ^ IntShieldValue);
            }
            set
            {
                this._medalAmount = value == 0 || value == IntShieldValue ? value : (int)(value ^ IntShieldValue);
            }
        }
        
        public static ColiseumGradeRewardData Null {
            get { return GetNullObject<ColiseumGradeRewardData>(); }
        }
        
        public bool isNull {
            // Reference equality via the object cast, so only the exact Null instance reports
            // true.
            get { return (object)this == Null; }
        }
        private void aotCompilerHint()
        {
            // Only creates and clears SortedDictionary instances keyed by int and string with this
            // type as value, so an ahead-of-time build includes these generic types.
            SortedDictionary<int, ColiseumGradeRewardData> a = new SortedDictionary<int, ColiseumGradeRewardData>();
            a.Clear();
            SortedDictionary<string, ColiseumGradeRewardData> b = new SortedDictionary<string, ColiseumGradeRewardData>();
            b.Clear();
        }
        
		public void WriteToStream(BinaryWriter bw)
		{
			// Exactly 16 bytes: four masked Int32 values in declaration order.
			bw.Write(_id);
			bw.Write(_gradeId);
			bw.Write(_medalId);
			bw.Write(_medalAmount);
		}
        
		public void ReadFromStream(BinaryReader br)
		{
			// Reads the four Int32 values in write order. Each goes into its field as stored,
			// still masked.
			_id = (int)br.ReadInt32();
			_gradeId = (int)br.ReadInt32();
			_medalId = (int)br.ReadInt32();
			_medalAmount = (int)br.ReadInt32();
		}

	}
}
