/*
 * Settings for three specials: CurfBranding, CalfBrandingMk2 and TyrantStormDrop. They share the
 * same values apart from type: 3 hits, boss weak hit forced False, BLOW KO, delay and combo both
 * on, cut-in AFT and DIRECTION targeting. All three send skill execution to
 * SeqBattle.PhaseSP_Culf.
 */
using System;

using Niku.Models.Data;


public class SpCurfBranding : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 3;
    
    public override SpecialData.Type type { get { return SpecialData.Type.CurfBranding; } }
    public override int GetSkillHitNum() { return (int)this._skillHitNum; }
    /// <summary>
    /// False forces the weak-point result off, rather than leaving it to Decision as the 10-hit
    /// moves do.
    /// </summary>
    public override BossWeakHit GetSkillBossWeakHit() { return BossWeakHit.False; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; }
    /// <summary>
    /// Unlike the buster and guillotine settings, these moves turn on both the delay flag and the
    /// combo flag.
    /// </summary>
    public override bool GetDelayFlg() { return true; }
    public override bool GetComboFlg() { return true; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.AFT; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.DIRECTION; }
    public override void SkillExecBranch() { SeqBattle.Instance.PhaseSP_Culf(); }
}

public class SpCalfBrandingMk2 : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 3;
    
    public override SpecialData.Type type { get { return SpecialData.Type.CalfBrandingMk2; } }
    public override int GetSkillHitNum() { return (int)this._skillHitNum; }
    public override BossWeakHit GetSkillBossWeakHit() { return BossWeakHit.False; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; }
    public override bool GetDelayFlg() { return true; }
    public override bool GetComboFlg() { return true; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.AFT; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.DIRECTION; }
    /// <summary>
    /// The Mk2 variant and TyrantStormDrop start the same PhaseSP_Culf as CurfBranding.
    /// </summary>
    public override void SkillExecBranch() { SeqBattle.Instance.PhaseSP_Culf(); }
}

public class SpTyrantStormDrop : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 3;
    
    public override SpecialData.Type type { get { return SpecialData.Type.TyrantStormDrop; } }
    public override int GetSkillHitNum() { return (int)this._skillHitNum; }
    public override BossWeakHit GetSkillBossWeakHit() { return BossWeakHit.False; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; }
    public override bool GetDelayFlg() { return true; }
    public override bool GetComboFlg() { return true; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.AFT; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.DIRECTION; }
    public override void SkillExecBranch() { SeqBattle.Instance.PhaseSP_Culf(); }
}
