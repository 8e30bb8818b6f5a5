/*
 * Constant settings for the KannikuArrogantSpark special: 15 hits, boss weakening by Decision,
 * DOWN knockout, no delay or combo, medium cut-in and direction targeting. SkillExecBranch hands
 * the move to SeqBattle.Instance.PhaseSP_KannikuArrogantSpark, and the debug overrides that follow
 * fix a status effect.
 */
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// 漢菜火花
/// </summary>
public class SpKannikuArrogantSpark : SingleSpSetting
{
	//　攻撃回数
	readonly shielded_int _skillHitNum = 15;

	//　種類
	public override SpecialData.Type type { get { return SpecialData.Type.KannikuArrogantSpark; } }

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
		SeqBattle.Instance.PhaseSP_KannikuArrogantSpark();
	}

	/// <summary>
	/// Debug values: a PowerDown status for 3 turns with a value of 1, plus fixed onomatopoeia and
	/// cut-in ids.
	/// </summary>
	public override AddStatusType debugAddStatusType { get { return AddStatusType.PowerDown; } }
	public override int debugAddStatusTurn { get { return 3; } }
	public override int debugOnomatopoeiaId { get { return 6; } }
	public override int debugAddStatusValue { get { return 1; } }
	public override int debugCutinEffect { get { return 1; } }
}
