/*
 * Gives fixed parameters for one special move: five hits, BossWeakHit.False, a BLOW knockout, TOP
 * cut-in and direction targeting. It starts through InputSkillExecBranch but overrides no arrow
 * handler, so InputSkillArrow keeps whatever SingleSpSetting defines.
 */
using Niku.Models.Data;


/// <summary>
/// 牙豪の影 SP テキサスツイスター
/// </summary>
public class SpTexasTwister : SingleSpSetting {
    public override SpecialData.Type type {
        get {
            return SpecialData.Type.TexasTwister;
        }
    }

    /// <summary>
    /// Five hits, cast from shielded_int on each read.
    /// </summary>
    readonly shielded_int _skillHitNum = (shielded_int)5;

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
        SeqBattle.Instance.PhaseTexasTwisterStart();
    }
}
