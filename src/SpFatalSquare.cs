/*
 * Gives fixed settings for one special move: 10 hits, Decision boss weak hit, DOWN knockout, delay
 * and combo flags false, MED cut-in and DIRECTION targeting, and runs it through
 * SeqBattle.Instance.PhaseSP_FatalSquare.
 */
using UnityEngine;

public class SpFatalSquare : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 10;

    public SpFatalSquare()
    {
    }

    /// <summary>
    /// Debug onomatopoeia id fixed at 37; it sits before type here, but member order has no effect
    /// on behaviour.
    /// </summary>
    public override int debugOnomatopoeiaId
    {
        get
        {
            return 37;
        }
    }

    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.FatalSquare; }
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
        SeqBattle.Instance.PhaseSP_FatalSquare();
    }

    /// <summary>
    /// Returns the int constant 2, the same value SpSpaceShuttle's override returns.
    /// </summary>
    public override int debugMaxEffectName
    {
        get
        {
            return 2;
        }
    }

}
