/*
 * Describes a special move that reports BossWeakHit.Decision, a DOWN knockout, a MED cut-in and
 * DIRECTION targeting, and whose main execution runs SeqBattle's phase from SkillExecBranch. No
 * hit count is declared, so GetSkillHitNum falls back to SingleSpSetting.
 */
using UnityEngine;

using Niku.Models.Data;

/// <summary>
/// 必殺「ジェットローラーしーそー１００ｔ」
/// </summary>
public class SpJetRollerSeeSaw100t : SingleSpSetting
{
	public override SpecialData.Type type { get { return SpecialData.Type.JetRollerSeeSaw100t; } }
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


	// 本処理発動時の攻撃分岐
	public override void SkillExecBranch()
	{
		SeqBattle.Instance.PhaseSP_JetRollerSeeSaw100t();
	}

}
