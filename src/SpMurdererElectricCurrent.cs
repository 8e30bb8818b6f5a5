/*
 * Supplies one special move's constants to the battle code: 20 hits, a Decision boss weak hit, a
 * DOWN knockout, MED cut-in timing and DIRECTION targeting, with delay and combo both off.
 */
using UnityEngine;

public class SpMurdererElectricCurrent : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 20;
    
    public override Niku.Models.Data.SpecialData.Type type
    {
        get
        {
            return Niku.Models.Data.SpecialData.Type.MurdererElectricCurrent;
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
        return NIKU_ENUMS.SKLCUTTM.MED;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    /// <summary>
    /// The move is started from the input branch. InputSkillArrow is not overridden, so the skill
    /// arrow keeps its base behaviour.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_MurdererElectricCurrent();
    }
}
