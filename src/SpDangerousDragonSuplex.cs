/*
 * Constant settings for the DangerousDragonSuplex special: no boss weakening, DOWN knockout, no
 * delay or combo, medium cut-in and direction targeting. It has no hit-count field, so
 * GetSkillHitNum is inherited, and only the start input hook is overridden, forwarding to
 * SeqBattle.Instance.
 */
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// デンジャラスドラゴンスープレックス
/// </summary>
public class SpDangerousDragonSuplex : SingleSpSetting
{
	//　種類
	public override SpecialData.Type type { get { return SpecialData.Type.DangerousDragonSuplex; } }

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
		SeqBattle.Instance.PhaseSP_DangerousDragonSuplexStart();
	}
}
