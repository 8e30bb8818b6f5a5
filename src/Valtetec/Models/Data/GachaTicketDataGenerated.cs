/*
 * Holds a gacha ticket record with an id, a name and the group number it belongs to. It is an
 * abstract base for GachaTicketData, filled from JSON or from a binary stream. The two ints are
 * stored XORed with IntShieldValue and decoded by their getters, and the name is stored as given.
 * WriteToStream and ReadFromStream copy the raw fields in the order id, name, group number, so the
 * stream carries the encoded ints.
 */
using Niku.Models.Data;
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
/// GachaTicketData.
[Serializable]
public abstract class GachaTicketDataGenerated : AbstractEntity, IBinaryStream, GachaTicketDataEntity, IdentifiableEntity
{
    /// <summary>
    /// XOR key for _id and _gachaGroupNumber. Binary data written earlier depends on this value
    /// staying the same.
    /// </summary>
    const int IntShieldValue = 7327445;
    const long LongShieldValue = 52964169515137147L;
    #region Property Names
    /// <summary>
    /// ID
    /// </summary>
    protected int _id;
    /// <summary>
    /// ガチャチケット名
    /// </summary>
    protected string _name;
    /// <summary>
    /// ガチャグループ番号
    /// </summary>
    protected int _gachaGroupNumber;
    /// <summary>
    /// ID
    /// </summary>
    [JsonProperty(PropertyName = "id")]
    public virtual int id
    {
        get
        {
            // Returns 0 and the key as stored, and decodes anything else by XOR.
            return _id == 0 || _id == IntShieldValue
                ? _id
                : _id ^ IntShieldValue;
        }
        set
        {
            // Leaves 0 and the key unencoded, which keeps every int reversible.
            _id = value == 0 || value == IntShieldValue
                ? value
                : value ^ IntShieldValue;
        }
    }
    /// <summary>
    /// ガチャチケット名
    /// </summary>
    [JsonProperty(PropertyName = "name")]
    public virtual string name
    {
        get {
            return _name;
        }
        set {
            _name = value;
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
            // Decoded group number, comparable with gachaGroupNumber on GachaData and
            // GachaGroupData, which use the same key.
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
    #endregion
    #region Null Object Pattern Implementations
    public static GachaTicketData Null { get { return GetNullObject<GachaTicketData> (); } }

    /// <summary>
    /// Compares this object with GachaTicketData.Null using ==.
    /// </summary>
    public bool isNull { get { return this == Null; } }
    #endregion
    private void aotCompilerHint()
    {
        // Dictionary定義を使っていると、ビルドターゲットがiOSの時にデータ取得メソッドでエラーが発生するため、iOS用の対策として追加しました。
        {
            var dict = new SortedDictionary<int, GachaTicketData>();
            dict.Clear();
        }
        {
            var dict = new SortedDictionary<string, GachaTicketData>();
            dict.Clear();
        }
        // ↑↑↑
    }
    /// <summary>
    /// Writes the encoded fields in the order id, name, group number. ReadFromStream must read
    /// exactly this order.
    /// </summary>
    public void WriteToStream(BinaryWriter bw)
    {
        // Property names
        bw.Write(_id);
        // Replaces a null name with "", because BinaryWriter.Write(string) throws on null.
        bw.Write (String.IsNullOrEmpty (_name) ? string.Empty : _name);
        bw.Write(_gachaGroupNumber);
    }

    /// <summary>
    /// Assigns fields directly, so values already encoded in the stream are not encoded a second
    /// time. A short stream ends in EndOfStreamException.
    /// </summary>
    public void ReadFromStream(BinaryReader br)
    {
        // Property names
        _id = br.ReadInt32();
        // A name written from null comes back as an empty string.
        _name = br.ReadString ();
        _gachaGroupNumber = br.ReadInt32();
    }
}
}
