/*
 * Provides constant parameters for one special move: ten hits, BossWeakHit.False, a BLOW knockout,
 * TOP cut-in and direction targeting. The move is driven by input: InputSkillExecBranch opens its
 * SeqBattle start phase, and InputSkillArrow relays each arrow input. SkillExecBranch is not
 * overridden.
 */
using Niku.Models.Data;


/// <summary>
/// ファイナルエッジ SP ファイヤーブレス
/// </summary>
public class SpFireBreath : SingleSpSetting {
    public override SpecialData.Type type {
        get {
            return SpecialData.Type.FireBreath;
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

    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.TOP; }

    public override NIKU_ENUMS.SKLTARGET GetTargetType() {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }


    public override void InputSkillExecBranch() {
        SeqBattle.Instance.PhaseFireBreathStart();
    }

    /// <summary>
    /// _firstFlag passes through untouched; telling the first arrow from later ones is left to
    /// SeqBattle.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag) {
        SeqBattle.Instance.FireBreathSkillArrow(_firstFlag);
    }
}
