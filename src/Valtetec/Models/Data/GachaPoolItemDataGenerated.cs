/*
 * Describes one item that a gacha pool can yield: a hero id with a level and a weight, linked to
 * its pool through gachaPoolId. It is an abstract base for GachaPoolItemData filled from JSON. All
 * five fields are ints, each stored XORed with IntShieldValue and decoded by its getter, with 0
 * and the key kept unchanged so every value round-trips. No binary stream support is declared
 * here.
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
/// GachaPoolItem.
[Serializable]
public abstract class GachaPoolItemDataGenerated : AbstractEntity, GachaPoolItemDataEntity, IdentifiableEntity
{
    /// <summary>
    /// XOR key applied to every int field below. It is the same value used across the gacha data
    /// classes.
    /// </summary>
    const int IntShieldValue = 7327445;
    const long LongShieldValue = 52964169515137147L;
    #region Property Names
    /// <summary>
    /// Raw encoded id. Reading it directly bypasses decoding.
    /// </summary>
    protected int _id;
    /// <summary>
    /// ガチャプールID
    /// </summary>
    protected int _gachaPoolId;
    /// <summary>
    /// 排出キャラのID
    /// </summary>
    protected int _heroId;
    /// <summary>
    /// 排出キャラのLv
    /// </summary>
    protected int _lv;
    /// <summary>
    /// 排出ウエイト
    /// </summary>
    protected int _weight;
    [JsonProperty(PropertyName = "id")]
    public virtual int id
    {
        get
        {
            // Decodes by XORing again. 0 and the key are returned as stored because the setter
            // never encoded them.
            return _id == 0 || _id == IntShieldValue
                ? _id
                : _id ^ IntShieldValue;
        }
        set
        {
            _id = value == 0 || value == IntShieldValue
                ? value
                : value ^ IntShieldValue;
        }
    }
    /// <summary>
    /// ガチャプールID
    /// </summary>
    [JsonProperty(PropertyName = "gacha_pool_id")]
    public virtual int gachaPoolId
    {
        get
        {
            return _gachaPoolId == 0 || _gachaPoolId == IntShieldValue
                ? _gachaPoolId
                : _gachaPoolId ^ IntShieldValue;
        }
        set
        {
            // Same pattern as id. Setting 5 stores 5 ^ 7327445, which is 7327440, and reading it
            // back gives 5.
            _gachaPoolId = value == 0 || value == IntShieldValue
                ? value
                : value ^ IntShieldValue;
        }
    }
    /// <summary>
    /// 排出キャラのID
    /// </summary>
    [JsonProperty(PropertyName = "hero_id")]
    public virtual int heroId
    {
        get
        {
            // Decoded hero id, XORed back with the shared key unless stored as 0 or the key.
            return _heroId == 0 || _heroId == IntShieldValue
                ? _heroId
                : _heroId ^ IntShieldValue;
        }
        set
        {
            _heroId = value == 0 || value == IntShieldValue
                ? value
                : value ^ IntShieldValue;
        }
    }
    /// <summary>
    /// 排出キャラのLv
    /// </summary>
    [JsonProperty(PropertyName = "lv")]
    public virtual int lv
    {
        get
        {
            // Level read through the same decoding. An unset level reads as 0.
            return _lv == 0 || _lv == IntShieldValue
                ? _lv
                : _lv ^ IntShieldValue;
        }
        set
        {
            _lv = value == 0 || value == IntShieldValue
                ? value
                : value ^ IntShieldValue;
        }
    }
    /// <summary>
    /// 排出ウエイト
    /// </summary>
    [JsonProperty(PropertyName = "weight")]
    public virtual int weight
    {
        get
        {
            // Decoded weight. A zero or unset weight stays 0.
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
    public static GachaPoolItemData Null { get { return GetNullObject<GachaPoolItemData> (); } }

    /// <summary>
    /// Compares this instance with GachaPoolItemData.Null using ==.
    /// </summary>
    public bool isNull { get { return this == Null; } }
    #endregion
    private void aotCompilerHint()
    {
        // Dictionary定義を使っていると、ビルドターゲットがiOSの時にデータ取得メソッドでエラーが発生するため、iOS用の対策として追加しました。
        {
            var dict = new SortedDictionary<int, GachaPoolItemData>();
            dict.Clear();
        }
        {
            var dict = new SortedDictionary<string, GachaPoolItemData>();
            dict.Clear();
        }
        // ↑↑↑
    }
}
}
