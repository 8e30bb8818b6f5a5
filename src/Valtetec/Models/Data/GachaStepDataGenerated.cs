/*
 * Holds one step-up gacha header with an id, a name, a type, a loop count and a start/end window.
 * It is an abstract base for GachaStepData filled from JSON or from a binary stream. Int fields
 * are stored XORed with IntShieldValue and decoded by their getters, and the DateTimes and name
 * are stored plainly. WriteToStream and ReadFromStream copy the raw fields in a fixed order, so
 * the stream holds the encoded ints and the two methods must stay in step.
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
/// Root Gacha API /gacha/step.
[Serializable]
public abstract class GachaStepDataGenerated : AbstractEntity, IBinaryStream, GachaStepDataEntity, IdentifiableEntity, TermEntity
{
    /// <summary>
    /// XOR key for the three int fields. Changing it would make previously written binary data
    /// decode wrongly, since the stream stores encoded values.
    /// </summary>
    const int IntShieldValue = 7327445;
    const long LongShieldValue = 52964169515137147L;
    #region Property Names
    /// <summary>
    /// Encoded id storage, written to the stream in this form by WriteToStream.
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
    [JsonProperty(PropertyName = "id")]
    public virtual int id
    {
        get
        {
            // Returns stored 0 or the key unchanged, and XORs any other value back to what the
            // setter received.
            return _id == 0 || _id == IntShieldValue
                ? _id
                : _id ^ IntShieldValue;
        }
        set
        {
            // Stores 0 and the key as they are and XORs everything else. This keeps the encoding
            // reversible for every int.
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
            // May be null from JSON, but it becomes an empty string after a binary round trip.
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
            // Decoded type value, using the same scheme as id.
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
            // Decoded loop count. A loop count of 0 is stored and returned as 0.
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
    #endregion
    #region Null Object Pattern Implementations
    public static GachaStepData Null { get { return GetNullObject<GachaStepData> (); } }

    /// <summary>
    /// Compares against GachaStepData.Null with ==.
    /// </summary>
    public bool isNull { get { return this == Null; } }
    #endregion
    private void aotCompilerHint()
    {
        // Dictionary定義を使っていると、ビルドターゲットがiOSの時にデータ取得メソッドでエラーが発生するため、iOS用の対策として追加しました。
        {
            var dict = new SortedDictionary<int, GachaStepData>();
            dict.Clear();
        }
        {
            var dict = new SortedDictionary<string, GachaStepData>();
            dict.Clear();
        }
        // ↑↑↑
    }
    /// <summary>
    /// Layout: id, start ticks, end ticks, name, type, loop count. Encoded ints are written as
    /// stored. ReadFromStream expects exactly this sequence.
    /// </summary>
    public void WriteToStream(BinaryWriter bw)
    {
        // Property names
        bw.Write(_id);
        // Only Ticks are written, so the DateTimeKind of startAt and endAt is lost.
        bw.Write (_startAt.Ticks);
        bw.Write (_endAt.Ticks);
        // A null name becomes an empty string, since BinaryWriter.Write(string) rejects null.
        bw.Write (String.IsNullOrEmpty (_name) ? string.Empty : _name);
        bw.Write(_type);
        bw.Write(_loopCount);
    }

    /// <summary>
    /// Fills the fields without going through the setters. The encoded ints therefore stay encoded
    /// once, and the getters decode them as usual.
    /// </summary>
    public void ReadFromStream(BinaryReader br)
    {
        // Property names
        _id = br.ReadInt32();
        // Rebuilt DateTimes have DateTimeKind.Unspecified.
        _startAt = new DateTime (br.ReadInt64 ());
        _endAt = new DateTime (br.ReadInt64 ());
        // Reads the length-prefixed string written above, and returns "" where a null was written.
        _name = br.ReadString ();
        _type = br.ReadInt32();
        // Last field. A truncated stream makes BinaryReader throw EndOfStreamException before
        // here.
        _loopCount = br.ReadInt32();
    }
}
}
