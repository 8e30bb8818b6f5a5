/*
 * Describes one special move as fixed battle parameters: twenty hits, Decision weak-hit handling,
 * a DOWN knockout, MED cut-in and direction targeting, each returned as a constant.
 * SkillExecBranch hands execution to the SeqBattle singleton. The subclass keeps all of these
 * answers and changes only the reported type, so both moves run through the same battle phase.
 */
using Niku.Models.Data;


/// <summary>
/// 夜叉将軍 SP 大雪山おとし
/// </summary>
public class SpDaisetsuzanOtoshi : SingleSpSetting {
    public override SpecialData.Type type {
        get {
            return SpecialData.Type.DaisetsuzanOtoshi;
        }
    }

    /// <summary>
    /// The count is held as a shielded_int and cast back to int on each read; because it is
    /// readonly, it stays 20 for the life of the instance.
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
        SeqBattle.Instance.PhaseSP_DaisetsuzanOtoshi();
    }
}


/// <summary>
/// 夜叉将軍 SP 地獄大雪山おとし
/// </summary>
public class SpHellJigokuDaisetsuzanOtoshi : SpDaisetsuzanOtoshi {
    /// <summary>
    /// Only the type differs; the hit count, flags, cut-in, targeting and execution phase all come
    /// unchanged from SpDaisetsuzanOtoshi.
    /// </summary>
    public override SpecialData.Type type {
        get {
            return SpecialData.Type.JigokuDaisetsuzanOtoshi;
        }
    }
}
