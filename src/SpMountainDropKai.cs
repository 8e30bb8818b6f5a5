/*
 * Supplies fixed parameters for one special move: ten hits, BossWeakHit.False, a DOWN knockout,
 * MED cut-in and TARGET1 targeting. Input-driven play enters a SeqBattle start phase that
 * SpGaonRide also calls. Arrow input goes to a handler specific to this move.
 */
using Niku.Models.Data;


/// <summary>
/// メドウ SP マウンテンドロップ改
/// </summary>
public class SpMountainDropKai : SingleSpSetting {
    public override SpecialData.Type type {
        get {
            // Reports MountainDrop2, the same name carried by the arrow handler used below.
            return SpecialData.Type.MountainDrop2;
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

    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.MED; }

    public override NIKU_ENUMS.SKLTARGET GetTargetType() {
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }


    public override void InputSkillExecBranch() {
        SeqBattle.Instance.PhaseSP_MountainDropKai_Start();
    }

    public override void InputSkillArrow(bool _firstFlag) {
        SeqBattle.Instance.MountainDrop2SkillArrow(_firstFlag);
    }
}
