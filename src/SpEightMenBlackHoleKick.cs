/// <summary>
/// 8-MEN・ブラックホールキック
/// </summary>
public class SpEightMenBlackHoleKick : SingleSpSetting
{
    /// <summary>
    /// Two hits per use.
    /// </summary>
    readonly shielded_int _skillHitNum = 2;

    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.EightMenBlackHoleKick; }
    }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }
    /// <summary>
    /// Returns False, where several other specials here return Decision or True.
    /// </summary>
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
    /// <summary>
    /// TARGET1 targeting, unlike the DIRECTION value most specials in this group return.
    /// </summary>
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }
    /// <summary>
    /// Starts the phase through the input path on the SeqBattle singleton.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseBlackStart();
    }
    /// <summary>
    /// Forwards the first-call flag unchanged to BlackHoleKickSkillArrow.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.BlackHoleKickSkillArrow(_firstFlag);
    }
}
