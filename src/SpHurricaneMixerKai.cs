/*
 * Gives fixed battle parameters for one special move: ten hits, BossWeakHit.False, a DOWN
 * knockout, TOP cut-in and TARGET1 targeting. The move runs through input: the start call and each
 * arrow input go to SeqBattle handlers for this move. No state besides the hit count is kept
 * between calls.
 */
using Niku.Models.Data;


/// <summary>
/// メドウ SP ハリケーンミキサー改
/// </summary>
public class SpHurricaneMixerKai : SingleSpSetting {
    public override SpecialData.Type type {
        get {
            return SpecialData.Type.HurricaneMixerKai;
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

    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.TOP; }

    public override NIKU_ENUMS.SKLTARGET GetTargetType() {
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }


    public override void InputSkillExecBranch() {
        SeqBattle.Instance.PhaseHurricaneKaiStart();
    }

    /// <summary>
    /// The flag is not inspected here; SeqBattle decides what the first arrow does.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag) {
        SeqBattle.Instance.HurricaneKaiSkillArrow(_firstFlag);
    }
}
