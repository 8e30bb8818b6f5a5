/*
 * Constant settings for the ImNotAlone special: three hits, boss weakening by Decision, BLOW
 * knockout, TOP cut-in and direction targeting, with the delay and combo flags inherited from
 * SingleSpSetting.
 */
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// 私はもう、一人じゃない！！
/// </summary>
public class SpImNotAlone : SingleSpSetting
{
	//　攻撃回数
	readonly shielded_int _skillHitNum = 3;

	//　種類
	public override SpecialData.Type type { get { return SpecialData.Type.ImNotAlone; } }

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
		return BOSS_KO_TYPE.BLOW;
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
		SeqBattle.Instance.PhaseSP_ImNotAlone_Start();
	}

	/// <summary>
	/// Routes the skill arrow to ShadowImNotAloneSkillArrow, passing the first-call flag through,
	/// while the start hook above calls PhaseSP_ImNotAlone_Start.
	/// </summary>
	public override void InputSkillArrow(bool _firstFlag)
	{
		SeqBattle.Instance.ShadowImNotAloneSkillArrow(_firstFlag);
	}
}
