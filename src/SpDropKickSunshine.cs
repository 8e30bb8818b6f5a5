/*
 * Constant settings for the DropKickSunshine special: a single hit, boss weakening by Decision, no
 * delay or combo, TOP cut-in and direction targeting. Only the start input hook is overridden,
 * forwarding to SeqBattle.Instance.PhaseStartBranchDropKickSunshine; there is no skill-arrow hook.
 */
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// ドロップキックサンシャイン
/// </summary>
public class SpDropKickSunshine : SingleSpSetting
{
	//　攻撃回数
	readonly shielded_int _skillHitNum = 1;

	//　種類
	public override SpecialData.Type type { get { return SpecialData.Type.DropKickSunshine; } }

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
		// BLOW knockout instead of the DOWN returned by most moves here.
		return BOSS_KO_TYPE.BLOW;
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
		return SKLCUTTM.TOP;
	}

	//　ターゲット
	public override SKLTARGET GetTargetType() {
		return SKLTARGET.DIRECTION;
	}

	public override void InputSkillExecBranch()
	{
		SeqBattle.Instance.PhaseStartBranchDropKickSunshine();
	}
}
