/*
 * Supplies the fixed settings of one special move through SingleSpSetting overrides: 20 hits,
 * Decision boss weak hit, DOWN knockout, delay and combo flags false, MED cut-in timing and
 * DIRECTION targeting, with a debug onomatopoeia id of 18.
 */
using UnityEngine;

public class SpClosedGateCrash : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 20;

    public SpClosedGateCrash()
    {
    }

    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.ClosedGateCrash; }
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
        // This move starts through PhaseClosedGateCrashStart rather than a PhaseSP_ name, so look
        // the phase up by this exact name.
        SeqBattle.Instance.PhaseClosedGateCrashStart();
    }

    public override int debugOnomatopoeiaId
    {
        get
        {
            return 18;
        }
    }
}
