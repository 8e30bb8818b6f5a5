/*
 * Describes a 5-hit special move that uses the weak-point Decision rule, DOWN knockout, MED cut-in
 * and direction targeting. Every getter returns a constant, so the values never change at runtime.
 * Input is handled by InputSkillArrow for aiming and InputSkillExecBranch to start the phase, and
 * both forward to SeqBattle.Instance.
 */
using UnityEngine;
using System;
using Niku.Models.Data;

public class SpBigWaveAttack : TagSpSetting
{
    private readonly shielded_int _skillHitNum = 5;	// ヒット数
	public override TagSpecialData.Type mainType { 
		get{ return TagSpecialData.Type.BigWaveAttackMain ; }
	}

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override BossWeakHit GetSkillBossWeakHit()
    {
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
        // Even with direction targeting, GetTargetCnt below still reports 1.
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    public override int GetTargetCnt()
    {
        return 1;
    }

    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseBigWaveAttackStart();
    }

    //-----------------------------------------------------------------
    //	矢印表示SPECIAL FIRSTFLG[T]ONLY
    //-----------------------------------------------------------------
    public override void InputSkillArrow(bool _firstFlag)
    {
        // The call forwards to a SeqBattle method named for this move. Renaming either side breaks
        // the link at compile time.
        SeqBattle.Instance.BigWaveAttackArrowSkillArrow(_firstFlag);
    }
    //-----------------------------------------------------------------
}
