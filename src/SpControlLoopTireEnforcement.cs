/*
 * Answers the battle sequence's questions about one special move with constants: 10 hits, weak-hit
 * False, a DOWN knockout, no delay or combo, the TOP cut-in timing and TARGET1 targeting. Two
 * action overrides forward to the SeqBattle singleton, one to start the phase and one to handle
 * the skill arrow. The first-call flag is passed through untouched, and nothing in the instance
 * changes after construction.
 */
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// 制御輪胎・カンフル
/// </summary>
[System.Serializable]
public class SpControlLoopTireEnforcement : SingleSpSetting
{
    #region フィールド
    //Hit回数
    readonly shielded_int _skillHitNum = 10;
    #endregion フィールド


    #region プロパティ
    public override Niku.Models.Data.SpecialData.Type type {
        get {
            return Niku.Models.Data.SpecialData.Type.ControlLoopTire;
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
        // Returns the readonly field as int: 10 on every call.
        return _skillHitNum;
    }
    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.False;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return BOSS_KO_TYPE.DOWN;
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
        return SKLCUTTM.TOP;
    }
    public override SKLTARGET GetTargetType()
    {
        return SKLTARGET.TARGET1;
    }
    #region デバック用
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseControlLoopTireStart();
    }

    public override void InputSkillArrow(bool _firstFlag)
    {
        // Forwards _firstFlag unchanged; this class does not track which call is the first.
        SeqBattle.Instance.ControlLoopTireSkillArrow(_firstFlag);
    }

    /// <summary>
    /// デバッグ用ダウン表示有無
    /// </summary>
    public override bool debugFallFlag
    {
        get
        {
            return false;
        }
    }
    #endregion デバック用
    #endregion
}
