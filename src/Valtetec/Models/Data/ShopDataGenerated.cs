/*
 * Holds one shop entry with its sale window, product and pricing fields, one-time-shop settings
 * and a list of heroes to show. Int32 properties are XOR-masked with IntShieldValue, while dates
 * and booleans are plain. JSON values pass through DateTimeConverter and BoolConverter.
 * WriteToStream and ReadFromStream share one field order, with the hero list written last as a
 * count followed by one record per entry.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Valtetec.Models.Data.Response;
using Niku.Models.Data;
using Niku.Models.Data.Response;


namespace Valtetec.Models.Data {
    [System.Serializable]
    public abstract class ShopDataGenerated: AbstractEntity, IBinaryStream, IdentifiableEntity, ShopDataEntity, TermEntity {
        const Int32 IntShieldValue = 7327445;
        const Int64 LongShieldValue = 52964169515137147L;
        
        /// <summary>
        /// id
        /// </summary>
        protected Int32 _id;
        
        /// <summary>
        /// id
        /// </summary>
        [Newtonsoft.Json.JsonProperty("id")]
        public virtual Int32 id {
            get { return (_id == 0 || _id == IntShieldValue) ? _id : (_id ^ IntShieldValue); }
            // Masked on set and unmasked on get. 0 and IntShieldValue pass through unchanged,
            // which keeps every other value round-tripping.
            set { _id = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }
        
        /// <summary>
        /// start at
        /// </summary>
        protected DateTime _startAt;
        
        /// <summary>
        /// start at
        /// </summary>
        [Newtonsoft.Json.JsonProperty("start_at")]
		[Newtonsoft.Json.JsonConverter(typeof(DateTimeConverter))]        
        public virtual DateTime startAt {
            get { return _startAt; }
            set { _startAt = value; }
        }
        
        /// <summary>
        /// end at
        /// </summary>
        protected DateTime _endAt;
        
        /// <summary>
        /// end at
        /// </summary>
        [Newtonsoft.Json.JsonProperty("end_at")]
		[Newtonsoft.Json.JsonConverter(typeof(DateTimeConverter))]        
        public virtual DateTime endAt {
            get { return _endAt; }
            set { _endAt = value; }
        }
        
        /// <summary>
        /// typw
        /// </summary>
        protected Int32 _type;
        
        /// <summary>
        /// typw
        /// </summary>
        [Newtonsoft.Json.JsonProperty("type")]
        public virtual Int32 type {
            get { return (_type == 0 || _type == IntShieldValue) ? _type : (_type ^ IntShieldValue); }
            set { _type = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }
        
        /// <summary>
        /// プロダクトID
        /// </summary>
        protected String _productIdentifier;
        
        /// <summary>
        /// プロダクトID
        /// </summary>
        [Newtonsoft.Json.JsonProperty("product_identifier")]
        public virtual String productIdentifier {
            get { return _productIdentifier; }
            set { _productIdentifier = value; }
        }
        
        /// <summary>
        /// 名前
        /// </summary>
        protected String _name;
        
        /// <summary>
        /// 名前
        /// </summary>
        [Newtonsoft.Json.JsonProperty("name")]
        public virtual String name {
            get { return _name; }
            set { _name = value; }
        }
        
        /// <summary>
        /// ラベル
        /// </summary>
        protected String _label;
        
        /// <summary>
        /// ラベル
        /// </summary>
        [Newtonsoft.Json.JsonProperty("label")]
        public virtual String label {
            get { return _label; }
            set { _label = value; }
        }
        
        /// <summary>
        /// 値段
        /// </summary>
        protected Int32 _cost;
        
        /// <summary>
        /// 値段
        /// </summary>
        [Newtonsoft.Json.JsonProperty("cost")]
        public virtual Int32 cost {
            // cost is masked the same way, so the backing field never holds the plain price unless
            // it is 0 or equals IntShieldValue.
            get { return (_cost == 0 || _cost == IntShieldValue) ? _cost : (_cost ^ IntShieldValue); }
            set { _cost = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }
        
        /// <summary>
        /// プラットフォーム
        /// </summary>
        protected Int32 _platform;
        
        /// <summary>
        /// プラットフォーム
        /// </summary>
        [Newtonsoft.Json.JsonProperty("platform")]
        public virtual Int32 platform {
            get { return (_platform == 0 || _platform == IntShieldValue) ? _platform : (_platform ^ IntShieldValue); }
            set { _platform = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }
        
        /// <summary>
        /// 購入個数
        /// </summary>
        protected Int32 _amount;
        
        /// <summary>
        /// 購入個数
        /// </summary>
        [Newtonsoft.Json.JsonProperty("amount")]
        public virtual Int32 amount {
            get { return (_amount == 0 || _amount == IntShieldValue) ? _amount : (_amount ^ IntShieldValue); }
            set { _amount = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }
        
        /// <summary>
        /// ワンタイムショップ
        /// </summary>
        protected Boolean _isOneTime;
        
        /// <summary>
        /// ワンタイムショップ
        /// </summary>
        [Newtonsoft.Json.JsonProperty("is_one_time")]
		[Newtonsoft.Json.JsonConverter(typeof(BoolConverter))]        
        public virtual Boolean isOneTime {
            // Boolean and DateTime fields are not masked; only Int32 values go through
            // IntShieldValue.
            get { return _isOneTime; }
            set { _isOneTime = value; }
        }
        
        /// <summary>
        /// ワンタイムショップの有効残時間
        /// </summary>
        protected DateTime _oneTimeShopExpire;
        
        /// <summary>
        /// ワンタイムショップの有効残時間
        /// </summary>
        [Newtonsoft.Json.JsonProperty("one_time_shop_expire")]
		[Newtonsoft.Json.JsonConverter(typeof(DateTimeConverter))]        
        public virtual DateTime oneTimeShopExpire {
            // Parsed by the same DateTimeConverter as startAt and endAt.
            get { return _oneTimeShopExpire; }
            set { _oneTimeShopExpire = value; }
        }
        
        /// <summary>
        /// 一番上に表示を行うキャンペーン用のショップか
        /// </summary>
        protected Boolean _isTopCampaign;
        
        /// <summary>
        /// 一番上に表示を行うキャンペーン用のショップか
        /// </summary>
        [Newtonsoft.Json.JsonProperty("is_top_campaign")]
		[Newtonsoft.Json.JsonConverter(typeof(BoolConverter))]        
        public virtual Boolean isTopCampaign {
            get { return _isTopCampaign; }
            set { _isTopCampaign = value; }
        }
        
        /// <summary>
        /// 表示するヒーローのID群
        /// </summary>
        protected List<SelectPurchaseHeroData> _heros;
        
        /// <summary>
        /// 表示するヒーローのID群
        /// </summary>
        [Newtonsoft.Json.JsonProperty("heros")]
        public virtual List<SelectPurchaseHeroData> heros {
            // Null when the JSON omits heros, or after ReadFromStream reads a zero count into a
            // fresh instance. WriteToStream treats null the same as an empty list.
            get { return _heros; }
            set { _heros = value; }
        }
        
        /// <summary>
        /// Placeholder from GetNullObject&lt;ShopData&gt;; isNull compares this instance with it by
        /// ==.
        /// </summary>
        public static ShopData Null {
            get {
                return GetNullObject<ShopData>();
            }
        }
        
        public bool isNull {
            get {
                return this == Null;
            }
        }
        
        private void aotCompilerHint(){
            new SortedDictionary<int, ShopData>().Clear();
            new SortedDictionary<string, ShopData>().Clear();
        }
        
        /// <summary>
        /// Writes every field in declaration order: masked Int32 fields as stored, dates as 8-byte
        /// tick counts and booleans as one byte each. With empty strings and no heroes, the record
        /// is 4+8+8+4 + 3 + 4+4+4 + 1+8+1 + 4 = 53 bytes.
        /// </summary>
        public void WriteToStream(BinaryWriter bw) {
            bw.Write(this._id);
            bw.Write(this._startAt.Ticks);
            bw.Write(this._endAt.Ticks);
            bw.Write(this._type);
            // Null and empty strings are both written as an empty string, so each comes back from
            // ReadFromStream as empty, never null.
            bw.Write(string.IsNullOrEmpty(_productIdentifier) ? string.Empty : this._productIdentifier);
            bw.Write(string.IsNullOrEmpty(_name) ? string.Empty : this._name);
            bw.Write(string.IsNullOrEmpty(_label) ? string.Empty : this._label);
            bw.Write(this._cost);
            bw.Write(this._platform);
            bw.Write(this._amount);
            // One byte per flag; the reading side's ReadBoolean expects the same single byte at
            // this position.
            bw.Write(this._isOneTime);
            bw.Write(this._oneTimeShopExpire.Ticks);
            bw.Write(this._isTopCampaign);
            // The hero count comes first so the reader knows how many records follow.
            if(this._heros != null){
                bw.Write(this._heros.Count);
                for(int i=0; i<this._heros.Count; i++){
                    // Each entry is written as the HeroData record that HeroData.GetDataById
                    // returns for its heroId, so the stream carries that record's fields rather
                    // than the entry's itemOptJson. The entry's heroId is read through its
                    // unmasking getter.
                    HeroData rec = HeroData.GetDataById(this._heros[i].heroId);
                    rec.WriteToStream(bw);
                }
            }
            else {
                // A null list is written as count 0, the same as an empty list, so the reader
                // cannot tell the two apart.
                bw.Write(0);
            }
        }
        
        /// <summary>
        /// Reads fields in exactly the order WriteToStream wrote them. Any change to one method
        /// must be mirrored in the other, or every later field shifts.
        /// </summary>
        public void ReadFromStream(BinaryReader br){
            this._id = br.ReadInt32();
            this._startAt = new DateTime(br.ReadInt64());
            this._endAt = new DateTime(br.ReadInt64());
            // Masked values are read straight into the backing fields, so the properties unmask
            // them as usual afterward.
            this._type = br.ReadInt32();
            this._productIdentifier = br.ReadString();
            this._name = br.ReadString();
            this._label = br.ReadString();
            this._cost = br.ReadInt32();
            this._platform = br.ReadInt32();
            this._amount = br.ReadInt32();
            this._isOneTime = br.ReadBoolean();
            // Ticks are turned back into a DateTime with Kind Unspecified.
            this._oneTimeShopExpire = new DateTime(br.ReadInt64());
            this._isTopCampaign = br.ReadBoolean();
            var heros__count = br.ReadInt32();
            // For a count of 0 or less, no list is created and _heros keeps its previous value,
            // which is null on a fresh instance.
            if(heros__count > 0){
                this._heros = new List<SelectPurchaseHeroData>();
                for(int i=0; i< heros__count; i++){
                    var tmpRec = new SelectPurchaseHeroData();
                    HeroData rec = HeroData.GetDataById(this._heros[i].heroId);
                    rec.ReadFromStream(br);
                    this._heros.Add(tmpRec);
                }
            }
        }
    }
}
