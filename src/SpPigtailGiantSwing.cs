/*
 * Describes a twenty-hit special move with DIRECTION targeting and a DOWN knockout. It is the only
 * move in these files whose delay and combo flags are both true and whose cut-in timing is AFT. It
 * reports BossWeakHit.False, and its main execution runs SeqBattle's phase from SkillExecBranch.
 * It also sets multiTargetMaxCount to 20 and isReturnToHitTargetOnDelay to false.
 */
using UnityEngine;

using Niku.Models.Data;

/// <summary>
/// 必殺「必殺・ポニテ大回転！」
/// </summary>
public class SpPigtailGiantSwing : SingleSpSetting
{
	/// <summary>
	/// 必殺技の攻撃回数
	/// </summary>
	const int NumHitMax = 20;

	/// <summary>
	/// Readonly and set from NumHitMax, so GetSkillHitNum returns 20.
	/// </summary>
	private readonly shielded_int _skillHitNum = NumHitMax;

	public override SpecialData.Type type { get { return SpecialData.Type.PigtailGiantSwing; } }
	public override int GetSkillHitNum()
	{
		return _skillHitNum;
	}
	// BossWeakの追加は、ターン終了時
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
		return true;	// しりとり必殺行動 カットイン
	}
	public override bool GetComboFlg()
	{
		return true;	// 通常コン行動 カットイン
	}

	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.AFT;
	}
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}


	// 本処理発動時の攻撃分岐
	// 特定の技がBossを確定で弱らせる処理はここで
	public override void SkillExecBranch()
	{
		// 必殺技ポニテ発動
		SeqBattle.Instance.PhaseSP_PigtailGiantSwing();
	}

	/// <summary>
	/// The cap of 20 is the same number as NumHitMax.
	/// </summary>
	public override int multiTargetMaxCount { get { return 20; } }	// maxのは多めでOK
	public override bool isReturnToHitTargetOnDelay { get { return false; } }
}
