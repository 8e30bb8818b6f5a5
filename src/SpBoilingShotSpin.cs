/*
 * Describes one special move as a set of fixed answers for the battle sequence. It has 3 hits, a
 * weak-hit result of Decision, a BLOW knockout, no delay or combo, the MED cut-in timing and
 * DIRECTION targeting. Every override returns a constant, so the instance holds no changing state
 * and any call order gives the same results. Starting the move is handed to the SeqBattle
 * singleton. The debug properties supply a status type, a turn count, an onomatopoeia id and a
 * cut-in kind, each enum converted to int where the property type is int.
 */
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// 卵の沸きたつ弾丸スピン
/// </summary>
[System.Serializable]
public class SpBoilingShotSpin : SingleSpSetting
{
    #region フィールド
    //Hit回数
    readonly shielded_int _skillHitNum = 3;
    #endregion フィールド


    #region プロパティ
    public override Niku.Models.Data.SpecialData.Type type {
        get {
            return Niku.Models.Data.SpecialData.Type.BoillingShotSpin;
        }
    }
    #endregion プロパティ

    /////////////////////////////////////////////////////////////////
    #region public

    /// <summary>
    /// 各スキルのヒット数を取得
    /// </summary>
    public override int GetSkillHitNum()
    {
        // Returns the readonly field through its conversion to int, giving 3 on every call.
        return _skillHitNum;
    }
    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.Decision;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return BOSS_KO_TYPE.BLOW;
    }
    public override bool GetDelayFlg()
    {
        return false;
    }
    public override bool GetComboFlg()
    {
        return false;
    }
    public override SKLCUTTM GetCutinTM()
    {
        return SKLCUTTM.MED;
    }
    public override SKLTARGET GetTargetType()
    {
        return SKLTARGET.DIRECTION;
    }
    #region デバッグ用
    public override void InputSkillExecBranch()
    {
        // Passes control to the SeqBattle singleton; this class keeps no record of whether the
        // phase has started.
        SeqBattle.Instance.PhaseSP_BoilingShotSpin();
    }
    /// <summary>
    /// デバッグ用のステータス変更
    /// </summary>
    public override AddStatusType debugAddStatusType
    {
        get
        {
            return AddStatusType.None;
        }
    }
    /// <summary>
    /// デバッグ用のステータス変更ターン数
    /// </summary>
    public override int debugAddStatusTurn
    {
        get
        {
            // The turn count 3 is returned even though the debug status type above is None.
            return 3;
        }
    }
    /// <summary>
    /// デバッグ用のオノマトペ
    /// </summary>
    public override int debugOnomatopoeiaId
    {
        get
        {
            return (int)ONOMATOPOEIA_ID.SPLASH_1;
        }
    }
    /// <summary>
    /// テキスト表示用のカットイン演出
    /// </summary>
    public override int debugCutinEffect
    {
        get
        {
            return (int)CutInInfo.EffectDataKind.SPNormal;
        }
    }
    #endregion デバッグ用
    #endregion
}
