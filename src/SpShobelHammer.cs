/*
 * Gives the battle code one special move's constants: 20 hits, a Decision boss weak hit, a DOWN
 * knockout, MED cut-in timing and DIRECTION targeting, with delay and combo both off.
 * SkillExecBranch starts the move's SeqBattle phase, and a debug onomatopoeia id is set ahead of
 * the type property.
 */
using UnityEngine;

public class SpShobelHammer : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 20;

    //--------------------------
    public override int debugOnomatopoeiaId { get { return 10; } }   // ドガン

    public override Niku.Models.Data.SpecialData.Type type
    {
        get
        {
            // The enum member returned here is what identifies the move, not the class name.
            return Niku.Models.Data.SpecialData.Type.ShovelHammer;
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

    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_ShobelHammer();
    }

}
