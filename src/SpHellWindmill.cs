/*
 * Sets fixed values for a special skill with only three hits and the AFT cut-in timing.
 * SkillExecBranch starts its sequence on SeqBattle, and a debug hook returns the fixed id 18.
 */
using Niku.Models.Data;

public class SpHellWindmill : SingleSpSetting
{
    /// <summary>
    /// Three hits, kept as a shielded_int and read back as an int.
    /// </summary>
    readonly shielded_int _skillHitNum = 3;

    public override SpecialData.Type type { get { return SpecialData.Type.HellWindmill; } }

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
        return NIKU_ENUMS.SKLCUTTM.AFT;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    public override void SkillExecBranch()
    {
        //シーケンス処理
        SeqBattle.Instance.PhaseSPHellWindmill();
    }

    public override int debugOnomatopoeiaId { get { return 18; } }
}
