/*
 * Provides constant parameters for one special move: ten hits, Decision weak-hit handling, a BLOW
 * knockout, TOP cut-in and direction targeting. The move is driven by input. InputSkillExecBranch
 * starts its SeqBattle phase, and each arrow input, with its first-input flag, goes to the move's
 * own handler.
 */
using Niku.Models.Data;


/// <summary>
/// ファイナルエッジ SP メテオプシュカ
/// </summary>
public class SpMeteorPushka : SingleSpSetting {
    public override SpecialData.Type type {
        get {
            return SpecialData.Type.MeteorPushka;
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

    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.TOP; }

    public override NIKU_ENUMS.SKLTARGET GetTargetType() {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }


    public override void InputSkillExecBranch() {
        SeqBattle.Instance.PhaseMeteorPushkaStart();
    }

    /// <summary>
    /// The flag is forwarded as received and is not checked here.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag) {
        SeqBattle.Instance.MeteorPushkaSkillArrow(_firstFlag);
    }
}
