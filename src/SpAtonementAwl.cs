/*
 * Fixes a special move's settings for the battle code: 10 hits, no boss weak-point hit, DOWN
 * knockout, MED cut-in and one chosen enemy. Player input reaches SeqBattle.Instance in two steps.
 * InputSkillArrow drives the aiming arrow, and InputSkillExecBranch starts the move's phase.
 */
using UnityEngine;
using System;
using Niku.Models.Data;

public class SpAtonementAwl : TagSpSetting
{
    private readonly shielded_int _skillHitNum = 10;	// ヒット数

	public override TagSpecialData.Type mainType { 
		get{ return TagSpecialData.Type.AtonementAwlMain ; }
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
        // TARGET1 goes with the count of 1 that GetTargetCnt returns. The TARGET2 moves here
        // return 2, so change the type and the count together.
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }

    public override int GetTargetCnt()
    {
        return 1;
    }

    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseAtonementAwlStart();
    }

    //-----------------------------------------------------------------
    //	矢印表示SPECIAL FIRSTFLG[T]ONLY
    //-----------------------------------------------------------------
    public override void InputSkillArrow(bool _firstFlag)
    {
        // The flag is passed on unchanged, and SeqBattle decides what a first call does
        // differently.
        SeqBattle.Instance.AtonementAwlArrowSkillArrow(_firstFlag);
    }
    //-----------------------------------------------------------------
}
