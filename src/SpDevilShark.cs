/*
 * Gives fixed settings for one special move: a single hit, boss weak hit False, BLOW knockout,
 * delay and combo flags false, MED cut-in and DIRECTION targeting.
 */
using UnityEngine;

public class SpDevilShark : SingleSpSetting 
{
    private readonly shielded_int _skillHitNum = 1;

    public SpDevilShark()
    {
    }

    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.DevilShark; }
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
        // BLOW is returned only here and in SpKnucklePart; every other move in these files returns
        // DOWN.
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

        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }


    /// <summary>
    /// Enters through the input-driven branch with PhaseDevilSharkStart; with no InputSkillArrow
    /// override, arrow input falls to SingleSpSetting.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseDevilSharkStart();
    }
}
