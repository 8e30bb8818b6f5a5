/*
 * Constant settings for the LastOne special: 20 hits, boss weakening by Decision, DOWN knockout,
 * no delay or combo, medium cut-in and direction targeting. SkillExecBranch hands the move to
 * SeqBattle.Instance.PhaseSPLastOne, and there are no input hooks.
 */
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// ラストワン
/// </summary>
public class SpLastOne : SingleSpSetting
{
	//　攻撃回数
	readonly shielded_int _skillHitNum = 20;

	//　種類
	public override SpecialData.Type type { get { return SpecialData.Type.LastOne; } }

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
		SeqBattle.Instance.PhaseSPLastOne();
	}

	/// <summary>
	/// Debug values match Fuurinkazan's except for the status: SpeedDown for 3 turns, the fall flag
	/// on, cut-in id 1 and onomatopoeia id 18.
	/// </summary>
	public override AddStatusType debugAddStatusType { get { return AddStatusType.SpeedDown; } }
	public override int debugAddStatusTurn { get { return 3; } }
	public override bool debugFallFlag { get { return true; } }
	public override int debugCutinEffect { get { return 1; } }
	public override int debugOnomatopoeiaId { get { return 18; } }
}
