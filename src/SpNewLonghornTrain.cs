/*
 * Sets a 5-hit special move with the weak-point Decision rule, BLOW knockout, MED cut-in and
 * direction targeting at a count of 1. Aiming and start go through InputSkillArrow and
 * InputSkillExecBranch into SeqBattle.Instance.
 */
using UnityEngine;
using System;
using Niku.Models.Data;

public class SpNewLonghornTrain : TagSpSetting
{
    private readonly shielded_int _skillHitNum = 5;	// ヒット数
	public override TagSpecialData.Type mainType {
		get{ return TagSpecialData.Type.NewLonghornTrainMain ; }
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
        // BLOW instead of DOWN, shared here only with SpTokkoAttack.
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
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    public override int GetTargetCnt()
    {
        return 1;
    }

    public override void InputSkillExecBranch()
    {
        // The phase method name leaves out "Longhorn", so searching SeqBattle for the class name
        // will not find it.
        SeqBattle.Instance.PhaseNewTrainStart();
    }

    //-----------------------------------------------------------------
    //	矢印表示SPECIAL FIRSTFLG[T]ONLY
    //-----------------------------------------------------------------
    public override void InputSkillArrow(bool _firstFlag)
    {
        // Unlike the start method, the arrow handler keeps the full move name.
        SeqBattle.Instance.NewLonghornTrainSkillArrow(_firstFlag);
    }
    //-----------------------------------------------------------------
}
