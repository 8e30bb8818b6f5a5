/*
 * Gives the battle code one special move's constants: 5 hits, a False boss weak hit, a DOWN
 * knockout, AFT cut-in timing and DIRECTION targeting, with delay and combo both off. Input start
 * and skill arrow are both forwarded to the SeqBattle singleton, and a debug onomatopoeia id is
 * set.
 */
using UnityEngine;

public class SpSandHell : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 5;

    public override Niku.Models.Data.SpecialData.Type type
    {
        get
        {
            return Niku.Models.Data.SpecialData.Type.SandHell;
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
        return NIKU_ENUMS.SKLCUTTM.AFT;
    }
    
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseSPSandHellStart();
    }
    
    /// <summary>
    /// Forwards _firstFlag unchanged. This class keeps no state, so repeated calls behave the same
    /// from its side.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.SandHellStartSkillArrow(_firstFlag);
    }
    

    //-------------------------- Debug
    public override int debugOnomatopoeiaId { get { return 29; } } // ズビャッ
}
