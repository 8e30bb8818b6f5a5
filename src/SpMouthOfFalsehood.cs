/*
 * Gives fixed settings for one special move: 20 hits, Decision boss weak hit, DOWN knockout, delay
 * and combo flags false, MED cut-in and DIRECTION targeting.
 */
using UnityEngine;

public class SpMouthOfFalsehood : SingleSpSetting
{

    private readonly shielded_int _skillHitNum = 20;

    public SpMouthOfFalsehood()
    {
    }

    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.MouthOfFalsehood; }
    }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.Decision;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }

    public override bool GetDelayFlg()
    {
        return false;
    }

    public override bool GetComboFlg()
    {
        return false;
    }

    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    /// <summary>
    /// Hands the move to SeqBattle.Instance.PhaseSP_MouthOfFalsehood; the input-driven entry and
    /// InputSkillArrow are left to SingleSpSetting.
    /// </summary>
    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_MouthOfFalsehood();
    }

}
