/// <summary>
/// Sets the HellRevelation special's fixed parameters (five hits, False weak-hit handling, BLOW
/// knockout, TOP cut-in, direction targeting, no delay or combo) and drives it through SeqBattle's
/// input path. InputSkillExecBranch starts the phase and InputSkillArrow passes the arrow flag on;
/// neither keeps state here.
/// </summary>
public class SpHellRevelation : SingleSpSetting
{
    readonly shielded_int _skillHitNum = 5;

    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.HellRevelation; }
    }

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
        return NIKU_ENUMS.SKLCUTTM.TOP;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseSPHellRevelationStart();
    }
    /// <summary>
    /// Calls HellRevelationStartSkillArrow, whose name carries Start, unlike the other arrow
    /// methods.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.HellRevelationStartSkillArrow(_firstFlag);
    }
}
