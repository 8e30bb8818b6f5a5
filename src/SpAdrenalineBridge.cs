/*
 * Supplies one special move's fixed battle settings to the TagSpSetting base class: 20 hits, a
 * weak-point Decision rule, DOWN knockout, MED cut-in and direction targeting. Execution goes
 * through SkillExecBranch to SeqBattle.Instance. It has no arrow-input or target-count override,
 * so the base class supplies those.
 */
using UnityEngine;
using System;
using Niku.Models.Data;

public class SpAdrenalineBridge : TagSpSetting
{
    /// <summary>
    /// Held as shielded_int and turned into an int on return by GetSkillHitNum, so an implicit
    /// conversion to int must exist.
    /// </summary>
    private readonly shielded_int _skillHitNum = 20;	// ヒット数
	public override TagSpecialData.Type mainType { 
		get{ return TagSpecialData.Type.AdrenalineBridgeMain; }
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
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }

    public override void SkillExecBranch()
    {
        SeqBattle.Instance.PhaseAdrenalineBridgeStart();
    }
}
