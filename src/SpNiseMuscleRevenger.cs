/*
 * Answers the battle sequence with the constant parameters of one special move: 10 hits, weak-hit
 * False, a DOWN knockout, no delay or combo, the TOP cut-in timing and TARGET1 targeting. Two
 * overrides forward to the SeqBattle singleton: one starts the phase, and the other handles the
 * skill arrow. The skill-arrow override receives the caller's first-call flag and passes it on
 * unchanged.
 */
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// @ニセ筋肉リベンジャー
/// </summary>
[System.Serializable]
public class SpNiseMuscleRevenger : SingleSpSetting
{
    #region フィールド
    //Hit回数
    readonly shielded_int _skillHitNum = 10;
    #endregion フィールド


    #region プロパティ
    public override Niku.Models.Data.SpecialData.Type type {
        get {
            return Niku.Models.Data.SpecialData.Type.NiseMuscleRevenger;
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
        // Returns 10 through the readonly field's conversion to int.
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
        SeqBattle.Instance.PhaseNiseMuscleRevengerStart();
    }
    public override void InputSkillArrow(bool _firstFlag)
    {
        // _firstFlag is forwarded as is; the caller decides which call counts as the first.
        SeqBattle.Instance.NiseMuscleRevengerSkillArrow(_firstFlag);
    }
    #endregion デバック用
    #endregion
}
