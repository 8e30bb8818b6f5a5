/*
 * Configures a single-hit special move that reports BossWeakHit.Decision, a DOWN knockout, a MED
 * cut-in and DIRECTION targeting. It acts at the main execution step by calling SeqBattle's phase
 * from SkillExecBranch. The debug-prefixed overrides preset Freeze for 3 turns, no fall, cut-in 1
 * and onomatopoeia 29.
 */
using UnityEngine;

using Niku.Models.Data;

/// <summary>
/// 必殺「フローズンクラッシャー」
/// </summary>
public class SpFrozenCrusher : SingleSpSetting
{
	/// <summary>
	/// 必殺技の攻撃回数
	/// </summary>
	const int NumHitMax = 1;

	/// <summary>
	/// NumHitMax is 1, so GetSkillHitNum returns 1 and the whole move counts as one hit.
	/// </summary>
	private readonly shielded_int _skillHitNum = NumHitMax;

	public override SpecialData.Type type { get { return SpecialData.Type.FrozenCrusher; } }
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

	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.MED;
	}
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}


	// 本処理発動時の攻撃分岐
	// 特定の技がBossを確定で弱らせる処理はここで
	public override void SkillExecBranch()
	{
		// 必殺技フローズンクラッシャー
		SeqBattle.Instance.PhaseSPFrozenCrusher();
	}

	public override AddStatusType debugAddStatusType { get { return AddStatusType.Freeze; } }
	public override int debugAddStatusTurn { get { return 3; } }
	public override bool debugFallFlag { get { return false; } }
	public override int debugCutinEffect { get { return 1; } }		// ビッグ
	public override int debugOnomatopoeiaId { get { return 29; } }		// キン・・・
}
