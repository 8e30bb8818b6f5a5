/*
 * Supplies constant parameters for one special move: five hits, BossWeakHit.False, a DOWN
 * knockout, MED cut-in and TARGET1 targeting. The move is input-driven: it starts through
 * InputSkillExecBranch and routes arrow input to its own SeqBattle handler.
 */
using Niku.Models.Data;


/// <summary>
/// ハイタッチクリムゾン SP 我王ライド
/// </summary>
public class SpGaonRide : SingleSpSetting {
    public override SpecialData.Type type {
        get {
            return SpecialData.Type.GaonRide;
        }
    }

    readonly shielded_int _skillHitNum = (shielded_int)5;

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

    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }

    public override NIKU_ENUMS.SKLTARGET GetTargetType() {
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }


    public override void InputSkillExecBranch() {
        // Enters the same start phase that SpMountainDropKai uses; only the arrow handler below is
        // specific to this move.
        SeqBattle.Instance.PhaseSP_MountainDropKai_Start();
    }

    public override void InputSkillArrow(bool _firstFlag) {
        SeqBattle.Instance.GaonRideSkillArrow(_firstFlag);
    }
}
