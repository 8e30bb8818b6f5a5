public class SpTempleRubbleBreakdown : SingleSpSetting
{
    readonly shielded_int _skillHitNum = 1;


    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.TempleRubbleBreakdown; }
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
        SeqBattle.Instance.PhaseTempleRubbleBreakdown();
    }

    #region debug
#if ENV_DEV
    public override int debugOnomatopoeiaId
    {
        get
        {
            return 29;
        }
    }
#endif
    #endregion
}
