/// <summary>
/// スカルクロー
/// </summary>
public class SpSkullClaw : SingleSpSetting
{
    readonly shielded_int _skillHitNum = 10;

    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.SkullClaw; }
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
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseSkullClawStart();
    }
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.SkullClawSkillArrow(_firstFlag);
    }
    #region debug
#if ENV_DEV
    public override bool debugFallFlag
    {
        get
        {
            return false;
        }
    }
    public override int debugOnomatopoeiaId
    {
        get
        {
            return 23;
        }
    }
#endif
    #endregion
}
