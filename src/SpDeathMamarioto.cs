/*
 * Gives fixed settings for one special move: a single hit, boss weak hit False, DOWN knockout,
 * delay and combo flags false, MED cut-in and DIRECTION targeting.
 */
using UnityEngine;

public class SpDeathMamarioto : SingleSpSetting 
{

    private readonly shielded_int _skillHitNum = 1;

    public SpDeathMamarioto()
    {
    }

    public override Niku.Models.Data.SpecialData.Type type
    {
        get { return Niku.Models.Data.SpecialData.Type.DeathMamarioto; }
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
    /// Overrides the input-driven entry rather than SkillExecBranch, and calls PhaseShattleStart,
    /// the same phase SpSpaceShuttle starts, so any change to that phase affects both moves.
    /// </summary>
    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseShattleStart();
    }
}
