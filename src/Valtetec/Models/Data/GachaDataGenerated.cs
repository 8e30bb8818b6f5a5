/*
 * Holds one gacha record as an abstract base for GachaData, filled either from JSON by Json.NET
 * through the attributed properties or from a binary stream through ReadFromStream. Every int
 * property keeps its backing field in an encoded form, XORed with IntShieldValue, and decodes it
 * in the getter. Strings, DateTimes and bools are stored as given. WriteToStream and
 * ReadFromStream move the raw backing fields, so the binary form carries the encoded ints, and the
 * two methods must list the fields in the same order. Null and isNull give a shared placeholder
 * instance in place of a null reference.
 */
using Niku.Models.Data;
using Niku.Models.Data.Response;
namespace Valtetec.Models.Data
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Newtonsoft.Json;

    using Valtetec.Models;
    using Valtetec.Models.Data;
    using Valtetec.Models.Data.Response;

/// <summary>
/// Gacha.
[Serializable]
public abstract class GachaDataGenerated : AbstractEntity, IBinaryStream, GachaDataEntity, IdentifiableEntity, TermEntity
{
    /// <summary>
    /// Key for the int fields: a stored int is the visible value XORed with this key. For example,
    /// setting amount to 1 stores 7327444, because the key is odd and only its lowest bit cancels,
    /// and reading it back XORs again to give 1. Changing this constant makes any previously
    /// written binary data decode to wrong numbers.
    /// </summary>
    const int IntShieldValue = 7327445;
    const long LongShieldValue = 52964169515137147L;
    #region Property Names
    /// <summary>
    /// Encoded backing field for id. Code that reads _id directly, including WriteToStream, sees
    /// the stored form and not the value the id getter returns.
    /// </summary>
    protected int _id;
    /// <summary>
    /// 開始
    /// </summary>
    protected DateTime _startAt;
    /// <summary>
    /// Plain backing field for endAt, stored without encoding like the other DateTime field.
    /// </summary>
    protected DateTime _endAt;
    /// <summary>
    /// ガチャ名
    /// </summary>
    protected string _name;
    /// <summary>
    /// 量
    /// </summary>
    protected int _amount;
    /// <summary>
    /// 課金コインタイプ
    /// </summary>
    protected int _costType;
    /// <summary>
    /// 価格
    /// </summary>
    protected int _cost;
    /// <summary>
    /// ガチャタイプ
    /// </summary>
    protected int _gachaType;
    /// <summary>
    /// 演出タイプ
    /// </summary>
    protected int _effectType;
    /// <summary>
    /// 優先度
    /// </summary>
    protected int _priority;
    /// <summary>
    /// ガチャグループ番号
    /// </summary>
    protected int _gachaGroupNumber;
    /// <summary>
    /// ガチャ説明
    /// </summary>
    protected string _description;
    /// <summary>
    /// 回
    /// </summary>
    protected int _drawCount;
    /// <summary>
    /// GOLD特別有償限定時刻指定ガチャフラグ
    /// </summary>
    protected bool _definedGold;
    /// <summary>
    /// レアリティ
    /// </summary>
    protected int _rank;
    /// <summary>
    /// 時刻指定ガチャか
    /// </summary>
    protected int _isOneTimeHour;
    /// <summary>
    /// 開催可能回数
    /// </summary>
    protected int _availableCount;
    /// <summary>
    /// 回プラス
    /// </summary>
    protected int _bonusDrawEachCount;
    /// <summary>
    /// ガチャ残り回数
    /// </summary>
    protected int _gachaRestCount;
    /// <summary>
    /// ガチャ排出確率非表示フラグ
    /// </summary>
    protected bool _isHiddenRate;
    /// <summary>
    /// Json.NET assigns "id" through this setter, so incoming JSON values are encoded as they
    /// arrive. Serializing reads the getter, so JSON output carries the decoded number.
    /// </summary>
    [JsonProperty(PropertyName = "id")]
    public virtual int id
    {
        get
        {
            // A stored 0 or a stored key value is returned unchanged, and anything else is XORed
            // back. This mirrors the setter exactly.
            return _id == 0 || _id == IntShieldValue
                ? _id
                : _id ^ IntShieldValue;
        }
        set
        {
            // 0 and the key itself are the only two inputs whose XOR would land on the other
            // guarded value. Storing them as they are keeps the round trip exact for every int,
            // negatives included. For example, setting 7327445 stores 7327445 and reads back as
            // 7327445.
            _id = value == 0 || value == IntShieldValue
                ? value
                : value ^ IntShieldValue;
        }
    }
    /// <summary>
    /// 開始
    /// </summary>
    [JsonProperty(PropertyName = "start_at")]
    [JsonConverter(typeof(DateTimeConverter))]
    public virtual DateTime startAt
    {
        get {
            return _startAt;
        }
        set {
            // DateTime values skip the XOR scheme and keep whatever Kind the caller or the
            // converter supplies.
            _startAt = value;
        }
    }
    [JsonProperty(PropertyName = "end_at")]
    [JsonConverter(typeof(DateTimeConverter))]
    public virtual DateTime endAt
    {
        get {
            return _endAt;
        }
        set {
            _endAt = value;
        }
    }
    /// <summary>
    /// ガチャ名
    /// </summary>
    [JsonProperty(PropertyName = "name")]
    public virtual string name
    {
        get {
            // May hold null after JSON or a direct set. Only the binary round trip turns null into
            // an empty string.
            return _name;
        }
        set {
            _name = value;
        }
    }
    /// <summary>
    /// 量
    /// </summary>
    [JsonProperty(PropertyName = "amount")]
    public virtual int amount
    {
        get
        {
            // Same encode and decode pattern as id. An amount of 0 is stored as a literal 0, so a
            // freshly constructed object reads 0 here.
            return _amount == 0 || _amount == IntShieldValue
                ? _amount
                : _amount ^ IntShieldValue;
        }
        set
        {
            _amount = value == 0 || value == IntShieldValue
                ? value
                : value ^ IntShieldValue;
        }
    }
    /// <summary>
    /// 課金コインタイプ
    /// </summary>
    [JsonProperty(PropertyName = "cost_type")]
    public virtual int costType
    {
        get
        {
            return _costType == 0 || _costType == IntShieldValue
                ? _costType
                : _costType ^ IntShieldValue;
        }
        set
        {
            _costType = value == 0 || value == IntShieldValue
                ? value
                : value ^ IntShieldValue;
        }
    }
    /// <summary>
    /// 価格
    /// </summary>
    [JsonProperty(PropertyName = "cost")]
    public virtual int cost
    {
        get
        {
            return _cost == 0 || _cost == IntShieldValue
                ? _cost
                : _cost ^ IntShieldValue;
        }
        set
        {
            _cost = value == 0 || value == IntShieldValue
                ? value
                : value ^ IntShieldValue;
        }
    }
    /// <summary>
    /// ガチャタイプ
    /// </summary>
    [JsonProperty(PropertyName = "gacha_type")]
    public virtual int gachaType
    {
        get
        {
            return _gachaType == 0 || _gachaType == IntShieldValue
                ? _gachaType
                : _gachaType ^ IntShieldValue;
        }
        set
        {
            _gachaType = value == 0 || value == IntShieldValue
                ? value
                : value ^ IntShieldValue;
        }
    }
    /// <summary>
    /// 演出タイプ
    /// </summary>
    [JsonProperty(PropertyName = "effect_type")]
    public virtual int effectType
    {
        get
        {
            return _effectType == 0 || _effectType == IntShieldValue
                ? _effectType
                : _effectType ^ IntShieldValue;
        }
        set
        {
            _effectType = value == 0 || value == IntShieldValue
                ? value
                : value ^ IntShieldValue;
        }
    }
    /// <summary>
    /// 優先度
    /// </summary>
    [JsonProperty(PropertyName = "priority")]
    public virtual int priority
    {
        get
        {
            return _priority == 0 || _priority == IntShieldValue
                ? _priority
                : _priority ^ IntShieldValue;
        }
        set
        {
            _priority = value == 0 || value == IntShieldValue
                ? value
                : value ^ IntShieldValue;
        }
    }
    /// <summary>
    /// ガチャグループ番号
    /// </summary>
    [JsonProperty(PropertyName = "gacha_group_number")]
    public virtual int gachaGroupNumber
    {
        get
        {
            return _gachaGroupNumber == 0 || _gachaGroupNumber == IntShieldValue
                ? _gachaGroupNumber
                : _gachaGroupNumber ^ IntShieldValue;
        }
        set
        {
            _gachaGroupNumber = value == 0 || value == IntShieldValue
                ? value
                : value ^ IntShieldValue;
        }
    }
    /// <summary>
    /// ガチャ説明
    /// </summary>
    [JsonProperty(PropertyName = "description")]
    public virtual string description
    {
        get {
            return _description;
        }
        set {
            _description = value;
        }
    }
    /// <summary>
    /// 回
    /// </summary>
    [JsonProperty(PropertyName = "draw_count")]
    public virtual int drawCount
    {
        get
        {
            return _drawCount == 0 || _drawCount == IntShieldValue
                ? _drawCount
                : _drawCount ^ IntShieldValue;
        }
        set
        {
            _drawCount = value == 0 || value == IntShieldValue
                ? value
                : value ^ IntShieldValue;
        }
    }
    /// <summary>
    /// GOLD特別有償限定時刻指定ガチャフラグ
    /// </summary>
    [JsonProperty(PropertyName = "defined_gold")]
    [JsonConverter(typeof(BoolConverter))]
    public virtual bool definedGold
    {
        get {
            // Bools are stored plainly. BoolConverter handles the JSON form of "defined_gold".
            return _definedGold;
        }
        set {
            _definedGold = value;
        }
    }
    /// <summary>
    /// レアリティ
    /// </summary>
    [JsonProperty(PropertyName = "rank")]
    public virtual int rank
    {
        get
        {
            return _rank == 0 || _rank == IntShieldValue
                ? _rank
                : _rank ^ IntShieldValue;
        }
        set
        {
            _rank = value == 0 || value == IntShieldValue
                ? value
                : value ^ IntShieldValue;
        }
    }
    /// <summary>
    /// 時刻指定ガチャか
    /// </summary>
    [JsonProperty(PropertyName = "is_one_time_hour")]
    public virtual int isOneTimeHour
    {
        get
        {
            // Typed int rather than bool, so it goes through the XOR scheme like the other ints,
            // and 0 stays 0.
            return _isOneTimeHour == 0 || _isOneTimeHour == IntShieldValue
                ? _isOneTimeHour
                : _isOneTimeHour ^ IntShieldValue;
        }
        set
        {
            _isOneTimeHour = value == 0 || value == IntShieldValue
                ? value
                : value ^ IntShieldValue;
        }
    }
    /// <summary>
    /// 開催可能回数
    /// </summary>
    [JsonProperty(PropertyName = "available_count")]
    public virtual int availableCount
    {
        get
        {
            return _availableCount == 0 || _availableCount == IntShieldValue
                ? _availableCount
                : _availableCount ^ IntShieldValue;
        }
        set
        {
            _availableCount = value == 0 || value == IntShieldValue
                ? value
                : value ^ IntShieldValue;
        }
    }
    /// <summary>
    /// 回プラス
    /// </summary>
    [JsonProperty(PropertyName = "bonus_draw_each_count")]
    public virtual int bonusDrawEachCount
    {
        get
        {
            return _bonusDrawEachCount == 0 || _bonusDrawEachCount == IntShieldValue
                ? _bonusDrawEachCount
                : _bonusDrawEachCount ^ IntShieldValue;
        }
        set
        {
            _bonusDrawEachCount = value == 0 || value == IntShieldValue
                ? value
                : value ^ IntShieldValue;
        }
    }
    /// <summary>
    /// ガチャ残り回数
    /// </summary>
    [JsonProperty(PropertyName = "gacha_rest_count")]
    public virtual int gachaRestCount
    {
        get
        {
            return _gachaRestCount == 0 || _gachaRestCount == IntShieldValue
                ? _gachaRestCount
                : _gachaRestCount ^ IntShieldValue;
        }
        set
        {
            _gachaRestCount = value == 0 || value == IntShieldValue
                ? value
                : value ^ IntShieldValue;
        }
    }
    /// <summary>
    /// ガチャ排出確率非表示フラグ
    /// </summary>
    [JsonProperty(PropertyName = "is_hidden_rate")]
    [JsonConverter(typeof(BoolConverter))]
    public virtual bool isHiddenRate
    {
        get {
            // Plain bool read. It is the last field WriteToStream writes.
            return _isHiddenRate;
        }
        set {
            _isHiddenRate = value;
        }
    }
    #endregion
    #region Null Object Pattern Implementations
    /// <summary>
    /// Gets the placeholder object from AbstractEntity.GetNullObject for GachaData, which callers
    /// can hold in place of a null reference.
    /// </summary>
    public static GachaData Null { get { return GetNullObject<GachaData> (); } }

    /// <summary>
    /// True when this object is the one Null returns, compared with ==. Callers should test isNull
    /// rather than comparing against null when a lookup may yield the placeholder.
    /// </summary>
    public bool isNull { get { return this == Null; } }
    #endregion
    /// <summary>
    /// Never reads its dictionaries. Constructing and clearing them only makes the closed types
    /// SortedDictionary&lt;int, GachaData&gt; and SortedDictionary&lt;string, GachaData&gt; appear
    /// in compiled code.
    /// </summary>
    private void aotCompilerHint()
    {
        // Dictionary定義を使っていると、ビルドターゲットがiOSの時にデータ取得メソッドでエラーが発生するため、iOS用の対策として追加しました。
        {
            var dict = new SortedDictionary<int, GachaData>();
            dict.Clear();
        }
        {
            var dict = new SortedDictionary<string, GachaData>();
            dict.Clear();
        }
        // ↑↑↑
    }
    /// <summary>
    /// Writes the backing fields and not the properties, so the stream carries the encoded ints.
    /// The write order here is the binary layout. ReadFromStream must read the same types in the
    /// same order, so any added field has to be added to both at the same position.
    /// </summary>
    public void WriteToStream(BinaryWriter bw)
    {
        // Property names
        bw.Write(_id);
        // Only Ticks are written, so DateTimeKind is not preserved across the stream.
        bw.Write (_startAt.Ticks);
        bw.Write (_endAt.Ticks);
        // BinaryWriter.Write(string) throws on null, so a null name is written as an empty string.
        // It therefore reads back as "" and not null.
        bw.Write ((string.IsNullOrEmpty (_name)) ? string.Empty : _name);
        bw.Write(_amount);
        bw.Write(_costType);
        bw.Write(_cost);
        bw.Write(_gachaType);
        bw.Write(_effectType);
        bw.Write(_priority);
        bw.Write(_gachaGroupNumber);
        // Same null guard as name, for description.
        bw.Write ((string.IsNullOrEmpty (_description)) ? string.Empty : _description);
        bw.Write(_drawCount);
        // BinaryWriter writes a bool as one byte, matching ReadBoolean in ReadFromStream.
        bw.Write(_definedGold);
        bw.Write(_rank);
        bw.Write(_isOneTimeHour);
        bw.Write(_availableCount);
        bw.Write(_bonusDrawEachCount);
        bw.Write(_gachaRestCount);
        bw.Write(_isHiddenRate);
    }

    /// <summary>
    /// Assigns the backing fields directly, so the encoded ints from WriteToStream return to
    /// storage unchanged. Going through the setters would XOR them a second time. For example, an
    /// id of 1 written as 7327444 lands in _id as 7327444, and id then returns 1. A stream that
    /// ends early raises EndOfStreamException from BinaryReader, leaving the fields before that
    /// point already overwritten.
    /// </summary>
    public void ReadFromStream(BinaryReader br)
    {
        // Property names
        _id = br.ReadInt32();
        // new DateTime(ticks) yields DateTimeKind.Unspecified whatever the Kind was when written.
        _startAt = new DateTime (br.ReadInt64 ());
        _endAt = new DateTime (br.ReadInt64 ());
        // A name written as null comes back as an empty string here.
        _name = br.ReadString ();
        _amount = br.ReadInt32();
        _costType = br.ReadInt32();
        _cost = br.ReadInt32();
        _gachaType = br.ReadInt32();
        _effectType = br.ReadInt32();
        _priority = br.ReadInt32();
        _gachaGroupNumber = br.ReadInt32();
        _description = br.ReadString ();
        _drawCount = br.ReadInt32();
        // Reads the single byte WriteToStream wrote for _definedGold. The position must match, or
        // every later field shifts.
        _definedGold = br.ReadBoolean();
        _rank = br.ReadInt32();
        _isOneTimeHour = br.ReadInt32();
        _availableCount = br.ReadInt32();
        _bonusDrawEachCount = br.ReadInt32();
        _gachaRestCount = br.ReadInt32();
        // Last read. A stream written by a layout with fewer fields fails here or earlier.
        _isHiddenRate = br.ReadBoolean();
    }
}
}
