/// <summary>
/// Configures the BoilingSickle special with constant settings (five hits, Decision weak-hit
/// handling, DOWN knockout, TOP cut-in, direction targeting) and routes it through the input path
/// instead of SkillExecBranch. InputSkillExecBranch starts the phase on SeqBattle, and
/// InputSkillArrow forwards arrow requests there too.
/// </summary>
public class SpBoilingSickle : SingleSpSetting
{
    readonly shielded_int _skillHitNum = 5;

    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.BoilingSickle; }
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
        return NIKU_ENUMS.SKLCUTTM.TOP;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseBoilingSickleStart();
    }
    /// <summary>
    /// The first-call flag is passed to SeqBattle unchanged; this class does not track it.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.BoilingSickleSkillArrow(_firstFlag);
    }
}
