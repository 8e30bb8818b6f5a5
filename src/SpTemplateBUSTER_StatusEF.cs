/*
 * Settings for two specials, GauronsenDrop and BattleShipSync, which differ only in type. Both use
 * 10 hits, boss weak hit by Decision, DOWN KO, no delay or combo, cut-in AFT and DIRECTION
 * targeting. Both route skill execution to SeqBattle.PhaseSP_BUSTER, the same phase KinnikuBuster
 * uses.
 */
using System;
using Niku.Models.Data;

public class SpGauronsenDrop : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 10;

    public override SpecialData.Type type { get { return SpecialData.Type.GauronsenDrop; } }
    
    /// <summary>
    /// The shielded_int field is converted to int on each call, so the hit count reported is 10.
    /// </summary>
    public override int GetSkillHitNum() { return (int)this._skillHitNum; }
    public override BossWeakHit GetSkillBossWeakHit() { return BossWeakHit.Decision; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    public override bool GetDelayFlg() { return false; }
    public override bool GetComboFlg() { return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.AFT; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.DIRECTION; }
    public override void SkillExecBranch() { SeqBattle.Instance.PhaseSP_BUSTER(); }
}

public class SpBattleShipSync : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 10;

    public override SpecialData.Type type { get { return SpecialData.Type.BattleShipSync; } }
    
    public override int GetSkillHitNum() { return (int)this._skillHitNum; }
    public override BossWeakHit GetSkillBossWeakHit() { return BossWeakHit.Decision; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    public override bool GetDelayFlg() { return false; }
    public override bool GetComboFlg() { return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.AFT; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.DIRECTION; }
    public override void SkillExecBranch() { SeqBattle.Instance.PhaseSP_BUSTER(); }
}
