/// <summary>
/// Gives the DevilTomboy special fixed settings: one hit, Decision weak-hit handling, BLOW
/// knockout, TOP cut-in, direction targeting, and no delay or combo.
/// </summary>
public class SpDevilTomboy : SingleSpSetting
{
    /// <summary>
    /// Only one hit is reported by GetSkillHitNum.
    /// </summary>
    readonly shielded_int _skillHitNum = 1;

    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.DevilTomboy; }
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
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.TOP;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    /// <summary>
    /// Uses the input path but calls SeqBattle.PhaseSkill04Start rather than a phase named after
    /// the special, and there is no InputSkillArrow override.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseSkill04Start();
    }
}
