/*
 * Describes one special move with fixed values: BossWeakHit.False, a DOWN knockout, a TOP cut-in
 * and single-target (TARGET1) aiming. It also has two hooks into the SeqBattle singleton, one that
 * starts the move when it is used and one that places its arrow. No hit count is declared here, so
 * GetSkillHitNum keeps SingleSpSetting's result.
 */
using UnityEngine;

using Niku.Models.Data;

/// <summary>
/// 必殺「巨大アステカ猛攻撃(ごくまじゃんけん)」
/// </summary>
public class SpAztecFierceAttack : SingleSpSetting
{
	public override SpecialData.Type type { get { return SpecialData.Type.AztecFierceAttack; } }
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
		// 必殺技アステカ広域発動
		SeqBattle.Instance.AztecFierceAttackStart();
	}
	// 矢印のデフォルトの位置
	public override void InputSkillArrow(bool _firstFlag)
	{
		// 必殺技ごくまじゃんけん用
		SeqBattle.Instance.AztecFierceAttackSkillArrow(_firstFlag);
	}

}
