/// <summary>
/// Defines the MeteorPushka2 special's constant settings: Decision weak-hit handling, BLOW
/// knockout, direction targeting, and no delay or combo. It runs through the input path, starting
/// its phase and relaying arrow calls on the SeqBattle singleton.
/// </summary>
public class SpMeteorPushka2 : SingleSpSetting
{
    /// <summary>
    /// Thirty hits, the highest count among these specials.
    /// </summary>
    readonly shielded_int _skillHitNum = 30;

    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.MeteorPushka2; }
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
    /// <summary>
    /// AFT cut-in, also used by BenkiNagashi and JuukiRakubanKuzushi.
    /// </summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.AFT;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseMeteorPushka2Start();
    }
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.MeteorPushka2SkillArrow(_firstFlag);
    }
}
