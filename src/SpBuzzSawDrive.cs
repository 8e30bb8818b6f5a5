/// <summary>
/// Holds the BuzzSawDrive special's constant settings: Decision weak-hit handling, BLOW knockout,
/// medium cut-in, direction targeting, and no delay or combo. SkillExecBranch starts its battle
/// phase on SeqBattle.
/// </summary>
public class SpBuzzSawDrive : SingleSpSetting
{
    /// <summary>
    /// Twenty-seven hits, the largest count among these specials after MeteorPushka2's thirty.
    /// </summary>
    readonly shielded_int _skillHitNum = 27;

    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.BuzzSawDrive; }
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
        return NIKU_ENUMS.SKLCUTTM.MED;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
        
    }
    /// <summary>
    /// Overrides SkillExecBranch, not InputSkillExecBranch or InputSkillArrow.
    /// </summary>
    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_BuzzSawDrive();
    }
}
