/*
 * Sets a 20-hit special move with no boss weak-point hit, DOWN knockout, MED cut-in and two enemy
 * targets. Aiming goes through InputSkillArrow and start-up through InputSkillExecBranch, and both
 * forward to SeqBattle.Instance.
 */
using UnityEngine;
using System;
using Niku.Models.Data;

public class SpJikiArashiCrash : TagSpSetting
{
    private readonly shielded_int _skillHitNum = 20;	// ヒット数
	public override TagSpecialData.Type mainType { 
		get{ return TagSpecialData.Type.JikiArashiCrashMain ; }
	}

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override BossWeakHit GetSkillBossWeakHit()
    {
		return BossWeakHit.False ;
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
        // TARGET2 goes with the count of 2 returned below. The two settings must stay matched.
        return NIKU_ENUMS.SKLTARGET.TARGET2;
    }

    public override int GetTargetCnt()
    {
        // A count of 2 is the highest target count among these moves.
        return 2;
    }

    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseJikiArashiCrashStart();
    }

    //-----------------------------------------------------------------
    //	矢印表示SPECIAL FIRSTFLG[T]ONLY
    //-----------------------------------------------------------------
    public override void InputSkillArrow(bool _firstFlag)
    {
        // The flag is forwarded unchanged to SeqBattle's arrow handler for this move.
        SeqBattle.Instance.JikiArashiCrashSkillArrow(_firstFlag);
    }
    //-----------------------------------------------------------------
}
