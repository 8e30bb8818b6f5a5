/// <summary>
/// Holds constant settings for the WoolyHell special: one hit, False weak-hit handling, BLOW
/// knockout, medium cut-in, direction targeting, and no delay or combo. It goes through the input
/// path, starting the PhaseWoolyHell phase and relaying arrow calls on the SeqBattle singleton.
/// </summary>
public class SpWoolyHell : SingleSpSetting
{
    readonly shielded_int _skillHitNum = 1;

    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.WoolyHell; }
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
        return NIKU_ENUMS.SKLCUTTM.MED;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseWoolyHell();
    }
    /// <summary>
    /// The flag is passed unchanged to SeqBattle.WoolHellSkillArrow.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.WoolHellSkillArrow(_firstFlag);
    }
}
