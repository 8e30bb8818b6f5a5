/*
 * Lists the constant parameters of one special move: 10 hits, weak-hit Decision, a DOWN knockout,
 * the MED cut-in timing and DIRECTION targeting. SkillExecBranch delegates the move to the
 * SeqBattle singleton. GetDelayFlg and GetComboFlg are not overridden here, so the SingleSpSetting
 * versions apply.
 */
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// まっきんり降ろし改
/// </summary>
[System.Serializable]
public class SpMakkinriOroshiKai : SingleSpSetting
{
    #region フィールド
    //Hit回数
    readonly shielded_int _skillHitNum = 10;
    #endregion フィールド


    #region プロパティ
    public override Niku.Models.Data.SpecialData.Type type {
        get {
            return Niku.Models.Data.SpecialData.Type.MakkinriOroshiKai;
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
        // Returns 10 through the field's conversion to int.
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

    public override SKLCUTTM GetCutinTM()
    {
        return SKLCUTTM.MED;
    }
    public override SKLTARGET GetTargetType()
    {
        return SKLTARGET.DIRECTION;
    }
    public override void SkillExecBranch()
    {
        // Runs the phase on the SeqBattle singleton; nothing is stored here.
        SeqBattle.Instance.PhaseSP_MakkinriOroshiKai();
    }

    #endregion
}
