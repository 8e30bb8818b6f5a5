/*
 * Sets fixed values for a special skill with twenty hits and BLOW knockout. SkillExecBranch starts
 * its sequence on SeqBattle. Every getter returns a constant, so the results are the same on each
 * call.
 */
using Niku.Models.Data;

public class SpKillerCoilHeadAttack : SingleSpSetting
{
    readonly shielded_int _skillHitNum = 20;

    public override SpecialData.Type type { get { return SpecialData.Type.KillerCoilHeadAttack; } }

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
        // Uses BLOW, not DOWN, as the boss knockout type.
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
        return NIKU_ENUMS.SKLCUTTM.AFT;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    public override void SkillExecBranch()
    {
        //シーケンス処理
        SeqBattle.Instance.PhaseSP_KillerCoilHeadAttack();
    }
}
