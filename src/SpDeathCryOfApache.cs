/*
 * Supplies constant parameters for one special move: ten hits, BossWeakHit.False, a BLOW knockout,
 * TOP cut-in and direction targeting. Instead of SkillExecBranch, it overrides the input pair. The
 * start call and each arrow input go to SeqBattle methods specific to this move.
 */
using Niku.Models.Data;


/// <summary>
/// ハルモニア SP デスクライオブアパッチェ
/// </summary>
public class SpDeathCryOfApache : SingleSpSetting {
    public override SpecialData.Type type {
        get {
            return SpecialData.Type.DeathCryOfApache;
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
        SeqBattle.Instance.PhaseDeathCryOfApacheStart();
    }

    /// <summary>
    /// Forwards _firstFlag unchanged and leaves the handling of the first input to SeqBattle.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag) {
        SeqBattle.Instance.DeathCryOfApacheSkillArrow(_firstFlag);
    }
}
