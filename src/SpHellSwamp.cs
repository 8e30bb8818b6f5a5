/*
 * Supplies one special move's constants to the battle code: 5 hits, a False boss weak hit, a DOWN
 * knockout, AFT cut-in timing and DIRECTION targeting, with delay and combo both off. The move is
 * started from input through InputSkillExecBranch, and its skill arrow is forwarded to SeqBattle
 * by InputSkillArrow.
 */
using UnityEngine;

public class SpHellSwamp : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 5;

    public override Niku.Models.Data.SpecialData.Type type
    {
        get
        {
            return Niku.Models.Data.SpecialData.Type.HellSwamp;
        }
    }
    
    public override int GetSkillHitNum()
    {
        return (int)_skillHitNum;
    }
    
    public override BossWeakHit GetSkillBossWeakHit()
    {
        // Returns False, not the Decision value that several sibling classes return.
        return BossWeakHit.False;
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
        return NIKU_ENUMS.SKLCUTTM.AFT;
    }
    
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseSPHellSwampStart();
    }

    /// <summary>
    /// Forwards _firstFlag to SeqBattle untouched; this class never reads it.
    /// </summary>
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.HellSwampStartSkillArrow(_firstFlag);
    }

    //-------------------------- Debug
    public override int debugOnomatopoeiaId { get { return 38; } } // ジャババッ
    /// <summary>
    /// A debug override only; it does not change any value the Get methods return.
    /// </summary>
    public override bool debugFallFlag { get { return false; } }  // 吹っ飛びフラグ
}
