/*
 * Sets a 10-hit special move with no boss weak-point hit, BLOW knockout, MED cut-in and one chosen
 * enemy. Aiming goes through InputSkillArrow and phase start through InputSkillExecBranch, and
 * both forward to SeqBattle.Instance.
 */
using UnityEngine;
using System;
using Niku.Models.Data;

public class SpTokkoAttack : TagSpSetting
{
    private readonly shielded_int _skillHitNum = 10;	// ヒット数
	public override TagSpecialData.Type mainType { 
		get{ return TagSpecialData.Type.TokkoAttackMain ; }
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
        // BLOW instead of DOWN, shared here only with SpNewLonghornTrain.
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
        // TARGET1 goes with the count of 1 below.
        return NIKU_ENUMS.SKLTARGET.TARGET1;
    }

    public override int GetTargetCnt()
    {
        return 1;
    }

    public override void InputSkillExecBranch()
    {
		SeqBattle.Instance.PhaseTokkoAttackStart();
    }

    //-----------------------------------------------------------------
    //	矢印表示SPECIAL FIRSTFLG[T]ONLY
    //-----------------------------------------------------------------
    public override void InputSkillArrow(bool _firstFlag)
    {
        // The flag is handed to SeqBattle unchanged.
        SeqBattle.Instance.TokkoAttackArrowSkillArrow(_firstFlag);
    }
    //-----------------------------------------------------------------
}
