/*
 * Configures a three-hit single-target (TARGET1) special move with a MED cut-in, a DOWN knockout
 * and BossWeakHit.False. The use-time hook starts it through SeqBattle, and InputSkillArrow
 * forwards the first-time flag to SeqBattle's arrow setup for this move. The debug presets set
 * onomatopoeia 6 and no fall.
 */
using UnityEngine;

using Niku.Models.Data;

/// <summary>
/// 必殺「スペースシャトル弐式」
/// </summary>
public class SpSpaceShuttle2 : SingleSpSetting
{
	/// <summary>
	/// 必殺技の攻撃回数
	/// </summary>
	const int NumHitMax = 3;

	/// <summary>
	/// Readonly and set from NumHitMax, so GetSkillHitNum returns 3 on every call.
	/// </summary>
	private readonly shielded_int _skillHitNum = NumHitMax;

	public override SpecialData.Type type { get { return SpecialData.Type.SpaceShuttle2; } }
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
		// 必殺技入力スペースシャトル弐式発動
		SeqBattle.Instance.PhaseSP_SpaceShuttle2();
	}
	// 矢印のデフォルトの位置
	public override void InputSkillArrow(bool _firstFlag)
	{
		// スペースシャトル弐式用
		SeqBattle.Instance.SpaceShuttle2_SkillArrow(_firstFlag);
	}

	public override int debugOnomatopoeiaId { get { return 6; } }		// ゴッ
	public override bool debugFallFlag { get { return false; } }
}
