/*
 * Fixed settings for the KinnikuBuster special: 10 hits, boss weak hit by Decision, DOWN KO, no
 * delay or combo, cut-in AFT and DIRECTION targeting. SkillExecBranch calls
 * SeqBattle.PhaseSP_BUSTER in place of DefaultSkillBranch.
 */
using Niku.Models.Data;


public class SpKinnikuBuster : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 10;

    public override SpecialData.Type type { get { return SpecialData.Type.KinnikuBuster; } }
    
    public override int GetSkillHitNum() { return (int)this._skillHitNum; }
    public override BossWeakHit GetSkillBossWeakHit() { return BossWeakHit.Decision; }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType() { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    public override bool GetDelayFlg() { return false; }
    public override bool GetComboFlg() { return false; }
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM() { return NIKU_ENUMS.SKLCUTTM.AFT; }
    public override NIKU_ENUMS.SKLTARGET GetTargetType() { return NIKU_ENUMS.SKLTARGET.DIRECTION; }
    public override void SkillExecBranch() { SeqBattle.Instance.PhaseSP_BUSTER(); }
}
