/*
 * Describes one pool entry that belongs to a gacha by gachaId, active between startAt and endAt,
 * with an int weight and guarantee value. It is an abstract base for GachaPoolData mapped from
 * JSON. Every int field is stored XORed with IntShieldValue and decoded in its getter, while the
 * two DateTimes are stored plainly. There are no binary stream methods here, so this type moves
 * only through JSON.
 */
using Niku.Models.Data;
using Niku.Models.Data.Response;
namespace Valtetec.Models.Data
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;

    using Valtetec.Models;
    using Valtetec.Models.Data;
    using Valtetec.Models.Data.Response;

/// <summary>
/// GachaPool.
[Serializable]
public abstract class GachaPoolDataGenerated : AbstractEntity, GachaPoolDataEntity, IdentifiableEntity, TermEntity
{
    /// <summary>
    /// Same key as the other gacha classes. Every int backing field in this class holds its value
    /// XORed with it, except stored 0 and the key itself.
    /// </summary>
    const int IntShieldValue = 7327445;
    const long LongShieldValue = 52964169515137147L;
    #region Property Names
    /// <summary>
    /// Encoded storage for id. Reading the field directly gives the XORed number, for example
    /// 7327444 for an id of 1.
    /// </summary>
    protected int _id;
    /// <summary>
    /// 開始
    /// </summary>
    protected DateTime _startAt;
    /// <summary>
    /// 終了
    /// </summary>
    protected DateTime _endAt;
    /// <summary>
    /// ガチャID
    /// </summary>
    protected int _gachaId;
    /// <summary>
    /// 天井フラグ
    /// </summary>
    protected int _isGuarantee;
    /// <summary>
    /// 抽選ウエイト
    /// </summary>
    protected int _weight;
    [JsonProperty(PropertyName = "id")]
    public virtual int id
    {
        get
        {
            // The getter reverses the setter. Stored 0 and the key pass through unchanged, and any
            // other value is XORed back.
            return _id == 0 || _id == IntShieldValue
                ? _id
                : _id ^ IntShieldValue;
        }
        set
        {
            // Keeping 0 and the key unencoded is what makes the round trip exact. Those are the
            // only two values whose XOR would become the other.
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
            // Start and end times keep whatever DateTimeConverter produced from JSON, without
            // encoding.
            _startAt = value;
        }
    }
    /// <summary>
    /// 終了
    /// </summary>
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
    /// ガチャID
    /// </summary>
    [JsonProperty(PropertyName = "gacha_id")]
    public virtual int gachaId
    {
        get
        {
            // Decoded id of the owning gacha. It must be compared through this getter, not
            // _gachaId, to match a GachaData id, which is decoded the same way.
            return _gachaId == 0 || _gachaId == IntShieldValue
                ? _gachaId
                : _gachaId ^ IntShieldValue;
        }
        set
        {
            _gachaId = value == 0 || value == IntShieldValue
                ? value
                : value ^ IntShieldValue;
        }
    }
    /// <summary>
    /// 天井フラグ
    /// </summary>
    [JsonProperty(PropertyName = "is_guarantee")]
    public virtual int isGuarantee
    {
        get
        {
            // An int and not a bool, so any nonzero value survives the round trip. 0 is stored as
            // a literal 0.
            return _isGuarantee == 0 || _isGuarantee == IntShieldValue
                ? _isGuarantee
                : _isGuarantee ^ IntShieldValue;
        }
        set
        {
            _isGuarantee = value == 0 || value == IntShieldValue
                ? value
                : value ^ IntShieldValue;
        }
    }
    /// <summary>
    /// 抽選ウエイト
    /// </summary>
    [JsonProperty(PropertyName = "weight")]
    public virtual int weight
    {
        get
        {
            // Decoded weight. A weight of 0 is stored and returned as 0, and negative weights also
            // round-trip exactly.
            return _weight == 0 || _weight == IntShieldValue
                ? _weight
                : _weight ^ IntShieldValue;
        }
        set
        {
            _weight = value == 0 || value == IntShieldValue
                ? value
                : value ^ IntShieldValue;
        }
    }
    #endregion
    #region Null Object Pattern Implementations
    public static GachaPoolData Null { get { return GetNullObject<GachaPoolData> (); } }

    /// <summary>
    /// Compares against GachaPoolData.Null with ==, not against a null reference.
    /// </summary>
    public bool isNull { get { return this == Null; } }
    #endregion
    private void aotCompilerHint()
    {
        // Dictionary定義を使っていると、ビルドターゲットがiOSの時にデータ取得メソッドでエラーが発生するため、iOS用の対策として追加しました。
        {
            var dict = new SortedDictionary<int, GachaPoolData>();
            dict.Clear();
        }
        {
            var dict = new SortedDictionary<string, GachaPoolData>();
            dict.Clear();
        }
        // ↑↑↑
    }
}
}
