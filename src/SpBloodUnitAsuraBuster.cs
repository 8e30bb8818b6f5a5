/*
 * Configures a twenty-hit special move that reports BossWeakHit.Decision, a DOWN knockout, a MED
 * cut-in and DIRECTION targeting. It overrides SkillExecBranch rather than the use-time hook, so
 * its SeqBattle phase runs at the main execution step. The debug-prefixed properties return preset
 * status, cut-in and onomatopoeia values.
 */
using UnityEngine;

using Niku.Models.Data;

/// <summary>
/// 必殺「血まみれの筋肉型修羅バスター」
/// </summary>
public class SpBloodUnitAsuraBuster : SingleSpSetting
{
	/// <summary>
	/// 必殺技の攻撃回数
	/// </summary>
	const int NumHitMax = 20;

	/// <summary>
	/// Readonly and set from NumHitMax, so GetSkillHitNum always returns 20.
	/// </summary>
	private readonly shielded_int _skillHitNum = NumHitMax;

	public override SpecialData.Type type { get { return SpecialData.Type.BloodUnitAsuraBuster; } }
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
		// 必殺技修羅バスター
		SeqBattle.Instance.PhaseSP_BloodUnitAsuraBuster();
	}

	/// <summary>
	/// These debug presets give a SpeedDown of 20 for 3 turns, cut-in 2 and onomatopoeia 6, and the
	/// trailing comments name what 2 and 6 show.
	/// </summary>
	public override int debugCutinEffect { get { return 2; } }		// ミディアム・死がよぎる
	public override AddStatusType debugAddStatusType { get { return AddStatusType.SpeedDown; } }
	public override int debugAddStatusValue { get { return 20; } }
	public override int debugAddStatusTurn { get { return 3; } }
	public override int debugOnomatopoeiaId { get { return 6; } }		// ゴッ
}
