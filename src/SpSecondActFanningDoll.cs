/*
 * Gives fixed settings for one special move: 20 hits, boss weak hit False, DOWN knockout, delay
 * and combo flags false, MED cut-in and DIRECTION targeting. It starts through the input-driven
 * entry and forwards arrow input to SeqBattle.
 */
using UnityEngine;

public class SpSecondActFanningDoll : SingleSpSetting
{
    private readonly shielded_int _skillHitNum = 20;

    public SpSecondActFanningDoll()
    {
    }

    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.SecondActFanningDoll; }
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
        return NIKU_ENUMS.SKLCUTTM.MED;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }


    public override void InputSkillExecBranch()
    {
        // Starts with PhaseSecondActFanningDollStart rather than through SkillExecBranch.
        SeqBattle.Instance.PhaseSecondActFanningDollStart();
    }

    public override void InputSkillArrow(bool _firstFlag)
    {
        // Passes _firstFlag unchanged to SeqBattle.Instance.SecondActFanningDollSkillArrow.
        SeqBattle.Instance.SecondActFanningDollSkillArrow(_firstFlag);
    }
}
