/*
 * Describes one special move with constant overrides: 25 hits, a False boss weak hit, a BLOW
 * knockout, MED cut-in timing and TARGET1 targeting, with delay and combo both off. Input start
 * and skill arrow are forwarded to SeqBattle, and debug overrides set an onomatopoeia id and the
 * fall flag.
 */
using UnityEngine;

public class SpSavannahPunch : SingleSpSetting
{
    /// <summary>
    /// 25 is higher than any other hit count set by these Sp classes; GetSkillHitNum casts it to
    /// int.
    /// </summary>
    private readonly shielded_int _skillHitNum = 25;

    public override Niku.Models.Data.SpecialData.Type type
    {
        get
        {
            return Niku.Models.Data.SpecialData.Type.SavannahPunch;
        }
    }
    
    public override int GetSkillHitNum()
    {
        return (int)_skillHitNum;
    }
    
    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.False;
    }
    
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.BLOW;
    }
    
    public override bool GetDelayFlg()
    {
        return false;
    }
    
    public override bool GetComboFlg()
    {
        return false;
    }
    
    public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        return NIKU_ENUMS.SKLCUTTM.MED;
    }
    
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }
    
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseSavannahPunchStart();
    }
    
    /// <summary>
    /// _firstFlag goes to SeqBattle as given. This class never reads it.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.SavannahPunchSkillArrow(_firstFlag);
    }
    
    //--------------------------
    public override int debugOnomatopoeiaId { get { return 9; } }    // ドガット
    public override bool debugFallFlag { get { return false; } }     // 吹っ飛びフラグ
}
