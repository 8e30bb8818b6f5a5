/*
 * Describes a single-target (TARGET1) special move with a TOP cut-in, a DOWN knockout and
 * BossWeakHit.False. No hit count is declared, so GetSkillHitNum keeps SingleSpSetting's result.
 * The use-time hook starts it through SeqBattle, and InputSkillArrow forwards the first-time flag
 * to SeqBattle's arrow setup.
 */
using UnityEngine;

using Niku.Models.Data;

/// <summary>
/// 必殺「Ｕターンしーそー」
/// </summary>
public class SpUTurnSeeSaw : SingleSpSetting
{
	public override SpecialData.Type type { get { return SpecialData.Type.UTurnSeeSaw; } }
	public override BossWeakHit GetSkillBossWeakHit()
	{
		return BossWeakHit.False;
	}
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
	{
		return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
	}
	public override bool GetDelayFlg()
	{
		return false;
	}
	public override bool GetComboFlg()
	{
		return false;
	}

	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.TOP;
	}
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.TARGET1;
	}

	// 使用した瞬間の処理
	public override void InputSkillExecBranch()
	{
		// 必殺技Ｕターンしーそー発動
		SeqBattle.Instance.UTurnSeeSawStart();
	}
	// 矢印のデフォルトの位置
	public override void InputSkillArrow(bool _firstFlag)
	{
		// Ｕターンしーそー用
		SeqBattle.Instance.UTurnSeeSawSkillArrow(_firstFlag);
	}

}
