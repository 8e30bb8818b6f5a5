/*
 * Sets up a single-character special move with twenty hits, a Decision boss weak hit, a DOWN
 * knockout, no delay or combo, a MED cut-in and DIRECTION targeting; when run, it starts the
 * battle's PhaseSP_MSPARK. The three subclasses below reuse every one of these settings and the
 * phase call, and differ only in the SpecialData.Type they report.
 */
using Niku.Models.Data;
using UnityEngine;

public class SpCompleteMuscleSpark : SingleSpSetting
{
	//開発検証用.数値を入れて任意の攻撃回数をセッティング出来ます
	private readonly shielded_int _skillHitNum = (shielded_int)20;
	
	#region SpSetting
	
	public override SpecialData.Type type { get { return SpecialData.Type.CompleteMuscleSpark; } }
	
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
	
	//カットインのタイミング
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.MED;
	}
	
	//技演出の演出タイプ
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		//スキルの形式　何もないなら NONE
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}
	
	#endregion
	
	//効果の仕様...射程分移動して1回攻撃を仕掛ける形式
	#region SpAttackDirection
	
	public override void SkillExecBranch()
	{
		SeqBattle.Instance.PhaseSP_MSPARK();
	}
	
	#endregion
}

/// <summary>
/// Only type is overridden, so this move keeps the twenty hits, MED cut-in and PhaseSP_MSPARK of
/// its base.
/// </summary>
public class SpMuscleSpark7000 : SpCompleteMuscleSpark
{
	#region SpSetting
	
	public override SpecialData.Type type { get { return SpecialData.Type.MuscleSpark7000; } }
	
	#endregion
}

public class SpArrogantSpark : SpCompleteMuscleSpark
{
	#region SpSetting
	
	public override SpecialData.Type type { get { return SpecialData.Type.ArrogantSpark; } }
	
	#endregion
}

/// <summary>
/// Follows the same pattern as SpMuscleSpark7000 and SpArrogantSpark: a different reported type on
/// shared settings.
/// </summary>
public class SpIncompleteArrogantSpark : SpCompleteMuscleSpark
{
	#region SpSetting
	
	public override SpecialData.Type type { get { return SpecialData.Type.IncompleteArrogantSpark; } }
	
	#endregion
}
