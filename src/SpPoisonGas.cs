/*
 * Gives fixed settings for one special move: no hits, boss weak hit False, DOWN knockout, delay
 * and combo flags false, TOP cut-in and DIRECTION targeting. It runs through the input-driven
 * entry and forwards arrow input to SeqBattle.
 */
using UnityEngine;

public class SpPoisonGas : SingleSpSetting
{

    /// <summary>
    /// The only move in these files whose GetSkillHitNum returns 0.
    /// </summary>
    private readonly shielded_int _skillHitNum = 0;

    public SpPoisonGas()
    {
    }

    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.PoisonGas; }
    }

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override SpSetting.BossWeakHit GetSkillBossWeakHit()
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
        // Starts the move with PhaseToxiGasStart, whose name differs from the class name.
        SeqBattle.Instance.PhaseToxiGasStart();
    }

    public override void InputSkillArrow(bool _firstFlag)
    {
        // Passes _firstFlag unchanged to SeqBattle.Instance.PoisonGasSkillArrow.
        SeqBattle.Instance.PoisonGasSkillArrow(_firstFlag);
    }
}
