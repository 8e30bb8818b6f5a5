/// <summary>
/// Supplies fixed battle settings for the ThreeDimensionCrush special: ten hits, Decision weak-hit
/// handling, DOWN knockout, medium cut-in timing, direction targeting, and no delay or combo. Every
/// getter returns a constant, and SkillExecBranch hands execution to the SeqBattle singleton.
/// </summary>
public class Sp3DCrush : SingleSpSetting
{
    /// <summary>
    /// Hit count returned by GetSkillHitNum, converted implicitly from shielded_int to int.
    /// </summary>
    readonly shielded_int _skillHitNum = 10;
    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.ThreeDimensionCrush; }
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
    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_3DCrush();
    }
}
