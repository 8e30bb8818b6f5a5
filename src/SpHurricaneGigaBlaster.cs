/*
 * Provides constant parameters for one special move: twenty hits, BossWeakHit.False, a BLOW
 * knockout, AFT cut-in and TARGET1 targeting. Play is input-driven. InputSkillExecBranch starts
 * the move's SeqBattle phase, and InputSkillArrow forwards each arrow input with its first flag.
 */
using Niku.Models.Data;


/// <summary>
/// ザ・ウィザード SP ハリケーンギガブラスター
/// </summary>
public class SpHurricaneGigaBlaster : SingleSpSetting {
    public override SpecialData.Type type {
        get {
            return SpecialData.Type.HurricaneGigaBlaster;
        }
    }

    /// <summary>
    /// Readonly, so every call to GetSkillHitNum yields 20 after the cast from shielded_int.
    /// </summary>
    readonly shielded_int _skillHitNum = (shielded_int)20;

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

    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.AFT; }

    public override NIKU_ENUMS.SKLTARGET GetTargetType() {
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }


    public override void InputSkillExecBranch() {
        SeqBattle.Instance.PhaseHurricaneGigaBlasterStart();
    }

    public override void InputSkillArrow(bool _firstFlag) {
        SeqBattle.Instance.HurricaneGigaBlasterSkillArrow(_firstFlag);
    }
}
