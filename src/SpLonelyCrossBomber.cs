/// <summary>
/// Configures the LonelyCrossBomber special with constants: ten hits, False weak-hit handling, BLOW
/// knockout, TOP cut-in, direction targeting, and no delay or combo. Execution uses the input path,
/// with InputSkillExecBranch starting the phase on SeqBattle and InputSkillArrow relaying the arrow
/// flag.
/// </summary>
public class SpLonelyCrossBomber : SingleSpSetting
{
    readonly shielded_int _skillHitNum = 10;

    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.LonelyCrossBomber; }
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
        SeqBattle.Instance.PhaseLonelyCrossBomberStart();
    }
    /// <summary>
    /// The flag reaches LonelyCrossBomberSkillArrow as given; nothing here reads or stores it.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.LonelyCrossBomberSkillArrow(_firstFlag);
    }
}
