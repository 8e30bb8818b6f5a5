/*
 * Gives fixed settings for one special move: 20 hits, Decision boss weak hit, DOWN knockout, delay
 * and combo flags false, MED cut-in and DIRECTION targeting, run through
 * SeqBattle.Instance.PhaseSP_SkullStapler.
 */
using UnityEngine;

public class SpSkullStapler : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 20;

    public SpSkullStapler()
    {
    }

    public override int debugOnomatopoeiaId
    {
        get
        {
            // Debug onomatopoeia id 10, the same constant SpNapalmStretchKai and
            // SpStarryNightShooter return.
            return 10;
        }
    }

    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.SkullStapler; }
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
        SeqBattle.Instance.PhaseSP_SkullStapler();
    }
}
