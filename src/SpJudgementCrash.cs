/*
 * Holds constant battle parameters for one special move: twenty hits, Decision weak-hit handling,
 * a DOWN knockout, AFT cut-in and direction targeting. SkillExecBranch runs it directly through a
 * SeqBattle phase. No input callbacks are overridden.
 */
using Niku.Models.Data;


/// <summary>
/// スプレンディッドカーニバル SP ジャッジメントクラッシュ
/// </summary>
public class SpJudgementCrash : SingleSpSetting {
    public override SpecialData.Type type {
        get {
            return SpecialData.Type.JudgementCrash;
        }
    }

    /// <summary>
    /// Cast to int on every read; readonly keeps it at 20 after construction.
    /// </summary>
    readonly shielded_int _skillHitNum = (shielded_int)20;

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

    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.AFT; }

    public override NIKU_ENUMS.SKLTARGET GetTargetType() {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    public override void SkillExecBranch() {
        SeqBattle.Instance.PhaseSP_JudgementCrash();
    }
}
