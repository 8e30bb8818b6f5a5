/*
 * Stores a coliseum info record made of a masked int id and a gimmick name string. JSON fills the
 * record through the properties, masking the id on the way in. The stream methods copy the masked
 * id and the name in a fixed order.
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
    public abstract class ColiseumInfoDataGenerated: AbstractEntity
        	, IBinaryStream
            , ColiseumInfoDataEntity
            , IdentifiableEntity
    {
        private const int IntShieldValue = 7327445;
        private const long LongShieldValue = 52964169515137147L;
        /// <summary>
        /// _id holds the id XORed with IntShieldValue, except when the id is 0 or equal to the
        /// mask.
        /// </summary>
        protected int _id;
            		protected string _gimmickName;
        
        public ColiseumInfoDataGenerated()
        {
        }
        
        [JsonProperty("id")]
        public virtual int id
        {
            get
            {
                // For example, an id of 3 sits in the field as 7327446 and reads back as 3. The
                // exempt values 0 and 7327445 are kept as-is, so they round-trip as well.
                return _id == 0 || _id == IntShieldValue ? this._id : (int)(this._id ^ IntShieldValue);
            }
            set
            {
                this._id = value == 0 || value == IntShieldValue ? value : (int)(value ^ IntShieldValue);
            }
        }
        [JsonProperty("gimmick_name")]
        public virtual string gimmickName
        {
            get
            {
                return _gimmickName;
            }
            set
            {
                this._gimmickName = value;
            }
        }
        
        public static ColiseumInfoData Null {
            get { return GetNullObject<ColiseumInfoData>(); }
        }
        
        public bool isNull {
            // Only the instance returned by Null matches, because the object cast forces a
            // reference comparison.
            get { return (object)this == Null; }
        }
        private void aotCompilerHint()
        {
            // Only creates and clears SortedDictionary instances keyed by int and string with this
            // type as value, so an ahead-of-time build includes these generic types.
            SortedDictionary<int, ColiseumInfoData> a = new SortedDictionary<int, ColiseumInfoData>();
            a.Clear();
            SortedDictionary<string, ColiseumInfoData> b = new SortedDictionary<string, ColiseumInfoData>();
            b.Clear();
        }
        
		public void WriteToStream(BinaryWriter bw)
		{
			bw.Write(_id);
			// A null gimmick name would make BinaryWriter throw, so it is written as "" and comes
			// back as "".
			bw.Write(string.IsNullOrEmpty(_gimmickName) ? string.Empty : (string)_gimmickName);
		}
        
		public void ReadFromStream(BinaryReader br)
		{
			// Same order as WriteToStream. The id stays masked.
			_id = (int)br.ReadInt32();
			_gimmickName = (string)br.ReadString();
		}

	}
}
