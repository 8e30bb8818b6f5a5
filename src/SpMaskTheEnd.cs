/*
 * Gives a 20-hit special move the weak-point Decision rule, DOWN knockout, AFT cut-in and
 * direction targeting at a count of 1. With no arrow-input override, SkillExecBranch calls
 * MaskTheEndStart on SeqBattle.Instance, a start method without the "Phase" prefix.
 */
using UnityEngine;
using System;
using Niku.Models.Data;

public class SpMaskTheEnd : TagSpSetting
{
    private readonly shielded_int _skillHitNum = 20;	// ヒット数
	public override TagSpecialData.Type mainType { 
		get{ return TagSpecialData.Type.MaskTheEndMain ; }
	}

    public override int GetSkillHitNum()
    {
        return _skillHitNum;
    }

    public override BossWeakHit GetSkillBossWeakHit()
    {
        //----- ボス部位破壊 -----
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
        // AFT timing is shared here only with SpFigureEightLegLock.
        return NIKU_ENUMS.SKLCUTTM.AFT;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    public override int GetTargetCnt()
    {
        return 1;
    }

    public override void SkillExecBranch()
    {
        // There is no InputSkillArrow override, so any aiming behaviour comes from the base class.
        SeqBattle.Instance.MaskTheEndStart();
    }
}
