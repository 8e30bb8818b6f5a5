/*
 * Sets one special move's battle parameters as constant overrides on SingleSpSetting: 20 hits, a
 * Decision boss weak hit, a BLOW knockout, MED cut-in timing and DIRECTION targeting, with delay
 * and combo both off.
 */
using UnityEngine;

public class SpCoralCrash : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 20;
    
    public override Niku.Models.Data.SpecialData.Type type
    {
        get
        {
            return Niku.Models.Data.SpecialData.Type.CoralCrash;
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
        return NIKU_ENUMS.BOSS_KO_TYPE.BLOW;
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
    /// Starts the move's phase on the shared SeqBattle instance. This class holds no state, so
    /// everything after this call is handled by the battle sequence.
    /// </summary>
    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_CoralCrash();
    }
}
