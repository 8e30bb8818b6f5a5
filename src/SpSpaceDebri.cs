/*
 * Configures a 5-hit special move with the weak-point Decision rule, DOWN knockout, MED cut-in and
 * one chosen enemy. Input goes to SeqBattle.Instance through InputSkillArrow during aiming and
 * through InputSkillExecBranch to start the phase.
 */
using UnityEngine;
using System;
using Niku.Models.Data;

public class SpSpaceDebri : TagSpSetting
{
    private readonly shielded_int _skillHitNum = 5;	// ヒット数		
	public override TagSpecialData.Type mainType { 
		get{ return TagSpecialData.Type.SpaceDebriMain ; }
	}

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override BossWeakHit GetSkillBossWeakHit()
    {
        // Of the moves here that use TARGET1, this is the only one with the Decision rule; the
        // others return False.
        return BossWeakHit.Decision;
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
        // TARGET1 goes with the count of 1 below.
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }

    public override int GetTargetCnt()
    {
        return 1;
    }

    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseSpaceDebriStart();
    }

    //-----------------------------------------------------------------
    //	矢印表示SPECIAL FIRSTFLG[T]ONLY
    //-----------------------------------------------------------------
    public override void InputSkillArrow(bool _firstFlag)
    {
        // The flag is forwarded unchanged, and SeqBattle owns the arrow's state.
        SeqBattle.Instance.SpaceDebriArrowSkillArrow(_firstFlag);
    }
    //-----------------------------------------------------------------
}
