/*
 * Gives the battle code one special move's constants: 10 hits, a Decision boss weak hit, a BLOW
 * knockout, MED cut-in timing and DIRECTION targeting, with delay and combo both off. Both input
 * hooks pass straight through to the SeqBattle singleton: InputSkillExecBranch starts the phase
 * and InputSkillArrow handles the skill arrow.
 */
using UnityEngine;

public class SpGoldenMaelstromePower : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 10;

    public override Niku.Models.Data.SpecialData.Type type
    {
        get
        {
            return Niku.Models.Data.SpecialData.Type.GoldenMaelstromPower;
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
    
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseGoldenMaelstromPowerStart();
    }
    
    /// <summary>
    /// _firstFlag is passed on unchanged. This class never reads or stores it, so any handling of
    /// the flag happens in SeqBattle.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.GoldenMaelstromPowerSkillArrow(_firstFlag);
    }

}
