/*
 * Supplies one special move's fixed settings: 5 hits, a Decision boss weak hit, a BLOW knockout,
 * TOP cut-in timing and DIRECTION targeting, with delay and combo both off.
 */
using UnityEngine;

public class SpSandWall : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 5;
    
    public override Niku.Models.Data.SpecialData.Type type
    {
        get
        {
            return Niku.Models.Data.SpecialData.Type.SandWall;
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
        return NIKU_ENUMS.SKLCUTTM.TOP;
    }
    
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    
    /// <summary>
    /// Only the start is overridden; with no InputSkillArrow override, the skill arrow keeps the
    /// SingleSpSetting behaviour.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseSandWallStart();
    }
    
    //--------------------------
    public override int debugOnomatopoeiaId { get { return 23; } } // ズドォン
}
