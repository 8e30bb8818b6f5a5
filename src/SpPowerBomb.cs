/*
 * Holds constant battle parameters for one special move: ten hits, BossWeakHit.False, a DOWN
 * knockout, AFT cut-in and direction targeting. SkillExecBranch runs it through a SeqBattle phase.
 */
using Niku.Models.Data;


/// <summary>
/// ハイタッチクリムゾン SP パワーボム
/// </summary>
public class SpPowerBomb : SingleSpSetting {
    public override SpecialData.Type type {
        get {
            return SpecialData.Type.PowerBomb;
        }
    }

    readonly shielded_int _skillHitNum = (shielded_int)10;

    public override int GetSkillHitNum() {
        return (int)_skillHitNum;
    }

    public override SpSetting.BossWeakHit GetSkillBossWeakHit() {
        return SpSetting.BossWeakHit.False;
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }

    /// 遅いか
    public override bool GetDelayFlg() {
        // True here, where the sibling settings return false for both this flag and the combo flag
        // below.
        return true;
    }

    /// コンボ中断されるか
    public override bool GetComboFlg() {
        // Also true, so the combo flag matches the delay flag for this move.
        return true;
    }

    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.AFT; }

    public override NIKU_ENUMS.SKLTARGET GetTargetType() {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    public override void SkillExecBranch() {
        SeqBattle.Instance.PhaseSP_PowerBomb();
    }
}
