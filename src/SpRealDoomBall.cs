/*
 * Configures a seven-hit special move that reports BossWeakHit.Decision, a DOWN knockout, a MED
 * cut-in and DIRECTION targeting. It starts through SeqBattle from the use-time hook and has no
 * arrow override. GetDelayFlg and GetComboFlg are left to SingleSpSetting.
 */
using UnityEngine;

using Niku.Models.Data;

/// <summary>
/// 必殺「レアルドームボール」
/// </summary>
public class SpRealDoomBall : SingleSpSetting
{
	/// <summary>
	/// 必殺技の攻撃回数
	/// </summary>
	const int NumHitMax = 7;

	/// <summary>
	/// Readonly and set from NumHitMax, so GetSkillHitNum returns 7.
	/// </summary>
	private readonly shielded_int _skillHitNum = NumHitMax;

	public override SpecialData.Type type { get { return SpecialData.Type.RealDoomBall; } }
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

	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.MED;
	}
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}

	// 使用した瞬間の処理
	public override void InputSkillExecBranch()
	{
		// レアルドームボール発動
		SeqBattle.Instance.PhaseSP_RealDoomBall_Start();
	}
}
