/*
 * Sets fixed values for a multi-target special skill. It allows delay and combo, can reach up to
 * 20 targets, and does not return to the hit target on delay. Its sequence starts from
 * SkillExecBranch.
 */
using Niku.Models.Data;

public class SpHeavyRedRainOfBerlin : SingleSpSetting
{
    /// <summary>
    /// Five hits. This count is separate from the 20 targets allowed by multiTargetMaxCount.
    /// </summary>
    readonly shielded_int _skillHitNum = 5;

    public override SpecialData.Type type { get { return SpecialData.Type.HeavyRedRainOfBerlin; } }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return SpSetting.BossWeakHit.False;
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }

    public override bool GetDelayFlg()
    {
        return true;
    }

    public override bool GetComboFlg()
    {
        return true;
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
        SeqBattle.Instance.PhaseSP_HeavyRedRainOfBerlin();
    }

    public override int multiTargetMaxCount
    {
        get { return 20; }
    }

    /// <summary>
    /// False here, even though GetDelayFlg returns true for this skill.
    /// </summary>
    public override bool isReturnToHitTargetOnDelay
    {
        get { return false; }
    }
}
