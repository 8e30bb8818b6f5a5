/*
 * Defines a special move that lands a single hit, with the weak-point Decision rule, DOWN
 * knockout, MED cut-in and direction targeting. The overrides only return constants. Control
 * reaches SeqBattle.Instance through InputSkillArrow while aiming and through InputSkillExecBranch
 * when the phase starts.
 */
using UnityEngine;
using System;
using Niku.Models.Data;

public class SpGaonTombo : TagSpSetting
{
    /// <summary>
    /// One hit is the lowest count among these moves; others range up to 20.
    /// </summary>
    private readonly shielded_int _skillHitNum = 1;	// ヒット数
	public override TagSpecialData.Type mainType { 
		get{ return TagSpecialData.Type.GaonTomboMain ; }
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
        return NIKU_ENUMS.SKLCUTTM.MED;
    }

    public override NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        // Direction targeting with a count of 1, the same pairing most single-target direction
        // moves here use.
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    public override int GetTargetCnt()
    {
        return 1;
    }

    public override void InputSkillExecBranch()
    {
        SeqBattle.Instance.PhaseGaonTomboStart();
    }

    //-----------------------------------------------------------------
    //	矢印表示SPECIAL FIRSTFLG[T]ONLY
    //-----------------------------------------------------------------
    public override void InputSkillArrow(bool _firstFlag)
    {
        // Hands the first-call flag straight to SeqBattle, which owns the arrow state.
        SeqBattle.Instance.GaonTomboArrowSkillArrow(_firstFlag);
    }
    //-----------------------------------------------------------------
}
