/*
 * Constant settings for the LeftStraight special: a single hit, no boss weakening, DOWN knockout,
 * no delay or combo, medium cut-in and single-target TARGET1. The start and skill-arrow input
 * hooks forward to SeqBattle.Instance, passing the first-call flag through unchanged.
 */
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// レフトストレート
/// </summary>
public class SpLeftStraight : SingleSpSetting
{
	//　攻撃回数
	readonly shielded_int _skillHitNum = 1;

	//　種類
	public override SpecialData.Type type { get { return SpecialData.Type.LeftStraight; } }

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
		SeqBattle.Instance.PhaseSP_LeftStraight();
	}
	
	public override void InputSkillArrow(bool _firstFlag)
	{
		SeqBattle.Instance.LeftStraight_SkillArrow(_firstFlag);
	}

	/// <summary>
	/// Debug values: a fixed onomatopoeia id and the fall flag off; the status-related debug values
	/// are not overridden, so they are inherited.
	/// </summary>
	public override int debugOnomatopoeiaId { get { return 11; } }
	public override bool debugFallFlag { get { return false; } }
}
