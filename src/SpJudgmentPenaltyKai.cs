/*
 * Configures a ten-hit special move that reports BossWeakHit.Decision, a DOWN knockout, a MED
 * cut-in and DIRECTION targeting. At the main execution step, SkillExecBranch calls SeqBattle's
 * phase for this move. Its debug-prefixed overrides preset only a Stun of 2 turns, and the other
 * debug values come from the base class.
 */
using UnityEngine;

using Niku.Models.Data;

/// <summary>
/// 必殺「審判に告げる」
/// </summary>
public class SpJudgmentPenaltyKai : SingleSpSetting
{
	/// <summary>
	/// 必殺技の攻撃回数
	/// </summary>
	const int NumHitMax = 10;

	/// <summary>
	/// Readonly and set once from NumHitMax, so every GetSkillHitNum call returns 10.
	/// </summary>
	private readonly shielded_int _skillHitNum = NumHitMax;

	public override SpecialData.Type type { get { return SpecialData.Type.JudgmentPenaltyKai; } }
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
		// 必殺技審判に告げる
		SeqBattle.Instance.PhaseSP_JudgmentPenaltyKai();
	}
	public override AddStatusType debugAddStatusType { get { return AddStatusType.Stun; } }
	public override int debugAddStatusTurn { get { return 2; } }
}
