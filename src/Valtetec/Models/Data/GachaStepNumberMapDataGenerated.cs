/*
 * Links one step of a step-up gacha, identified by gachaStepId and stepNumber, to the GachaData
 * record used at that step. It is an abstract base for GachaStepNumberMapData filled from JSON as
 * elements of a step detail's map. The two ints use the XOR-with-IntShieldValue storage and decode
 * in their getters, while the nested GachaData is held as a reference.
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
/// GachaStepNumberMapData.
[Serializable]
public abstract class GachaStepNumberMapDataGenerated : AbstractEntity, GachaStepNumberMapDataEntity
{
    /// <summary>
    /// The same key as the other gacha classes, applied to gachaStepId and stepNumber.
    /// </summary>
    const int IntShieldValue = 7327445;
    const long LongShieldValue = 52964169515137147L;
    #region Property Names
    /// <summary>
    /// GachaStepId
    /// </summary>
    protected int _gachaStepId;
    /// <summary>
    /// StepNumber
    /// </summary>
    protected int _stepNumber;
    /// <summary>
    /// Gacha
    /// </summary>
    protected GachaData _gacha;
    /// <summary>
    /// GachaStepId
    /// </summary>
    [JsonProperty(PropertyName = "gacha_step_id")]
    public virtual int gachaStepId
    {
        get
        {
            // Decoded step id. Stored 0 and the key return unchanged.
            return _gachaStepId == 0 || _gachaStepId == IntShieldValue
                ? _gachaStepId
                : _gachaStepId ^ IntShieldValue;
        }
        set
        {
            _gachaStepId = value == 0 || value == IntShieldValue
                ? value
                : value ^ IntShieldValue;
        }
    }
    /// <summary>
    /// StepNumber
    /// </summary>
    [JsonProperty(PropertyName = "step_number")]
    public virtual int stepNumber
    {
        get
        {
            // Decoded step number. For example, stored 7327447, which is 2 ^ 7327445, reads back
            // as 2.
            return _stepNumber == 0 || _stepNumber == IntShieldValue
                ? _stepNumber
                : _stepNumber ^ IntShieldValue;
        }
        set
        {
            _stepNumber = value == 0 || value == IntShieldValue
                ? value
                : value ^ IntShieldValue;
        }
    }
    /// <summary>
    /// Gacha
    /// </summary>
    [JsonProperty(PropertyName = "gacha")]
    public virtual GachaData gacha
    {
        get {
            // Nested GachaData, which decodes its own ints. It is null when "gacha" is absent from
            // the JSON.
            return _gacha;
        }
        set {
            _gacha = value;
        }
    }
    #endregion
    #region Null Object Pattern Implementations
    public static GachaStepNumberMapData Null { get { return GetNullObject<GachaStepNumberMapData> (); } }

    /// <summary>
    /// Compares against GachaStepNumberMapData.Null with ==.
    /// </summary>
    public bool isNull { get { return this == Null; } }
    #endregion
    private void aotCompilerHint()
    {
        // Dictionary定義を使っていると、ビルドターゲットがiOSの時にデータ取得メソッドでエラーが発生するため、iOS用の対策として追加しました。
        {
            var dict = new SortedDictionary<int, GachaStepNumberMapData>();
            dict.Clear();
        }
        {
            var dict = new SortedDictionary<string, GachaStepNumberMapData>();
            dict.Clear();
        }
        // ↑↑↑
    }
}
}
