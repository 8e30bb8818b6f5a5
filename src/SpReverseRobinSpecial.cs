/*
 * Describes a ten-hit single-target (TARGET1) special move with a MED cut-in, a DOWN knockout and
 * BossWeakHit.False. The use-time hook starts it through SeqBattle. InputSkillArrow forwards the
 * first-time flag to SeqBattle so that the arrow's default position is set for this move.
 */
using UnityEngine;

using Niku.Models.Data;

/// <summary>
/// 必殺「リバースZ(ゼット)・ロビンスペシャル」
/// </summary>
public class SpReverseRobinSpecial : SingleSpSetting
{
	/// <summary>
	/// 必殺技の攻撃回数
	/// </summary>
	const int NumHitMax = 10;

	/// <summary>
	/// Readonly and set from NumHitMax, so GetSkillHitNum returns 10 on every call.
	/// </summary>
	private readonly shielded_int _skillHitNum = NumHitMax;

	public override SpecialData.Type type { get { return SpecialData.Type.ReverseRobinSpecial; } }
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
		// 必殺技入力リバースZ(ゼット)・ロビンスペシャル発動
		SeqBattle.Instance.PhaseReverseRobinSpecialStart();
	}
	// 矢印のデフォルトの位置
	public override void InputSkillArrow(bool _firstFlag)
	{
		// リバースZ(ゼット)・ロビンスペシャル用
		SeqBattle.Instance.ReverseRobinSpecialSkillArrow(_firstFlag);
	}

}
