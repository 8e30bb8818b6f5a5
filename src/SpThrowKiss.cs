/*
 * Constant settings for the ThrowKiss special: 5 hits, no boss weakening, DOWN knockout, no combo,
 * medium cut-in and direction targeting. Only the start input hook is overridden, forwarding to
 * SeqBattle.Instance.PhaseThrowKissStart.
 */
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// スローキス
/// </summary>
public class SpThrowKiss : SingleSpSetting
{
	//　攻撃回数
	readonly shielded_int _skillHitNum = 5;

	//　種類
	public override SpecialData.Type type { get { return SpecialData.Type.ThrowKiss; } }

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
		// Turns the delay flag on, where every other GetDelayFlg override in this set returns
		// false.
		return true;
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
		SeqBattle.Instance.PhaseThrowKissStart();
	}

	/// <summary>
	/// Allows up to 20 targets; the debug values that follow give a PowerDown of value 10 lasting 1
	/// turn.
	/// </summary>
	public override int multiTargetMaxCount	{ get { return 20; } }
	public override int debugAddStatusTurn { get { return 1; } }
	public override AddStatusType debugAddStatusType { get { return AddStatusType.PowerDown; } }
	public override int debugAddStatusValue { get { return 10; } }
}
