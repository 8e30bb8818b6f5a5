/*
 * Constant settings for the ShadowboundDragonSuplex special: 10 hits, no boss weakening, DOWN
 * knockout, medium cut-in and single-target TARGET1, with the delay and combo flags inherited from
 * SingleSpSetting.
 */
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// シャドウバウンドドラゴンスープレックス
/// </summary>
public class SpShadowboundDragonSuplex : SingleSpSetting
{
	//　攻撃回数
	readonly shielded_int _skillHitNum = 10;

	//　種類
	public override SpecialData.Type type { get { return SpecialData.Type.ShadowboundDragonSuplex; } }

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
		SeqBattle.Instance.PhaseSP_ShadowBoundDragonSuplex_Start();
	}

	/// <summary>
	/// Forwards the first-call flag to ShadowBoundDragonSuplexSkillArrow, the arrow counterpart of
	/// the PhaseSP_ShadowBoundDragonSuplex_Start call above.
	/// </summary>
	public override void InputSkillArrow(bool _firstFlag)
	{
		SeqBattle.Instance.ShadowBoundDragonSuplexSkillArrow(_firstFlag);
	}
}
