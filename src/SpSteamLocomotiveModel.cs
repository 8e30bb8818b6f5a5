/*
 * Provides constant parameters for one special move: ten hits, Decision weak-hit handling, a DOWN
 * knockout, MED cut-in and direction targeting. Play is input-driven. InputSkillExecBranch opens
 * the move's SeqBattle start phase, and InputSkillArrow relays each arrow input together with its
 * first-input flag.
 */
using Niku.Models.Data;


/// <summary>
/// ファイナルエッジ SP スチームロコモーティブモデル
/// </summary>
public class SpSteamLocomotiveModel : SingleSpSetting {
    public override SpecialData.Type type {
        get {
            return SpecialData.Type.SteamLocomotiveModel;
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


    public override void InputSkillExecBranch() {
        SeqBattle.Instance.PhaseSteamLocomotiveModelStart();
    }

    /// <summary>
    /// Forwards _firstFlag as received; this class keeps no record of earlier arrows.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag) {
        SeqBattle.Instance.SteamLocomotiveModelSkillArrow(_firstFlag);
    }
}
