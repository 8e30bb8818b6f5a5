/*
 * Settings for HellGuillotine and its Kai variant. Both use 10 hits, boss weak hit by Decision,
 * DOWN KO, no delay or combo, cut-in AFT and DIRECTION targeting. They differ in type and in the
 * battle phase they start.
 */
using System;
using Niku.Models.Data;

public class SpHellGuillotine : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 10;

    public override SpecialData.Type type { get { return SpecialData.Type.HellGuillotine; } }
    
    public override int GetSkillHitNum() { return (int)this._skillHitNum; }
    public override BossWeakHit GetSkillBossWeakHit() { return BossWeakHit.Decision; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    public override bool GetDelayFlg() { return false; }
    public override bool GetComboFlg() { return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.AFT; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.DIRECTION; }
    /// <summary>
    /// The plain HellGuillotine shares PhaseSP_BUSTER with the buster-type moves.
    /// </summary>
    public override void SkillExecBranch() { SeqBattle.Instance.PhaseSP_BUSTER();}
}

public class SpHellGuillotineKai : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 10;

    public override SpecialData.Type type { get { return SpecialData.Type.HellGuillotineKai; } }
    
    public override int GetSkillHitNum() { return (int)this._skillHitNum; }
    public override BossWeakHit GetSkillBossWeakHit() { return BossWeakHit.Decision; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    public override bool GetDelayFlg() { return false; }
    public override bool GetComboFlg() { return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.AFT; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.DIRECTION; }
    /// <summary>
    /// The Kai variant is the one that gets its own phase, PhaseSP_HellGuillotineKai.
    /// </summary>
    public override void SkillExecBranch() { SeqBattle.Instance.PhaseSP_HellGuillotineKai(); }
}
