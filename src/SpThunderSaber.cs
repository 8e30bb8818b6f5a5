/*
 * Gives the battle code one special move's constants: 20 hits, a False boss weak hit, a DOWN
 * knockout, MED cut-in timing and TARGET1 targeting, with delay and combo both off.
 * InputSkillExecBranch starts the move's phase, and InputSkillArrow forwards the skill arrow, both
 * to the SeqBattle singleton.
 */
using UnityEngine;

public class SpThunderSaber : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 20;
    
    public override Niku.Models.Data.SpecialData.Type type
    {
        get
        {
            return Niku.Models.Data.SpecialData.Type.ThunderSaber;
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
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }
    
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseThunderSaberStart();
    }
    
    /// <summary>
    /// _firstFlag goes to SeqBattle untouched. This class holds no state that it could change.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.ThunderSaberSkillArrow(_firstFlag);
    }

}
