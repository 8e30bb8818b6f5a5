/*
 * Constant settings for the CrowsBombAway special: 21 hits, boss weakening by Decision, DOWN
 * knockout, no delay or combo, medium cut-in and direction targeting. It overrides SkillExecBranch
 * instead of the input hooks, handing the move to SeqBattle.Instance.PhaseSP_CrowsBombsAway, and
 * has no skill-arrow hook.
 */
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// カラスのハヤテ
/// </summary>
public class SpCrowsBombAway : SingleSpSetting
{
	//　攻撃回数
	readonly shielded_int _skillHitNum = 21;

	//　種類
	public override SpecialData.Type type { get { return SpecialData.Type.CrowsBombsAway; } }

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
		SeqBattle.Instance.PhaseSP_CrowsBombsAway();
	}

	/// <summary>
	/// Fixed debug values: a Stun status lasting 3 turns, plus fixed onomatopoeia and cut-in effect
	/// ids.
	/// </summary>
	public override AddStatusType debugAddStatusType { get { return AddStatusType.Stun; } }
	public override int debugAddStatusTurn { get { return 3; } }
	public override int debugOnomatopoeiaId { get { return 6; } }
	public override int debugCutinEffect { get { return 2; } }
}
