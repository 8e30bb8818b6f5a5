/*
 * Sets up a ten-hit special move with DIRECTION targeting, a TOP cut-in, a DOWN knockout and
 * BossWeakHit.False. The use-time hook starts it on SeqBattle, and InputSkillArrow forwards the
 * first-time flag to SeqBattle's arrow setup for this move. The debug-prefixed overrides preset
 * SelfInvisible for 4 turns and onomatopoeia 42.
 */
using UnityEngine;

using Niku.Models.Data;

/// <summary>
/// 必殺「逃げ水三段」
/// </summary>
public class SpEscapeWater : SingleSpSetting
{
	/// <summary>
	/// 必殺技の攻撃回数
	/// </summary>
	const int NumHitMax = 10;

	/// <summary>
	/// Readonly and set from NumHitMax, so GetSkillHitNum returns 10.
	/// </summary>
	private readonly shielded_int _skillHitNum = NumHitMax;

	public override SpecialData.Type type { get { return SpecialData.Type.EscapeWater; } }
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
		return NIKU_ENUMS.SKLCUTTM.TOP;
	}
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}

	// 使用した瞬間の処理
	public override void InputSkillExecBranch()
	{
		// 必殺技逃げ水三段開始
		SeqBattle.Instance.PhaseEscapeWaterStart();
	}
	// 矢印のデフォルトの位置
	public override void InputSkillArrow(bool _firstFlag)
	{
		// 逃げ水三段用
		SeqBattle.Instance.EscapeWaterSkillArrow(_firstFlag);
	}

	/// <summary>
	/// debugAddStatusValue is not overridden, so that value comes from SingleSpSetting.
	/// </summary>
	public override AddStatusType debugAddStatusType { get { return AddStatusType.SelfInvisible; } }
	public override int debugAddStatusTurn { get { return 4; } }
	public override int debugOnomatopoeiaId { get { return 42; } }		// サッ
}
