/*
 * Constant settings for the Aridango special: 20 hits, no boss weakening, DOWN knockout, medium
 * cut-in and single-target TARGET1, with its start and skill-arrow input hooks forwarded to
 * SeqBattle.Instance. GetDelayFlg and GetComboFlg are not overridden here, so those answers are
 * inherited.
 */
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// アリディアンゴスイング
/// </summary>
public class SpAridango : SingleSpSetting
{
	//　攻撃回数
	readonly shielded_int _skillHitNum = 20;

	//　種類
	public override SpecialData.Type type { get { return SpecialData.Type.Aridango; } }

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
		SeqBattle.Instance.PhaseAridangoStart();
	}

	public override void InputSkillArrow(bool _firstFlag)
	{
		SeqBattle.Instance.AridangoSkillArrow(_firstFlag);
	}
}
