/*
 * Constant settings for the HellExpress special: boss weakening by Decision, DOWN knockout, no
 * delay or combo and direction targeting, with the hit count inherited. SkillExecBranch hands the
 * move to SeqBattle.Instance.PhaseSP_HellExpress.
 */
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// ヘルエクスプレス
/// </summary>
public class SpHellExpress : SingleSpSetting
{
	//　種類
	public override SpecialData.Type type { get { return SpecialData.Type.HellExpress; } }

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
		// AFT cut-in timing, used by no other move in this set.
		return SKLCUTTM.AFT;
	}

	//　ターゲット
	public override SKLTARGET GetTargetType() {
		return SKLTARGET.DIRECTION;
	}

	public override void SkillExecBranch()
	{
		SeqBattle.Instance.PhaseSP_HellExpress();
	}
}
