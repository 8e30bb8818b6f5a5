/*
 * Gives fixed settings for one special move: 10 hits, Decision boss weak hit, DOWN knockout, delay
 * and combo flags false, AFT cut-in and DIRECTION targeting.
 */
using UnityEngine;

public class SpNapalmStretchKai : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 10;

    public SpNapalmStretchKai()
    {
    }

    /// <summary>
    /// Debug onomatopoeia id 10, the same constant SpSkullStapler and SpStarryNightShooter return.
    /// </summary>
    public override int debugOnomatopoeiaId
    {
        get
        {
            return 10;
        }
    }

    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.NapalmStretchKai; }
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
        // Calls PhaseSP_NAPALSTRETCH_KAI, whose name does not follow the PhaseSP_ plus class-name
        // pattern of the other moves, so search for it by this exact name.
        SeqBattle.Instance.PhaseSP_NAPALSTRETCH_KAI();
    }

}
