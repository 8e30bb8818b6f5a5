/*
 * Gives constant parameters for one special move: ten hits, Decision weak-hit handling, a BLOW
 * knockout, MED cut-in and direction targeting. SkillExecBranch starts the move's SeqBattle phase
 * directly. No input callbacks are overridden, and the object holds nothing but its readonly hit
 * count.
 */
using Niku.Models.Data;


/// <summary>
/// ザ・ウィザード SP スプリングサイクロン
/// </summary>
public class SpSpringCyclone : SingleSpSetting {
    public override SpecialData.Type type {
        get {
            return SpecialData.Type.SpringCyclone;
        }
    }

    /// <summary>
    /// Returned through an explicit cast from shielded_int.
    /// </summary>
    readonly shielded_int _skillHitNum = (shielded_int)10;

    public override int GetSkillHitNum() {
        return (int)_skillHitNum;
    }

    public override SpSetting.BossWeakHit GetSkillBossWeakHit() {
        return SpSetting.BossWeakHit.Decision;
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() {
        return NIKU_ENUMS.BOSS_KO_TYPE.BLOW;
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

    public override void SkillExecBranch() {
        SeqBattle.Instance.PhaseSP_SpringCyclone();
    }
}
