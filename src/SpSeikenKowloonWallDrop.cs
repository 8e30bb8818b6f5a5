/*
 * Configures a ten-hit special move that reports BossWeakHit.Decision, a DOWN knockout, a MED
 * cut-in and DIRECTION targeting, with its SeqBattle call made from SkillExecBranch at the main
 * execution step. Its only debug preset is onomatopoeia 9, and the other debug values come from
 * SingleSpSetting.
 */
using UnityEngine;

using Niku.Models.Data;

/// <summary>
/// 必殺「赤レーザー九龍城波【カオワンシティウェイブ】」
/// </summary>
public class SpSeikenKowloonWallDrop : SingleSpSetting
{
	/// <summary>
	/// 必殺技の攻撃回数
	/// </summary>
	const int NumHitMax = 10;

	/// <summary>
	/// Readonly and set from NumHitMax, so GetSkillHitNum returns 10 every time.
	/// </summary>
	private readonly shielded_int _skillHitNum = NumHitMax;

	public override SpecialData.Type type { get { return SpecialData.Type.SeikenKowloonWallDrop; } }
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
		// 必殺技清拳九龍城波
		SeqBattle.Instance.PhaseSeikenKowloonWallDropStart();
	}

	public override int debugOnomatopoeiaId { get { return 9; } }		// バー
}
