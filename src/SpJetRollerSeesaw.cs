/*
 * Supplies one special move's fixed settings to the battle sequence: 10 hits, weak-hit Decision, a
 * DOWN knockout, no delay or combo, the AFT cut-in timing and DIRECTION targeting. Every override
 * returns a constant, so the instance holds no changing state. SkillExecBranch starts the move by
 * delegating to the SeqBattle singleton.
 */
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// ジェットローラー・シーソー
/// </summary>
[System.Serializable]
public class SpJetRollerSeesaw : SingleSpSetting
{
    #region フィールド
    //Hit回数
    readonly shielded_int _skillHitNum = 10;
    #endregion フィールド


    #region プロパティ
    public override Niku.Models.Data.SpecialData.Type type {
        get {
            return Niku.Models.Data.SpecialData.Type.JetRollerSeesaw;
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
        // Returns the readonly field as int, giving 10.
        return _skillHitNum;
    }
    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.Decision;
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
        // AFT is used in this group only here and in SpCurseRoller and SpSmackDownPicture.
        return SKLCUTTM.AFT;
    }
    public override SKLTARGET GetTargetType()
    {
        return SKLTARGET.DIRECTION;
    }
    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_JetRollerSeesaw();
    }
#endregion
}
