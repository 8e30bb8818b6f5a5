/*
 * Configures a ten-hit special move that reports BossWeakHit.Decision, a DOWN knockout, a MED
 * cut-in and DIRECTION targeting, with its SeqBattle phase started from SkillExecBranch. No
 * debug-prefixed properties are overridden, so those values all come from SingleSpSetting.
 */
using UnityEngine;

using Niku.Models.Data;

/// <summary>
/// 必殺「咲け！咲かせよ！ 筋肉の花！」
/// </summary>
public class SpMuscleImpact2 : SingleSpSetting
{
	/// <summary>
	/// 必殺技の攻撃回数
	/// </summary>
	const int NumHitMax = 10;

	/// <summary>
	/// Readonly and set from NumHitMax, so GetSkillHitNum returns 10 on every call.
	/// </summary>
	private readonly shielded_int _skillHitNum = NumHitMax;

	public override SpecialData.Type type { get { return SpecialData.Type.MuscleImpact2; } }
	public override int GetSkillHitNum()
	{
		return _skillHitNum;
	}
	public override BossWeakHit GetSkillBossWeakHit()
	{
		return BossWeakHit.Decision;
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
		return NIKU_ENUMS.SKLCUTTM.MED;
	}
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}


	// 本処理発動時の攻撃分岐
	// 特定の技がBossを確定で弱らせる処理はここで
	public override void SkillExecBranch()
	{
		// 必殺技:筋肉インパクト発動
		SeqBattle.Instance.PhaseMuscleImpact();
	}

}
