/*
 * Configures a five-hit single-target (TARGET1) special move with a MED cut-in and
 * BossWeakHit.False. The use-time hook starts it through SeqBattle, and InputSkillArrow passes the
 * first-time flag to SeqBattle's arrow setup.
 */
using UnityEngine;

using Niku.Models.Data;

/// <summary>
/// 必殺「トレジェディ/キャノンボール」
/// </summary>
public class SpTragedyCanonBall : SingleSpSetting
{
	/// <summary>
	/// 必殺技の攻撃回数
	/// </summary>
	const int NumHitMax = 5;

	/// <summary>
	/// Readonly and set from NumHitMax, so GetSkillHitNum returns 5.
	/// </summary>
	private readonly shielded_int _skillHitNum = NumHitMax;

	public override SpecialData.Type type { get { return SpecialData.Type.TragedyCanonBall; } }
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
		// It is the only move in these files whose knockout type is BLOW rather than DOWN.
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
		return NIKU_ENUMS.SKLTARGET.TARGET1;
	}

	// 使用した瞬間の処理
	public override void InputSkillExecBranch()
	{
		// 必殺技トレジェディキャノンボール発動
		SeqBattle.Instance.PhaseSP_TragedyCanonBall_Start();
	}
	// 矢印のデフォルトの位置
	public override void InputSkillArrow(bool _firstFlag)
	{
		// トレジェディキャノンボール用
		SeqBattle.Instance.TragedyCanonBallSkillArrow(_firstFlag);
	}
}
