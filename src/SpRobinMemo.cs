/*
 * Constant settings for the RobinMemo special: no boss weakening, DOWN knockout, TOP cut-in and
 * single-target TARGET1, with the hit count and the delay and combo flags inherited. Its start and
 * skill-arrow input hooks forward to SeqBattle.Instance.
 */
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// ロビンメモ
/// </summary>
public class SpRobinMemo : SingleSpSetting
{
	//　種類
	public override SpecialData.Type type { get { return SpecialData.Type.RobinMemo; } }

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
		return SKLCUTTM.TOP;
	}

	//　ターゲット
	public override SKLTARGET GetTargetType() {
		return SKLTARGET.TARGET1;
	}

	public override void InputSkillExecBranch()
	{
		SeqBattle.Instance.PhaseRobinMemoStart();
	}

	public override void InputSkillArrow(bool _firstFlag)
	{
		SeqBattle.Instance.RobinMemoSkillArrow(_firstFlag);
	}
}
