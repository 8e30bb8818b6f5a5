/*
 * Constant settings for the StraightArmBar special: 20 hits, boss weakening by Decision, DOWN
 * knockout, no delay or combo, medium cut-in and direction targeting. SkillExecBranch hands the
 * move to SeqBattle.Instance.PhaseStraightArmBarStart, and no debug values are overridden.
 */
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// スクエァルアームバー
/// </summary>
public class SpStraightArmBar : SingleSpSetting
{
	//　攻撃回数
	readonly shielded_int _skillHitNum = 20;

	//　種類
	public override SpecialData.Type type { get { return SpecialData.Type.StraightArmBar; } }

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
		SeqBattle.Instance.PhaseStraightArmBarStart();
	}
}
