/// <summary>
/// パワフルスイング
/// </summary>
public class SpPowerfulSwing : SingleSpSetting
{
    /// <summary>
    /// Ten hits, read through GetSkillHitNum.
    /// </summary>
    readonly shielded_int _skillHitNum = 10;

    /// <summary>
    /// Maps this setting to the PowerfulSwing entry of SpecialData.Type.
    /// </summary>
    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.PowerfulSwing; }
    }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }
    /// <summary>
    /// Returns True, the only setting in this group that does; the others return Decision or False.
    /// </summary>
    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
    {
        return SpSetting.BossWeakHit.True;
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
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
    /// <summary>
    /// Overrides SkillExecBranch rather than the input-path methods, so execution goes straight to
    /// PhaseSP_PowerfulSwing on SeqBattle.
    /// </summary>
    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_PowerfulSwing();
    }
}
