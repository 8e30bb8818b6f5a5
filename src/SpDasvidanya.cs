/*
 * Describes one special move to the battle code with constant overrides: 10 hits, a Decision boss
 * weak hit, a DOWN knockout, TOP cut-in timing and DIRECTION targeting, with delay and combo both
 * off. It starts the move from InputSkillExecBranch instead of SkillExecBranch, and it also sets a
 * debug onomatopoeia id.
 */
using UnityEngine;

public class SpDasvidanya : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 10;

    public override Niku.Models.Data.SpecialData.Type type
    {
        get
        {
            return Niku.Models.Data.SpecialData.Type.Dasvidanya;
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
        return NIKU_ENUMS.SKLCUTTM.TOP;
    }
    
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    
    /// <summary>
    /// Only the input-side branch is overridden, so SkillExecBranch keeps whatever SingleSpSetting
    /// defines.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseDasvidanyaStart();
    }
    
    //--------------------------
    public override int debugOnomatopoeiaId { get { return 41; } }    // ドグシャッ
}
