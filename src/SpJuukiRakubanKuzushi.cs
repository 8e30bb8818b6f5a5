/// <summary>
/// Supplies constant settings for the JuukiRakubanKuzushi special: twenty hits, Decision weak-hit
/// handling, DOWN knockout, direction targeting, and no delay or combo. SkillExecBranch delegates
/// execution to SeqBattle.
/// </summary>
public class SpJuukiRakubanKuzushi: SingleSpSetting
{
    /// <summary>
    /// Same twenty-hit count as AssaultDriver.
    /// </summary>
    readonly shielded_int _skillHitNum = 20;

    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.JuukiRakubanKuzushi; }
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
    /// <summary>
    /// AFT cut-in timing, shared only with BenkiNagashi and MeteorPushka2 among these specials.
    /// </summary>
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
        SeqBattle.Instance.PhaseSP_JuukiRakubanKuzushi();
    }
}
