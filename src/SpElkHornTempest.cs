/*
 * Supplies fixed parameters for one special move: ten hits, BossWeakHit.False, a BLOW knockout,
 * MED cut-in and direction targeting. Execution goes straight from SkillExecBranch to a SeqBattle
 * phase. No input callbacks are overridden, so those come from SingleSpSetting.
 */
using Niku.Models.Data;


/// <summary>
/// ハルモニア SP エルクホーンテンペスト
/// </summary>
public class SpElkHornTempest : SingleSpSetting {
    public override SpecialData.Type type {
        get {
            return SpecialData.Type.ElkHornTempest;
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


    /// <summary>
    /// Delegates wholly to SeqBattle.Instance; this class adds no checks before the call.
    /// </summary>
    public override void SkillExecBranch() {
        SeqBattle.Instance.PhaseSP_ElkHornTempest();
    }
}
