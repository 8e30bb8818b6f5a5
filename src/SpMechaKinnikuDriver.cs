/*
 * Constant settings for the MechaKinnikuDriver special: 15 hits, no boss weakening, DOWN knockout,
 * no delay or combo, medium cut-in and single-target TARGET1. InputSkillExecBranch starts its
 * phase in SeqBattle.Instance, and InputSkillArrow forwards the first-call flag to the matching
 * skill-arrow method.
 */
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// メカ筋ドライバー
/// </summary>
public class SpMechaKinnikuDriver : SingleSpSetting
{
	//　攻撃回数
	readonly shielded_int _skillHitNum = 15;

	//　種類
	public override SpecialData.Type type { get { return SpecialData.Type.MechaKinnikuDriver; } }

	//　攻撃回数
	public override int GetSkillHitNum() {
		// Converts the shielded_int field to int on return.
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
		SeqBattle.Instance.PhaseMechaKinnikuDriverStart();
	}

	public override void InputSkillArrow(bool _firstFlag)
	{
		SeqBattle.Instance.MechaKinnikuDriverSkillArrow(_firstFlag);
	}
}
