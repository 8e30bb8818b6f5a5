/*
 * Constant settings for the Psychic special: 5 hits, no boss weakening, DOWN knockout, no delay or
 * combo, medium cut-in and direction targeting. The start and skill-arrow input hooks forward to
 * SeqBattle.Instance, passing the first-call flag through unchanged.
 */
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// サイキック
/// </summary>
public class SpPsychic : SingleSpSetting
{
	//　攻撃回数
	readonly shielded_int _skillHitNum = 5;

	//　種類
	public override SpecialData.Type type { get { return SpecialData.Type.Psychic; } }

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
		return SKLTARGET.DIRECTION;
	}

	public override void InputSkillExecBranch()
	{
		SeqBattle.Instance.PhasePsychicStart();
	}

	public override void InputSkillArrow(bool _firstFlag)
	{
		SeqBattle.Instance.PsychicSkillArrow(_firstFlag);
	}

	/// <summary>
	/// Only the onomatopoeia debug value is overridden; every other debug value is inherited from
	/// the base classes.
	/// </summary>
	public override int debugOnomatopoeiaId { get { return 3; } }
}
