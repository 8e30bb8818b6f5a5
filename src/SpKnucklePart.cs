/*
 * Gives fixed settings for one special move: 20 hits, Decision boss weak hit, delay and combo
 * flags false, MED cut-in and DIRECTION targeting, run through
 * SeqBattle.Instance.PhaseSP_KnucklePart.
 */
using UnityEngine;

public class SpKnucklePart : SingleSpSetting
{
    
    private readonly shielded_int _skillHitNum = 20;

    public SpKnucklePart()
    {
    }

    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.KnucklePart; }
    }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.Decision;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        // BLOW differs from the DOWN returned by most moves in these files; SpDevilShark is the
        // only other move returning BLOW.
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

    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_KnucklePart();
    }
}
