/*
 * Describes one special move to the battle code with constant overrides: 10 hits, a False boss
 * weak hit, a DOWN knockout, TOP cut-in timing and TARGET1 targeting, with delay and combo both
 * off. Input start and skill arrow are both forwarded to SeqBattle. It also turns
 * isResetCanUseSpecial off and sets a debug status and turn count.
 */
using UnityEngine;

public class SpNinjaArtFaceSwap : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 10;

    public override Niku.Models.Data.SpecialData.Type type
    {
        get
        {
            return Niku.Models.Data.SpecialData.Type.NinjaArtFaceSwap;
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
        // TARGET1 is used here in place of the DIRECTION value returned by most of these classes.
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }
    
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseNinjaArtFaceSwapStart();
    }
    
    public override void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.NinjaArtFaceSwapSkillArrow(_firstFlag);
    }
    
    /// <summary>
    /// Returns false, overriding the base value. Whatever the battle code does with this flag is
    /// decided outside this class.
    /// </summary>
    public override bool isResetCanUseSpecial
    {
        get{ return false; }
    }
    
    //--------------------------
    public override AddStatusType debugAddStatusType { get { return AddStatusType.Stun; } }   // ステータス
    public override int debugAddStatusTurn { get { return 1; } }     // ステータス継続ターン数
}
