/*
 * Sets one special move's battle parameters as constant overrides: 20 hits, a False boss weak hit,
 * a DOWN knockout, AFT cut-in timing and DIRECTION targeting. SkillExecBranch starts the move's
 * SeqBattle phase.
 */
using UnityEngine;

public class SpMantaroStyleKamehameAltarDrop : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 20;
    
    public override Niku.Models.Data.SpecialData.Type type
    {
        get
        {
            return Niku.Models.Data.SpecialData.Type.MantaroStyleKamehameAltarDrop;
        }
    }
    
    public override int GetSkillHitNum()
    {
        return (int)_skillHitNum;
    }
    
    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.False;
    }
    
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }
    
    /// <summary>
    /// Returns true, and so does GetComboFlg below. This class is the only Sp class here that
    /// reports both flags as set.
    /// </summary>
    public override bool GetDelayFlg()
    {
        return true;
    }
    
    public override bool GetComboFlg()
    {
        return true;
    }
    
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.AFT;
    }
    
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    
    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_MantaroAltarDrop();
    }
}
