/*
 * Gives constant battle parameters for one special move: a single hit, Decision weak-hit handling,
 * a DOWN knockout, MED cut-in and direction targeting. SkillExecBranch launches it through a
 * SeqBattle start phase. Nothing is computed; each getter returns the same value on every call.
 */
using Niku.Models.Data;


/// <summary>
/// スプレンディッドカーニバル SP エルボーラッシュ
/// </summary>
public class SpElbowRush : SingleSpSetting {
    public override SpecialData.Type type {
        get {
            return SpecialData.Type.ElbowRush;
        }
    }

    /// <summary>
    /// A count of one, which GetSkillHitNum returns after casting from shielded_int.
    /// </summary>
    readonly shielded_int _skillHitNum = (shielded_int)1;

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
        SeqBattle.Instance.PhaseSP_ElbowRush_Start();
    }
}
