/*
 * Holds the definition of one special skill: its name and description, effect value, icon and
 * cut-in keys, drawing and gauge settings, and the status effect it applies. Every Int32 property
 * is stored XOR-masked with IntShieldValue, while the strings and the fall flag are kept plain.
 * Values arrive either through the JSON-bound properties or from a binary stream. WriteToStream
 * and ReadFromStream must keep one shared field order for the two to match.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Valtetec.Models.Data.Response;
using Niku.Models.Data;


namespace Valtetec.Models.Data {
    [System.Serializable]
    public abstract class SpecialDataGenerated: AbstractEntity, IBinaryStream, IdentifiableEntity, SpecialDataEntity {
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
            // Masked on set and unmasked on get, with 0 and IntShieldValue exempt. Because no
            // other input masks to either of them, every Int32 property in this class round-trips
            // exactly.
            set { _id = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }
        
        /// <summary>
        /// type
        /// </summary>
        protected Int32 _type;
        
        /// <summary>
        /// type
        /// </summary>
        [Newtonsoft.Json.JsonProperty("type")]
        public virtual Int32 type {
            get { return (_type == 0 || _type == IntShieldValue) ? _type : (_type ^ IntShieldValue); }
            // No fixed set of type values is enforced here; any Int32 is accepted and masked.
            set { _type = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }
        
        /// <summary>
        /// 必殺スキルの名称
        /// </summary>
        protected String _name;
        
        /// <summary>
        /// 必殺スキルの名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty("name")]
        public virtual String name {
            get { return _name; }
            set { _name = value; }
        }
        
        /// <summary>
        /// 必殺スキルの効果説明文
        /// </summary>
        protected String _description;
        
        /// <summary>
        /// 必殺スキルの効果説明文
        /// </summary>
        [Newtonsoft.Json.JsonProperty("description")]
        public virtual String description {
            get { return _description; }
            set { _description = value; }
        }
        
        /// <summary>
        /// 必殺スキルの効果値
        /// </summary>
        protected Int32 _value;
        
        /// <summary>
        /// 必殺スキルの効果値
        /// </summary>
        [Newtonsoft.Json.JsonProperty("value")]
        public virtual Int32 value {
            // The getter reads the backing field _value, so it does not recurse into the property.
            get { return (_value == 0 || _value == IntShieldValue) ? _value : (_value ^ IntShieldValue); }
            // Inside this setter, value is the setter's implicit parameter, not the property of
            // the same name. The incoming number is therefore masked into _value like the other
            // fields.
            set { _value = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }
        
        /// <summary>
        /// 必殺スキルアイコン主キー
        /// </summary>
        protected Int32 _assetId;
        
        /// <summary>
        /// 必殺スキルアイコン主キー
        /// </summary>
        [Newtonsoft.Json.JsonProperty("asset_id")]
        public virtual Int32 assetId {
            get { return (_assetId == 0 || _assetId == IntShieldValue) ? _assetId : (_assetId ^ IntShieldValue); }
            // Stored masked; for example, setting 3 stores 7327446, which the getter unmasks back
            // to 3.
            set { _assetId = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }
        
        /// <summary>
        /// カットイン主キー
        /// </summary>
        protected Int32 _cutinEffect;
        
        /// <summary>
        /// カットイン主キー
        /// </summary>
        [Newtonsoft.Json.JsonProperty("cutin_effect")]
        public virtual Int32 cutinEffect {
            get { return (_cutinEffect == 0 || _cutinEffect == IntShieldValue) ? _cutinEffect : (_cutinEffect ^ IntShieldValue); }
            set { _cutinEffect = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }
        
        /// <summary>
        /// サブカットイン主キー群
        /// </summary>
        protected String _subCutinEffects;
        
        /// <summary>
        /// サブカットイン主キー群
        /// </summary>
        [Newtonsoft.Json.JsonProperty("sub_cutin_effects")]
        public virtual String subCutinEffects {
            get { return _subCutinEffects; }
            // Kept as one raw string; nothing in this class splits or parses it.
            set { _subCutinEffects = value; }
        }
        
        /// <summary>
        /// 描画コントローラークラス名
        /// </summary>
        protected String _effectName;
        
        /// <summary>
        /// 描画コントローラークラス名
        /// </summary>
        [Newtonsoft.Json.JsonProperty("effect_name")]
        public virtual String effectName {
            get { return _effectName; }
            // Plain string stored as given; no lookup of the named class happens here.
            set { _effectName = value; }
        }
        
        /// <summary>
        /// OnomatopoeiaMaster.id
        /// </summary>
        protected Int32 _onomatopoeiaId;
        
        /// <summary>
        /// OnomatopoeiaMaster.id
        /// </summary>
        [Newtonsoft.Json.JsonProperty("onomatopoeia_id")]
        public virtual Int32 onomatopoeiaId {
            get { return (_onomatopoeiaId == 0 || _onomatopoeiaId == IntShieldValue) ? _onomatopoeiaId : (_onomatopoeiaId ^ IntShieldValue); }
            // Masked and unmasked like the other ids, and not checked against any table in this
            // class.
            set { _onomatopoeiaId = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }
        
        /// <summary>
        /// 描画優先順位
        /// </summary>
        protected Int32 _rank;
        
        /// <summary>
        /// 描画優先順位
        /// </summary>
        [Newtonsoft.Json.JsonProperty("rank")]
        public virtual Int32 rank {
            get { return (_rank == 0 || _rank == IntShieldValue) ? _rank : (_rank ^ IntShieldValue); }
            // No range is enforced; any Int32, including zero or a negative value, is stored.
            set { _rank = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }
        
        /// <summary>
        /// 落下必殺フラグ
        /// </summary>
        protected Boolean _fallFlag;
        
        /// <summary>
        /// 落下必殺フラグ
        /// </summary>
        [Newtonsoft.Json.JsonProperty("fall_flag")]
        [Newtonsoft.Json.JsonConverter(typeof(Niku.Models.Data.Response.BoolConverter))]
        public virtual Boolean fallFlag {
            // Set from JSON through Niku's BoolConverter. The field itself is an unmasked bool and
            // is written to the stream as one byte.
            get { return _fallFlag; }
            set { _fallFlag = value; }
        }
        
        /// <summary>
        /// ゲージ種別
        /// </summary>
        protected Int32 _gaugeType;
        
        /// <summary>
        /// ゲージ種別
        /// </summary>
        [Newtonsoft.Json.JsonProperty("gauge_type")]
        public virtual Int32 gaugeType {
            get { return (_gaugeType == 0 || _gaugeType == IntShieldValue) ? _gaugeType : (_gaugeType ^ IntShieldValue); }
            set { _gaugeType = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }
        
        /// <summary>
        /// ゲージ変化量
        /// </summary>
        protected Int32 _gaugeSpeed;
        
        /// <summary>
        /// ゲージ変化量
        /// </summary>
        [Newtonsoft.Json.JsonProperty("gauge_speed")]
        public virtual Int32 gaugeSpeed {
            // Masked like the other Int32 fields. A negative value masks and unmasks the same way,
            // since XOR acts on all 32 bits.
            get { return (_gaugeSpeed == 0 || _gaugeSpeed == IntShieldValue) ? _gaugeSpeed : (_gaugeSpeed ^ IntShieldValue); }
            set { _gaugeSpeed = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }
        
        /// <summary>
        /// 付与する状態異常id
        /// </summary>
        protected Int32 _addStatusType;
        
        /// <summary>
        /// 付与する状態異常id
        /// </summary>
        [Newtonsoft.Json.JsonProperty("add_status_type")]
        public virtual Int32 addStatusType {
            get { return (_addStatusType == 0 || _addStatusType == IntShieldValue) ? _addStatusType : (_addStatusType ^ IntShieldValue); }
            // The three add-status fields are independent values; nothing here ties addStatusTurn
            // or addStatusValue to addStatusType being non-zero.
            set { _addStatusType = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }
        
        /// <summary>
        /// 状態異常付与ターン数
        /// </summary>
        protected Int32 _addStatusTurn;
        
        /// <summary>
        /// 状態異常付与ターン数
        /// </summary>
        [Newtonsoft.Json.JsonProperty("add_status_turn")]
        public virtual Int32 addStatusTurn {
            get { return (_addStatusTurn == 0 || _addStatusTurn == IntShieldValue) ? _addStatusTurn : (_addStatusTurn ^ IntShieldValue); }
            // Masked like every Int32 here; 0 stays 0 in the backing field.
            set { _addStatusTurn = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }
        
        /// <summary>
        /// 状態異常の値
        /// </summary>
        protected Int32 _addStatusValue;
        
        /// <summary>
        /// 状態異常の値
        /// </summary>
        [Newtonsoft.Json.JsonProperty("add_status_value")]
        public virtual Int32 addStatusValue {
            get { return (_addStatusValue == 0 || _addStatusValue == IntShieldValue) ? _addStatusValue : (_addStatusValue ^ IntShieldValue); }
            set { _addStatusValue = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }
        
        /// <summary>
        /// Shared placeholder from AbstractEntity's GetNullObject; isNull compares against it.
        /// </summary>
        public static SpecialData Null {
            get {
                return GetNullObject<SpecialData>();
            }
        }
        
        /// <summary>
        /// True when this instance equals, by ==, the placeholder that
        /// GetNullObject&lt;SpecialData&gt; returns.
        /// </summary>
        public bool isNull {
            get {
                return this == Null;
            }
        }
        
        private void aotCompilerHint(){
            new SortedDictionary<int, SpecialData>().Clear();
            new SortedDictionary<string, SpecialData>().Clear();
        }
        
        /// <summary>
        /// Writes 17 fields in declaration order: 12 masked Int32 values, 4 length-prefixed strings
        /// and one bool byte. A record with all strings empty takes 12 × 4 + 4 + 1 = 53 bytes.
        /// </summary>
        public void WriteToStream(BinaryWriter bw) {
            bw.Write(this._id);
            bw.Write(this._type);
            // Null and empty strings are both written as empty, so after ReadFromStream these
            // fields are never null.
            bw.Write(string.IsNullOrEmpty(_name) ? string.Empty : this._name);
            bw.Write(string.IsNullOrEmpty(_description) ? string.Empty : this._description);
            bw.Write(this._value);
            bw.Write(this._assetId);
            bw.Write(this._cutinEffect);
            bw.Write(string.IsNullOrEmpty(_subCutinEffects) ? string.Empty : this._subCutinEffects);
            bw.Write(string.IsNullOrEmpty(_effectName) ? string.Empty : this._effectName);
            bw.Write(this._onomatopoeiaId);
            bw.Write(this._rank);
            // The bool sits between rank and gaugeType. ReadFromStream must call ReadBoolean at
            // the same position, or every later Int32 is read one byte off.
            bw.Write(this._fallFlag);
            bw.Write(this._gaugeType);
            bw.Write(this._gaugeSpeed);
            bw.Write(this._addStatusType);
            bw.Write(this._addStatusTurn);
            bw.Write(this._addStatusValue);
        }
        
        /// <summary>
        /// Reads back into the backing fields in the order WriteToStream used. Int32 values arrive
        /// already masked, so the properties unmask them on later access.
        /// </summary>
        public void ReadFromStream(BinaryReader br){
            this._id = br.ReadInt32();
            this._type = br.ReadInt32();
            // BinaryReader.ReadString reads the length prefix and then that many bytes, returning
            // an empty string for a zero length.
            this._name = br.ReadString();
            this._description = br.ReadString();
            this._value = br.ReadInt32();
            this._assetId = br.ReadInt32();
            this._cutinEffect = br.ReadInt32();
            this._subCutinEffects = br.ReadString();
            this._effectName = br.ReadString();
            this._onomatopoeiaId = br.ReadInt32();
            this._rank = br.ReadInt32();
            this._fallFlag = br.ReadBoolean();
            this._gaugeType = br.ReadInt32();
            this._gaugeSpeed = br.ReadInt32();
            // The three status fields close the record, matching the last three writes.
            this._addStatusType = br.ReadInt32();
            this._addStatusTurn = br.ReadInt32();
            this._addStatusValue = br.ReadInt32();
        }
    }
}
