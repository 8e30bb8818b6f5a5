/*
 * Constant settings for the CycloneOceanKick special: 23 hits, boss weakening by Decision, DOWN
 * knockout, no delay or combo, medium cut-in and single-target TARGET1. Its start and skill-arrow
 * input hooks forward to SeqBattle.Instance, passing the first-call flag through unchanged, and a
 * block of debug overrides closes the class.
 */
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// サイクロンオーシャンキック
/// </summary>
public class SpCycloneOceanKick : SingleSpSetting
{
	//　攻撃回数
	readonly shielded_int _skillHitNum = 23;

	//　種類
	public override SpecialData.Type type { get { return SpecialData.Type.CycloneOceanKick; } }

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
		return SKLTARGET.TARGET1;
	}

	public override void InputSkillExecBranch()
	{
		SeqBattle.Instance.PhaseSP_CycloneOceanKick();
	}

	public override void InputSkillArrow(bool _firstFlag)
	{
		SeqBattle.Instance.CycloneOceanKickSkillArrow(_firstFlag);
	}

	/// <summary>
	/// Debug values: the fall flag off, a None status paired with a 3-turn duration, and fixed
	/// onomatopoeia and cut-in ids.
	/// </summary>
	public override bool debugFallFlag { get { return false; } }
	public override AddStatusType debugAddStatusType { get { return AddStatusType.None; } }
	public override int debugAddStatusTurn { get { return 3; } }
	public override int debugOnomatopoeiaId { get { return 6; } }
	public override int debugCutinEffect { get { return 2; } }
}
