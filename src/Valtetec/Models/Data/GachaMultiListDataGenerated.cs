/*
 * Holds the top-level gacha list response as an abstract base for GachaMultiListData. Its sections
 * are mapped by Json.NET from the "normal", "payment", "bonus", "step" and
 * "kajiba_point_exchange_term" keys. Normal entries are single GachaData records, payment and
 * bonus are lists of GachaGroupData, step holds GachaStepDetailData, and the last key maps to one
 * KajibaPointExchangeTermData object. None of its own fields is an int, so the XOR key is declared
 * but no value here passes through it.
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
/// Root Gacha API /gacha/list.
[Serializable]
public abstract class GachaMultiListDataGenerated : AbstractEntity, GachaMultiListDataEntity
{
    /// <summary>
    /// Not applied to any field in this class, since none of its own fields is an int.
    /// </summary>
    const int IntShieldValue = 7327445;
    const long LongShieldValue = 52964169515137147L;
    #region Property Names
    /// <summary>
    /// NORMAL
    /// </summary>
    protected List<GachaData> _normal;
    /// <summary>
    /// 課金
    /// </summary>
    protected List<GachaGroupData> _payment;
    /// <summary>
    /// スペシャル
    /// </summary>
    protected List<GachaGroupData> _bonus;
    /// <summary>
    /// ステップアップ
    /// </summary>
    protected List<GachaStepDetailData> _step;
    /// <summary>
    /// カジバポイント交換
    /// </summary>
    protected KajibaPointExchangeTermData _kajibaPointExchangeTerm;
    /// <summary>
    /// NORMAL
    /// </summary>
    [JsonProperty(PropertyName = "normal")]
    public virtual List<GachaData> normal
    {
        get {
            // Returned as held. It is null when the response lacks "normal", so callers must check
            // before iterating.
            return _normal;
        }
        set {
            _normal = value;
        }
    }
    /// <summary>
    /// 課金
    /// </summary>
    [JsonProperty(PropertyName = "payment")]
    public virtual List<GachaGroupData> payment
    {
        get {
            // Each GachaGroupData element decodes its own group number. This property only passes
            // the list through.
            return _payment;
        }
        set {
            _payment = value;
        }
    }
    /// <summary>
    /// スペシャル
    /// </summary>
    [JsonProperty(PropertyName = "bonus")]
    public virtual List<GachaGroupData> bonus
    {
        get {
            return _bonus;
        }
        set {
            _bonus = value;
        }
    }
    /// <summary>
    /// ステップアップ
    /// </summary>
    [JsonProperty(PropertyName = "step")]
    public virtual List<GachaStepDetailData> step
    {
        get {
            // Elements are GachaStepDetailData, whose step map links step numbers to GachaData
            // records.
            return _step;
        }
        set {
            _step = value;
        }
    }
    /// <summary>
    /// カジバポイント交換
    /// </summary>
    [JsonProperty(PropertyName = "kajiba_point_exchange_term")]
    public virtual KajibaPointExchangeTermData kajibaPointExchangeTerm
    {
        get {
            // A single object and not a list, so a missing key leaves null here rather than an
            // empty collection.
            return _kajibaPointExchangeTerm;
        }
        set {
            _kajibaPointExchangeTerm = value;
        }
    }
    #endregion
    #region Null Object Pattern Implementations
    public static GachaMultiListData Null { get { return GetNullObject<GachaMultiListData> (); } }

    /// <summary>
    /// Compares this instance against the placeholder from GetNullObject&lt;GachaMultiListData&gt;.
    /// </summary>
    public bool isNull { get { return this == Null; } }
    #endregion
    private void aotCompilerHint()
    {
        // Dictionary定義を使っていると、ビルドターゲットがiOSの時にデータ取得メソッドでエラーが発生するため、iOS用の対策として追加しました。
        {
            // Only constructs and clears the dictionary, so the generic instantiation exists in
            // compiled code. Nothing is kept.
            var dict = new SortedDictionary<int, GachaMultiListData>();
            dict.Clear();
        }
        {
            var dict = new SortedDictionary<string, GachaMultiListData>();
            dict.Clear();
        }
        // ↑↑↑
    }
}
}
