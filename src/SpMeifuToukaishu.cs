/*
 * Sets up a twenty-hit special move that reports BossWeakHit.Decision, a DOWN knockout, a MED
 * cut-in and DIRECTION targeting. It runs at the main execution step through SeqBattle from
 * SkillExecBranch. Its debug-prefixed overrides preset a fall, cut-in 2 and onomatopoeia 6, but no
 * added status.
 */
using UnityEngine;

using Niku.Models.Data;

/// <summary>
/// 必殺「迷夫禹塊酥」
/// </summary>
public class SpMeifuToukaishu : SingleSpSetting
{
	/// <summary>
	/// 必殺技の攻撃回数
	/// </summary>
	const int NumHitMax = 20;

	/// <summary>
	/// Readonly and set from NumHitMax, so GetSkillHitNum returns 20.
	/// </summary>
	private readonly shielded_int _skillHitNum = NumHitMax;

	public override SpecialData.Type type { get { return SpecialData.Type.MeifuToukaishu; } }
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
		// 必殺技迷夫禹塊酥
		SeqBattle.Instance.PhaseSPMeifuToukaishu();
	}

	/// <summary>
	/// Returns true, whereas SpFrozenCrusher and SpIndomitableBroncoSoul return false for the same
	/// property.
	/// </summary>
	public override bool debugFallFlag { get { return true; } }
	public override int debugCutinEffect { get { return 2; } }		// ミディアム・死がよぎる
	public override int debugOnomatopoeiaId { get { return 6; } }		// ゴッ
}
