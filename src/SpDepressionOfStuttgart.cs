/*
 * Gives fixed battle parameters for one special move: ten hits, Decision weak-hit handling, a DOWN
 * knockout, MED cut-in and direction targeting. SkillExecBranch starts the move through its own
 * SeqBattle phase. No input handlers are overridden, so the base-class behaviour applies to them.
 */
using Niku.Models.Data;


/// <summary>
/// ファイナルエッジ SP シュトゥットガルトの憂鬱
/// </summary>
public class SpDepressionOfStuttgart : SingleSpSetting {
    public override SpecialData.Type type {
        get {
            return SpecialData.Type.DepressionOfStuttgart;
        }
    }

    readonly shielded_int _skillHitNum = (shielded_int)10;

    public override int GetSkillHitNum() {
        return (int)_skillHitNum;
    }

    public override SpSetting.BossWeakHit GetSkillBossWeakHit() {
        return SpSetting.BossWeakHit.Decision;
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }

    /// 遅いか
    public override bool GetDelayFlg() {
        return false;
    }

    /// コンボ中断されるか
    public override bool GetComboFlg() {
        return false;
    }

    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }

    public override NIKU_ENUMS.SKLTARGET GetTargetType() {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    /// <summary>
    /// Called with no arguments; all sequencing for this move happens inside SeqBattle.
    /// </summary>
    public override void SkillExecBranch() {
        SeqBattle.Instance.PhaseDepressionOfStuttgartStart();
    }
}
