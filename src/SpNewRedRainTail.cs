/*
 * Defines a 10-hit special move with no boss weak-point hit, DOWN knockout, MED cut-in and one
 * chosen enemy. It forwards aiming through InputSkillArrow and phase start through
 * InputSkillExecBranch to SeqBattle.Instance, and every other getter returns a constant.
 */
using UnityEngine;
using System;
using Niku.Models.Data;

public class SpNewRedRainTail : TagSpSetting
{
    private readonly shielded_int _skillHitNum = 10;	// ヒット数
	public override TagSpecialData.Type mainType { 
		get{ return TagSpecialData.Type.NewRedRainTailMain ; }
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
        // The phase method name leaves out "Red", so search SeqBattle for PhaseNewRainTailStart
        // rather than the class name.
        SeqBattle.Instance.PhaseNewRainTailStart();
    }

    //-----------------------------------------------------------------
    //	矢印表示SPECIAL FIRSTFLG[T]ONLY
    //-----------------------------------------------------------------
    public override void InputSkillArrow(bool _firstFlag)
    {
        // The arrow handler keeps the full name, including "Red".
        SeqBattle.Instance.NewRedRainTailArrowSkillArrow(_firstFlag);
    }
    //-----------------------------------------------------------------
}
