/*
 * Gives fixed settings for one special move: 5 hits, boss weak hit False, DOWN knockout, delay and
 * combo flags false, TOP cut-in and DIRECTION targeting. It starts through the input-driven entry
 * and forwards arrow input to SeqBattle, and overrides debug values, including an added status.
 */
using UnityEngine;

public class SpPowerExtractorKai : SingleSpSetting 
{
    /// <summary>
    /// Five hits, the only move in these files with this count.
    /// </summary>
    private readonly shielded_int _skillHitNum = 5;

    public SpPowerExtractorKai()
    {
    }

    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.PowerExtractorKai; }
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
        SeqBattle.Instance.PhaseSPPowerExtractorKaiStart();
    }

    public override void InputSkillArrow(bool _firstFlag)
    {
        // Passes _firstFlag unchanged to SeqBattle.Instance.PowerExtractorKaiStartSkillArrow.
        SeqBattle.Instance.PowerExtractorKaiStartSkillArrow(_firstFlag);
    }

    public override int debugOnomatopoeiaId
    {
        get
        {
            return 29;
        }
    }

    /// <summary>
    /// The three debugAddStatus overrides are independent constants: type PowerDown, turn value 3
    /// and status value 50; changing one leaves the others as they are.
    /// </summary>
    public override AddStatusType debugAddStatusType
    {
        get
        {
            return AddStatusType.PowerDown;
        }
    }
    public override int debugAddStatusTurn
    {
        get
        {
            return 3;
        }
    }
    public override int debugAddStatusValue
    {
        get
        {
            return 50;
        }
    }  

}
