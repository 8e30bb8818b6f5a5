/*
 * Supplies constant parameters for one special move: ten hits, BossWeakHit.False, a DOWN knockout,
 * AFT cut-in and TARGET1 targeting. Input-driven play starts from a SeqBattle branch-phase method.
 * Every arrow input, with its first-input flag, goes to this move's arrow handler, and
 * SkillExecBranch is left to the base class.
 */
using Niku.Models.Data;


/// <summary>
/// 牙豪の影 SP 時来嵐ドライバー
/// </summary>
public class SpJikiArashiDriver : SingleSpSetting {
    public override SpecialData.Type type {
        get {
            return SpecialData.Type.JikiArashiDriver;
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
        return false;
    }

    /// コンボ中断されるか
    public override bool GetComboFlg() {
        return false;
    }

    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.AFT; }

    public override NIKU_ENUMS.SKLTARGET GetTargetType() {
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }


    /// <summary>
    /// Calls a branch-phase entry point rather than a phase-start method and passes no arguments.
    /// </summary>
    public override void InputSkillExecBranch() {
        SeqBattle.Instance.BranchPhaseJikiArashiDriverStart();
    }

    public override void InputSkillArrow(bool _firstFlag) {
        SeqBattle.Instance.JikiArashiDriverSkillArrow(_firstFlag);
    }
}
