/*
 * Supplies one special move's fixed settings: 20 hits, a False boss weak hit, a BLOW knockout, AFT
 * cut-in timing and TARGET1 targeting, with delay and combo both off. Input start and skill arrow
 * are both forwarded to the SeqBattle singleton.
 */
using UnityEngine;

public class SpSwallowTailShovelShoot : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 20;

    public override Niku.Models.Data.SpecialData.Type type
    {
        get
        {
            return Niku.Models.Data.SpecialData.Type.SwallowTailShovelShoot;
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
        return NIKU_ENUMS.SKLCUTTM.AFT;
    }
    
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }
    
    /// <summary>
    /// The SeqBattle method called here has no Phase prefix, unlike the other start calls.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.SwallowTailShovelShootStart();
    }
    
    /// <summary>
    /// _firstFlag is passed through unchanged; this class neither reads nor stores it.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.SwallowTailShovelShootSkillArrow(_firstFlag);
    }
}
