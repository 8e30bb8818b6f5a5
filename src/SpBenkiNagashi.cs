/// <summary>
/// Describes the BenkiNagashi special with constants: ten hits, Decision weak-hit handling, DOWN
/// knockout, direction targeting, and no delay or combo.
/// </summary>
public class SpBenkiNagashi : SingleSpSetting
{
    readonly shielded_int _skillHitNum = 10;

    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.BenkiNagashi; }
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
    /// AFT cut-in timing; among these settings only this one, JuukiRakubanKuzushi and MeteorPushka2
    /// use AFT.
    /// </summary>
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.AFT;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    /// <summary>
    /// Execution is delegated to PhaseSP_Benki on the shared SeqBattle singleton.
    /// </summary>
    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_Benki();
    }
}
