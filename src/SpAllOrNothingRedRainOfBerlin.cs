/*
 * Supplies the settings for one special move as fixed values through SingleSpSetting overrides: 10
 * hits, BossWeakHit.False, a DOWN knockout, a TOP cut-in and DIRECTION targeting. The move's
 * behaviour starts in InputSkillExecBranch, which calls the start phase on the SeqBattle
 * singleton. SkillExecBranch is not overridden, so the main-step behaviour comes from the base
 * class.
 */
using UnityEngine;

using Niku.Models.Data;

/// <summary>
/// 必殺「赤の雨のベルリン一世一代の大博打」
/// </summary>
public class SpAllOrNothingRedRainOfBerlin : SingleSpSetting
{
	/// <summary>
	/// 必殺技の攻撃回数
	/// </summary>
	const int NumHitMax = 10;

	/// <summary>
	/// Readonly and set once from NumHitMax, so GetSkillHitNum returns 10 on every call through an
	/// implicit conversion to int.
	/// </summary>
	private readonly shielded_int _skillHitNum = NumHitMax;

	public override SpecialData.Type type { get { return SpecialData.Type.AllOrNothingRedRainOfBerlin; } }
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
		// 必殺技入力赤の雨のベルリン一世一代の大博打発動
		SeqBattle.Instance.PhaseAllOrNothingRedRainOfBerlinStart();
	}

}
