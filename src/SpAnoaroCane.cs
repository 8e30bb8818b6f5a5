/*
 * Fixed settings for the AnoaroCane special, given as constant answers to SingleSpSetting's
 * overrides: five hits, no boss weakening, DOWN knockout, no delay or combo, medium cut-in and
 * direction targeting. The two input hooks pass control to SeqBattle.Instance, one to start the
 * phase and one for the skill arrow.
 */
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// アノロケイン
/// </summary>
public class SpAnoaroCane : SingleSpSetting
{
	//　攻撃回数
	readonly shielded_int _skillHitNum = 5;

	//　種類
	public override SpecialData.Type type { get { return SpecialData.Type.AnoaroCane; } }

	//　攻撃回数
	public override int GetSkillHitNum() {
		// Returns the shielded_int field where an int is expected, so that type must convert
		// implicitly to int.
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
		return SKLTARGET.DIRECTION;
	}

	public override void InputSkillExecBranch()
	{
		SeqBattle.Instance.PhaseSP_AnoaroCane_Start();
	}

	public override void InputSkillArrow(bool _firstFlag)
	{
		SeqBattle.Instance.AnoaroCaneSkillArrow(_firstFlag);
	}
}
