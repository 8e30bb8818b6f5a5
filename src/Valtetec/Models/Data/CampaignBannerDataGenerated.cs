/*
 * Holds one campaign banner record (an id, an icon string, platform, shop and gacha ids, and a
 * description) that can be filled either from JSON through the properties or from a binary stream
 * through ReadFromStream. The int properties keep their backing fields XOR-masked with
 * IntShieldValue, so a field holds the plain number only when it is 0 or the mask itself.
 * WriteToStream and ReadFromStream copy the masked fields directly in one fixed order, so a stream
 * written by one must be read by the other, and the masked form survives the round trip unchanged.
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
    public abstract class CampaignBannerDataGenerated: AbstractEntity
        	, IBinaryStream
            , CampaignBannerDataEntity
            , IdentifiableEntity
    {
        private const int IntShieldValue = 7327445;
        private const long LongShieldValue = 52964169515137147L;
        /// <summary>
        /// _id, _platform, _shopId and _gachaId hold masked values, so code outside the stream
        /// methods, subclasses included, must go through the properties to see the real numbers.
        /// </summary>
        protected int _id;
            		protected string _icon;
            		protected int _platform;
            		protected int _shopId;
            		protected int _gachaId;
            		protected string _description;
        
        public CampaignBannerDataGenerated()
        {
        }
        
        [JsonProperty("id")]
        public virtual int id
        {
            get
            {
                // Setting 5 stores 5 ^ 7327445 = 7327440, and this getter XORs it back to 5. Both
                // 0 and IntShieldValue are stored as-is and returned as-is, so every int, those
                // two included, reads back as it was set.
                return _id == 0 || _id == IntShieldValue ? this._id : (int)(this._id ^ IntShieldValue);
            }
            set
            {
                this._id = value == 0 || value == IntShieldValue ? value : (int)(value ^ IntShieldValue);
            }
        }
        [JsonProperty("icon")]
        public virtual string icon
        {
            get
            {
                return _icon;
            }
            set
            {
                this._icon = value;
            }
        }
        [JsonProperty("platform")]
        public virtual int platform
        {
            get
            {
                return _platform == 0 || _platform == IntShieldValue ? this._platform : (int)(this._platform ^ IntShieldValue);
            }
            set
            {
                this._platform = value == 0 || value == IntShieldValue ? value : (int)(value ^ IntShieldValue);
            }
        }
        [JsonProperty("shop_id")]
        public virtual int shopId
        {
            get
            {
                return _shopId == 0 || _shopId == IntShieldValue ? this._shopId : (int)(this._shopId ^ IntShieldValue);
            }
            set
            {
                this._shopId = value == 0 || value == IntShieldValue ? value : (int)(value ^ IntShieldValue);
            }
        }
        [JsonProperty("gacha_id")]
        public virtual int gachaId
        {
            get
            {
                return _gachaId == 0 || _gachaId == IntShieldValue ? this._gachaId : (int)(this._gachaId ^ IntShieldValue);
            }
            set
            {
                this._gachaId = value == 0 || value == IntShieldValue ? value : (int)(value ^ IntShieldValue);
            }
        }
        [JsonProperty("description")]
        public virtual string description
        {
            get
            {
                return _description;
            }
            set
            {
                this._description = value;
            }
        }
        
        public static CampaignBannerData Null {
            get { return GetNullObject<CampaignBannerData>(); }
        }
        
        public bool isNull {
            // Casting to object makes == a reference comparison even if an == operator is
            // overloaded, so this is true only when this instance is the very object Null returns.
            get { return (object)this == Null; }
        }
        private void aotCompilerHint()
        {
            // The method only creates and clears SortedDictionary instances keyed by int and by
            // string with this entity type as value. Naming these closed generic types in code
            // lets an ahead-of-time build include them.
            SortedDictionary<int, CampaignBannerData> a = new SortedDictionary<int, CampaignBannerData>();
            a.Clear();
            SortedDictionary<string, CampaignBannerData> b = new SortedDictionary<string, CampaignBannerData>();
            b.Clear();
        }
        
		public void WriteToStream(BinaryWriter bw)
		{
			bw.Write(_id);
			// BinaryWriter.Write(string) throws on null, so a null icon is written as an empty
			// string. ReadFromStream then gives back "" rather than null.
			bw.Write(string.IsNullOrEmpty(_icon) ? string.Empty : (string)_icon);
			bw.Write(_platform);
			bw.Write(_shopId);
			bw.Write(_gachaId);
			bw.Write(string.IsNullOrEmpty(_description) ? string.Empty : (string)_description);
		}
        
		public void ReadFromStream(BinaryReader br)
		{
			// Fields are read in exactly the order WriteToStream wrote them. Assigning the fields
			// directly bypasses the setters, so the already-masked ints are not masked a second
			// time. If IntShieldValue changed, older streams would decode to different numbers.
			_id = (int)br.ReadInt32();
			_icon = (string)br.ReadString();
			_platform = (int)br.ReadInt32();
			_shopId = (int)br.ReadInt32();
			_gachaId = (int)br.ReadInt32();
			_description = (string)br.ReadString();
		}

	}
}
