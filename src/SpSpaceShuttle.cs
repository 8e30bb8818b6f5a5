/*
 * Gives fixed settings for one special move: a single hit, boss weak hit False, DOWN knockout,
 * delay and combo flags false, MED cut-in and DIRECTION targeting, starting through the
 * input-driven entry.
 */
using UnityEngine;

public class SpSpaceShuttle : SingleSpSetting
{

    private readonly shielded_int _skillHitNum = 1;

    public SpSpaceShuttle()
    {
    }

    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.SpaceShuttle; }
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


    /// <summary>
    /// PhaseShattleStart is also what SpDeathMamarioto calls, so both moves enter one shared phase.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseShattleStart();
    }

    /// <summary>
    /// Returns the int constant 2, matching SpFatalSquare.
    /// </summary>
    public override int debugMaxEffectName
    {
        get
        {
            return 2;
        }
    }
}
