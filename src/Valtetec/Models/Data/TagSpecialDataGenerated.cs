/*
 * Holds one tag-special record loaded from JSON or from a binary cache. Every int field is kept
 * XOR-encoded with IntShieldValue in memory and decoded by its property getter, while the strings
 * and the fallFlag bool are stored as given. JSON values pass through the property setters and are
 * encoded there. WriteToStream and ReadFromStream copy the raw backing fields instead, so the
 * binary form carries the encoded ints and reads back correctly only with the same key. The binary
 * form has no field tags, so the write and read sequences must match field for field. Null exposes
 * the object returned by GetNullObject, and isNull tests against it by reference.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Valtetec.Models.Data;
using Valtetec.Models.Data.Response;
using Niku.Models.Data;
using Niku.Models.Data.Response;

namespace Valtetec.Models.Data {
    [Serializable]
    public abstract class TagSpecialDataGenerated : AbstractEntity, IBinaryStream, IdentifiableEntity
        , TagSpecialDataEntity
        
         
    {
        /// <summary>
        /// XORed into each int backing field, except that 0 and this value itself are stored
        /// unchanged. With those two exceptions every int round-trips exactly through the setter
        /// and getter. Changing it makes nonzero values in binary data written earlier decode to
        /// different numbers, because the stream methods copy the encoded fields as they are.
        /// </summary>
        const int IntShieldValue = 7327445;
        const long LongShieldValue = 52964169515137147L;
        
        /// <summary>
        /// The int backing fields hold encoded values, so read them through their properties rather
        /// than directly. String and bool backing fields hold plain values.
        /// </summary>
        protected int _id;
        protected int _type;
        protected string _name;
        protected string _description;
        protected int _baseEvolutionHeroId;
        protected int _value;
        protected int _assetId;
        protected int _cutinEffect;
        protected string _subCutinEffects;
        protected string _effectName;
        protected int _onomatopoeiaId;
        protected int _rank;
        protected int _attribute;
        protected bool _fallFlag;
        protected int _addStatusType;
        protected int _addStatusTurn;
        protected int _addStatusValue;
        
        
        public TagSpecialDataGenerated() { 
        }
        
        /// <summary>
        /// id
        /// 
        /// </summary>
        [JsonProperty("id")]
        public virtual int id { 
            // Decodes the stored field. For an id of 42, the setter stores 42 ^ IntShieldValue,
            // and XORing again here gives 42 back. A stored 0 or IntShieldValue is returned as is,
            // because the setter never XORs those two inputs.
            get { return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue; }
            // Passing 0 through unchanged keeps a default field meaning 0. The two special cases
            // cannot collide with encoded values: v ^ key is 0 only when v equals the key, and
            // equals the key only when v is 0, and both of those inputs are stored raw.
            set { _id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
        }
        
        [JsonProperty("type")]
        public virtual int type { 
            get { return _type == 0 || _type == IntShieldValue ? _type : _type ^ IntShieldValue; }
            set { _type = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
        }
        
        /// <summary>
        /// タグ名
        /// 
        /// </summary>
        [JsonProperty("name")]
        public virtual string name { 
            get { return _name; }
            set { _name = value; }
        }
        
        /// <summary>
        /// 説明
        /// 
        /// </summary>
        [JsonProperty("description")]
        public virtual string description { 
            get { return _description; }
            set { _description = value; }
        }
        
        /// <summary>
        /// 勇者特性だった場合の分岐元勇者のid
        /// 
        /// </summary>
        [JsonProperty("base_evolution_hero_id")]
        public virtual int baseEvolutionHeroId { 
            get { return _baseEvolutionHeroId == 0 || _baseEvolutionHeroId == IntShieldValue ? _baseEvolutionHeroId : _baseEvolutionHeroId ^ IntShieldValue; }
            set { _baseEvolutionHeroId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
        }
        
        /// <summary>
        /// タグ値(技自身か、付与効果値)
        /// 
        /// </summary>
        [JsonProperty("value")]
        public virtual int value { 
            get { return _value == 0 || _value == IntShieldValue ? _value : _value ^ IntShieldValue; }
            // Inside this setter, the name value refers to the incoming argument and not to the
            // property, so this line encodes the argument into _value like the other int setters.
            set { _value = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
        }
        
        [JsonProperty("asset_id")]
        public virtual int assetId { 
            get { return _assetId == 0 || _assetId == IntShieldValue ? _assetId : _assetId ^ IntShieldValue; }
            set { _assetId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
        }
        
        [JsonProperty("cutin_effect")]
        public virtual int cutinEffect { 
            get { return _cutinEffect == 0 || _cutinEffect == IntShieldValue ? _cutinEffect : _cutinEffect ^ IntShieldValue; }
            set { _cutinEffect = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
        }
        
        /// <summary>
        /// 技副効果
        /// 
        /// </summary>
        [JsonProperty("sub_cutin_effects")]
        public virtual string subCutinEffects { 
            get { return _subCutinEffects; }
            set { _subCutinEffects = value; }
        }
        
        /// <summary>
        /// 技名
        /// 
        /// </summary>
        [JsonProperty("effect_name")]
        public virtual string effectName { 
            get { return _effectName; }
            set { _effectName = value; }
        }
        
        [JsonProperty("onomatopoeia_id")]
        public virtual int onomatopoeiaId { 
            get { return _onomatopoeiaId == 0 || _onomatopoeiaId == IntShieldValue ? _onomatopoeiaId : _onomatopoeiaId ^ IntShieldValue; }
            set { _onomatopoeiaId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
        }
        
        /// <summary>
        /// ランク値
        /// 
        /// </summary>
        [JsonProperty("rank")]
        public virtual int rank { 
            get { return _rank == 0 || _rank == IntShieldValue ? _rank : _rank ^ IntShieldValue; }
            set { _rank = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
        }
        
        /// <summary>
        /// 表示属性
        /// 
        /// </summary>
        [JsonProperty("attribute")]
        public virtual int attribute { 
            get { return _attribute == 0 || _attribute == IntShieldValue ? _attribute : _attribute ^ IntShieldValue; }
            set { _attribute = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
        }
        
        /// <summary>
        /// 獲得可能フラグ
        /// 
        /// </summary>
        [JsonProperty("fall_flag")]
        [JsonConverter(typeof(BoolConverter))]
        public virtual bool fallFlag { 
            // Unlike the ints, this bool is stored and returned without any encoding.
            get { return _fallFlag; }
            set { _fallFlag = value; }
        }
        
        /// <summary>
        /// 付与効果種類
        /// 
        /// </summary>
        [JsonProperty("add_status_type")]
        public virtual int addStatusType { 
            get { return _addStatusType == 0 || _addStatusType == IntShieldValue ? _addStatusType : _addStatusType ^ IntShieldValue; }
            set { _addStatusType = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
        }
        
        /// <summary>
        /// 付与ターン
        /// 
        /// </summary>
        [JsonProperty("add_status_turn")]
        public virtual int addStatusTurn { 
            get { return _addStatusTurn == 0 || _addStatusTurn == IntShieldValue ? _addStatusTurn : _addStatusTurn ^ IntShieldValue; }
            set { _addStatusTurn = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
        }
        
        /// <summary>
        /// 付与効果値
        /// 
        /// </summary>
        [JsonProperty("add_status_value")]
        public virtual int addStatusValue { 
            get { return _addStatusValue == 0 || _addStatusValue == IntShieldValue ? _addStatusValue : _addStatusValue ^ IntShieldValue; }
            set { _addStatusValue = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
        }
        
        public static TagSpecialData Null {
            get {
                // Null returns whatever GetNullObject gives for TagSpecialData, so isNull depends
                // on that call yielding the same instance each time.
                return TagSpecialData.GetNullObject<TagSpecialData>();
            }
        }
        
        public bool isNull {
           get {
              // Compares references, not field values, so a new instance with all fields at their
              // defaults still reports false.
              return object.ReferenceEquals(this, Null);
           }
        }
        
        private void aotCompilerHint() {
            SortedDictionary<int, TagSpecialData> t0 = new SortedDictionary<int, TagSpecialData>();
            t0.Clear();
            SortedDictionary<string, TagSpecialData> t1 = new SortedDictionary<string, TagSpecialData>();
            t1.Clear();
        }
        
        #region IBinaryStream
        /// <summary>
        /// Writes the backing fields in declaration order, so the ints go out still encoded.
        /// BinaryWriter writes four little-endian bytes per int, a length-prefixed UTF-8 string for
        /// each string and one byte for the bool.
        /// </summary>
        public void WriteToStream(BinaryWriter bw) {
            bw.Write(_id);
            bw.Write(_type);
            // BinaryWriter.Write(string) throws on null, so null and empty are both written as an
            // empty string. As a result, a null name reads back as empty rather than null.
            bw.Write(string.IsNullOrEmpty(_name) ? string.Empty : _name);
            bw.Write(string.IsNullOrEmpty(_description) ? string.Empty : _description);
            bw.Write(_baseEvolutionHeroId);
            bw.Write(_value);
            bw.Write(_assetId);
            bw.Write(_cutinEffect);
            bw.Write(string.IsNullOrEmpty(_subCutinEffects) ? string.Empty : _subCutinEffects);
            bw.Write(string.IsNullOrEmpty(_effectName) ? string.Empty : _effectName);
            bw.Write(_onomatopoeiaId);
            bw.Write(_rank);
            bw.Write(_attribute);
            // Written as a single byte, so it must be read back with ReadBoolean at this exact
            // position.
            bw.Write(_fallFlag);
            bw.Write(_addStatusType);
            bw.Write(_addStatusTurn);
            bw.Write(_addStatusValue);
        }
        
        /// <summary>
        /// Must read in exactly the order and types that WriteToStream wrote; one swapped or
        /// missing read shifts every later field. Values go straight into the backing fields
        /// without passing the setters, because they are already encoded. A stream that ends early
        /// throws EndOfStreamException, leaving the fields read so far already overwritten.
        /// </summary>
        public void ReadFromStream(BinaryReader br) {
            _id = br.ReadInt32();
            _type = br.ReadInt32();
            _name = br.ReadString();
            _description = br.ReadString();
            _baseEvolutionHeroId = br.ReadInt32();
            _value = br.ReadInt32();
            _assetId = br.ReadInt32();
            _cutinEffect = br.ReadInt32();
            _subCutinEffects = br.ReadString();
            _effectName = br.ReadString();
            _onomatopoeiaId = br.ReadInt32();
            _rank = br.ReadInt32();
            _attribute = br.ReadInt32();
            _fallFlag = br.ReadBoolean();
            _addStatusType = br.ReadInt32();
            _addStatusTurn = br.ReadInt32();
            _addStatusValue = br.ReadInt32();
        }
        #endregion
        
    }
}
