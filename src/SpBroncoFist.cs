/*
 * Describes one special move as fixed values for code that reads it through its SingleSpSetting
 * overrides: 10 hits, Decision boss weak hit, DOWN knockout, delay and combo flags false, AFT
 * cut-in timing and DIRECTION targeting. Every getter returns a constant, so an instance holds no
 * state beyond the hit count, and running the move is handed to
 * SeqBattle.Instance.PhaseSP_BroncoFist.
 */
using UnityEngine;

public class SpBroncoFist : SingleSpSetting
{

    /// <summary>
    /// Read back by GetSkillHitNum, which relies on shielded_int converting implicitly from and to
    /// int.
    /// </summary>
    private readonly shielded_int _skillHitNum = 10;

    public SpBroncoFist()
    {
    }

    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.BroncoFist; }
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
        return NIKU_ENUMS.SKLCUTTM.AFT;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_BroncoFist();
    }

    public override bool debugFallFlag
    {
        get
        {
            // Fall flag forced false, as in SpSleeperHoldKai and SpSuperHotCurryBreath.
            return false;
        }
    }

    public override int debugOnomatopoeiaId
    {
        get
        {
            return 9;
        }
    }

}
