/*
 * Constant settings for the MuscleStrongImpact special: 14 hits, boss weakening by Decision, DOWN
 * knockout, no delay or combo, medium cut-in and direction targeting. SkillExecBranch hands the
 * move to SeqBattle.Instance.PhaseSP_MuscleStrongImpact, and there are no input hooks.
 */
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// 筋肉ストロングインパクト
/// </summary>
public class SpMuscleStrongImpact : SingleSpSetting
{
	//　攻撃回数
	readonly shielded_int _skillHitNum = 14;

	//　種類
	public override SpecialData.Type type { get { return SpecialData.Type.MuscleStrongImpact; } }

	//　攻撃回数
	public override int GetSkillHitNum() {
		return _skillHitNum;
	}

	//　ボスの弱体化
	public override SpSetting.BossWeakHit GetSkillBossWeakHit() {
		return SpSetting.BossWeakHit.Decision;
	}

	//　ボスの種類
	public override BOSS_KO_TYPE GetBossKoType() {
		return BOSS_KO_TYPE.DOWN;
	}

	//　遅延の有無
	public override bool GetDelayFlg() {
		return false;
	}

	//　がっつリレーション
	public override bool GetComboFlg() {
		return false;
	}

	//　カットシーンの時間
	public override SKLCUTTM GetCutinTM() {
		return SKLCUTTM.MED;
	}

	//　ターゲット
	public override SKLTARGET GetTargetType() {
		return SKLTARGET.DIRECTION;
	}

	public override void SkillExecBranch()
	{
		SeqBattle.Instance.PhaseSP_MuscleStrongImpact();
	}

	/// <summary>
	/// Debug values: a None status beside a 3-turn duration, with the same onomatopoeia and cut-in
	/// ids as CrowsBombAway and CycloneOceanKick.
	/// </summary>
	public override AddStatusType debugAddStatusType { get { return AddStatusType.None; } }
	public override int debugAddStatusTurn { get { return 3; } }
	public override int debugOnomatopoeiaId { get { return 6; } }
	public override int debugCutinEffect { get { return 2; } }
}
