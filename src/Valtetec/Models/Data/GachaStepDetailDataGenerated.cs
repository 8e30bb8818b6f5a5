/*
 * Extends the step gacha header with what comes next and how steps map to gachas. It adds the next
 * step number, the next loop count and a list of GachaStepNumberMapData entries. It is an abstract
 * base for GachaStepDetailData filled from JSON, and it implements both GachaStepDataEntity and
 * GachaStepDetailDataEntity, so it can stand where a plain step record is expected. All int fields
 * use the XOR-with-IntShieldValue storage, and the DateTimes, name and list are stored plainly. It
 * has no binary stream methods, so only JSON fills it.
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
/// GachaStepDetailData.
[Serializable]
public abstract class GachaStepDetailDataGenerated : AbstractEntity, GachaStepDataEntity, GachaStepDetailDataEntity, IdentifiableEntity, TermEntity
{
    /// <summary>
    /// The same key GachaStepDataGenerated uses. That keeps the shared fields' encoded storage
    /// consistent between the two step types.
    /// </summary>
    const int IntShieldValue = 7327445;
    const long LongShieldValue = 52964169515137147L;
    #region Property Names
    /// <summary>
    /// Encoded storage, with the same layout as _id in GachaStepDataGenerated.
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
    /// ガチャ名
    /// </summary>
    protected string _name;
    /// <summary>
    /// タイプ
    /// </summary>
    protected int _type;
    /// <summary>
    /// ループ回数
    /// </summary>
    protected int _loopCount;
    /// <summary>
    /// Number
    /// </summary>
    protected int _nextStepNumber;
    /// <summary>
    /// 次のループ回数
    /// </summary>
    protected int _nextLoopCount;
    /// <summary>
    /// StepNumberMap
    /// </summary>
    protected List<GachaStepNumberMapData> _stepNumberMap;
    [JsonProperty(PropertyName = "id")]
    public virtual int id
    {
        get
        {
            // XORs the stored value back, except for 0 and the key, which the setter left
            // unencoded.
            return _id == 0 || _id == IntShieldValue
                ? _id
                : _id ^ IntShieldValue;
        }
        set
        {
            // Keeping 0 and the key literal means the encoded form never collides with them, so
            // any int reads back unchanged.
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
            // Stored without encoding. The JSON form is handled by DateTimeConverter.
            return _startAt;
        }
        set {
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
    /// ガチャ名
    /// </summary>
    [JsonProperty(PropertyName = "name")]
    public virtual string name
    {
        get {
            // Returned as held, possibly null when the JSON omits "name".
            return _name;
        }
        set {
            _name = value;
        }
    }
    /// <summary>
    /// タイプ
    /// </summary>
    [JsonProperty(PropertyName = "type")]
    public virtual int type
    {
        get
        {
            // Decoded type, with the same scheme as the header type.
            return _type == 0 || _type == IntShieldValue
                ? _type
                : _type ^ IntShieldValue;
        }
        set
        {
            _type = value == 0 || value == IntShieldValue
                ? value
                : value ^ IntShieldValue;
        }
    }
    /// <summary>
    /// ループ回数
    /// </summary>
    [JsonProperty(PropertyName = "loop_count")]
    public virtual int loopCount
    {
        get
        {
            // Decoded current loop count.
            return _loopCount == 0 || _loopCount == IntShieldValue
                ? _loopCount
                : _loopCount ^ IntShieldValue;
        }
        set
        {
            _loopCount = value == 0 || value == IntShieldValue
                ? value
                : value ^ IntShieldValue;
        }
    }
    /// <summary>
    /// Number
    /// </summary>
    [JsonProperty(PropertyName = "next_step_number")]
    public virtual int nextStepNumber
    {
        get
        {
            // Decoded next step number. Its counterpart among the map entries is the stepNumber
            // field of GachaStepNumberMapData.
            return _nextStepNumber == 0 || _nextStepNumber == IntShieldValue
                ? _nextStepNumber
                : _nextStepNumber ^ IntShieldValue;
        }
        set
        {
            // Same guarded XOR. A next step number of 0 is stored as 0.
            _nextStepNumber = value == 0 || value == IntShieldValue
                ? value
                : value ^ IntShieldValue;
        }
    }
    /// <summary>
    /// 次のループ回数
    /// </summary>
    [JsonProperty(PropertyName = "next_loop_count")]
    public virtual int nextLoopCount
    {
        get
        {
            // Decoded next loop count, with 0 kept as 0.
            return _nextLoopCount == 0 || _nextLoopCount == IntShieldValue
                ? _nextLoopCount
                : _nextLoopCount ^ IntShieldValue;
        }
        set
        {
            _nextLoopCount = value == 0 || value == IntShieldValue
                ? value
                : value ^ IntShieldValue;
        }
    }
    /// <summary>
    /// StepNumberMap
    /// </summary>
    [JsonProperty(PropertyName = "step_number_map")]
    public virtual List<GachaStepNumberMapData> stepNumberMap
    {
        get {
            // The list as deserialized, which is null if "step_number_map" is absent. Each entry
            // decodes its own ints.
            return _stepNumberMap;
        }
        set {
            _stepNumberMap = value;
        }
    }
    #endregion
    #region Null Object Pattern Implementations
    public static GachaStepDetailData Null { get { return GetNullObject<GachaStepDetailData> (); } }

    /// <summary>
    /// Compares this instance against GachaStepDetailData.Null using ==.
    /// </summary>
    public bool isNull { get { return this == Null; } }
    #endregion
    private void aotCompilerHint()
    {
        // Dictionary定義を使っていると、ビルドターゲットがiOSの時にデータ取得メソッドでエラーが発生するため、iOS用の対策として追加しました。
        {
            var dict = new SortedDictionary<int, GachaStepDetailData>();
            dict.Clear();
        }
        {
            var dict = new SortedDictionary<string, GachaStepDetailData>();
            dict.Clear();
        }
        // ↑↑↑
    }
}
}
