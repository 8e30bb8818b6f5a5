/*
 * Constant settings for the DesolationFight special: 10 hits, no boss weakening, DOWN knockout, no
 * delay or combo, and single-target TARGET1. The start and skill-arrow input hooks forward to
 * SeqBattle.Instance, with the first-call flag passed through unchanged.
 */
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// デザレーションファイト
/// </summary>
public class SpDesolationFight : SingleSpSetting
{
	//　攻撃回数
	readonly shielded_int _skillHitNum = 10;

	//　種類
	public override SpecialData.Type type { get { return SpecialData.Type.DesolationFight; } }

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
		// TOP cut-in timing, rather than the MED used by most moves in this set.
		return SKLCUTTM.TOP;
	}

	//　ターゲット
	public override SKLTARGET GetTargetType() {
		return SKLTARGET.TARGET1;
	}

	public override void InputSkillExecBranch()
	{
		SeqBattle.Instance.PhaseDesolationFightStart();
	}

	public override void InputSkillArrow(bool _firstFlag)
	{
		SeqBattle.Instance.DesolationFightSkillArrow(_firstFlag);
	}
}
