/*
 * Gives a 20-hit special move no boss weak-point hit, DOWN knockout, MED cut-in and two enemy
 * targets. InputSkillArrow handles aiming and InputSkillExecBranch starts the phase, and both
 * forward to SeqBattle.Instance.
 */
using UnityEngine;
using System;
using Niku.Models.Data;

public class SpTeddyCrusher : TagSpSetting
{
    private readonly shielded_int _skillHitNum = 20;	// ヒット数
	public override TagSpecialData.Type mainType { 
		get{ return TagSpecialData.Type.TeddyCrusherMain; }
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
        // TARGET2 goes with GetTargetCnt's 2, the same pairing used by SpJikiArashiCrash and
        // SpNACorp.
        return NIKU_ENUMS.SKLTARGET.TARGET2;
    }

    public override int GetTargetCnt()
    {
        return 2;
    }

    public override void InputSkillExecBranch()
    {
		// Only the phase start is triggered here; target selection is left to SeqBattle.
		SeqBattle.Instance.PhaseTeddyCrusherStart();
    }

    //-----------------------------------------------------------------
    //	矢印表示SPECIAL FIRSTFLG[T]ONLY
    //-----------------------------------------------------------------
    public override void InputSkillArrow(bool _firstFlag)
    {
        // Passes the first-call flag straight to SeqBattle.
        SeqBattle.Instance.TeddyCrusherArrowSkillArrow(_firstFlag);
    }
    //-----------------------------------------------------------------
}
