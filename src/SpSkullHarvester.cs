/*
 * Sets fixed values for a multi-target special skill. Delay and combo are allowed, up to 20
 * targets can be hit, and it does not return to the hit target on delay. SkillExecBranch starts
 * its sequence, and two debug hooks return fixed values.
 */
using Niku.Models.Data;

public class SpSkullHarvester : SingleSpSetting
{
    /// <summary>
    /// Eight hits. This count is separate from the 20-target limit in multiTargetMaxCount.
    /// </summary>
    readonly shielded_int _skillHitNum = 8;

    public override SpecialData.Type type { get { return SpecialData.Type.SkullHarvester; } }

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
        return true;
    }

    public override bool GetComboFlg()
    {
        return true;
    }



    public override int multiTargetMaxCount
    {
        get { return 20; }
    }

    /// <summary>
    /// False here, even though GetDelayFlg returns true.
    /// </summary>
    public override bool isReturnToHitTargetOnDelay
    {
        get { return false; }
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
        //シーケンス処理
        SeqBattle.Instance.PhaseSkullHarvesterStart();
    }

    public override bool debugFallFlag
    {
        get { return false; }
    }

    public override int debugOnomatopoeiaId
    {
        get { return 27; }
    }
}
