/*
 * Constant settings for the Fuurinkazan special: 30 hits, the highest count in this set, boss
 * weakening by Decision, DOWN knockout, no delay or combo, medium cut-in and direction targeting.
 * It overrides SkillExecBranch to run SeqBattle.Instance.PhaseSPFuurinkazan and has no input
 * hooks.
 */
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// 風林火山
/// </summary>
public class SpFuurinkazan : SingleSpSetting
{
	//　攻撃回数
	readonly shielded_int _skillHitNum = 30;

	//　種類
	public override SpecialData.Type type { get { return SpecialData.Type.Fuurinkazan; } }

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
		SeqBattle.Instance.PhaseSPFuurinkazan();
	}

	/// <summary>
	/// Debug values: a Stun status lasting 3 turns, the fall flag on, and fixed cut-in and
	/// onomatopoeia ids.
	/// </summary>
	public override AddStatusType debugAddStatusType { get { return AddStatusType.Stun; } }
	public override int debugAddStatusTurn { get { return 3; } }
	public override bool debugFallFlag { get { return true; } }
	public override int debugCutinEffect { get { return 1; } }
	public override int debugOnomatopoeiaId { get { return 18; } }
}
