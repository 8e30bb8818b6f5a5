/*
 * Sets up a single-character special move with ten hits, a Decision boss weak hit, a DOWN
 * knockout, no delay or combo, a MED cut-in and DIRECTION targeting. When run, SkillExecBranch
 * hands control to the battle sequence's PhaseSP_PaloSpecial_TheEnd.
 */
using Niku.Models.Data;
using UnityEngine;

public class SpPaloSpecialTheEnd : SingleSpSetting
{
	//開発検証用.数値を入れて任意の攻撃回数をセッティング出来ます
	private readonly shielded_int _skillHitNum = (shielded_int)10;
	
	#region SpSetting
	
	public override SpecialData.Type type { get { return SpecialData.Type.PaloSpecialTheEnd; } }

	public override int GetSkillHitNum()
	{
		return _skillHitNum;
	}

	public override BossWeakHit GetSkillBossWeakHit()
	{
		// Decision is also used by SpAsuraInfinityPower, SpCompleteMuscleSpark and
		// SpDinosourFootNailCrow.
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
		SeqBattle.Instance.PhaseSP_PaloSpecial_TheEnd();
	}
	
	#endregion
}
