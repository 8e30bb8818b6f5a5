/*
 * Gives fixed settings for one special move: 10 hits, Decision boss weak hit, DOWN knockout, delay
 * and combo flags false, MED cut-in and DIRECTION targeting, with debug fall flag false and
 * onomatopoeia id 18.
 */
using UnityEngine;

public class SpSleeperHoldKai : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 10;

    public SpSleeperHoldKai()
    {
    }

    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.SleeperHoldKai; }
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

    /// <summary>
    /// Returns base.GetPenetratSpType, so the result is exactly SingleSpSetting's, and any change
    /// made in the base shows through here.
    /// </summary>
    public override NIKU_ENUMS.PENE_SP_TYPE GetPenetratSpType
    {
        get
        {
            return base.GetPenetratSpType;
        }
    }

    public override void SkillExecBranch()
    {
        // Starts with PhaseSleeperHoldKaiStart rather than a PhaseSP_ name, still from
        // SkillExecBranch.
        SeqBattle.Instance.PhaseSleeperHoldKaiStart();
    }

    public override bool debugFallFlag
    {
        get
        {
            return false;
        }
    }

    public override int debugOnomatopoeiaId
    {
        get
        {
            return 18;
        }
    }
}
