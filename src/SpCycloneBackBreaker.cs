/*
 * Supplies one special move's settings to the battle code through SingleSpSetting overrides: 20
 * hits, a Decision boss weak hit, a DOWN knockout, AFT cut-in timing and DIRECTION targeting, with
 * delay and combo both off.
 */
using UnityEngine;

public class SpCycloneBackBreaker : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 20;

    public override Niku.Models.Data.SpecialData.Type type
    {
        get
        {
            return Niku.Models.Data.SpecialData.Type.CycloneBackBreaker;
        }
    }

    public override int GetSkillHitNum()
    {
        return (int)_skillHitNum;
    }
    
    public override BossWeakHit GetSkillBossWeakHit()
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
        return NIKU_ENUMS.SKLCUTTM.AFT;
    }
    
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    /// <summary>
    /// This class overrides the non-input branch, so the move's SeqBattle phase is started here and
    /// InputSkillExecBranch keeps its base behaviour.
    /// </summary>
    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_CycloneBackBreaker();
    }
}
