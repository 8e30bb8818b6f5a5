/// <summary>
/// Defines the AssaultDriver special as a set of constant answers to the SingleSpSetting queries:
/// twenty hits, Decision weak-hit handling, DOWN knockout, medium cut-in, direction targeting, and
/// no delay or combo.
/// </summary>
public class SpAssaultDriver : SingleSpSetting
{
    readonly shielded_int _skillHitNum = 20;

    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.AssaultDriver; }
    }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return SpSetting.BossWeakHit.Decision;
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
    /// Runs the special by calling straight into SeqBattle.Instance; this class keeps no state of
    /// its own beyond the hit count.
    /// </summary>
    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_AssaultDriver();
    }
}
