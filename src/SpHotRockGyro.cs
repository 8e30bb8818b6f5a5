/*
 * Gives the battle code one special move's fixed settings: 20 hits, a Decision boss weak hit, a
 * DOWN knockout, MED cut-in timing and DIRECTION targeting, with delay and combo both off.
 * SkillExecBranch starts the move's SeqBattle phase. Debug overrides are declared ahead of the
 * type property.
 */
using UnityEngine;

public class SpHotRockGyro : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 20;

    //-------------------------- Debug
    public override int debugOnomatopoeiaId { get { return 29; } } // ズビャっ！
    /// <summary>
    /// Sets a debug cut-in effect next to the onomatopoeia id. Both are constants kept apart from
    /// the values the Get methods return.
    /// </summary>
    public override int debugCutinEffect { get { return 5; } }

    public override Niku.Models.Data.SpecialData.Type type
    {
        get
        {
            return Niku.Models.Data.SpecialData.Type.HotRockGyro;
        }
    }
    
    public override int GetSkillHitNum()
    {
        return (int)_skillHitNum;
    }
    
    public override BossWeakHit GetSkillBossWeakHit()
    {
        return BossWeakHit.Decision;
    }
    
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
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
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    
    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseSP_HotRockGyro();
    }
}
