/*
 * Groups several GachaData records under one group number, as an abstract base for GachaGroupData
 * filled from JSON. The group number uses the same XOR-encoded storage as the other int fields,
 * while the list is kept as given. It has no binary stream methods, only JSON mapping and the
 * shared Null placeholder.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;

    using Valtetec.Models;
    using Valtetec.Models.Data;
    using Valtetec.Models.Data.Response;

/// <summary>
/// Gacha list data.
[Serializable]
public abstract class GachaGroupDataGenerated : AbstractEntity, GachaGroupDataEntity
{
    /// <summary>
    /// Encoding key for _gachaGroupNumber, with the same value as in the other gacha classes, so an
    /// encoded number means the same thing across them.
    /// </summary>
    const int IntShieldValue = 7327445;
    const long LongShieldValue = 52964169515137147L;
    #region Property Names
    /// <summary>
    /// ガチャグループ番号
    /// </summary>
    protected int _gachaGroupNumber;
    /// <summary>
    /// ガチャ
    /// </summary>
    protected List<GachaData> _gachas;
    /// <summary>
    /// ガチャグループ番号
    /// </summary>
    [JsonProperty(PropertyName = "gacha_group_number")]
    public virtual int gachaGroupNumber
    {
        get
        {
            // Returns 0 and the key as stored, and XORs anything else, so the getter undoes the
            // setter exactly.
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
    /// ガチャ
    /// </summary>
    [JsonProperty(PropertyName = "gachas")]
    public virtual List<GachaData> gachas
    {
        get {
            // Returns the list reference itself, which is null when the JSON omitted "gachas".
            // Changes made through it change this object.
            return _gachas;
        }
        set {
            _gachas = value;
        }
    }
    #endregion
    #region Null Object Pattern Implementations
    public static GachaGroupData Null { get { return GetNullObject<GachaGroupData> (); } }

    /// <summary>
    /// Compares against GachaGroupData.Null with ==. It does not detect a plain null reference.
    /// </summary>
    public bool isNull { get { return this == Null; } }
    #endregion
    private void aotCompilerHint()
    {
        // Dictionary定義を使っていると、ビルドターゲットがiOSの時にデータ取得メソッドでエラーが発生するため、iOS用の対策として追加しました。
        {
            var dict = new SortedDictionary<int, GachaGroupData>();
            dict.Clear();
        }
        {
            var dict = new SortedDictionary<string, GachaGroupData>();
            dict.Clear();
        }
        // ↑↑↑
    }
}
}
