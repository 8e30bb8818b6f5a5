public class SpFaceFlash1 : SingleSpSetting
{
    readonly shielded_int _skillHitNum = 10;

    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.FaceFlash1; }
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
        return NIKU_ENUMS.SKLCUTTM.TOP;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseFaceFlash1Start();
    }
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.FaceFlash1SkillArrow(_firstFlag);
    }

    #region debug
#if ENV_DEV
    public override int debugOnomatopoeiaId
    {
        get
        {
            return 22;
        }
    }

    public override bool debugFallFlag
    {
        get
        {
            return false;
        }
    }
#endif
    #endregion
}
public class SpFaceFlashReverendSoldier : SingleSpSetting
{
    readonly shielded_int _skillHitNum = 10;

    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.FaceFlashReverendSoldier; }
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
        return NIKU_ENUMS.SKLCUTTM.TOP;
    }
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseFaceFlash1Start();
    }
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.FaceFlash1SkillArrow(_firstFlag);
    }

    #region debug
#if ENV_DEV
    public override int debugOnomatopoeiaId
    {
        get
        {
            return 22;
        }
    }

    public override bool debugFallFlag
    {
        get
        {
            return false;
        }
    }

    public override AddStatusType debugAddStatusType
    {
        get
        {
            return AddStatusType.Stun;
        }
    }

    public override int debugAddStatusTurn
    {
        get
        {
            return 3;
        }
    }
#endif
    #endregion
}
