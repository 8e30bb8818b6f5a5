/*
 * Gives fixed battle parameters for one special move: ten hits, BossWeakHit.False, a DOWN
 * knockout, TOP cut-in and TARGET1 targeting. The move runs through input callbacks.
 * InputSkillExecBranch enters a SeqBattle branch-phase start, and InputSkillArrow relays every
 * arrow input along with its first-input flag.
 */
using Niku.Models.Data;


public class SpHaitenDengakusashi : SingleSpSetting {
    public override SpecialData.Type type {
        get {
            return SpecialData.Type.HaitenDengakusashi;
        }
    }

    /// <summary>
    /// Ten hits, read back through an explicit cast from shielded_int.
    /// </summary>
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

    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.TOP; }

    public override NIKU_ENUMS.SKLTARGET GetTargetType() {
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }


    public override void InputSkillExecBranch() {
        SeqBattle.Instance.BranchPhaseHaitenDengakusashiStart();
    }

    public override void InputSkillArrow(bool _firstFlag) {
        SeqBattle.Instance.HaitenDengakusashiSkillArrow(_firstFlag);
    }
}
