/*
 * Configures a 20-hit special move with no boss weak-point hit, DOWN knockout, MED cut-in and one
 * chosen enemy. InputSkillArrow forwards aiming and InputSkillExecBranch forwards the phase start
 * to SeqBattle.Instance, and every other override returns a constant.
 */
using UnityEngine;
using System;
using Niku.Models.Data;

public class SpTwoPlatoonDropKick : TagSpSetting
{
    private readonly shielded_int _skillHitNum = 20;	// ヒット数
	public override TagSpecialData.Type mainType { 
		get{ return TagSpecialData.Type.TwoPlatoonDropKickMain; }
	}

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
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
        return NIKU_ENUMS.SKLCUTTM.MED;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        // TARGET1 goes with the count of 1 returned below.
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }

    public override int GetTargetCnt()
    {
        return 1;
    }

    public override void InputSkillExecBranch()
    {
        // Starts this move's phase in SeqBattle and leaves the hit count and targets to be read
        // from the getters above.
        SeqBattle.Instance.PhaseTwoPlatoonDropKickStart();
    }

    //-----------------------------------------------------------------
    //	矢印表示SPECIAL FIRSTFLG[T]ONLY
    //-----------------------------------------------------------------
    public override void InputSkillArrow(bool _firstFlag)
    {
        // The arrow handler has no extra "Arrow" before "SkillArrow", so search for it as written.
        SeqBattle.Instance.TwoPlatoonDropKickSkillArrow(_firstFlag);
    }
    //-----------------------------------------------------------------
}
