/*
 * Supplies one special move's constants: 10 hits, a False boss weak hit, a DOWN knockout, TOP
 * cut-in timing and DIRECTION targeting, with delay and combo both off. Input start and skill
 * arrow are forwarded to SeqBattle. A block of debug overrides comes before the type property:
 * onomatopoeia, Freeze status for 2 turns, a max effect name value and the fall flag.
 */
using UnityEngine;

public class SpNozeFreezing : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 10;
    
    //--------------------------
    public override int debugOnomatopoeiaId { get { return 3; } }    // ドゴォ
    public override AddStatusType debugAddStatusType { get { return AddStatusType.Freeze; } }   // ステータス
    public override int debugAddStatusTurn { get { return 2; } }     // ステータス継続ターン数
    /// <summary>
    /// No other Sp class here overrides debugMaxEffectName; it returns a constant 2.
    /// </summary>
    public override int debugMaxEffectName { get { return 2; } }
    public override bool debugFallFlag { get { return false; } } // 吹っ飛びフラグ
    public override Niku.Models.Data.SpecialData.Type type
    {
        get
        {
            return Niku.Models.Data.SpecialData.Type.NoseFreezing;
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
        return NIKU_ENUMS.SKLCUTTM.TOP;
    }
    
    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseNozeFreezingStart();
    }
    
    public override void InputSkillArrow(bool _firstFlag)
    {
        // The SeqBattle method called here is named differently from the start call above.
        // _firstFlag is passed through unchanged.
        SeqBattle.Instance.NozeFreezingCloseSkillArrow(_firstFlag);
    }
}
