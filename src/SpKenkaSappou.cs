/*
 * Constant settings for the KenkaSappou special: 5 hits, no boss weakening, DOWN knockout, no
 * delay or combo, medium cut-in and single-target TARGET1. The start and skill-arrow input hooks
 * forward to SeqBattle.Instance, and the debug overrides add a Stun lasting 3 turns.
 */
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// 剣菜砲
/// </summary>
public class SpKenkaSappou : SingleSpSetting
{
	//　攻撃回数
	readonly shielded_int _skillHitNum = 5;

	//　種類
	public override SpecialData.Type type { get { return SpecialData.Type.KenkaSappou; } }

	//　攻撃回数
	public override int GetSkillHitNum() {
		return _skillHitNum;
	}

	//　ボスの弱体化
	public override SpSetting.BossWeakHit GetSkillBossWeakHit() {
		return SpSetting.BossWeakHit.False;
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
		SeqBattle.Instance.PhaseKenkaSappouStart();
	}

	public override void InputSkillArrow(bool _firstFlag)
	{
		SeqBattle.Instance.KenkaSappouSkillArrow(_firstFlag);
	}
		
	public override AddStatusType debugAddStatusType { get { return AddStatusType.Stun; } }
	public override int debugAddStatusTurn { get { return 3; } }

	/// <summary>
	/// Returns the base class's own value, so the onomatopoeia id stays whatever SingleSpSetting
	/// supplies; removing this override would leave the result unchanged.
	/// </summary>
	public override int debugOnomatopoeiaId { get { return base.debugOnomatopoeiaId; } }
}
