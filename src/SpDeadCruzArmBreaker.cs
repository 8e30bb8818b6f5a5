/*
 * Supplies constant battle parameters for one special move: twenty hits, Decision weak-hit
 * handling, a DOWN knockout, MED cut-in and direction targeting. SkillExecBranch runs the move by
 * calling its own SeqBattle phase. Only _skillHitNum is stored; every other answer is a literal.
 */
using Niku.Models.Data;


/// <summary>
/// スプレンディッドカーニバル SP デッドクルゼアームブレーカー
/// </summary>
public class SpDeadCruzArmBreaker : SingleSpSetting {
    public override SpecialData.Type type {
        get {
            return SpecialData.Type.DeadCruzArmBreaker;
        }
    }

    /// <summary>
    /// Stored as a shielded_int and cast to int on read; being readonly, the count stays 20 on
    /// every call.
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

    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }

    public override NIKU_ENUMS.SKLTARGET GetTargetType() {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }


    public override void SkillExecBranch() {
        SeqBattle.Instance.PhaseSP_DeadCruzArmBreaker();
    }
}
