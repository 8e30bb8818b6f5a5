/*
 * Sets up a twenty-hit single-target (TARGET1) special move with a MED cut-in, a DOWN knockout and
 * BossWeakHit.False, and leaves GetDelayFlg and GetComboFlg to SingleSpSetting. The use-time hook
 * starts it through SeqBattle. InputSkillArrow forwards the first-time flag to SeqBattle's arrow
 * setup.
 */
using UnityEngine;

using Niku.Models.Data;

/// <summary>
/// 必殺「誘惑のスメル」
/// </summary>
public class SpTemptationSmell : SingleSpSetting
{
	/// <summary>
	/// 必殺技の攻撃回数
	/// </summary>
	const int NumHitMax = 20;

	/// <summary>
	/// Readonly and set from NumHitMax, so GetSkillHitNum returns 20.
	/// </summary>
	private readonly shielded_int _skillHitNum = NumHitMax;

	public override SpecialData.Type type { get { return SpecialData.Type.TemptationSmell; } }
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
		return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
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
		// 必殺技入力
		SeqBattle.Instance.PhaseSP_TemptationSmell_Start();
	}
	// 矢印のデフォルトの位置
	public override void InputSkillArrow(bool _firstFlag)
	{
		// 誘惑のスメル用
		SeqBattle.Instance.TemptationSmellSkillArrow(_firstFlag);
	}
}
